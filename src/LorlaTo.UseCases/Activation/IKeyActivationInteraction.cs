using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IKeyActivationInteraction
    /// </summary>
    public interface IKeyActivationInteraction : IActivationResultInteraction
    {
        /// <summary>
        /// Tracks result
        /// </summary>
        /// <param name="isSuccessful">Whether activation was successful</param>
        void TrackResult(bool isSuccessful);

        /// <summary>
        /// Handles no internet error
        /// </summary>
        /// <param name="retry">Indicates whether to show message again</param>
        /// <param name="offline">Indicates whether offline mode was chosen</param>
        void HandleNoInternetError(out bool retry, out bool offline);

        /// <summary>
        /// Opens the about dialog
        /// </summary>
        /// <param name="license">Activation license</param>
        void OpenAbout([NotNull] License license);

        /// <summary>
        /// Opens offline activation dialog
        /// </summary>
        /// <param name="key">Key to be activated</param>
        bool OpenOffline([NotNull] Key key);
    }
}
