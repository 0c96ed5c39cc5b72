/*
 * Tracks which contextual hint the infobar shows and derives its text, visibility and menu label
 * from that one key. The key is also the name of a boolean application setting, so visibility is
 * read from and toggled in AppSettings.Default by indexing with the key. Setting HintKeyCurrent
 * raises notifications for every dependent property. The constructor subscribes to settings
 * changes so that flipping the current hint's setting anywhere refreshes visibility and the label,
 * and Dispose removes that subscription. A new hint key has to be added to the setter's list, the
 * HintText switch and the settings handler: otherwise it is rejected, shows empty text or never
 * refreshes.
 */
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
    /// <summary>General infobar item representation.</summary>
    public class AppHintsViewModel : ViewModel, IDisposable
    {
        /// <summary>Dispose checker flag.</summary>
        private bool m_IsDisposed;

        /// <summary>Current app hint key.</summary>
        private string m_HintKeyCurrent;

        /// <summary>Current app hint key.</summary>
        /// <exception cref="PropertyAssignmentException">'value' is not a valid value.</exception>
        public string HintKeyCurrent
        {
            get
            {
                return m_HintKeyCurrent;
            }
            set
            {
                bool isAssignable;
                // The switch acts as a whitelist. Null means no hint is selected, any listed key
                // is accepted, and any other string, such as "HintFoo", makes the setter throw and
                // leaves the current key unchanged.
                switch (value)
                {
                    case null:
                    case "HintRssiSurvey":
                    case "HintAddRouters":
                    case "HintRssiPredictive":
                    case "HintIperfTcpUpload":
                    case "HintIperfUdpUpload":
                    case "HintIperfUdpJitter":
                    case "HintNoise":
                    case "HintSnr":
                    case "HintPhy":
                    case "HintSirSurvey":
                    case "HintHighNoise":
                    case "HintLowUpload":
                    case "HintSirPredictive":
                    case "HintSecondaryRssi":
                    case "HintAccessPointQuantity":
                    case "HintBand":
                    case "HintDownload":
                    case "HintTransmit":
                    case "HintUpload":
                    case "HintLowSnr":
                    case "HintLowSir":
                    case "HintIperfTcpDownload":
                    case "HintIperfUdpDownload":
                    case "HintLowSecondaryRssi":
                    case "HintLowRssi":
                    case "HintLowDownload":
                    case "HintNoSelection":
                    case "HintAlignLevels":
                    case "HintScanNetworks":
                    case "HintFloorCutouts":
                        isAssignable = true;
                        break;

                    default:
                        isAssignable = false;
                        break;
                }

                if (isAssignable)
                {
                    // Assigning the key already held is a no-op and raises no events.
                    if (m_HintKeyCurrent != value)
                    {
                        m_HintKeyCurrent = value;
                        // HintText, IsHintVisible and ToggleHintVisibilityCommandName are all
                        // computed from the key, so each must be re-announced or bound views keep
                        // showing the previous hint.
                        RaisePropertyChangedEvent("HintKeyCurrent");
                        RaisePropertyChangedEvent("HintText");
                        RaisePropertyChangedEvent("IsHintVisible");
                        RaisePropertyChangedEvent("ToggleHintVisibilityCommandName");
                    }
                }
                else
                {
                    throw new PropertyAssignmentException(value, "HintKeyCurrent");
                }
            }
        }

        /// <summary>Current app hint text (read-only).</summary>
        public string HintText
        {
            get
            {
                string state;
                // Most keys produce the localized hint text, a space and an encoded help link
                // built from a page reference plus the shared link caption. The iperf keys and the
                // workflow keys (no selection, scanning, adding routers, aligning levels, floor
                // cutouts) return plain text with no link.
                switch (m_HintKeyCurrent)
                {
                    case "HintRssiSurvey":
                        state = Resources.Strings.Doc.Text_RssiHintSurvey + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppRssiPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    // The survey and planning variants differ only in their text; both link to the
                    // same help page.
                    case "HintRssiPredictive":
                        state = Resources.Strings.Doc.Text_RssiHintPlanning + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppRssiPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintNoise":
                        state = Resources.Strings.Doc.Text_NoiseHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppNoisePage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintSnr":
                        state = Resources.Strings.Doc.Text_SnrHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppSnrPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintSirSurvey":
                        state = Resources.Strings.Doc.Text_SirHintSurvey + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppSirPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintSirPredictive":
                        // The SIR planning hint points to the same help page as the SIR survey
                        // hint.
                        state = Resources.Strings.Doc.Text_SirHintPlanning + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppSirPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintSecondaryRssi":
                        state = Resources.Strings.Doc.Text_SecondaryRssiHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppSecondaryRssiPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintAccessPointQuantity":
                        state = Resources.Strings.Doc.Text_AccessPointQuantityCoverageHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppAccessPointQuantityCoveragePage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintBand":
                        state = Resources.Strings.Doc.Text_BandCoverageHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppBandCoveragePage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintPhy":
                        state = Resources.Strings.Doc.Text_PhyCoverageHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppPhyCoveragePage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintDownload":
                        state = Resources.Strings.Doc.Text_DownloadHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppDownloadPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintUpload":
                        state = Resources.Strings.Doc.Text_UploadHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppUploadPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintTransmit":
                        state = Resources.Strings.Doc.Text_TransmitHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppTransmitPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintIperfTcpDownload":
                        // None of the iperf hints carries a help link.
                        state = Resources.Strings.Doc.Text_IperfTcpDownloadHint;
                        break;

                    case "HintIperfTcpUpload":
                        state = Resources.Strings.Doc.Text_IperfTcpUploadHint;
                        break;

                    case "HintIperfUdpDownload":
                        state = Resources.Strings.Doc.Text_IperfUdpDownloadHint;
                        break;

                    case "HintIperfUdpUpload":
                        state = Resources.Strings.Doc.Text_IperfUdpUploadHint;
                        break;

                    case "HintIperfUdpJitter":
                        state = Resources.Strings.Doc.Text_IperfUdpJitterHint;
                        break;

                    case "HintLowSnr":
                        state = Resources.Strings.Doc.Text_LowSnrHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppLowSnrPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintLowRssi":
                        state = Resources.Strings.Doc.Text_LowRssiHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppLowRssiPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintHighNoise":
                        state = Resources.Strings.Doc.Text_HighNoiseHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppHighNoisePage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintLowSir":
                        state = Resources.Strings.Doc.Text_LowSirHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppLowSirPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintLowSecondaryRssi":
                        state = Resources.Strings.Doc.Text_LowSecondaryRssiHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppLowSecondaryRssiPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintLowDownload":
                        state = Resources.Strings.Doc.Text_LowDownloadHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppLowDownloadPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    case "HintLowUpload":
                        state = Resources.Strings.Doc.Text_LowUploadHint + " " + HyperlinksFinder.Encode(Resources.Strings.Refs.AppLowUploadPage, Resources.Strings.Doc.Text_HelpRefHint);
                        break;

                    // From here on, the keys return plain text without a help link.
                    case "HintNoSelection":
                        state = Resources.Strings.Doc.Text_NoNetworksSelectedHint;
                        break;

                    case "HintScanNetworks":
                        state = Resources.Strings.Doc.Text_ScanningHint;
                        break;

                    case "HintAddRouters":
                        state = Resources.Strings.Doc.Text_AddingRoutersHint;
                        break;

                    case "HintAlignLevels":
                        state = Resources.Strings.Doc.Text_AlignLevelsHint;
                        break;

                    case "HintFloorCutouts":
                        state = Resources.Strings.Doc.Text_FloorCutoutsHint;
                        break;

                    // Only a null key reaches this branch, because the setter rejects every
                    // unlisted string, so "no hint" yields an empty string.
                    default:
                        state = string.Empty;
                        break;
                }
                return state;
            }
        }

        /// <summary>Infobar current item visibility state (read-only).</summary>
        public bool IsHintVisible
        {
            get
            {
                // The null check short-circuits, so the settings are never indexed with null.
                // Otherwise the stored setting is unboxed to bool, which requires a boolean
                // setting named exactly like each hint key.
                return (m_HintKeyCurrent != null) && (bool)AppSettings.Default[m_HintKeyCurrent];
            }
        }

        /// <summary>Toggle infobar item visibility state command.</summary>
        public ICommand ToggleHintVisibilityCommand
        {
            get
            {
                // A new command object is built on every get. The operation only flips the stored
                // boolean. Refreshing IsHintVisible and the label relies on the settings object
                // raising PropertyChanged, which AppSettings_PropertyChanged handles.
                Operation operation = () =>
                {
                    if (m_HintKeyCurrent != null)
                    {
                        AppSettings.Default[m_HintKeyCurrent] = !(bool)AppSettings.Default[m_HintKeyCurrent];
                    }
                };

                // The command is disabled while no hint key is selected, matching the null guard
                // in the operation.
                Condition conditionIsSet = () =>
                {
                    return (m_HintKeyCurrent != null);
                };

                return Cmd.Create(operation, conditionIsSet);
            }
        }

        /// <summary>Toggle current hint visibility state name.</summary>
        public string ToggleHintVisibilityCommandName
        {
            get
            {
                // Yields the "hide" label while the current hint is visible, and the "show" label
                // when it is hidden or no key is selected.
                return (m_HintKeyCurrent != null) && (bool)AppSettings.Default[m_HintKeyCurrent] ? Resources.Strings.Doc.MenuItem_HideHint : Resources.Strings.Doc.MenuItem_ShowHint;
            }
        }

        /// <summary>Toggle hints for networks visibility state command.</summary>
        public static ICommand ToggleHintNetworksVisibilityCommand
        {
            get
            {
                // Flips HintNetworks, a setting outside the hint-key list, so the settings handler
                // ignores its changes and no property of this class is refreshed by it.
                Operation operation = () =>
                {
                    AppSettings.Default.HintNetworks = !AppSettings.Default.HintNetworks;
                };

                Condition conditionIsSet = () =>
                {
                    // Always enabled, since it needs no current hint key.
                    return true;
                };

                return Cmd.Create(operation, conditionIsSet);
            }
        }

        /// <summary>Initializes a new instance of <see cref="AppHintsViewModel" />.</summary>
        public AppHintsViewModel() : base()
        {
            // Starting with a null key means no hint is shown until a caller assigns one.
            m_IsDisposed = false;
            m_HintKeyCurrent = null;

            // The handler is attached to the static settings object, which keeps this instance
            // reachable until Dispose detaches it.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        /// <summary>Releases the resources.</summary>
        public void Dispose()
        {
            // The flag makes Dispose idempotent: a second call does nothing and never detaches
            // twice.
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            }
        }

        /// <summary>Application settings changed handler.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events from any sender other than the settings object are ignored.
            if (sender is AppSettings)
            {
                switch (args.PropertyName)
                {
                    case "HintRssiSurvey":
                    case "HintAddRouters":
                    case "HintRssiPredictive":
                    case "HintIperfTcpUpload":
                    case "HintIperfUdpUpload":
                    case "HintIperfUdpJitter":
                    case "HintNoise":
                    case "HintSnr":
                    case "HintPhy":
                    case "HintSirSurvey":
                    case "HintHighNoise":
                    case "HintLowUpload":
                    case "HintSirPredictive":
                    case "HintSecondaryRssi":
                    case "HintAccessPointQuantity":
                    case "HintBand":
                    case "HintDownload":
                    case "HintTransmit":
                    case "HintUpload":
                    case "HintLowSnr":
                    case "HintLowSir":
                    case "HintIperfTcpDownload":
                    case "HintIperfUdpDownload":
                    case "HintLowSecondaryRssi":
                    case "HintLowRssi":
                    case "HintLowDownload":
                    case "HintNoSelection":
                    case "HintAlignLevels":
                    case "HintScanNetworks":
                    case "HintFloorCutouts":
                        {
                            // Only a change to the setting of the hint currently shown matters.
                            // HintText is not re-announced because it depends on the key alone,
                            // not on the setting.
                            if (m_HintKeyCurrent == args.PropertyName)
                            {
                                RaisePropertyChangedEvent("IsHintVisible");
                                RaisePropertyChangedEvent("ToggleHintVisibilityCommandName");
                            }
                            break;
                        }
                }
            }
        }
    }
}
