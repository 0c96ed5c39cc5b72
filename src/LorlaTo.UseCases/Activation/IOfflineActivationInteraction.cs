using JetBrains.Annotations;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IOfflineActivationInteraction
    /// </summary>
    public interface IOfflineActivationInteraction : IActivationResultInteraction
    {
        /// <summary>
        /// Tries to select request file to save
        /// </summary>
        /// <param name="filepath">Path to select or null</param>
        bool TrySelectRequestFile([CanBeNull] out string filepath);

        /// <summary>
        /// Tries to select response file to open
        /// </summary>
        /// <param name="filepath">Path to select or null</param>
        bool TrySelectResponseFile([CanBeNull] out string filepath);

        /// <summary>
        /// Handles save request error
        /// </summary>
        void HandleSaveRequestError();
    }
}
