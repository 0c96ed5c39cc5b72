using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IOfflineActivationEngine
    /// </summary>
    public interface IOfflineActivationEngine
    {
        /// <summary>
        /// Gets the license
        /// </summary>
        [NotNull]
        License License { get; }

        /// <summary>
        /// Gets request for key
        /// </summary>
        /// <param name="key">Key to get request for</param>
        Task<string> GetRequest([NotNull] Key key);

        /// <summary>
        /// Activates using specified response
        /// </summary>
        /// <param name="response">Response to use</param>
        Task<ActivationResultCode> ActivateUsingResponse([NotNull] [ItemNotNull] byte[] response);
    }
}
