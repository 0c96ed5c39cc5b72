/*
 * Backs the update dialog that offers a choice once an update package is available or already
 * downloaded. Each command receives the dialog window and is enabled only when that window is not
 * null. It sets the window's DialogResult and records UserDecision. Confirm then passes the
 * auto-download flag to the confirm callback, and Abort passes the offered version to the abort
 * callback.
 */
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Scenarios;
using BaseFramework.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// UpdatePromptViewModel
    /// </summary>
    public class UpdatePromptViewModel : ViewModel
    {
        private readonly Version m_CurrentVersion;
        private readonly Version m_AvailableVersion;

        /// <summary>
        /// Selects between the ready and the available wording for Header and SubHeader.
        /// </summary>
        private readonly bool m_IsDownloaded;
        private readonly Uri m_ChangeLogUri;

        /// <summary>
        /// Receives the auto-download flag as it stands when Confirm runs.
        /// </summary>
        private readonly Action<bool> m_Confirm;
        private readonly Action<Version> m_Abort;

        private bool m_IsAutoDownloadEnabled;
        /// <summary>
        /// Starts as Ignore, so a dialog closed without any command reports Ignore.
        /// </summary>
        private UserDecisionType m_UserDecision;

        /// <summary>
        /// Provides a matching header for the dialog window.
        /// </summary>
        public string Header => m_IsDownloaded ? LorlaTo.Resources.Strings.Doc.Text_PackageReadyHeader : LorlaTo.Resources.Strings.Doc.Text_PackageAvailableHeader;

        /// <summary>
        /// Provides a matching description for the dialog window.
        /// </summary>
        public string SubHeader => m_IsDownloaded ?
            string.Format(LorlaTo.Resources.Strings.Doc.Text_PackageReadyPrompt, m_AvailableVersion) :
            string.Format(LorlaTo.Resources.Strings.Doc.Text_PackageAvailablePrompt, m_AvailableVersion, m_CurrentVersion);

        /// <summary>
        /// May be null; the constructor does not check it.
        /// </summary>
        public Uri ChangeLogUri => m_ChangeLogUri;

        /// <summary>
        /// Indicates that newly available packages will be automatically downloaded.
        /// </summary>
        public bool IsAutoDownloadEnabled
        {
            get { return m_IsAutoDownloadEnabled; }
            set { if (m_IsAutoDownloadEnabled != value) { m_IsAutoDownloadEnabled = value; RaisePropertyChangedEvent(nameof(IsAutoDownloadEnabled)); } }
        }

        public UserDecisionType UserDecision
        {
            get { return m_UserDecision; }
            private set { if (m_UserDecision != value) { m_UserDecision = value; RaisePropertyChangedEvent(nameof(UserDecision)); } }
        }

        /// <summary>
        /// Returns Confirm Command.
        /// </summary>
        public ICommand ConfirmCommand => Cmd.Create<Window>((Window window) =>
        {
            // Setting DialogResult closes a window shown with ShowDialog; the callback then gets
            // the checkbox value as it is at this moment.
            if (window != null)
            { window.DialogResult = true; UserDecision = UserDecisionType.Confirm; m_Confirm(m_IsAutoDownloadEnabled); }
        }, CanDo);

        /// <summary>
        /// Returns ignore Command.
        /// </summary>
        public ICommand IgnoreCommand => Cmd.Create<Window>((Window window) =>
        {
            // Ignore records the decision but calls neither callback.
            if (window != null) { window.DialogResult = false; UserDecision = UserDecisionType.Ignore; }
        }, CanDo);

        /// <summary>
        /// Returns abort Command.
        /// </summary>
        public ICommand AbortCommand => Cmd.Create<Window>((Window window) =>
        {
            // Abort hands the offered version, not the current one, to the abort callback.
            if (window != null) { window.DialogResult = false; UserDecision = UserDecisionType.Abort; m_Abort(m_AvailableVersion); }
        }, CanDo);

        /// <summary>
        /// The changelog link is the only reference argument that may be null; the other four throw
        /// ParameterException.
        /// </summary>
        public UpdatePromptViewModel(Version current, Version available, bool downloaded, 
            Uri changelog, bool isAutoDownloadEnabled, Action<bool> confirm, Action<Version> abort)
        {
            if (current == null) throw new ParameterException(nameof(current), current);
            if (available == null) throw new ParameterException(nameof(available), available);
            if (confirm == null) throw new ParameterException(nameof(confirm), confirm);
            if (abort == null) throw new ParameterException(nameof(abort), abort);

            m_CurrentVersion = current;
            m_AvailableVersion = available;
            m_IsDownloaded = downloaded;
            m_ChangeLogUri = changelog;
            m_Confirm = confirm;
            m_Abort = abort;
            m_IsAutoDownloadEnabled = isAutoDownloadEnabled;
            m_UserDecision = UserDecisionType.Ignore;
        }

        /// <summary>
        /// Shared can-execute test for all three commands.
        /// </summary>
        private bool CanDo(Window window) => window != null;
    }
}
