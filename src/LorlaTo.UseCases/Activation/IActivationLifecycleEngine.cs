using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IActivationLifecycleEngine
    /// </summary>
    public interface IActivationLifecycleEngine
    {
        /// <summary>
        /// Gets the default key
        /// </summary>
        [NotNull]
        Key DefaultKey { get; }

        /// <summary>
        /// Gets the license
        /// </summary>
        [NotNull]
        License License { get; }

        /// <summary>
        /// Gets value indicating whether reactivation is needed
        /// </summary>
        bool IsReactivationNeeded { get; }

        /// <summary>
        /// Performs check of the activation against server
        /// </summary>
        Task<ActivationCheckResult> CheckActivation();

        /// <summary>
        /// Gets last check of the activation (null if there is none yet)
        /// </summary>
        [CanBeNull]
        ActivationCheckResult LastCheckResult { get; }

        /// <summary>
        /// Acivates using specified key
        /// </summary>
        /// <param name="key">Key to use</param>
        /// <param name="expectedState">State in which activation must be (pass null if don't know)</param>
        Task<ActivationResultCode> ActivateUsingKey([NotNull] Key key, [CanBeNull] ActivationCheckResult expectedState = null);

        /// <summary>
        /// Gets information about key activation in the specified file (throws if path is invalid)
        /// </summary>
        /// <param name="filepath">Path to file with information</param>
        Task<ActivationInfo> GetActivationInfo([NotNull] string filepath);

        /// <summary>
        /// Gets information about key loading it from server (returns null if something bad with connection)
        /// </summary>
        /// <param name="key">Key to get info for</param>
        Task<KeyInfo> GetKeyInfo([NotNull] Key key);

        /// <summary>
        /// Checks if key is paid using legacy field
        /// </summary>
        /// <param name="info">Info of the key</param>
        bool IsKeyLegacyPaid([NotNull] KeyInfo info);

        /// <summary>
        /// Checks if key is paid using actual subscription status
        /// </summary>
        /// <param name="info">Info of the key</param>
        bool IsKeyActualPaid([NotNull] KeyInfo info);
    }
}
