using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IKeyActivation
    /// </summary>
    public interface IKeyActivation
    {
        /// <summary>
        /// Activates key
        /// </summary>
        /// <param name="key">Key to activate</param>
        Task<bool> Activate(Key key);
    }
}
