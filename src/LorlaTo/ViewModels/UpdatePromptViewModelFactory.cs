/*
 * Builds UpdatePromptViewModel instances for an offered version, supplying the installed version
 * and both callbacks fixed at construction.
 */
using BaseFramework.Exceptions;
using System;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// UpdatePromptViewModelFactory
    /// </summary>
    public sealed class UpdatePromptViewModelFactory : IUpdatePromptViewModelFactory
    {
        private readonly Version m_CurrentVersion;
        /// <summary>
        /// Called on every Create, so each prompt starts from the auto-download setting at that
        /// moment rather than at factory construction.
        /// </summary>
        private readonly Func<bool> m_GetAutoDownloadEnabled;

        private readonly Action<bool> m_Confirm;
        private readonly Action<Version> m_Abort;

        /// <summary>
        /// All four arguments are required; a null for any of them throws ParameterException.
        /// </summary>
        public UpdatePromptViewModelFactory(Version currentVersion, Func<bool> getAutoDownloadEnabled, Action<bool> confirm, Action<Version> abort)
        {
            if (currentVersion == null) throw new ParameterException(nameof(currentVersion), currentVersion);
            if (getAutoDownloadEnabled == null) throw new ParameterException(nameof(getAutoDownloadEnabled), getAutoDownloadEnabled);
            if (confirm == null) throw new ParameterException(nameof(confirm), confirm);
            if (abort == null) throw new ParameterException(nameof(abort), abort);

            m_CurrentVersion = currentVersion;
            m_GetAutoDownloadEnabled = getAutoDownloadEnabled;
            m_Confirm = confirm;
            m_Abort = abort;
        }
        public UpdatePromptViewModel Create(Version availableVersion, bool downloaded, Uri changeLogUri)
        {
            if (availableVersion == null) throw new ParameterException(nameof(availableVersion), availableVersion);

            // Only the offered version, download state and changelog link vary per prompt.
            return new UpdatePromptViewModel(m_CurrentVersion, availableVersion, downloaded, changeLogUri, m_GetAutoDownloadEnabled(), m_Confirm, m_Abort);
        }
    }
}
