/*
 * Turns activation outcomes into user-facing steps (analytics records, dialogs, alerts, file
 * pickers and a browser page) through the Navigator and AnalyticManagement given at construction.
 * Error handlers show a prebuilt alert from DgBox. Where a choice matters, they turn the pressed
 * button into a follow-up action or into out flags for the caller. Offline activation builds its
 * dialog's view model from a key through the factory and lets the user pick where to save the
 * request and which response to load.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Services;
using LorlaTo.Core.Activation;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.UseCases.Activation;
using LorlaTo.ViewModels;
using LorlaTo.Views;
using System;

namespace LorlaTo.Infrastructure.Activation
{
    public sealed class ActivationInteraction : IKeyActivationInteraction, IActivationResultInteraction, IOfflineActivationInteraction
    {
        private readonly Navigator m_Navigator;
        private readonly AnalyticManagement m_Analytics;
        private readonly IActivationOfflineViewModelFactory m_OfflineViewModelFactory;

        #region Construction

        public ActivationInteraction(Navigator navigator, AnalyticManagement analytics, IActivationOfflineViewModelFactory offlineViewModelFactory)
        {
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);
            if (analytics == null)
                throw new ParameterException(nameof(analytics), analytics);
            if (offlineViewModelFactory == null)
                throw new ParameterException(nameof(offlineViewModelFactory), offlineViewModelFactory);

            m_Navigator = navigator;
            m_Analytics = analytics;
            m_OfflineViewModelFactory = offlineViewModelFactory;
        }

        #endregion

        public void TrackResult(bool isSuccessful)
        {
            m_Analytics.KeyActivationResult(isSuccessful);
        }

        /// <summary>
        /// Sets the current license type on analytics before reporting the activation, then opens
        /// the success dialog with a view model for the same type.
        /// </summary>
        public void HandleSuccess(LicenseType licenseType)
        {
            m_Analytics.LicenseTypeCurrent = licenseType;
            m_Analytics.AppLicenseActivation();

            m_Navigator.Dialog<ActivationSuccessWindow>(new ActivationSuccessViewModel(licenseType));
        }

        /// <summary>
        /// Only an OK answer opens the hid reset page in the browser; any other button closes the
        /// alert with no further action.
        /// </summary>
        public void HandleMaxHidsError()
        {
            if (m_Navigator.Alert(DgBox.GetActMaxHidsErrorViewModel()) == DgBoxButtonResult.OK)
                m_Navigator.Browse(new Uri(Refs.ResetHidPage));
        }

        /// <summary>
        /// Both flags start false, so a button other than OK or Custom1 leaves the caller with
        /// neither a retry nor an offline attempt. OK sets retry and Custom1 sets offline, never
        /// both.
        /// </summary>
        public void HandleNoInternetError(out bool retry, out bool offline)
        {
            retry = offline = false;
            switch (m_Navigator.Alert(DgBox.GetActNoInternetErrorViewModel()))
            {
                case DgBoxButtonResult.OK:
                    retry = true;
                    break;
                case DgBoxButtonResult.Custom1:
                    offline = true;
                    break;
            }
        }

        public void HandleSubscriptionNotStartedError(DateTime time)
        {
            m_Navigator.Alert(DgBox.GetActSubNotStartedErrorViewModel(time));
        }

        public void HandleSubscriptionPausedError()
        {
            m_Navigator.Alert(DgBox.GetActSubPausedErrorViewModel());
        }

        public void HandleSubscriptionPastDueError()
        {
            m_Navigator.Alert(DgBox.GetActSubPastDueErrorViewModel());
        }

        public void HandleSubscriptionExpiredError()
        {
            m_Navigator.Alert(DgBox.GetActSubExpiredErrorViewModel());
        }

        public void HandleOtherError()
        {
            m_Navigator.Alert(DgBox.GetActErrorViewModel());
        }

        public void OpenAbout(License license)
        {
            m_Navigator.OpenAbout(license);
        }

        /// <summary>
        /// Returns the Navigator's dialog result for a view model that the factory builds from the
        /// key.
        /// </summary>
        public bool OpenOffline(Key key)
        {
            return m_Navigator.Dialog<ActivationOfflineWindow>(m_OfflineViewModelFactory.Create(key));
        }

        /// <summary>
        /// Request files are saved with the .activate filter and responses are opened with the .bin
        /// filter; the returned flag and path come straight from the Navigator's dialogs.
        /// </summary>
        public bool TrySelectRequestFile(out string? filepath)
        {
            return m_Navigator.SavingFileDialog("LorlaTo", new DgFilter(Doc.FileFilter_ActivationInformation, "*.activate"), out filepath);
        }

        public bool TrySelectResponseFile(out string? filepath)
        {
            return m_Navigator.OpeningFileDialog(new DgFilter(Doc.FileFilter_ActivationFile, "*.bin"), out filepath);
        }

        public void HandleSaveRequestError()
        {
            m_Navigator.Alert(DgBox.GetActSaveRequestErrorViewModel());
        }
    }
}
