using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IKeyActivationEngine
    /// </summary>
    public interface IKeyActivationEngine
    {
        /// <summary>
        /// Gets reset key;.
        /// </summary>
        [NotNull]
        Key ResetKey { get; }

        /// <summary>
        /// Gets the license
        /// </summary>
        [NotNull]
        License License { get; }

        /// <summary>
        /// Acivates using specified key
        /// </summary>
        /// <param name="key">Key to use</param>
        Task<ActivationResultCode> ActivateUsingKey([NotNull] Key key);
    }
}
