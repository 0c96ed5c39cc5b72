using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IOfflineActivation
    /// </summary>
    public interface IOfflineActivation
    {
        /// <summary>
        /// Saves request
        /// </summary>
        /// <param name="key">Key to save request for</param>
        Task SaveRequest([NotNull] Key key);

        /// <summary>
        /// Activates offline by response
        /// </summary>
        Task<bool> ActivateUsingResponse();
    }
}
