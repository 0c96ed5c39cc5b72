/*
 * Shows one context hint at a time, chosen by a string key, together with whether that hint is
 * currently shown. HintKeyCurrent accepts only null or one of 28 fixed keys, and HintText,
 * IsHintVisible and ToggleHintVisibilityCommandName are all derived from that key. The same key
 * also indexes a bool in AppSettings.Default, which holds the per-hint visibility that
 * ToggleHintVisibilityCommand flips. Because that setting can change from anywhere, the
 * constructor subscribes to AppSettings.Default.PropertyChanged and Dispose unsubscribes. Adding a
 * hint means adding its key to the setter list, the HintText switch and the handler list, and
 * giving AppSettings a bool setting with the same name.
 */
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using System;
using System.ComponentModel;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Core.Exceptions;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class AppHintsViewModel: ViewModel, IDisposable
    {
        /// <summary>
        /// The selected hint key, or null when no hint is selected. Compare with
        /// AppSettings_PropertyChanged, which lists the same keys.
        /// </summary>
        public string HintKeyCurrent
        {
            get { return m_HintKeyCurrent; }
            set
            {
                // Null is accepted and means no hint. Any other string outside this list throws
                // PropertyAssignmentException and leaves the current key untouched; for example,
                // "Foo" throws while "HintSnr" is stored.
                if (value == null ||
                    value == "HintRssiSurvey" ||
                    value == "HintAddRouters" ||
                    value == "HintRssiPredictive" ||
                    value == "HintIperfTcpUpload" ||
                    value == "HintIperfUdpUpload" ||
                    value == "HintIperfUdpJitter" ||
                    value == "HintNoise" ||
                    value == "HintSnr" ||
                    value == "HintPhy" ||
                    value == "HintSirSurvey" ||
                    value == "HintHighNoise" ||
                    value == "HintLowUpload" ||
                    value == "HintSirPredictive" ||
                    value == "HintSecondaryRssi" ||
                    value == "HintAccessPointQuantity" ||
                    value == "HintBand" ||
                    value == "HintDownload" ||
                    value == "HintTransmit" ||
                    value == "HintUpload" ||
                    value == "HintLowSnr" ||
                    value == "HintLowSir" ||
                    value == "HintIperfTcpDownload" ||
                    value == "HintIperfUdpDownload" ||
                    value == "HintLowSecondaryRssi" ||
                    value == "HintLowRssi" ||
                    value == "HintLowDownload" ||
                    value == "HintNoSelection" ||
                    value == "HintScanNetworks")
                {
                    // Assigning the same key again raises nothing. Assigning "HintSnr" while the
                    // key is null raises all four notifications below.
                    if (m_HintKeyCurrent != value)
                    {
                        m_HintKeyCurrent = value;

                        // The three other properties named here are computed from the key, so
                        // bindings to them must be told to re-read too.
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

        public string HintText
        {
            get
            {
                // Every key that the setter accepts has a case here, so the default branch is
                // reached only when the key is null and yields an empty string.
                switch (m_HintKeyCurrent)
                {
                    case "HintRssiSurvey":
                        // Most hints are built as the hint text, a space, and
                        // HyperlinksFinder.Encode of a help page reference with the shared link
                        // label. The Iperf hints and the last three cases return plain text.
                        return Doc.Survey_Text_RssiHint + " " + HyperlinksFinder.Encode(Refs.AppRssiPage, Doc.App_Text_HelpRefHint);
                    case "HintRssiPredictive":
                        return Doc.Predictive_Text_RssiHint + " " + HyperlinksFinder.Encode(Refs.AppRssiPage, Doc.App_Text_HelpRefHint);
                    case "HintNoise":
                        return Doc.App_Text_NoiseHint + " " + HyperlinksFinder.Encode(Refs.AppNoisePage, Doc.App_Text_HelpRefHint);
                    case "HintSnr":
                        return Doc.App_Text_SnrHint + " " + HyperlinksFinder.Encode(Refs.AppSnrPage, Doc.App_Text_HelpRefHint);
                    case "HintSirSurvey":
                        return Doc.Survey_Text_SirHint + " " + HyperlinksFinder.Encode(Refs.AppSirPage, Doc.App_Text_HelpRefHint);
                    case "HintSirPredictive":
                        return Doc.Predictive_Text_SirHint + " " + HyperlinksFinder.Encode(Refs.AppSirPage, Doc.App_Text_HelpRefHint);
                    case "HintSecondaryRssi":
                        return Doc.App_Text_SecondaryRssiHint + " " + HyperlinksFinder.Encode(Refs.AppSecondaryRssiPage, Doc.App_Text_HelpRefHint);
                    case "HintAccessPointQuantity":
                        return Doc.App_Text_AccessPointQuantityCoverageHint + " " + HyperlinksFinder.Encode(Refs.AppAccessPointQuantityCoveragePage, Doc.App_Text_HelpRefHint);
                    case "HintBand":
                        return Doc.App_Text_BandCoverageHint + " " + HyperlinksFinder.Encode(Refs.AppBandCoveragePage, Doc.App_Text_HelpRefHint);
                    case "HintPhy":
                        return Doc.App_Text_PhyCoverageHint + " " + HyperlinksFinder.Encode(Refs.AppPhyCoveragePage, Doc.App_Text_HelpRefHint);
                    case "HintDownload":
                        return Doc.App_Text_DownloadHint + " " + HyperlinksFinder.Encode(Refs.AppDownloadPage, Doc.App_Text_HelpRefHint);
                    case "HintUpload":
                        return Doc.App_Text_UploadHint + " " + HyperlinksFinder.Encode(Refs.AppUploadPage, Doc.App_Text_HelpRefHint);
                    case "HintTransmit":
                        return Doc.App_Text_TransmitHint + " " + HyperlinksFinder.Encode(Refs.AppTransmitPage, Doc.App_Text_HelpRefHint);
                    case "HintIperfTcpDownload":
                        return Doc.App_Text_IperfTcpDownloadHint;
                    case "HintIperfTcpUpload":
                        return Doc.App_Text_IperfTcpUploadHint;
                    case "HintIperfUdpDownload":
                        return Doc.App_Text_IperfUdpDownloadHint;
                    case "HintIperfUdpUpload":
                        return Doc.App_Text_IperfUdpUploadHint;
                    case "HintIperfUdpJitter":
                        return Doc.App_Text_IperfUdpJitterHint;
                    case "HintLowSnr":
                        return Doc.App_Text_LowSnrHint + " " + HyperlinksFinder.Encode(Refs.AppLowSnrPage, Doc.App_Text_HelpRefHint);
                    case "HintLowRssi":
                        return Doc.App_Text_LowRssiHint + " " + HyperlinksFinder.Encode(Refs.AppLowRssiPage, Doc.App_Text_HelpRefHint);
                    case "HintHighNoise":
                        return Doc.App_Text_HighNoiseHint + " " + HyperlinksFinder.Encode(Refs.AppHighNoisePage, Doc.App_Text_HelpRefHint);
                    case "HintLowSir":
                        return Doc.App_Text_LowSirHint + " " + HyperlinksFinder.Encode(Refs.AppLowSirPage, Doc.App_Text_HelpRefHint);
                    case "HintLowSecondaryRssi":
                        return Doc.App_Text_LowSecondaryRssiHint + " " + HyperlinksFinder.Encode(Refs.AppLowSecondaryRssiPage, Doc.App_Text_HelpRefHint);
                    case "HintLowDownload":
                        return Doc.App_Text_LowDownloadHint + " " + HyperlinksFinder.Encode(Refs.AppLowDownloadPage, Doc.App_Text_HelpRefHint);
                    case "HintLowUpload":
                        return Doc.App_Text_LowUploadHint + " " + HyperlinksFinder.Encode(Refs.AppLowUploadPage, Doc.App_Text_HelpRefHint);
                    case "HintNoSelection":
                        return Doc.Survey_Text_NoNetworksSelectedHint;
                    case "HintScanNetworks":
                        return Doc.Survey_Text_ScanningHint;
                    case "HintAddRouters":
                        return Doc.Predictive_Text_AddingRoutersHint;
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsHintVisible
        {
            get
            {
                // The null check comes first so that the settings indexer is never used with a
                // null key. The cast requires the setting stored under the key to be a bool.
                return
                    m_HintKeyCurrent  != null &&
                    (bool)AppSettings.Default[m_HintKeyCurrent];
            }
        }

        public ICommand ToggleHintVisibilityCommand
        {
            get
            {
                // Each read builds a new command. Both delegates read m_HintKeyCurrent when they
                // run, so they act on the hint selected at that moment, not the one selected when
                // the command was fetched.
                return Cmd.Create(
                    new Operation(delegate
                        {
                            // Inverts the stored flag for the selected hint. When AppSettings
                            // reports that change, AppSettings_PropertyChanged refreshes
                            // IsHintVisible and the command name.
                            if (m_HintKeyCurrent != null)
                                AppSettings.Default[m_HintKeyCurrent]
                                    = !(bool)AppSettings.Default[m_HintKeyCurrent];
                        }),

                    new Condition(delegate
                        {
                            return m_HintKeyCurrent != null;
                        }));
            }
        }

        public string ToggleHintVisibilityCommandName
        {
            get
            {
                // Null or a false setting offers "show"; only a true setting offers "hide". This
                // mirrors IsHintVisible.
                if (m_HintKeyCurrent == null || !(bool)AppSettings.Default[m_HintKeyCurrent])
                    return Doc.App_MenuItem_ShowHint;
                else
                    return Doc.App_MenuItem_HideHint;
            }
        }

        /// <summary>
        /// Static and independent of the selected hint. It inverts the HintZones setting and can
        /// always run.
        /// </summary>
        public static ICommand ToggleHintZonesVisibilityCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(delegate
                        {
                            AppSettings.Default.HintZones
                                = !AppSettings.Default.HintZones;
                        }),

                    new Condition(delegate
                        {
                            return true;
                        }));
            }
        }

        /// <summary>
        /// Works the same way for the HintNetworks setting.
        /// </summary>
        public static ICommand ToggleHintNetworksVisibilityCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(delegate
                        {
                            AppSettings.Default.HintNetworks
                                = !AppSettings.Default.HintNetworks;
                        }),

                    new Condition(delegate
                        {
                            return true;
                        }));
            }
        }

        public AppHintsViewModel()
        {
            m_IsDisposed = false;
            m_HintKeyCurrent = null;
            // AppSettings.Default is static, so this subscription keeps the instance referenced
            // until Dispose removes it.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls harmless, so the handler is detached exactly
            // once.
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Reacts only to changes of hint-key settings raised by an AppSettings sender. Other
            // settings, including HintZones and HintNetworks, are ignored here.
            if (sender is AppSettings && (
                args.PropertyName == "HintRssiSurvey" ||
                args.PropertyName == "HintAddRouters" ||
                args.PropertyName == "HintRssiPredictive" ||
                args.PropertyName == "HintIperfTcpUpload" ||
                args.PropertyName == "HintIperfUdpUpload" ||
                args.PropertyName == "HintIperfUdpJitter" ||
                args.PropertyName == "HintNoise" ||
                args.PropertyName == "HintSnr" ||
                args.PropertyName == "HintPhy" ||
                args.PropertyName == "HintSirSurvey" ||
                args.PropertyName == "HintHighNoise" ||
                args.PropertyName == "HintLowUpload" ||
                args.PropertyName == "HintSirPredictive" ||
                args.PropertyName == "HintSecondaryRssi" ||
                args.PropertyName == "HintAccessPointQuantity" ||
                args.PropertyName == "HintBand" ||
                args.PropertyName == "HintDownload" ||
                args.PropertyName == "HintTransmit" ||
                args.PropertyName == "HintUpload" ||
                args.PropertyName == "HintLowSnr" ||
                args.PropertyName == "HintLowSir" ||
                args.PropertyName == "HintIperfTcpDownload" ||
                args.PropertyName == "HintIperfUdpDownload" ||
                args.PropertyName == "HintLowSecondaryRssi" ||
                args.PropertyName == "HintLowRssi" ||
                args.PropertyName == "HintLowDownload" ||
                args.PropertyName == "HintNoSelection" ||
                args.PropertyName == "HintScanNetworks"))
            {
                // Only a change to the selected hint's own setting matters. HintText does not
                // depend on the setting, so it is not re-raised.
                if (m_HintKeyCurrent == args.PropertyName)
                {
                    RaisePropertyChangedEvent("IsHintVisible");
                    RaisePropertyChangedEvent("ToggleHintVisibilityCommandName");
                }
            }
        }

        private bool m_IsDisposed = false;

        private string m_HintKeyCurrent = null;
    }
}
