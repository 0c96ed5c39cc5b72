/*
 * Exposes the application's interface, report and alert texts as static string members of Doc.
 * Nearly all of them forward to one key of the Langs resource class; some combine several keys,
 * literals and format placeholders. Members written with => are properties that re-read Langs on
 * every access, so each read returns whatever Langs gives at that moment. Members written with =
 * are static fields assigned once during type initialization, and they keep that value afterwards.
 * Several members build composite-format templates with {0}, {1} or {2} for a later string.Format
 * call, a few pass Refs targets to HyperlinksFinder.Encode, and a handful are fixed English
 * literals that ignore the localization.
 */
using BaseFramework;
using BaseFramework.Controls;
using LorlaTo.Resources;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
namespace LorlaTo.Resources.Strings
{
    // Contains texts in the current localization
    public static class Doc
    {
        #region UI logical separation

        #region Template providers

        /// <summary>
        /// Expression-bodied, like every member up to the alert section, so the getter runs
        /// Langs.CHECKBOX_GRAPH_AUTOSCROLL on each read and never caches. A text change coming from
        /// Langs therefore shows up at the next read. The = fields further down behave differently.
        /// </summary>
        public static string CheckBox_Autoscroll => Langs.CHECKBOX_GRAPH_AUTOSCROLL;

        /// <summary>
        /// Relative-time words come in singular and plural pairs, each pair mapped to two distinct
        /// keys. These members only expose both forms. The choice between the singular and the
        /// plural form, based on the count, is not made here, so a caller that needs the right form
        /// must pick the member itself.
        /// </summary>
        public static string App_DayAgo => Langs.App_Text_Day_Ago;
        public static string App_DaysAgo => Langs.App_Text_Days_Ago;
        public static string App_WeekAgo => Langs.App_Text_Week_Ago;
        public static string App_WeeksAgo => Langs.App_Text_Weeks_Ago;
        public static string App_MonthAgo => Langs.App_Text_Month_Ago;
        public static string App_MonthsAgo => Langs.App_Text_Months_Ago;
        public static string App_YearAgo => Langs.App_Text_Year_Ago;
        public static string App_YearsAgo => Langs.App_Text_Years_Ago;

        /// <summary>
        /// Singular and plural nouns for the main document objects, each on its own key. App_Zone
        /// and App_Zones are also spliced into the export progress templates further down. Editing
        /// the GLOB_ZONE or GLOB_ZONES resource text therefore changes those progress lines as well
        /// as every direct use of these two members.
        /// </summary>
        public static string App_Project => Langs.GLOB_PROJECT;
        public static string App_Projects => Langs.GLOB_PROJECTS;
        public static string App_Zone => Langs.GLOB_ZONE;
        public static string App_Zones => Langs.GLOB_ZONES;
        public static string App_Snapshot => Langs.GLOB_SNAPSHOT;
        public static string App_Snapshots => Langs.GLOB_SNAPSHOTS;
        public static string App_DataPoint => Langs.GLOB_SAMPLING_POINT;
        public static string App_DataPoints => Langs.GLOB_SAMPLING_POINTS;
        public static string App_Router => Langs.GLOB_ROUTER;
        public static string App_Routers => Langs.GLOB_ROUTERS;

        /// <summary>
        /// App_Of is spliced into ProjectExportWait_Text_AdvancedExportZonesProgress. App_By and
        /// App_At borrow keys named after the export title page and the export date table. Editing
        /// those resources changes these general-purpose words too, and the reverse also holds,
        /// because both sides read the very same key.
        /// </summary>
        public static string App_Of => Langs.APP_OF;
        public static string App_By => Langs.EXPORT_TITLE_PAGE_BY_SURVEYOR_WIN;
        public static string App_At => Langs.EXPORT_DATE_TIME_AT_TABLE;

        /// <summary>
        /// Suffix texts for copied and merged items, read straight from two separate Survey_* keys.
        /// How a suffix is joined to a name is decided wherever these members are read, not here.
        /// </summary>
        public static string App_CopyPostfix => Langs.Survey_CopyPostfix;

        public static string Survey_MergedPostfix => Langs.Survey_MergedPostfix;

        /// <summary>
        /// Width and height markers and the length unit all come from the
        /// SURVEY_NEW_ZONE_BLANK_SIZE_*_MARKER family. The thickness unit is on a Predictive_* key,
        /// so the four dimension markers are not kept together by one resource group.
        /// </summary>
        public static string App_WidthTiny => Langs.SURVEY_NEW_ZONE_BLANK_SIZE_WIDTH_MARKER;
        public static string App_HeightTiny => Langs.SURVEY_NEW_ZONE_BLANK_SIZE_HEIGHT_MARKER;
        public static string Predictive_NumberBox_UnitLength => Langs.SURVEY_NEW_ZONE_BLANK_SIZE_LENGTH_MARKER;
        public static string Predictive_NumberBox_UnitThickness => Langs.Predictive_NumberBox_UnitThickness;
        /// <summary>
        /// Member names do not follow key names: App_MetersTiny reads METER_ABBREVATION_STRING
        /// while App_CentimetersTiny and App_InchesTiny read Predictive_Unit_* keys. Go by the key
        /// on each line when tracing where a unit label comes from.
        /// </summary>
        public static string App_CentimetersTiny => Langs.Predictive_Unit_ShortCentimeter;
        public static string App_MetersTiny => Langs.METER_ABBREVATION_STRING;
        public static string App_InchesTiny => Langs.Predictive_Unit_ShortInch;
        public static string App_FeetTiny => Langs.FEETS_ABBREVATION_STRING;
        /// <summary>
        /// The seconds and minutes members are split across mismatched keys. App_SecondsShort reads
        /// SEC_DIM_STR while App_SecondsTiny reads App_SecondsShort. App_MinutesShort reads
        /// GLOB_MINUTES while App_MinutesTiny reads App_MinutesShort. The export time-remaining
        /// templates use App_SecondsShort, App_MinutesShort and App_HoursTiny, so those are the
        /// keys that shape that progress text.
        /// </summary>
        public static string App_MillisecondsTiny => Langs.MS_DIM_STR;
        public static string App_SecondsShort => Langs.SEC_DIM_STR;
        public static string App_SecondsTiny => Langs.App_SecondsShort;
        public static string App_MinutesShort => Langs.GLOB_MINUTES;
        public static string App_MinutesTiny => Langs.App_MinutesShort;
        /// <summary>
        /// App_Hour and App_Hours read App_Hour and App_Hour_Long, and App_HoursTiny reads
        /// App_HoursShort. Only App_HoursTiny takes part in the three-component time-remaining
        /// template.
        /// </summary>
        public static string App_Hour => Langs.App_Hour;
        public static string App_Hours => Langs.App_Hour_Long;
        public static string App_HoursTiny => Langs.App_HoursShort;

        /// <summary>
        /// Signal, frequency and data-size unit labels. App_GHz reads GHZ_DIM_STR, the same key
        /// that Predictive_Label_Band and the channel legend fields read directly. The Band24,
        /// Band5 and Band6 menu items go through App_GHz instead, so all of them show the same unit
        /// text.
        /// </summary>
        public static string App_DBm => Langs.DBM_STR;
        public static string App_MHz => Langs.MHZ_DIM_STR;
        public static string App_GHz => Langs.GHZ_DIM_STR;
        /// <summary>
        /// Byte-size labels from B up to YB, each on its own key. App_KB reads KB_DIM_STR while the
        /// others read App_* keys, so a resource audit for this scale must cover both key families.
        /// </summary>
        public static string App_B => Langs.App_B;
        public static string App_KB => Langs.KB_DIM_STR;
        public static string App_MB => Langs.App_MB;
        public static string App_GB => Langs.App_GB;
        public static string App_TB => Langs.App_TB;
        public static string App_PB => Langs.App_PB;
        public static string App_EB => Langs.App_EB;
        public static string App_ZB => Langs.App_ZB;
        public static string App_YB => Langs.App_YB;
        /// <summary>
        /// App_Mbps reads MBPS_STR, a key separate from the byte-size family above it.
        /// </summary>
        public static string App_Mbps => Langs.MBPS_STR;

        /// <summary>
        /// Display names for the two map unit types, read from the *_UNIT_NAME keys. The
        /// abbreviated forms used as suffixes are App_MetersTiny and App_FeetTiny above.
        /// </summary>
        public static string App_MapUnitType_Meters => Langs.METERS_UNIT_NAME;
        public static string App_MapUnitType_Feet => Langs.FEETS_UNIT_NAME;

        /// <summary>
        /// Names of the heatmap visualization types. The first group covers measured values, the
        /// Iperf group covers throughput and jitter tests, and the Low or High group covers the
        /// troubleshooting views on TROUBLE_*_STR keys. Several key names keep the spelling
        /// DOWNLOAS; they must be referenced exactly as written.
        /// </summary>
        public static string App_VisualizationType_Rssi => Langs.RSSI_NAME_STR;
        public static string App_VisualizationType_Noise => Langs.NOISE_NAME_STR;
        public static string App_VisualizationType_Snr => Langs.SNR_NAME_STR;
        public static string App_VisualizationType_Sir => Langs.SIR_NAME_STR;
        public static string App_VisualizationType_SecondaryRssi => Langs.RSSI_SECONDARY_NAME_STR;
        public static string App_VisualizationType_AccessPointQuantityCoverage => Langs.APS_COUNT_STR;
        public static string App_VisualizationType_BandCoverage => Langs.Survey_VisualizationType_BandCoverage;
        public static string App_VisualizationType_PhyCoverage => Langs.MODE_PHY_COV_NAME_STR;
        public static string App_VisualizationType_Download => Langs.DOWNLOAS_SPEED_STR;
        public static string App_VisualizationType_Upload => Langs.UPLOAD_SPEED_STR;
        public static string App_VisualizationType_Transmit => Langs.TX_RATE_STR;
        /// <summary>
        /// The Iperf visualization names split into TCP and UDP, download and upload, plus UDP
        /// jitter, each on its own IPERF_* key. The caption and hint members further down follow
        /// the same split.
        /// </summary>
        public static string App_VisualizationType_IperfTcpDownload => Langs.IPERF_TCP_DOWNLOAS_SPEED_STR;
        public static string App_VisualizationType_IperfTcpUpload => Langs.IPERF_TCP_UPLOAD_SPEED_STR;
        public static string App_VisualizationType_IperfUdpDownload => Langs.IPERF_UDP_DOWNLOAS_SPEED_STR;
        public static string App_VisualizationType_IperfUdpUpload => Langs.IPERF_UDP_UPLOAD_SPEED_STR;
        public static string App_VisualizationType_IperfUdpJitter => Langs.IPERF_UDP_JITTER_STR;
        /// <summary>
        /// Troubleshooting visualization names. Each one pairs with an App_Text_*Acceptable and
        /// *Critical caption and with an App_Text_Low*Hint or HighNoiseHint description further
        /// down, all drawn from TROUBLE_* keys.
        /// </summary>
        public static string App_VisualizationType_LowSnr => Langs.TROUBLE_SNR_STR;
        public static string App_VisualizationType_LowRssi => Langs.TROUBLE_RSSI_STR;
        public static string App_VisualizationType_HighNoise => Langs.TROUBLE_NOISE_STR;
        public static string App_VisualizationType_LowSir => Langs.TROUBLE_SIR_STR;
        public static string App_VisualizationType_LowSecondaryRssi => Langs.TROUBLE_RSSI_SECONDARY_STR;
        public static string App_VisualizationType_LowDownload => Langs.TROUBLE_DOWN_SPEED_STR;
        public static string App_VisualizationType_LowUpload => Langs.TROUBLE_UP_SPEED_STR;

        /// <summary>
        /// Headings for the three visualization groups. App_Text_ActiveScanVisualizations and
        /// Survey_Text_ActiveScanParameters both read POPUP_ACTIVE_STR, so they always show the
        /// same words.
        /// </summary>
        public static string App_Text_PassiveScanVisualizations => Langs.POPUP_PASSIVE_STR;
        public static string App_Text_ActiveScanVisualizations => Langs.POPUP_ACTIVE_STR;
        public static string App_Text_TroubleshootingVisualizations => Langs.TROUBLE_NAME_STR;

        /// <summary>
        /// Legend caption texts for the heatmap range ends. App_Text_RssiMin,
        /// App_Text_AccessPointQuantityCoverageLevel, App_Text_BandCoverageLevel and
        /// App_Text_PhyCoverageLevel all read MIN_VALUE_CAPTION_TEMPLATE. Changing that one
        /// resource changes all four captions at once.
        /// </summary>
        public static string App_Text_RssiMin => Langs.MIN_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_RssiMax => Langs.MAX_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_NoiseMin => Langs.MIN_NOISE_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_NoiseMax => Langs.MAX_NOISE_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SnrMin => Langs.MIN_SNR_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SnrMax => Langs.MAX_SNR_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SirMin => Langs.MIN_SIR_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SirMax => Langs.MAX_SIR_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SecondaryRssiMin => Langs.MIN_SECONDARY_SIGNAL_CAPTION_TEMPLATE;
        public static string App_Text_SecondaryRssiMax => Langs.MAX_SECONDARY_SIGNAL_CAPTION_TEMPLATE;
        /// <summary>
        /// These three coverage-level captions have no min and max pair. They reuse the generic
        /// minimum caption key instead of having keys of their own.
        /// </summary>
        public static string App_Text_AccessPointQuantityCoverageLevel => Langs.MIN_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_BandCoverageLevel => Langs.MIN_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_PhyCoverageLevel => Langs.MIN_VALUE_CAPTION_TEMPLATE;
        /// <summary>
        /// Throughput, transmit-rate and Iperf captions, each on a dedicated MIN_ or
        /// MAX_*_VALUE_CAPTION_TEMPLATE key. The key names say TEMPLATE, but whether the texts hold
        /// placeholders is set by the resources, not here.
        /// </summary>
        public static string App_Text_DownloadMin => Langs.MIN_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_DownloadMax => Langs.MAX_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_UploadMin => Langs.MIN_UP_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_UploadMax => Langs.MAX_UP_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_TransmitMin => Langs.MIN_TX_RATE_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_TransmitMax => Langs.MAX_TX_RATE_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfTcpDownloadMin => Langs.MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfTcpDownloadMax => Langs.MAX_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfTcpUploadMin => Langs.MIN_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfTcpUploadMax => Langs.MAX_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfUdpDownloadMin => Langs.MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfUdpDownloadMax => Langs.MAX_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfUdpUploadMin => Langs.MIN_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfUdpUploadMax => Langs.MAX_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfUdpJitterMin => Langs.MIN_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_IperfUdpJitterMax => Langs.MAX_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE;
        /// <summary>
        /// Acceptable and critical threshold captions for the troubleshooting visualizations. They
        /// come in good and critical pairs per metric from TROUBLE_*_GOOD_ and
        /// *_CRITICAL_VALUE_CAPTION_TEMPLATE keys.
        /// </summary>
        public static string App_Text_SnrAcceptable => Langs.TROUBLE_SNR_GOOD_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SnrCritical => Langs.TROUBLE_SNR_CRITICAL_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_RssiAcceptable => Langs.TROUBLE_RSSI_GOOD_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_RssiCritical => Langs.TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_NoiseAcceptable => Langs.TROUBLE_NOISE_GOOD_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_NoiseCritical => Langs.TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SirAcceptable => Langs.TROUBLE_SIR_GOOD_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SirCritical => Langs.TROUBLE_SIR_CRITICAL_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SecondaryRssiAcceptable => Langs.TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_SecondaryRssiCritical => Langs.TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_DownloadAcceptable => Langs.TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_DownloadCritical => Langs.TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_UploadAcceptable => Langs.TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_TEMPLATE;
        public static string App_Text_UploadCritical => Langs.TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE;

        /// <summary>
        /// Property labels that mirror the legend captions above, mostly on *_PDF keys. RssiMin and
        /// the three coverage levels share Predictive_Export_PropertyRssiMin. Several maxima reuse
        /// VP_COL_* column keys that the Report_Max* fields also read.
        /// </summary>
        public static string App_Property_RssiMin => Langs.Predictive_Export_PropertyRssiMin;
        /// <summary>
        /// App_Property_RssiMax and Report_MaxRssi both read VP_COL_MAX_RSSI. App_Property_NoiseMax
        /// and Report_MaxNoise both read MAX_NOISE_VALUE_CAPTION_PDF, so report tables and property
        /// labels stay in step.
        /// </summary>
        public static string App_Property_RssiMax => Langs.VP_COL_MAX_RSSI;
        public static string App_Property_NoiseMin => Langs.MIN_NOISE_VALUE_CAPTION_PDF;
        public static string App_Property_NoiseMax => Langs.MAX_NOISE_VALUE_CAPTION_PDF;
        public static string App_Property_SnrMin => Langs.MIN_SNR_VALUE_CAPTION_PDF;
        public static string App_Property_SnrMax => Langs.MAX_SNR_VALUE_CAPTION_PDF;
        public static string App_Property_SirMin => Langs.MIN_SIR_VALUE_CAPTION_PDF;
        public static string App_Property_SirMax => Langs.MAX_SIR_VALUE_CAPTION_PDF;
        public static string App_Property_SecondaryRssiMin => Langs.MIN_SECONDARY_SIGNAL_CAPTION_PDF;
        public static string App_Property_SecondaryRssiMax => Langs.MAX_SECONDARY_SIGNAL_CAPTION_PDF;
        public static string App_Property_AccessPointQuantityCoverageLevel => Langs.Predictive_Export_PropertyRssiMin;
        public static string App_Property_BandCoverageLevel => Langs.Predictive_Export_PropertyRssiMin;
        public static string App_Property_PhyCoverageLevel => Langs.Predictive_Export_PropertyRssiMin;
        /// <summary>
        /// App_Property_DownloadMax and Report_MaxDownload share VP_COL_MAX_DOWNLOAD.
        /// App_Property_UploadMax and Report_MaxUpload share Survey_Property_UploadMax, and
        /// App_Property_TransmitMax and Report_MaxTransmit share MAX_TX_RATE_VALUE_CAPTION_PDF.
        /// </summary>
        public static string App_Property_DownloadMin => Langs.MIN_DOWN_SPEED_VALUE_CAPTION_PDF;
        public static string App_Property_DownloadMax => Langs.VP_COL_MAX_DOWNLOAD;
        public static string App_Property_UploadMin => Langs.Survey_Property_UploadMin;
        public static string App_Property_UploadMax => Langs.Survey_Property_UploadMax;
        public static string App_Property_TransmitMin => Langs.MIN_TX_RATE_VALUE_CAPTION_PDF;
        public static string App_Property_TransmitMax => Langs.MAX_TX_RATE_VALUE_CAPTION_PDF;
        /// <summary>
        /// The Iperf property labels mix key families. Minima mostly read MIN_*_PDF or
        /// Survey_Property_* keys, and maxima read VP_COL_MAX_IPERF_* column keys. The jitter pair
        /// is the exception, with both ends on *_PDF keys.
        /// </summary>
        public static string App_Property_IperfcpPDownloadMin => Langs.MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_PDF;
        public static string App_Property_IperfTcpDownloadMax => Langs.VP_COL_MAX_IPERF_TCP_DOWNLOAD;
        public static string App_Property_IperfTcpUploadMin => Langs.Survey_Property_IperfTCPUploadMin;
        public static string App_Property_IperfTcpUploadMax => Langs.VP_COL_MAX_IPERF_TCP_UPLOAD;
        public static string App_Property_IperfUdpDownloadMin => Langs.MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_PDF;
        public static string App_Property_IperfUdpDownloadMax => Langs.VP_COL_MAX_IPERF_UDP_DOWNLOAD;
        public static string App_Property_IperfUdpUploadMin => Langs.Survey_Property_IperfUDPUploadMin;
        public static string App_Property_IperfUdpUploadMax => Langs.VP_COL_MAX_IPERF_UDP_UPLOAD;
        public static string App_Property_IperfUdpJitterMin => Langs.MIN_IPERF_UDP_JITTER_VALUE_CAPTION_PDF;
        public static string App_Property_IperfUdpJitterMax => Langs.MAX_IPERF_UDP_JITTER_VALUE_CAPTION_PDF;
        /// <summary>
        /// Threshold property labels, one good and one critical per troubleshooting metric, on
        /// TROUBLE_*_VALUE_CAPTION_PDF keys. They parallel the App_Text_*Acceptable and *Critical
        /// captions member for member.
        /// </summary>
        public static string App_Property_SnrAcceptable => Langs.TROUBLE_SNR_GOOD_VALUE_CAPTION_PDF;
        public static string App_Property_SnrCritical => Langs.TROUBLE_SNR_CRITICAL_VALUE_CAPTION_PDF;
        public static string App_Property_RssiAcceptable => Langs.TROUBLE_RSSI_GOOD_VALUE_CAPTION_PDF;
        public static string App_Property_RssiCritical => Langs.TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_PDF;
        public static string App_Property_NoiseAcceptable => Langs.TROUBLE_NOISE_GOOD_VALUE_CAPTION_PDF;
        public static string App_Property_NoiseCritical => Langs.TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_PDF;
        public static string App_Property_SirAcceptable => Langs.TROUBLE_SIR_GOOD_VALUE_CAPTION_PDF;
        public static string App_Property_SirCritical => Langs.TROUBLE_SIR_CRITICAL_VALUE_CAPTION_PDF;
        public static string App_Property_SecondaryRssiAcceptable => Langs.TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_PDF;
        public static string App_Property_SecondaryRssiCritical => Langs.TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_PDF;
        public static string App_Property_DownloadAcceptable => Langs.TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_PDF;
        public static string App_Property_DownloadCritical => Langs.TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_PDF;
        public static string App_Property_UploadAcceptable => Langs.TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_PDF;
        public static string App_Property_UploadCritical => Langs.TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_PDF;

        /// <summary>
        /// Provides a localized string for "NoValue" element from the enum when displaying in UI.
        /// </summary>
        public static string App_DataPointMarkerType_None => Langs.App_FilterNoValue;

        /// <summary>
        /// Provides a localized string for "Simple" element from the enum when displaying in UI.
        /// </summary>
        public static string App_DataPointMarkerType_Simple => Langs.MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_SIMPLE;

        /// <summary>
        /// Provides a localized string for "Detailed" element from the enum when displaying in UI.
        /// </summary>
        public static string App_DataPointMarkerType_Detailed => Langs.MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_DETAILED;

        /// <summary>
        /// Provides a localized string for "NoValue" element from the enum when displaying in UI.
        /// </summary>
        public static string App_AccessPointMarkerType_None => Langs.App_FilterNoValue;

        /// <summary>
        /// Provides a localized string for "Small" element from the enum when displaying in UI.
        /// </summary>
        public static string App_AccessPointMarkerType_Small => Langs.Survey_AccessPointMarkerType_Small;

        /// <summary>
        /// Provides a localized string for "Medium" element from the enum when displaying in UI.
        /// </summary>
        public static string App_AccessPointMarkerType_Medium => Langs.Survey_AccessPointMarkerType_Medium;

        /// <summary>
        /// Provides a localized string for "Large" element from the enum when displaying in UI.
        /// </summary>
        public static string App_AccessPointMarkerType_Large => Langs.Survey_AccessPointMarkerType_Large;

        /// <summary>
        /// The search placeholder key SEARCH_PLACEHOLDER is shared with
        /// ProjectExplorer_TextBoxPlaceholder_Search and
        /// Predictive_TextBoxPlaceholder_RouterModelSearch. All three search boxes change together.
        /// </summary>
        public static string Filter_TextBoxPlaceholder_Search => Langs.SEARCH_PLACEHOLDER;

        /// <summary>
        /// Filter category names. Channel, Security and Vendor reuse VP_COL_* column keys, and
        /// ChannelWidth and PhyTypes reuse MENU_DISCOVER_FILTER_TYPE_* keys. The DataGridColumn_*,
        /// MenuItem_* and ToolTip_* fields near the end read the same keys.
        /// </summary>
        public static string Filter_Channel => Langs.VP_COL_CHANNEL;
        public static string Filter_ChannelWidth => Langs.MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH;
        public static string Filter_PhyTypes => Langs.MENU_DISCOVER_FILTER_TYPE_MODE;
        public static string Filter_Security => Langs.VP_COL_SECURITY;
        public static string Filter_Rssi => Langs.Discover_Filter_Rssi;
        public static string Filter_Vendor => Langs.VP_COL_VENDOR;
        /// <summary>
        /// Five signal-strength buckets, from weak to strong, each on its own FILTER_SIGNAL_* key.
        /// The numeric bounds of each bucket are not defined here.
        /// </summary>
        public static string Filter_Rssi_Weak => Langs.FILTER_SIGNAL_WEAK;
        public static string Filter_Rssi_Poor => Langs.FILTER_SIGNAL_POOR;
        public static string Filter_Rssi_Average => Langs.FILTER_SIGNAL_AVERAGE;
        public static string Filter_Rssi_Good => Langs.FILTER_SIGNAL_GOOD;
        public static string Filter_Rssi_Strong => Langs.FILTER_SIGNAL_STRONG;
        /// <summary>
        /// Filter_NoValue reads FILTER_VALUE_ANY. App_DataPointMarkerType_None and
        /// App_AccessPointMarkerType_None use App_FilterNoValue instead, so the two kinds of "no
        /// value" wording can differ.
        /// </summary>
        public static string Filter_NoValue => Langs.FILTER_VALUE_ANY;

        /// <summary>
        /// Filter selection count indicator.
        /// </summary>
        public static string Filter_Text_MultiCriteriaTag => Langs.App_FilterShortTagFormat;

        /// <summary>
        /// Filter panel labels. Filter_Button_Save reads msg019, the same key as
        /// App_MenuItem_FileSave. Filter_Button_Done shares DRAW_MAP_DONE_BUTTON_TITLE with
        /// Survey_Button_EndDrawing.
        /// </summary>
        public static string Filter_Button_OtherFilters => Langs.App_Button_OtherFilters;
        public static string Filter_Text_Filters => Langs.DISCOVER_FILTER_RESET_FILTERS_LABEL;
        public static string Filter_Button_Save => Langs.msg019;
        public static string Filter_Text_ChooseFilter => Langs.App_Text_ChooseFilter;
        public static string Filter_Button_Add => Langs.App_Button_AddFilter;
        public static string Filter_Text_SavedFilters => Langs.DISCOVER_FILTER_SAVED_SEARCHES_LABEL;
        public static string Filter_Button_Edit => Langs.DISCOVER_FILTER_BUTTON_EDIT_TITLE;
        public static string Filter_Button_Done => Langs.DRAW_MAP_DONE_BUTTON_TITLE;
        /// <summary>
        /// DISCOVER_FILTER_BUTTON_DELETE_TITLE serves as the generic delete or remove word.
        /// Project, zone, snapshot, wall, router, preset, material preset and antenna removal
        /// members read it too, so editing this one resource renames every one of those actions.
        /// </summary>
        public static string Filter_Button_Delete => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;

        /// <summary>
        /// Filter list items selection indicator.
        /// </summary>
        public static string Filter_Text_SelectedCount => Langs.App_Text_FilterListSelectionFormat;

        /// <summary>
        /// Empty-state text for the saved filter list, shown when it holds no entries.
        /// </summary>
        public static string Filter_Text_NoSavedFilters => Langs.DISCOVER_FILTER_NO_SAVED_SEARCHES;

        /// <summary>
        /// Welcome window header, description and confirm button, each on a WELCOME_WINDOW_* key.
        /// </summary>
        public static string Start_Text_Header => Langs.WELCOME_WINDOW_TITLE;
        public static string Start_Text_Description => Langs.WELCOME_WINDOW_SUBTITLE;
        public static string Start_Button_Confirm => Langs.WELCOME_WINDOW_BUTTON_START_TITLE;
        /// <summary>
        /// Calls HyperlinksFinder.Encode on each read with the EULA template and two (target, text)
        /// pairs: license page first, privacy page second. The Refs values are cast to string to
        /// fit the tuple element type. The other Encode calls in this class pass their Refs values
        /// without a cast.
        /// </summary>
        public static string Start_Text_Footer => HyperlinksFinder.Encode(Langs.WELCOME_WINDOW_EULA_TEMPLATE_STR_WIN,
            new (string, string)[] { ((string) Refs.LicenseAgreementPage, Langs.WELCOME_WINDOW_EULA_STR), ((string) Refs.PrivacyPolicyPage, Langs.WELCOME_WINDOW_PRIVACY_STR) });

        /// <summary>
        /// The sort options for the project explorer reuse keys from other screens. Sorting by name
        /// reads Survey_Text_ZoneName, and creation time reads
        /// Survey_ExplorerElementSortType_DateCreated.
        /// </summary>
        public static string ProjectExplorer_TextBoxPlaceholder_Search => Langs.SEARCH_PLACEHOLDER;
        /// <summary>
        /// ProjectExplorer_Text_Projects and Survey_Button_BackToProjects both read
        /// NUM_PROJECTS_MENU_TITLE_PART. Changing that resource changes the explorer heading and
        /// the back button together.
        /// </summary>
        public static string ProjectExplorer_Text_Projects => Langs.NUM_PROJECTS_MENU_TITLE_PART;
        public static string ProjectExplorer_ComboBox_SortByName => Langs.Survey_Text_ZoneName;
        public static string ProjectExplorer_ComboBox_SortByCreationTime => Langs.Survey_ExplorerElementSortType_DateCreated;
        public static string ProjectExplorer_ComboBox_SortByChangingTime => Langs.SURVEY_START_SCREEN_SORT_BY_DATE_MODIFIED;
        public static string ProjectExplorer_ComboBox_SortByLastOpeningTime => Langs.SURVEY_START_SCREEN_SORT_BY_DATE_OPENED;
        public static string ProjectExplorer_ComboBox_SortByZoneCount => Langs.Survey_ExplorerElementSortType_ZoneCount;

        /// <summary>
        /// Project explorer actions. Export reads BUTTON_EXPORT_SETUP_EXPORT_TITLE, which
        /// Pref_Button_ExportAliases and Predictive_Button_ExportRouterModelPresets also read.
        /// Single removal reads the generic delete key, while plural removal and merge use their
        /// own App_MenuItem_* keys.
        /// </summary>
        public static string ProjectExplorer_Button_CreateProject => Langs.NEW_SURVEY_START_SCREEN_ITEM_STR;
        public static string ProjectExplorer_MenuItem_OpenProject => Langs.OPEN_PROJECT_MENU_TITLE;
        public static string ProjectExplorer_MenuItem_MakeFavorite => Langs.MAKE_FAVORITE_PROJECT_MENU_TITLE;
        public static string ProjectExplorer_MenuItem_Unfavorite => Langs.App_MenuItem_Unfavorite;
        public static string ProjectExplorer_MenuItem_ExportProject => Langs.BUTTON_EXPORT_SETUP_EXPORT_TITLE;
        public static string ProjectExplorer_MenuItem_RemoveProject => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;
        public static string ProjectExplorer_MenuItem_RemoveProjects => Langs.App_MenuItem_RemoveProjects;
        public static string ProjectExplorer_MenuItem_MergeProjects => Langs.App_MenuItem_MergeProjects;

        /// <summary>
        /// Project details window texts. The Zones radio button reads Survey_RadioButton_Project,
        /// the same key as App_RadioButton_Project and the zone hint headers. This member name and
        /// its key name point at different things, so trace by key.
        /// </summary>
        public static string ProjectDetails_Caption => Langs.SurveyDetails_Caption;

        public static string ProjectDetails_RadioButton_Project => Langs.ProjectDetails_RadioButton_Project;
        public static string ProjectDetails_RadioButton_Zones => Langs.Survey_RadioButton_Project;
        public static string ProjectDetails_RadioButton_Snapshots => Langs.PROJECT_INFO_WINDOW_VIEW_SWITCH_SNAPSHOTS_TITLE;
        /// <summary>
        /// The description label reads SurveyExport_Text_Description, shared with
        /// ProjectCreation_Text_ProjectDescription and ProjectExport_Text_ProjectDescription. The
        /// placeholder key is likewise shared with the creation dialog.
        /// </summary>
        public static string ProjectDetails_Text_Description => Langs.SurveyExport_Text_Description;
        public static string ProjectDetails_Placeholder_Description => Langs.SURVEY_SIDEBAR_INFO_SURVEY_DESCRIPTION_PLACEHOLDER;
        /// <summary>
        /// Project and snapshot statistics labels. DataPointCount reads the same key as
        /// ProjectExport_Text_DataPointMarkers, and AccessPointCount reads
        /// Predictive_Label_SnapshotRouters.
        /// </summary>
        public static string ProjectDetails_Text_FileSize => Langs.PROJECT_INFO_WINDOW_DETAILS_PROJECT_SIZE_TITLE;
        public static string ProjectDetails_Text_CreationTime => Langs.PROJECT_INFO_WINDOW_DETAILS_PROJECT_CREATED_TITLE;
        public static string ProjectDetails_Text_ChangingTime => Langs.PROJECT_INFO_WINDOW_DETAILS_PROJECT_MODIFIED_TITLE;
        public static string ProjectDetails_Text_LastOpeningTime => Langs.SurveyDetails_Text_LastOpenningTime;
        public static string ProjectDetails_Text_BeginTime => Langs.SurveyDetails_Text_SnapshotBeginTime;
        public static string ProjectDetails_Text_EndTime => Langs.SurveyDetails_Text_SnapshotEndTime;
        public static string ProjectDetails_Text_Duration => Langs.PROJECT_INFO_WINDOW_SNAPSHOTS_DURATION_TITLE;
        public static string ProjectDetails_Text_ZoneCount => Langs.SurveyDetails_Text_ZoneCount;
        public static string ProjectDetails_Text_SnapshotCount => Langs.ProjectDetails_Text_SnapshotCount;
        public static string ProjectDetails_Text_DataPointCount => Langs.PROJECT_INFO_WINDOW_SNAPSHOTS_POINTS_TITLE;
        public static string ProjectDetails_Text_AccessPointCount => Langs.Predictive_Label_SnapshotRouters;
        /// <summary>
        /// Both remove tooltips read the generic delete key, so zone and snapshot removal show
        /// identical tooltips.
        /// </summary>
        public static string ProjectDetails_ToolTip_RemoveZone => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;
        public static string ProjectDetails_ToolTip_RemoveSnapshot => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;

        /// <summary>
        /// Project and zone creation dialog. The two invalid-canvas members are the validation
        /// texts for width and height. The map creation method label reads
        /// Predictive_Label_ChooseBlank, and the area outline option reads
        /// PREDICTIVE_BLANK_MAP_TITLE.
        /// </summary>
        public static string ProjectCreation_Caption_Project => Langs.SurveyProjectCreation_Caption;
        public static string ProjectCreation_Caption_Zone => Langs.ProjectCreation_Caption_Zone;
        public static string ProjectCreation_Text_ProjectName => Langs.Survey_Text_ProjectName;
        public static string ProjectCreation_Text_ZoneName => Langs.ProjectCreation_Text_ZoneName;
        public static string ProjectCreation_Text_ProjectDescription => Langs.SurveyExport_Text_Description;
        public static string ProjectCreation_TextBoxPlaceholder_ProjectDescription => Langs.SURVEY_SIDEBAR_INFO_SURVEY_DESCRIPTION_PLACEHOLDER;
        public static string ProjectCreation_Text_MapCreationMethod => Langs.Predictive_Label_ChooseBlank;
        public static string ProjectCreation_RadioButton_Load => Langs.MAP_TYPE_TITLE_LOAD_FILE;
        public static string ProjectCreation_RadioButton_Draw => Langs.Survey_Button_DrawMap;
        public static string ProjectCreation_RadioButton_AreaOutline => Langs.PREDICTIVE_BLANK_MAP_TITLE;
        public static string ProjectCreation_Text_CanvasSize => Langs.Survey_Text_CanvasSize;
        public static string ProjectCreation_Text_InvalidCanvasWidth => Langs.ProjectCreation_Text_InvalidCanvasWidth;
        public static string ProjectCreation_Text_InvalidCanvasHeight => Langs.ProjectCreation_Text_InvalidCanvasHeight;
        public static string ProjectCreation_Button_Select => Langs.SELECT_BUTTON_TITLE;

        /// <summary>
        /// Merge-projects dialog texts, all on MERGE_* and MERGED_* keys apart from the caption.
        /// </summary>
        public static string ProjectCombination_Caption => Langs.SurveyProjectCombination_Caption;
        public static string ProjectCombination_Text_ProjectName => Langs.MERGED_PROJECT_NAME_TITLE;
        public static string ProjectCombination_Text_SourceZones => Langs.MERGE_PROJECT_SOURCE_ZONES_TITLE;
        public static string ProjectCombination_Text_DestinationZones => Langs.MERGE_PROJECT_DESTINATION_ZONES_TITLE;
        public static string ProjectCombination_CheckBox_MergeZones => Langs.MERGE_PROJECT_MERGE_SIMILAR_CHECKBOX_TITLE;
        public static string ProjectCombination_Button_Merge => Langs.MERGE_PROJECTS_BUTTON_TITLE_WIN;

        /// <summary>
        /// The export caption and ProjectExport_Button_Export both read App_Button_Export, so the
        /// window title and its final button always match.
        /// </summary>
        public static string ProjectExport_Caption => Langs.App_Button_Export;
        public static string ProjectExport_Text_Header => Langs.EXPORT_WINDOW_TITLE;
        public static string ProjectExport_Text_Description => Langs.EXPORT_WINDOW_DESCRIPTION;

        /// <summary>
        /// Export mode choices and their descriptions. Quick export has two descriptions, one read
        /// from EXPORT_ITEM_DESCRIPTION_QUICK and one from a Predictive_* key, named per project
        /// kind. The other modes each have one description.
        /// </summary>
        public static string ProjectExport_RadioButton_AdvancedExport => Langs.EXPORT_ITEM_TITLE_ADVANCED;
        public static string ProjectExport_RadioButton_AdvancedExportDescription => Langs.EXPORT_ITEM_DESCRIPTION_ADVANCED;
        public static string ProjectExport_RadioButton_QuickExport => Langs.EXPORT_ITEM_TITLE_QUICK;
        public static string ProjectExport_RadioButton_QuickExportDescriptionSurvey => Langs.EXPORT_ITEM_DESCRIPTION_QUICK;
        public static string ProjectExport_RadioButton_QuickExportDescriptionPlanning => Langs.Predictive_Export_RadioButton_QuickExplanation;
        public static string ProjectExport_RadioButton_OnlyHeatmapExport => Langs.EXPORT_ITEM_TITLE_HEATMAP;
        public static string ProjectExport_RadioButton_OnlyHeatmapExportDescription => Langs.EXPORT_ITEM_DESCRIPTION_HEATMAP;
        public static string ProjectExport_RadioButton_RawDataExport => Langs.EXPORT_ITEM_TITLE_RAW;
        public static string ProjectExport_RadioButton_RawDataExportDescription => Langs.EXPORT_ITEM_DESCRIPTION_RAW;

        /// <summary>
        /// Export option checkboxes. The CHEBOX spelling in the key name must be kept when
        /// referencing it.
        /// </summary>
        public static string ProjectExport_CheckBox_IsOnlySurveyedPartEnabled => Langs.EXPORT_WINDOW_CHEBOX_ONLY_SURVEYED_TITLE;
        public static string ProjectExport_CheckBox_IsOpeningEnabled => Langs.Predictive_Export_CheckBox_IsOpenReport;

        /// <summary>
        /// Export wizard section names (*_MODE_NAME keys) and the matching page headers
        /// (EXPORT_ADVANCED_*_TITLE keys). Each section name is its own key, separate from its
        /// header.
        /// </summary>
        public static string ProjectExport_Text_ZonesAndSnapshots => Langs.ZONES_AND_SNAPSHOT_MODE_NAME;
        public static string ProjectExport_Text_Visualizations => Langs.VISUALIZATIONS_MODE_NAME;
        public static string ProjectExport_Text_ViewOptions => Langs.VIEW_OPTIONS_MODE_NAME;
        public static string ProjectExport_Text_Titles => Langs.TITLES_MODE_NAME;

        public static string ProjectExport_Text_ZonesAndSnapshotsHeader => Langs.EXPORT_ADVANCED_ZONES_AND_SNAPSHOTS_TITLE;
        public static string ProjectExport_Text_VisualizationsHeader => Langs.EXPORT_ADVANCED_VISUALIZATIONS_TITLE;

        /// <summary>
        /// Select-all and deselect-all share their keys with ActiveScanSelector_CheckBox_SelectAll,
        /// Survey_MenuItem_DeselectAllNetworks and the MenuItem_SelectAll and MenuItem_DeselectAll
        /// fields.
        /// </summary>
        public static string ProjectExport_MenuItem_SelectAll => Langs.EXPORT_SELECT_ALL_MENU_ITEM_TITLE;
        public static string ProjectExport_MenuItem_DeselectAll => Langs.EXPORT_DESELECT_ALL_MENU_ITEM_TITLE;

        /// <summary>
        /// Grouping labels for exporting per access point and per frequency band.
        /// </summary>
        public static string ProjectExport_Text_PerAccessPoints => Langs.EXPORT_PER_APS_TITLE;
        public static string ProjectExport_Text_PerFrequencyBand => Langs.EXPORT_PER_FREQ_TITLE;

        /// <summary>
        /// Advanced export view options. The access point name checkbox reads a Predictive_Export_*
        /// key, while the path checkbox reads PREFS_SURVEY_SHOW_PATH, a preference key.
        /// </summary>
        public static string ProjectExport_Text_ViewOptionsHeader => Langs.EXPORT_ADVANCED_VIEW_OPTIONS_TITLE;
        public static string ProjectExport_Text_General => Langs.ADVANCED_EXPORT_OPTIONS_GENERAL;
        public static string ProjectExport_CheckBox_IsTitlePageEnabled => Langs.ADVANCED_EXPORT_OPTIONS_TITLE_PAGE_CHECKBOX;
        public static string ProjectExport_CheckBox_IsContentsPageEnabled => Langs.ADVANCED_EXPORT_CONTENTS_TITLE;
        public static string ProjectExport_CheckBox_IsGeneralInfoPageEnabled => Langs.ADVANCED_EXPORT_PROJECT_TITLE;
        public static string ProjectExport_Text_AccessPointMarkers => Langs.ADVANCED_EXPORT_OPTIONS_APS_INDICATOR;
        public static string ProjectExport_Text_AccessPoints => Langs.ADVANCED_EXPORT_OPTIONS_APS_SECTION;
        public static string ProjectExport_CheckBox_IsAccessPointListEnabled => Langs.ADVANCED_EXPORT_OPTIONS_APS_LIST_CHECKBOX;
        public static string ProjectExport_CheckBox_IsAccessPointNamesVisible => Langs.Predictive_Export_CheckBox_IsNamesAps;
        public static string ProjectExport_Text_DataPointMarkers => Langs.PROJECT_INFO_WINDOW_SNAPSHOTS_POINTS_TITLE;
        public static string ProjectExport_CheckBox_IsPathVisible => Langs.PREFS_SURVEY_SHOW_PATH;

        /// <summary>
        /// Title-page field labels. Customer shares Predictive_Export_Label_Customer with
        /// Report_Customer, and Surveyor shares GP_SURVEYOR with Report_Surveyor, so the dialog
        /// labels match the generated report.
        /// </summary>
        public static string ProjectExport_Text_Date => Langs.ADVANCED_EXPORT_WINDOW_TITLES_DATE;
        public static string ProjectExport_Text_Location => Langs.PROJECT_INFO_WINDOW_DETAILS_PROJECT_LOCATION_TITLE;
        public static string ProjectExport_Text_ProjectDescription => Langs.SurveyExport_Text_Description;
        public static string ProjectExport_Text_Company => Langs.ADVANCED_EXPORT_WINDOW_TITLES_COMPANY;
        public static string ProjectExport_Text_Logo => Langs.ADVANCED_EXPORT_WINDOW_TITLES_LOGO;
        public static string ProjectExport_Text_Customer => Langs.Predictive_Export_Label_Customer;
        public static string ProjectExport_Text_Surveyor => Langs.GP_SURVEYOR;

        /// <summary>
        /// Wizard navigation buttons. Next reads App_Button_Next, also used by
        /// Predictive_Button_RouterWindowNext.
        /// </summary>
        public static string ProjectExport_Button_Back => Langs.App_Button_Back;
        public static string ProjectExport_Button_Next => Langs.App_Button_Next;
        public static string ProjectExport_Button_Export => Langs.App_Button_Export;
        public static string ProjectExport_CommonFileDialogCheckBox_IncludeLegend => Langs.CHECKBOX_SIMPLE_EXPORT_INCLUDE_LEGEND_TITLE;

        /// <summary>
        /// Advanced export progress caption and two formats. The AdvancedExportProgress key name
        /// ends in Format, but its placeholders are set by the resource, not here.
        /// </summary>
        public static string ProjectExportWait_Caption_AdvancedExport => Langs.EXPORT_PROGRESS_WINDOW_TITLE;
        public static string ProjectExportWait_Text_AdvancedExport => Langs.Wait_Text_AdvancedExport;
        public static string ProjectExportWait_Text_AdvancedExportProgress => Langs.Wait_Text_AdvancedExportProgressFormat;
        /// <summary>
        /// The interpolation hole {1} holds the integer literal 1, not a placeholder, so the text
        /// always begins with the digit 1. Only {"{0}"} inserts a real placeholder. For example
        /// string.Format(template, "Hall") gives "1 ", the zone noun, " - Hall". An empty App_Zone
        /// becomes an empty segment.
        /// </summary>
        public static string ProjectExportWait_Text_AdvancedExportZoneProgress => $"{1} {App_Zone} - {"{0}"}";
        /// <summary>
        /// Builds "{0} &lt;of&gt; {1} &lt;zones&gt; - {2}" from live App_Of and App_Zones text. For
        /// example string.Format(template, 3, 10, "Hall") gives "3", the of-word, "10", the zones
        /// noun, then "- Hall". If the localized words contain braces, string.Format rejects the
        /// template with a FormatException.
        /// </summary>
        public static string ProjectExportWait_Text_AdvancedExportZonesProgress => $"{"{0}"} {App_Of} {"{1}"} {App_Zones} - {"{2}"}";
        /// <summary>
        /// One placeholder for seconds, followed by the seconds label and the Remaining token. For
        /// example string.Format(template, 45) gives "45", the seconds label, then Remaining.
        /// Remaining is a static field, so it keeps the text captured at type initialization while
        /// the unit labels are re-read.
        /// </summary>
        public static string ProjectExportWait_Text_OneComponentTimeRemaining => $"{"{0}"} {App_SecondsShort} {Remaining}";
        /// <summary>
        /// Two placeholders: minutes in {0}, seconds in {1}. For example string.Format(template, 2,
        /// 30) gives "2", the minutes label, "30", the seconds label, then Remaining. The caller
        /// must pass the values in that order; swapping them shows seconds as minutes.
        /// </summary>
        public static string ProjectExportWait_Text_TwoComponentTimeRemaining => $"{"{0}"} {App_MinutesShort} {"{1}"} {App_SecondsShort} {Remaining}";
        /// <summary>
        /// Three placeholders for hours, minutes and seconds, in that order. For example
        /// string.Format(template, 1, 5, 0) gives "1", the hours label, "5", the minutes label,
        /// "0", the seconds label, then Remaining. Hours use App_HoursTiny, unlike the other units,
        /// which use their Short forms.
        /// </summary>
        public static string ProjectExportWait_Text_ThreeComponentTimeRemaining => $"{"{0}"} {App_HoursTiny} {"{1}"} {App_MinutesShort} {"{2}"} {App_SecondsShort} {Remaining}";

        /// <summary>
        /// Quick, heatmap-only and raw export share one caption key and one text key. All three
        /// wait windows look identical, and the text is the same one shown when opening a project
        /// (Wait_Caption_Default).
        /// </summary>
        public static string ProjectExportWait_Caption_QuickExport => Langs.EXPORT_PROGRESS_WINDOW_TITLE_UNI;
        public static string ProjectExportWait_Text_QuickExport => Langs.Predictive_Caption_WaitWindow_OpenProject;
        public static string ProjectExportWait_Caption_OnlyHeatmapExport => Langs.EXPORT_PROGRESS_WINDOW_TITLE_UNI;
        public static string ProjectExportWait_Text_OnlyHeatmapExport => Langs.Predictive_Caption_WaitWindow_OpenProject;
        public static string ProjectExportWait_Caption_RawDataExport => Langs.EXPORT_PROGRESS_WINDOW_TITLE_UNI;
        public static string ProjectExportWait_Text_RawDataExport => Langs.Predictive_Caption_WaitWindow_OpenProject;

        /// <summary>
        /// Snapshot merge dialog. The three tooltips explain why merging is unavailable: a snapshot
        /// with no computable data, a snapshot already merged, or too few selected. Key names keep
        /// the spellings AREADY and MRGED.
        /// </summary>
        public static string SnapshotCombination_Caption => Langs.SnapshotCombination_Caption;
        public static string SnapshotCombination_Text_Name => Langs.SnapshotCombination_Text_Name;
        public static string SnapshotCombination_Button_Merge => Langs.SnapshotCombination_Button_Merge;
        public static string SnapshotCombination_ToolTip_NotCalculableSnapshot => Langs.MERGE_SNAPSHOTS_NO_DATA_POINT_HINT;
        public static string SnapshotCombination_ToolTip_SnapshotAlreadyMerged => Langs.MERGE_SNAPSHOTS_AREADY_MRGED_HINT;
        public static string SnapshotCombination_ToolTip_FewSnapshotsSelected => Langs.MERGE_SNAPSHOTS_CANT_MERGE_BUTTON_HINT;

        /// <summary>
        /// Image loader texts. The no-value text reads App_Text_NoSelection, and the progress text
        /// reads Wait_Text_LoadingImage.
        /// </summary>
        public static string AppImageLoader_Text_NoValue => Langs.App_Text_NoSelection;
        public static string AppImageLoader_Button_Add => Langs.App_Button_AddImage;
        public static string AppImageLoader_Button_Replace => Langs.EXPORT_LOGO_REPLACE_IMAGE_BUTTON_TITLE;
        public static string AppImageLoader_Text_ImageLoadingProgress => Langs.Wait_Text_LoadingImage;

        /// <summary>
        /// Data point context menu. ResumeScan reads Survey_Button_EditSnapshot, the same key as
        /// App_Button_ResumeScanning. App_Button_EditSnapshot uses a separate Planning_* key.
        /// </summary>
        public static string SurveyDataPoint_MenuItem_Create => Langs.MENU_ITEM_SCAN;
        public static string SurveyDataPoint_MenuItem_Cancel => Langs.MENU_ITEM_CANCEL_SCAN;
        public static string SurveyDataPoint_MenuItem_Relocate => Langs.RELOCATE_POINT_ITEM_TITLE;
        public static string SurveyDataPoint_MenuItem_GoToHeatmaps => Langs.BUILD_HEATMAP_TOOLBAR_BUTTON_TITLE;
        public static string SurveyDataPoint_MenuItem_ResumeScan => Langs.Survey_Button_EditSnapshot;

        /// <summary>
        /// Active scan network selector. The count text reads
        /// SELECTED_NETWORKS_STRING_TEMPLATE_WIN, and the confirm button reads
        /// CONFIRM_BUTTON_TITLE.
        /// </summary>
        public static string ActiveScanSelector_Caption => Langs.ActSel_Caption;
        public static string ActiveScanSelector_Text_Header => Langs.ACTIVE_SCAN_NETWORKS_SELECT_WINDOW_TITLE;
        public static string ActiveScanSelector_Text_CountSelectedInfo => Langs.SELECTED_NETWORKS_STRING_TEMPLATE_WIN;
        public static string ActiveScanSelector_CheckBox_SelectAll => Langs.EXPORT_SELECT_ALL_MENU_ITEM_TITLE;
        public static string ActiveScanSelector_Button_Select => Langs.CONFIRM_BUTTON_TITLE;

        /// <summary>
        /// Each read runs string.Format with App_Name as argument {0}. A template without {0}
        /// simply omits the name, while one holding {1} or higher throws a FormatException on every
        /// read. A null template makes string.Format throw ArgumentNullException.
        /// </summary>
        public static string Reporter_Caption_Feedback => string.Format(Langs.Reporter_Caption_Feedback, Langs.App_Name);
        public static string Reporter_Caption_Crash => string.Format(Langs.Reporter_Caption_Crash, Langs.App_Name);
        /// <summary>
        /// Same pattern as the two captions above, applied to the feedback and crash labels. The
        /// app name is substituted freshly on each read.
        /// </summary>
        public static string Reporter_Text_Feedback => string.Format(Langs.Reporter_Label_Feedback, Langs.App_Name);
        public static string Reporter_Text_Crash => string.Format(Langs.Reporter_Label_Crash, Langs.App_Name);

        /// <summary>
        /// Reporter options and field labels. The log option reads Rep_RadioButton_Log, not a
        /// Reporter_* key.
        /// </summary>
        public static string Reporter_RadioButton_General => Langs.Reporter_RadioButton_General;
        public static string Reporter_RadioButton_Log => Langs.Rep_RadioButton_Log;
        public static string Reporter_Text_Comment => Langs.Reporter_Label_Comment;
        public static string Reporter_Text_Email => Langs.Reporter_Label_Email;

        /// <summary>
        /// Three button labels for the send stages: ready to post, preparing, posting to the
        /// server. Which one is shown at a given time is decided by the reporter's own state, not
        /// here.
        /// </summary>
        public static string Reporter_Button_Post => Langs.Reporter_Button_Post;
        public static string Reporter_Button_PreparingToPost => Langs.Reporter_Button_PreparingToPost;
        public static string Reporter_Button_PostingToServer => Langs.Reporter_Button_PostingToServer;

        /// <summary>
        /// Shared wizard texts. App_Button_Continue and Predictive_Button_Continue_Planning are
        /// separate keys, so the survey and planning wizards can word continue differently.
        /// </summary>
        public static string App_Text_PopupNoNetworks => Langs.NO_NETWORKS_INFO;
        public static string App_Button_Previous => Langs.Survey_Button_Previous;
        public static string App_Button_Continue => Langs.NEW_ZONE_WIZARD_CONTINUE_BUTTON_TITLE;
        public static string Predictive_Button_Continue_Planning => Langs.Predictive_Button_Continue;
        public static string App_Text_PaintPageHeader => Langs.NEW_ZONE_WIZARD_DRAW_TITLE;
        public static string App_Text_PaintPageDescription => Langs.NEW_ZONE_WIZARD_DRAW_DESCRIPTION;

        /// <summary>
        /// Paint tool tooltips, each reading the key with its own name. App_ToolTip_PaintExport is
        /// also read by Predictive_ToolTip_ExportMap and by the Predictive_MenuItem_ExportAntenna
        /// field.
        /// </summary>
        public static string App_ToolTip_PaintToolPolyline => Langs.App_ToolTip_PaintToolPolyline;
        public static string App_ToolTip_PaintToolRectangle => Langs.App_ToolTip_PaintToolRectangle;
        public static string App_ToolTip_PaintToolText => Langs.App_ToolTip_PaintToolText;
        public static string App_ToolTip_PaintToolHand => Langs.App_ToolTip_PaintToolHand;
        public static string App_ToolTip_PaintSettings => Langs.App_ToolTip_PaintSettings;
        public static string App_ToolTip_PaintExport => Langs.App_ToolTip_PaintExport;

        /// <summary>
        /// Calibration page texts. The line tool reads a Survey_* key and the rectangle tool a
        /// Predictive_Wizard_* key.
        /// </summary>
        public static string App_Text_CalibrationPageHeader => Langs.NEW_ZONE_WIZARD_CALIBRATION_TITLE;
        public static string App_Text_CalibrationPageDescription => Langs.NEW_ZONE_WIZARD_CALIBRATION_DESCRIPTION;
        public static string App_ToolTip_CalibrationToolLine => Langs.Survey_RadioButton_CalibrationToolLine;
        public static string App_ToolTip_CalibrationToolRectangle => Langs.Predictive_Wizard_RadioButton_MeasureSquare;
        public static string App_Text_CalibrationValue => Langs.Survey_Text_Value;

        /// <summary>
        /// Data point page and outline page headers and descriptions. The outline page reads
        /// Predictive_Label_AddWall and its explanation.
        /// </summary>
        public static string App_Text_DataPointPageHeader => Langs.NEW_ZONE_WIZARD_DATAPOINT_TITLE;
        public static string App_Text_DataPointPageDescription => Langs.NEW_ZONE_WIZARD_DATAPOINT_DESCRIPTION;

        public static string App_Text_OutlinePageHeader => Langs.Predictive_Label_AddWall;
        public static string App_Text_OutlinePageDescription => Langs.Predictive_Label_AddWallExplanation;

        /// <summary>
        /// App_Button_ForwardToHeatmaps and SurveyDataPoint_MenuItem_GoToHeatmaps both read
        /// BUILD_HEATMAP_TOOLBAR_BUTTON_TITLE.
        /// </summary>
        public static string App_Button_ResumeScanning => Langs.Survey_Button_EditSnapshot;
        public static string App_Button_EditSnapshot => Langs.Planning_Button_EditSnapshot;
        public static string App_Button_ForwardToHeatmaps => Langs.BUILD_HEATMAP_TOOLBAR_BUTTON_TITLE;
        public static string App_Button_ExportReport => Langs.BUTTON_EXPORT_REPORT_TITLE;
        public static string App_Button_Show => Langs.Survey_Button_Show;

        /// <summary>
        /// View menu toggles. The hint and add-access-point items come in show and hide pairs on
        /// separate keys, so the label shown depends on the current state chosen by the caller.
        /// IsAccessPointMarkerTitleVisible shares PREFS_SURVEY_SHOW_AP_TITLES with
        /// Pref_CheckBox_IsAccessPointNamesVisible.
        /// </summary>
        public static string App_MenuItem_IsMapVisible => Langs.PREFS_SURVEY_SHOW_MAP;
        public static string App_MenuItem_IsWallsVisible => Langs.Predictive_MenuItem_ShowWalls;
        public static string App_MenuItem_AccessPointMarkerTypes => Langs.Predictive_MenuItem_ShowAccessPointMarkerTypes;
        public static string App_MenuItem_IsAccessPointMarkerTitleVisible => Langs.PREFS_SURVEY_SHOW_AP_TITLES;
        public static string App_MenuItem_ShowHint => Langs.MENU_ITEM_SHOW_HINT;
        public static string App_MenuItem_HideHint => Langs.MENU_ITEM_HIDE_HINT;
        public static string App_MenuItem_ShowAddAccessPoint => Langs.PREDICTIVE_SHOW_ADD_ROUTER_BUTTON_MENU_TITLE;
        public static string App_MenuItem_HideAddAccessPoint => Langs.PREDICTIVE_HIDE_ADD_ROUTER_BUTTON_MENU_TITLE;

        /// <summary>
        /// Reads Survey_RadioButton_Project, the same key as ProjectDetails_RadioButton_Zones and
        /// the zone hint headers.
        /// </summary>
        public static string App_RadioButton_Project => Langs.Survey_RadioButton_Project;

        /// <summary>
        /// Project menu items. GetProjectInfo reads App_MenuItem_FileOpenProjectDetails, the same
        /// key as App_MenuItem_FileOpenProjectDetails in the Main region. RemoveZone uses the
        /// generic delete key.
        /// </summary>
        public static string App_MenuItem_GetProjectInfo => Langs.App_MenuItem_FileOpenProjectDetails;
        public static string App_MenuItem_EditZone => Langs.Predictive_MenuItem_ZoneEdit;
        public static string App_MenuItem_RemoveZone => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;
        public static string App_MenuItem_ExportProjectAliases => Langs.EXPORT_PROJECT_ALIASES_MENU_STR;
        public static string App_MenuItem_ImportProjectAliases => Langs.IMPORT_PROJECT_ALIASES_MENU_STR;
        public static string App_MenuItem_ApplyAliasesToProject => Langs.MENU_ITEM_SURVEY_PROJECT_APPLY_ALIASES;

        /// <summary>
        /// Heatmap gradient label and reset button. The reset key is shared with
        /// Pref_Button_HeatmapParametersReset.
        /// </summary>
        public static string App_Text_HeatmapGradient => Langs.PREFS_HEATMAP_GRADIENT_TITLE;
        public static string App_Button_HeatmapParametersReset => Langs.PREFS_HEATMAP_RESET_SETTINGS_BUTTON_TITLE;

        public static string Predictive_Button_EditZone => Langs.EDIT_ZONE_BUTTON_TITLE;

        /// <summary>
        /// Wall property labels. WallOrientation reads Predictive_Label_WallOrientetion and
        /// MultipleSelection reads Predictive_Label_MixedWalls; use these key names exactly as
        /// written.
        /// </summary>
        public static string Predictive_Label_WallMaterial => Langs.Predictive_Label_WallMaterial;
        public static string Predictive_Label_WallOrientation => Langs.Predictive_Label_WallOrientetion;
        public static string Predictive_Label_WallAbsorption => Langs.Predictive_Label_WallAbsorption;
        public static string Predictive_Label_WallReflection => Langs.Predictive_Label_WallReflection;
        public static string Predictive_Label_WallBend => Langs.Predictive_Label_WallBend;
        public static string Predictive_Label_WallAngle => Langs.Predictive_Label_WallAngle;
        public static string Predictive_Label_WallDimensions => Langs.Predictive_Label_WallDimensions;
        public static string Predictive_Label_WallPosition => Langs.Predictive_Label_WallPosition;
        public static string Predictive_Label_MultipleSelection => Langs.Predictive_Label_MixedWalls;
        public static string Predictive_Label_NoSelectedWalls => Langs.Predictive_Label_NoSelectedWalls;
        public static string Predictive_MenuItem_WallsUnjoint => Langs.Predictive_MenuItem_Unjoint;

        /// <summary>
        /// Default names for new walls, doors, windows and router models. Custom-material and
        /// custom-router defaults are separate members further down.
        /// </summary>
        public static string Predictive_DefaultNameWall => Langs.Predictive_DefaultNameWall;
        public static string Predictive_DefaultNameDoor => Langs.Predictive_DefaultNameDoor;
        public static string Predictive_DefaultNameWindow => Langs.Predictive_DefaultNameWindow;
        public static string Predictive_DefaultNameRouterModel => Langs.Predictive_DefaultNameRouterModel;

        /// <summary>
        /// Enable and disable menu texts for a router, on separate keys.
        /// </summary>
        public static string Predictive_MenuItem_RouterEnable => Langs.Predictive_MenuItem_RouterEnable;
        public static string Predictive_MenuItem_RouterDisable => Langs.Predictive_MenuItem_RouterDisable;

        /// <summary>
        /// Builds "&lt;band word&gt; {0} &lt;GHz&gt;" from two Langs keys with the {0} kept as a
        /// literal placeholder. For example string.Format(Predictive_Label_Band, "5") gives the
        /// band word, "5", then the GHz label. The menu items Band24, Band5 and Band6 build the
        /// same shape with fixed numbers instead.
        /// </summary>
        public static string Predictive_Label_Band => $"{Langs.App_FilterByBand} {"{0}"} {Langs.GHZ_DIM_STR}";
        /// <summary>
        /// Router labels reuse filter and column keys. Channel matches Filter_Channel, mode matches
        /// Filter_PhyTypes, and security and vendor match the VP_COL_* keys.
        /// </summary>
        public static string Predictive_Label_RouterChannel => Langs.VP_COL_CHANNEL;
        public static string Predictive_Label_RouterMode => Langs.MENU_DISCOVER_FILTER_TYPE_MODE;
        public static string Predictive_Label_RouterDirectionDiagram => Langs.Predictive_Label_RouterDirectionDiagram;
        /// <summary>
        /// The diagram-type radio buttons read keys spelled RadioButtnon and RadioButtno. Member
        /// and key names differ, so lookups must use the key text exactly.
        /// </summary>
        public static string Predictive_RadioButton_RouterCircularDiagramType => Langs.Predictive_RadioButtnon_RouterCircularDiagramType;
        public static string Predictive_RadioButton_RouterDirectionDiagramType => Langs.Predictive_RadioButtno_RouterDirectionDiagramType;
        public static string Predictive_Label_NotFoundRouterModel => Langs.Predictive_Label_NotFoundRouterModel;
        /// <summary>
        /// The default router alias reads PREDICTIVE_ROUTER_DEFAULT_NAME. The model and SSID labels
        /// reuse ROUTER_MODEL_TITLE and SSID_COLUMN_TITLE.
        /// </summary>
        public static string Predictive_DefaultAliasRouter => Langs.PREDICTIVE_ROUTER_DEFAULT_NAME;
        public static string Predictive_DefaultNameRouterVendor => Langs.Predictive_DefaultNameRouterVendor;
        public static string Predictive_Label_RouterModel => Langs.ROUTER_MODEL_TITLE;
        public static string Predictive_Label_RouterSSID => Langs.SSID_COLUMN_TITLE;
        public static string Predictive_Label_RouterSecurity => Langs.VP_COL_SECURITY;
        public static string Predictive_Label_RouterVendor => Langs.VP_COL_VENDOR;
        /// <summary>
        /// Search placeholders for router model and vendor lists, on keys spelled Placholder. A
        /// separate Predictive_TextBoxPlaceholder_RouterModelSearch member reads the general
        /// SEARCH_PLACEHOLDER instead.
        /// </summary>
        public static string Predictive_TextBoxPlacholder_RouterModelSearch => Langs.Predictive_TextBoxPlacholder_RouterModelSearch;
        public static string Predictive_TextBoxPlacholder_RouterVendorSearch => Langs.Predictive_TextBoxPlacholder_RouterVendorSearch;

        /// <summary>
        /// Visualization hints. RSSI and SIR have separate survey and predictive variants (the SIR
        /// one on a key spelled PLANING); the other hints serve both.
        /// </summary>
        public static string Survey_Text_RssiHint => Langs.VISUALIZE_HINT_RSSI;
        public static string Predictive_Text_RssiHint => Langs.VISUALIZE_HINT_RSSI_PLANNING;
        public static string App_Text_NoiseHint => Langs.VISUALIZE_HINT_NOISE;
        public static string App_Text_SnrHint => Langs.VISUALIZE_HINT_SNR;
        public static string Survey_Text_SirHint => Langs.VISUALIZE_HINT_SIR;
        public static string Predictive_Text_SirHint => Langs.VISUALIZE_HINT_SIR_PLANING;
        public static string App_Text_SecondaryRssiHint => Langs.VISUALIZE_HINT_RSSI_SECONDARY;
        public static string App_Text_AccessPointQuantityCoverageHint => Langs.VISUALIZE_HINT_APS_COUNT;
        public static string App_Text_BandCoverageHint => Langs.VISUALIZE_HINT_FREQ_COV;
        public static string App_Text_PhyCoverageHint => Langs.VISUALIZE_HINT_PHY_MODE;
        public static string App_Text_DownloadHint => Langs.VISUALIZE_HINT_DOWN_SPEED;
        public static string App_Text_UploadHint => Langs.VISUALIZE_HINT_UPLOAD_SPEED;
        public static string App_Text_TransmitHint => Langs.VISUALIZE_HINT_TX_RATE;
        public static string App_Text_IperfTcpDownloadHint => Langs.VISUALIZE_HINT_IPERF_TCP_DOWN_SPEED;
        public static string App_Text_IperfTcpUploadHint => Langs.VISUALIZE_HINT_IPERF_TCP_UPLOAD_SPEED;
        public static string App_Text_IperfUdpDownloadHint => Langs.VISUALIZE_HINT_IPERF_UDP_DOWN_SPEED;
        public static string App_Text_IperfUdpUploadHint => Langs.VISUALIZE_HINT_IPERF_UDP_UPLOAD_SPEED;
        public static string App_Text_IperfUdpJitterHint => Langs.VISUALIZE_HINT_UDP_JITTER;
        /// <summary>
        /// Troubleshooting hint texts from TROUBLE_DESCR_* keys, one per troubleshooting
        /// visualization.
        /// </summary>
        public static string App_Text_LowSnrHint => Langs.TROUBLE_DESCR_SNR_STR;
        public static string App_Text_LowRssiHint => Langs.TROUBLE_DESCR_RSSI_STR;
        public static string App_Text_HighNoiseHint => Langs.TROUBLE_DESCR_NOISE_STR;
        public static string App_Text_LowSirHint => Langs.TROUBLE_DESCR_SIR_STR;
        public static string App_Text_LowSecondaryRssiHint => Langs.TROUBLE_DESCR_RSSI_SECONDARY_STR;
        public static string App_Text_LowDownloadHint => Langs.TROUBLE_DESCR_DOWN_SPEED_STR;
        public static string App_Text_LowUploadHint => Langs.TROUBLE_DESCR_UP_SPEED_STR;
        /// <summary>
        /// Link title for help references, plus the hints for no selected networks, for an active
        /// scan and for adding routers in planning.
        /// </summary>
        public static string App_Text_HelpRefHint => Langs.HINT_LINK_TITLE;
        public static string Survey_Text_NoNetworksSelectedHint => Langs.VISUALIZE_HINT_NO_SELECTION;
        public static string Survey_Text_ScanningHint => Langs.HINT_SURVEY_SCAN;
        public static string Predictive_Text_AddingRoutersHint => Langs.HINT_PLANNING_ADD_ROUTER;

        #endregion

        #region Main

        /// <summary>
        /// Mode descriptions. Inspector reads a Discover key and Predictive reads a Planning key,
        /// so member names and key names use different words for the same modes.
        /// </summary>
        public static string Main_RadioButton_InspectorDescription => Langs.Main_RadioButton_DiscoverDescription;
        public static string Main_RadioButton_SurveyDescription => Langs.Main_RadioButton_SurveyDescription;
        public static string Main_RadioButton_PredictiveDescription => Langs.Main_RadioButton_PlanningDescription;
        /// <summary>
        /// Appends three dots to the live Pref_Caption text on each read. A change to
        /// Pref_Caption's key therefore changes the menu item too.
        /// </summary>
        public static string Main_MenuItem_Preferences => $"{Pref_Caption}...";
        public static string Main_MenuItem_SendFeedback => Langs.TOOLBAR_HELP_MENU_ITEM_SEND_FEEDBACK;
        /// <summary>
        /// Formats the help menu text with App_Name as {0} on each read. Formatting rules are the
        /// same as for the Reporter captions.
        /// </summary>
        public static string Main_MenuItem_Help => string.Format(Langs.Main_MenuItem_Help, Langs.App_Name);
        public static string Main_MenuItem_UpgradeLicense => Langs.UPGRADE_PRO_LICENSE_MENU_ITEM_TITLE;
        public static string App_MenuItem_File => Langs.App_MenuItem_File;
        /// <summary>
        /// Adapter menu. AdapterUnavailablePostfix reads a key whose name ends in Format, so any
        /// placeholders it holds are filled wherever the postfix is applied.
        /// </summary>
        public static string Main_MenuItem_Adapters => Langs.Main_TopMenu_Adapters;
        public static string Main_MenuItem_AdaptersAutoSwitch => Langs.App_MenuItem_AutoSwitchAdapter;
        public static string Main_MenuItem_AdapterUnavailablePostfix => Langs.App_MenuItem_AdapterUnavailableFormat;
        public static string App_MenuItem_CheckForUpdates => Langs.App_MenuItem_CheckForUpdates;
        public static string App_MenuItem_About => Langs.App_MenuItem_About;
        public static string Main_MenuItem_Quit => Langs.Main_MenuItem_Quit;

        /// <summary>
        /// File menu. Open reads MENU_PROJECT_IMPORT_TITLE, and Save As reads
        /// MENU_PROJECT_EXPORT_TITLE. Save reads msg019, shared with Filter_Button_Save.
        /// </summary>
        public static string App_MenuItem_FileCreate => Langs.App_MenuItem_FileCreate;
        public static string App_MenuItem_FileOpen => Langs.MENU_PROJECT_IMPORT_TITLE;
        public static string App_MenuItem_FileSave => Langs.msg019;
        public static string App_MenuItem_FileSaveAs => Langs.MENU_PROJECT_EXPORT_TITLE;
        public static string App_MenuItem_FileExportMap => Langs.App_MenuItem_FileExportMap;
        public static string App_MenuItem_FileExportReport => Langs.EXPORT_REPORT_TITLE;
        public static string App_MenuItem_FileOpenProjectDetails => Langs.App_MenuItem_FileOpenProjectDetails;

        #endregion

        #region Inspector

        /// <summary>
        /// Inspector status texts. Short and long status read *SelectionStatusFormat keys, so their
        /// placeholders come from the resources.
        /// </summary>
        public static string Inspector_Text_SearchingNetworks => Langs.DISCOVER_SEARCHING_STRING;
        public static string Inspector_Text_ShortStatus => Langs.Discover_Label_ShortSelectionStatusFormat;
        public static string Inspector_Text_LongStatus => Langs.Discover_Label_LongSelectionStatusFormat;
        public static string Inspector_Text_EmptyStateByErrorHeader => Langs.DISCOVER_ERROR_TITLE;
        /// <summary>
        /// Joins the scan-error sentence and a {0} placeholder with CR LF, so the error reason
        /// lands on its own line. For example string.Format(template, reason) gives the sentence, a
        /// line break, then the reason. Inspector_Text_EmptyStateByErrorReasonUnknown is the reason
        /// text for the unknown case.
        /// </summary>
        public static string Inspector_Text_EmptyStateByErrorDescription => $"{Langs.ERROR_WHILE_SCANING}\r\n{"{0}"}";
        /// <summary>
        /// Reuses UNKNOWN_ERROR_SAVING_PROJECT as the unknown scan-error reason, so this text
        /// changes whenever the project saving message is edited.
        /// </summary>
        public static string Inspector_Text_EmptyStateByErrorReasonUnknown => Langs.UNKNOWN_ERROR_SAVING_PROJECT;
        /// <summary>
        /// Two fixed texts joined with CR LF, with no placeholder. The result is ready to show
        /// without formatting.
        /// </summary>
        public static string Inspector_Text_EmptyStateByFilterDescription => $"{Langs.DISCOVER_NO_NETWORKS_STR}\r\n{Langs.DISCOVER_NO_NETWORKS_DESC_STR}";

        /// <summary>
        /// Alias menu items. The same three keys serve Survey_MenuItem_AddAlias, EditAlias and
        /// RemoveAlias, and the add and edit keys also serve the DgTextEdit captions.
        /// </summary>
        public static string Inspector_MenuItem_AddAlias => Langs.MENU_ITEM_ADD_ALIAS_TITLE;
        public static string Inspector_MenuItem_EditAlias => Langs.MENU_ITEM_EDIT_AP_ALIAS;
        public static string Inspector_MenuItem_RemoveAlias => Langs.Survey_MenuItem_RemoveAlias;

        /// <summary>
        /// Record texts for resume, adapter change, interval change and pause. Each key name ends
        /// in Format, so the values that fill them are supplied where the records are written.
        /// </summary>
        public static string Inspector_Text_ResumedFormat => Langs.Discover_Record_ResumedFormat;
        public static string Inspector_Text_AdapterChangedFormat => Langs.Discover_Record_AdapterChangedFormat;
        public static string Inspector_Text_ScanIntervalChangedFormat => Langs.Discover_Record_ScanIntervalChangedFormat;
        public static string Inspector_Text_PausedFormat => Langs.Discover_Record_PausedFormat;

        public static string Survey_MenuItem_AddAlias => Langs.MENU_ITEM_ADD_ALIAS_TITLE;
        public static string Survey_MenuItem_EditAlias => Langs.MENU_ITEM_EDIT_AP_ALIAS;
        public static string Survey_MenuItem_RemoveAlias => Langs.Survey_MenuItem_RemoveAlias;
        /// <summary>
        /// Custom group actions. Move-to-group comes in three forms: for one access point, for
        /// checked ones into this group, and for checked ones into a chosen group.
        /// </summary>
        public static string Survey_MenuItem_CopySsidBssid => Langs.MENU_ITEM_COPY_NET_NAME_AND_MAC;
        public static string Survey_MenuItem_AddCustomGroup => Langs.MENU_ITEM_SURVEY_ADD_GROUP;
        public static string Survey_MenuItem_RenameCustomGroup => Langs.MENU_ITEM_RENAME_CUSTOM_GROUP_TITLE;
        public static string Survey_MenuItem_RemoveCustomGroup => Langs.MENU_ITEM_REMOVE_CUSTOM_GROUP_TITLE;
        public static string Survey_MenuItem_CopyCustomGroupName => Langs.MENU_ITEM_COPY_GROUP_NAME;
        public static string Survey_MenuItem_MoveAccessPointToCustomGroup => Langs.Survey_MenuItem_MoveAccessPointToGroup;
        public static string Survey_MenuItem_MoveCheckedAccessPointsToThisCustomGroup => Langs.MENU_ITEM_MOVE_SELECTED_TO_THIS_GROUP_TITLE;
        public static string Survey_MenuItem_MoveCheckedAccessPointsToCustomGroup => Langs.MENU_ITEM_MOVE_SELECTED_TO_GROUP_TITLE;

        /// <summary>
        /// Copy-alias text for routers, on the MENU_ITEM_COPY_ROUTER_NAME key.
        /// </summary>
        public static string Predictive_MenuItem_CopyRouterAlias => Langs.MENU_ITEM_COPY_ROUTER_NAME;

        /// <summary>
        /// Access point tooltips read the SURVEY_SIDEBAR_INFO_NETWORK_* keys that
        /// SurveyPopup_Text_* and Survey_Text_AccessPoint* also read, so tooltip, popup and sidebar
        /// wording match.
        /// </summary>
        public static string AccessPointList_ToolTip_Ssid => Langs.SURVEY_SIDEBAR_INFO_NETWORK_SSID;
        public static string AccessPointList_ToolTip_Bssid => Langs.SURVEY_SIDEBAR_INFO_NETWORK_BSSID;
        public static string AccessPointList_ToolTip_Vendor => Langs.SURVEY_SIDEBAR_INFO_NETWORK_VENDOR;
        public static string AccessPointList_ToolTip_PhyTypes => Langs.SURVEY_SIDEBAR_INFO_NETWORK_PHY;
        public static string AccessPointList_ToolTip_Security => Langs.SURVEY_SIDEBAR_INFO_NETWORK_SECURITY;
        public static string AccessPointList_ToolTip_Channel => Langs.SURVEY_SIDEBAR_INFO_NETWORK_CHANNEL;
        public static string AccessPointList_ToolTip_Alias => Langs.SURVEY_SIDEBAR_INFO_NETWORK_ALIAS;

        public static string SurveyPopup_Text_AccessPointHeader => Langs.SurveyPopup_Text_AccessPointHeader;
        public static string SurveyPopup_Text_Ssid => Langs.SURVEY_SIDEBAR_INFO_NETWORK_SSID;
        public static string SurveyPopup_Text_Bssid => Langs.SURVEY_SIDEBAR_INFO_NETWORK_BSSID;
        public static string SurveyPopup_Text_Vendor => Langs.SURVEY_SIDEBAR_INFO_NETWORK_VENDOR;
        public static string SurveyPopup_Text_Alias => Langs.SURVEY_SIDEBAR_INFO_NETWORK_ALIAS;
        public static string SurveyPopup_Text_Channel => Langs.SURVEY_SIDEBAR_INFO_NETWORK_CHANNEL;
        public static string SurveyPopup_Text_Phy => Langs.SURVEY_SIDEBAR_INFO_NETWORK_PHY;
        public static string SurveyPopup_Text_Security => Langs.SURVEY_SIDEBAR_INFO_NETWORK_SECURITY;

        /// <summary>
        /// Checkbox text for a custom position in the survey popup.
        /// </summary>
        public static string SurveyPopup_CheckBox_IsCustomPositionEnabled => Langs.SurveyPopup_CheckBox_IsCustomPositionEnabled;


        /// <summary>
        /// Provides a localized string for "Sample points" context menu section in UI.
        /// </summary>
        public static string Survey_MenuItem_DataPointMarkerTypes => Langs.GP_DATAPOINTS;

        /// <summary>
        /// Provides a localized string for "Show path" context menu item in UI.
        /// </summary>
        public static string Survey_MenuItem_IsPathVisible => Langs.MENU_ITEM_SURVEY_TOGGLE_PATH;

        /// <summary>
        /// Provides a localized string for "Show interpolated area" context menu item in UI.
        /// </summary>
        public static string Survey_MenuItem_IsInterpolatedRegionVisible => Langs.Survey_MenuItem_IsInterpolatedRegionVisible;

        /// <summary>
        /// Provides a localized string for "Show unmeasured area" context menu item in UI.
        /// </summary>
        public static string Survey_MenuItem_IsUnmeasuredRegionVisible => Langs.PREFS_SURVEY_GREY_UNMESURED;

        /// <summary>
        /// Provides a localized string for to "Additional scans" parameters indicator in UI.
        /// </summary>
        public static string Survey_DropDownButton_ActiveScanFormat => Langs.ACTIVE_SCAN_POPUP_PREFIX;

        /// <summary>
        /// Provides a localized string for "Disabled" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_ActiveScanEnableType_Disabled => Langs.ACTIVE_SCAN_DISABLED;

        /// <summary>
        /// Provides a localized string for "ForChecked" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_ActiveScanEnableType_ForChecked => Langs.ACTIVE_SCAN_ENABLE_SELECTED;

        /// <summary>
        /// Provides a localized string for "ForCheckedFormat" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_ActiveScanEnableType_ForCheckedFormat => Langs.Survey_ActiveScanEnableType_ForCheckedFormat;

        /// <summary>
        /// Provides a localized string for "ForCurrent" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_ActiveScanEnableType_ForCurrent => Langs.ACTIVE_SCAN_ENABLE_CONNECTED;

        /// <summary>
        /// Survey toolbar. Configurate reads ACTIVE_SCAN_CONFIGURE_BUTTON_TITLE. BackToProjects
        /// shares NUM_PROJECTS_MENU_TITLE_PART with the project explorer heading.
        /// </summary>
        public static string Survey_Button_StartScan => Langs.Survey_Button_StartScan;
        public static string Survey_Button_BackToProjects => Langs.NUM_PROJECTS_MENU_TITLE_PART;
        public static string Survey_Button_Configurate => Langs.ACTIVE_SCAN_CONFIGURE_BUTTON_TITLE;
        public static string Survey_Button_DrawMap => Langs.Survey_Button_DrawMap;
        public static string Survey_Button_EndDrawing => Langs.DRAW_MAP_DONE_BUTTON_TITLE;

        /// <summary>
        /// Snapshot and zone management menu items. The key names keep the spelling SNAPHOTS.
        /// </summary>
        public static string Survey_MenuItem_MergeSnapshots => Langs.MENU_ITEM_MERGE_SNAPHOTS_TITLE;
        public static string App_MenuItem_ManageSnapshots => Langs.MENU_ITEM_MANAGE_SNAPHOTS_TITLE;
        public static string App_MenuItem_ManageZones => Langs.MENU_ITEM_MANAGE_ZONES_TITLE;

        /// <summary>
        /// Format text for data point radius descriptions. Its placeholders come from the resource,
        /// and the per-size description members that follow are likely what fills them.
        /// </summary>
        public static string Survey_DataPointRadiusTypeDescriptionFormat => Langs.Survey_DataPointRadiusTypeDescriptionFormat;

        /// <summary>
        /// Provides a localized string for "ExtraSmall" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusTypeDescription_Extra => Langs.Survey_DataPointRadiusTypeDescription_Extra;

        /// <summary>
        /// Provides a localized string for "Large" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusTypeDescription_Large => Langs.Survey_DataPointRadiusTypeDescription_Large;

        /// <summary>
        /// Provides a localized string for "Medium" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusTypeDescription_Medium => Langs.Survey_DataPointRadiusTypeDescription_Medium;

        /// <summary>
        /// Provides a localized string for "Small" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusTypeDescription_Small => Langs.Survey_DataPointRadiusTypeDescription_Small;

        /// <summary>
        /// Provides a localized string for "Tiny" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusTypeDescription_Tiny => Langs.Survey_DataPointRadiusTypeDescription_Tiny;

        /// <summary>
        /// Provides a localized string for "VeryLarge" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusTypeDescription_VeryLarge => Langs.ZONE_TYPE_OUTDOR_MEDIUM_HOUSING;

        /// <summary>
        /// Provides a localized string for "ExtraSmall" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusType_Extra => Langs.NEW_ZONE_WIZARD_DATAPOINT_POINT_RADIUS_EXTRA;

        /// <summary>
        /// Provides a localized string for "Large" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusType_Large => Langs.Survey_AccessPointMarkerType_Large;

        /// <summary>
        /// Provides a localized string for "Medium" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusType_Medium => Langs.Survey_AccessPointMarkerType_Medium;

        /// <summary>
        /// Provides a localized string for "Small" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusType_Small => Langs.Survey_AccessPointMarkerType_Small;

        /// <summary>
        /// Provides a localized string for "Tiny" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusType_Tiny => Langs.Survey_DataPointRadiusType_Tiny;

        /// <summary>
        /// Provides a localized string for "VeryLarge" element from the enum when displaying in UI.
        /// </summary>
        public static string Survey_DataPointRadiusType_VeryLarge => Langs.Survey_DataPointRadiusType_VeryLarge;

        /// <summary>
        /// Network selection menu. Deselect-all reuses the export deselect key, and the by-channel
        /// items reuse Discover_* keys, shared with the MenuItem_AddByChannel and
        /// MenuItem_SelectByChannel fields.
        /// </summary>
        public static string Survey_MenuItem_SelectAllNetworks => Langs.Survey_MenuItem_SelectAllNetworks;
        public static string Survey_MenuItem_DeselectAllNetworks => Langs.EXPORT_DESELECT_ALL_MENU_ITEM_TITLE;
        public static string Survey_MenuItem_SelectAvailableNetworks => Langs.Survey_MenuItem_SelectAvailableNetworks;
        public static string Survey_MenuItem_SelectNetworksByChannel => Langs.Discover_MenuItem_SelectByChannel;
        public static string Survey_MenuItem_AddNetworksByChannel => Langs.Discover_MenuItem_AddByChannel;

        /// <summary>
        /// Font sizes reuse the access point marker size keys. Large, regular and small read the
        /// same text as the marker types and as Survey_DataPointRadiusType_Large, Medium and Small.
        /// </summary>
        public static string Survey_MenuItem_FontSizeLarge => Langs.Survey_AccessPointMarkerType_Large;
        public static string Survey_MenuItem_FontSizeRegular => Langs.Survey_AccessPointMarkerType_Medium;
        public static string Survey_MenuItem_FontSizeSmall => Langs.Survey_AccessPointMarkerType_Small;

        /// <summary>
        /// Networks tab and map-loading option. The second reads msg008.
        /// </summary>
        public static string Survey_RadioButton_Networks => Langs.SURVEY_SIDEBAR_SWITCH_BUTTON_NETWORKS_TITLE;
        public static string Survey_RadioButton_ZoneMapCreationMethodLoad => Langs.msg008;

        /// <summary>
        /// Active scan labels. The parameters title shares POPUP_ACTIVE_STR with
        /// App_Text_ActiveScanVisualizations, and the description reads a key spelled ACTIEV.
        /// </summary>
        public static string Survey_Text_AccessPointDetectionProximity => Langs.MIN_SHOW_AP_VALUE_CAPTION_TEMPLATE;
        public static string Survey_Text_ActiveScanParameters => Langs.POPUP_ACTIVE_STR;
        public static string Survey_Text_ActiveScanParametersDescription => Langs.NEW_ZONE_WIZARD_ACTIEV_SCAN_DESCRIPTION;
        /// <summary>
        /// Default name for a new custom group.
        /// </summary>
        public static string App_DefaultCustomGroupName => Langs.Survey_DefaultCustomGroupName;

        /// <summary>
        /// Sidebar info headings and fields. The two counts read keys spelled NUUMBER, and the
        /// access point fields share the SURVEY_SIDEBAR_INFO_NETWORK_* keys.
        /// </summary>
        public static string Survey_Text_GroupInfo => Langs.SURVEY_SIDEBAR_INFO_GROUP_TITLE;
        public static string Survey_Text_GroupItemCount => Langs.SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_NETWORKS;
        public static string Survey_Text_GroupCheckedItemCount => Langs.SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_SELECTED_NETWORKS;
        public static string Survey_Text_AccessPointInfo => Langs.SURVEY_SIDEBAR_INFO_NETWORKS_TITLE;
        public static string Survey_Text_AccessPointSsid => Langs.SURVEY_SIDEBAR_INFO_NETWORK_SSID;
        public static string Survey_Text_AccessPointBssid => Langs.SURVEY_SIDEBAR_INFO_NETWORK_BSSID;
        public static string Survey_Text_AccessPointAlias => Langs.SURVEY_SIDEBAR_INFO_NETWORK_ALIAS;
        public static string Survey_Text_AccessPointVendor => Langs.SURVEY_SIDEBAR_INFO_NETWORK_VENDOR;
        public static string Survey_Text_AccessPointPhy => Langs.SURVEY_SIDEBAR_INFO_NETWORK_PHY;
        public static string Survey_Text_AccessPointSecurity => Langs.SURVEY_SIDEBAR_INFO_NETWORK_SECURITY;
        public static string Survey_Text_AccessPointChannel => Langs.SURVEY_SIDEBAR_INFO_NETWORK_CHANNEL;
        /// <summary>
        /// Prompt shown when no tree item is chosen.
        /// </summary>
        public static string Survey_Text_ChooseTreeViewItem => Langs.Survey_Text_ChooseTreeViewItem;

        #endregion

        #region Pref

        /// <summary>
        /// Pref_Caption is also read by Main_MenuItem_Preferences, which adds three dots. Other
        /// labels here read PREFS_* keys, some with spellings such as ALISES and EARSE that must be
        /// kept.
        /// </summary>
        public static string Pref_Caption => Langs.Pref_Caption;
        public static string Pref_Text_AccessPointMarkers => Langs.PREFS_SURVEY_AP_MARKERS_SIZE_TITLE;
        public static string Pref_Text_ActiveScanDelay => Langs.PREFS_ACTIVE_SCAN_DELAY_TITLE;
        public static string Pref_Text_AliasesHeader => Langs.PREFS_ALISES_LORLATO_WIDE_ALIASES_TITLE;
        public static string Pref_Text_AnalyticsExplanation => Langs.PREFS_ENABLE_ANALITICS_DESCRIPTION;
        public static string Pref_Text_ChooseVisualization => Langs.PREFS_HEATMAP_SETTINGS_FOR_TITLE;
        public static string Pref_Text_ClearHistory => Langs.PREFS_DISCOVER_EARSE_OLD_DATA;
        public static string Pref_Text_ClearInactiveNetworks => Langs.Pref_Text_ClearInactiveNetworks;
        public static string Pref_Text_DataPointMarkers => Langs.PREFS_SURVEY_SAMPLE_INDICATOR_TYPE_TITLE;
        /// <summary>
        /// These development-only headings are fixed English literals. They do not change with the
        /// current localization.
        /// </summary>
        public static string Pref_Text_DevelopmentDisclaimer => "These settings are only visible in the LorlaTo Beta Edition.";
        public static string Pref_Text_DevelopmentGeneralSettingsHeader => "General settings:";
        public static string Pref_Text_DevelopmentHeatmapsSettingsHeader => "Heatmaps settings:";
        public static string Pref_Text_DevelopmentInfoHeader => "Info:";
        /// <summary>
        /// Member names say Https while their keys say Http. The four HTTP test settings map one to
        /// one onto the Pref_Text_Http* keys.
        /// </summary>
        public static string Pref_Text_HttpsDownloadPackageSize => Langs.Pref_Text_HttpDownloadPackageSize;
        public static string Pref_Text_HttpsDownloadUri => Langs.Pref_Text_HttpDownloadUrl;
        public static string Pref_Text_HttpsUploadPackageSize => Langs.Pref_Text_HttpUploadPackageSize;
        public static string Pref_Text_HttpsUploadUri => Langs.Pref_Text_HttpUploadUrl;
        /// <summary>
        /// Iperf settings. Duration, window size and stream count read PREFS_ or IPERF_* keys,
        /// while Pref_Text_IperfVersion is a fixed English literal.
        /// </summary>
        public static string Pref_Text_IperfPort => Langs.Pref_Text_IperfServerPort;
        public static string Pref_Text_IperfHost => Langs.Pref_Text_IperfServerUrl;
        public static string Pref_Text_IperfTestDuration => Langs.PREFS_ACTIVE_SCAN_IPERF_DURATION;
        public static string Pref_Text_IperfWindowSize => Langs.IPERF_BUFFER_SIZE_TITLE;
        public static string Pref_Text_IperfParallelStreamCount => Langs.IPERF_STREAMS_TITLE;
        public static string Pref_Text_IperfVersion => "Iperf version:";
        /// <summary>
        /// The language header and the auto-detect entry are fixed English literals. The header
        /// text states that a restart is required after changing the language.
        /// </summary>
        public static string Pref_Text_LanguageHeader => "Language (restart required):";
        public static string Pref_MenuItem_Auto => "(auto detect)";
        /// <summary>
        /// Each language name is written in its own language and is fixed, so it reads the same
        /// whatever localization is active.
        /// </summary>
        public static string Pref_MenuItem_DeDe => "Deutsch";
        public static string Pref_MenuItem_EnUs => "English";
        public static string Pref_MenuItem_EsEs => "Español";
        public static string Pref_MenuItem_FrFr => "Français";
        public static string Pref_MenuItem_JaJp => "日本語";
        public static string Pref_MenuItem_PtPt => "Português";
        /// <summary>
        /// Fixed English heading, like the other Development* headings.
        /// </summary>
        public static string Pref_Text_DevelopmentNotificationSettingsHeader => "Notification settings:";
        public static string Pref_Text_ScanCount => Langs.PREFS_SURVEY_NUMBER_OF_MES_IN_SAMPLE_TITLE;
        public static string Pref_Text_ScanInterval => Langs.PREFS_DISCOVER_SCAN_INTERVAL_TITLE;

        /// <summary>
        /// Preference buttons. Export aliases reuses BUTTON_EXPORT_SETUP_EXPORT_TITLE and import
        /// reuses PREFS_ALIASES_IMPORT_BUTTON_TITLE, both also used by the router preset and
        /// antenna import or export buttons.
        /// </summary>
        public static string Pref_Button_ActiveScanReset => Langs.Pref_Button_ActiveScanReset;
        public static string Pref_Button_ClearAliases => Langs.PREFS_ALIASES_FORGET_BUTTON_TITLE;
        public static string Pref_Button_ExportAliases => Langs.BUTTON_EXPORT_SETUP_EXPORT_TITLE;
        public static string Pref_Button_HeatmapParametersReset => Langs.PREFS_HEATMAP_RESET_SETTINGS_BUTTON_TITLE;
        public static string Pref_Button_ImportAliases => Langs.PREFS_ALIASES_IMPORT_BUTTON_TITLE;
        public static string Pref_Button_IperfConnectionTest => Langs.Pref_Button_IperfConnectionTest;

        /// <summary>
        /// Preference page names. Development is a fixed English literal, and the others read Langs
        /// keys.
        /// </summary>
        public static string Pref_RadioButton_ActiveScan => Langs.Pref_RadioButton_ActiveScan;
        public static string Pref_RadioButton_Aliases => Langs.PREFS_TOOLBAR_ALIASES_LABEL;
        public static string Pref_RadioButton_Development => "Development";
        public static string Pref_RadioButton_Heatmap => Langs.PREFS_TOOLBAR_HEATMAP_LABEL;
        public static string Pref_RadioButton_Http => Langs.Pref_RadioButton_Http;
        public static string Pref_RadioButton_Iperf => Langs.Pref_RadioButton_Iperf;
        public static string Pref_RadioButton_Privacy => Langs.PREFS_TOOLBAR_PRIVACY;
        public static string Pref_RadioButton_SharedSettings => Langs.Pref_RadioButton_SharedSettings;

        /// <summary>
        /// Preference checkboxes. Several reuse view-menu keys, such as the path, map and
        /// unmeasured-area toggles, so a preference and its menu twin show the same words.
        /// </summary>
        public static string Pref_CheckBox_IsAccessPointNamesVisible => Langs.PREFS_SURVEY_SHOW_AP_TITLES;
        public static string Pref_CheckBox_IsAnalyticsEnabled => Langs.PREFS_ENABLE_ANALITICS_CHECKBOX_TITLE;
        /// <summary>
        /// Fixed English literals for checkboxes that have no Langs key. Like the other literals,
        /// they stay in English in every localization.
        /// </summary>
        public static string Pref_CheckBox_IsBetaAnalyticsEnabled => "Enable analytics with debug mode";
        public static string Pref_CheckBox_IsTemporaryDirectoryShared => "Use a single temporary directory (restart required)";
        public static string Pref_CheckBox_IsDataBetweenPointVisible => Langs.Survey_MenuItem_IsInterpolatedRegionVisible;
        public static string Pref_CheckBox_IsGrayedOut => Langs.PREFS_SURVEY_GREY_UNMESURED;
        public static string Pref_CheckBox_IsHttpsTestsEnabled => Langs.Pref_CheckBox_IsHttpTestEnabled;
        public static string Pref_CheckBox_IsIperfTcpTestsEnabled => Langs.Pref_CheckBox_IsIperfTcpTestEnabled;
        public static string Pref_CheckBox_IsIperfUdpTestsEnabled => Langs.Pref_CheckBox_IsIperfUdpTestEnabled;
        /// <summary>
        /// More fixed English checkbox texts for isolines, no-walls notification, sample project
        /// notification, start window and triangulation.
        /// </summary>
        public static string Pref_CheckBox_IsIsolinesVisible => "Show isolines";
        public static string Pref_CheckBox_IsMapVisible => Langs.PREFS_SURVEY_SHOW_MAP;
        public static string Pref_CheckBox_IsNoWallsNotificationEnabled => "Show no-walls notification";
        public static string Pref_CheckBox_IsPathVisible => Langs.MENU_ITEM_SURVEY_TOGGLE_PATH;
        public static string Pref_CheckBox_IsSampleProjectNotificationEnabled => "Show sample project notification";
        public static string Pref_CheckBox_IsSoundNotificationEnabled => Langs.Pref_CheckBox_IsSoundNotificationEnabled;
        public static string Pref_CheckBox_IsStartWindowAlwaysShowEnabled => "Always show start window";
        public static string Pref_CheckBox_IsTriangulationVisible => "Show triangulation";
        public static string Pref_CheckBox_UseIperfTcpSpeedForIperfUdpTests => Langs.Pref_CheckBox_UseTcpSpeed;

        /// <summary>
        /// BSSID column of the preferences grid, read from VP_COL_BSSID, like the other BSSID
        /// members.
        /// </summary>
        public static string Pref_DataGridColumn_Bssid => Langs.VP_COL_BSSID;

        #endregion

        #region Updater

        /// <summary>
        /// Updater dialog. The header and prompt members read *Format keys, so version or size
        /// values are filled wherever they are shown.
        /// </summary>
        public static string Updater_Caption => Langs.Upd_Caption;
        public static string Updater_Text_PackageAvailableHeader => Langs.Update_Text_PackageAvailableHeaderFormat;
        public static string Updater_Text_PackageAvailablePrompt => Langs.Update_Text_PackageAvailablePromptFormat;
        public static string Updater_Text_PackageReadyHeader => Langs.Update_Text_PackageReadyHeaderFormat;
        public static string Updater_Text_PackageReadyPrompt => Langs.Update_Text_PackageReadyPromptFormat;
        public static string Updater_CheckBox_IsAutodownloadEnabled => Langs.Upd_CheckBox_IsAutodownloadEnabled;
        public static string Updater_Button_Later => Langs.Upd_Button_Later;
        public static string Updater_Button_Skip => Langs.Upd_Button_Skip;
        public static string Updater_Button_Update => Langs.Upd_Button_Update;

        #endregion

        #region Wait

        /// <summary>
        /// The default wait caption reads the same key as the quick, heatmap and raw export wait
        /// texts.
        /// </summary>
        public static string Wait_Caption_Default => Langs.Predictive_Caption_WaitWindow_OpenProject;
        public static string Wait_Caption_AppUpdate => Langs.Wait_Caption_AppUpdate;
        public static string Wait_Text_AppUpdateDownloadFormat => Langs.Wait_Text_AppUpdateDownloadFormat;
        public static string Wait_Description_AppUpdateDownloadFormat => Langs.Wait_Description_AppUpdateDownloadFormat;
        /// <summary>
        /// These member names end in Format, but their keys do not. Whether the texts hold
        /// placeholders is set by the resources.
        /// </summary>
        public static string Wait_Text_OpeningProjectFormat => Langs.Wait_Text_OpeningProject;
        public static string Wait_Text_SavingProjectFormat => Langs.Wait_Text_SavingProject;
        public static string Wait_Text_CreatingMergedProjectFormat => Langs.Wait_Text_CreatingMergedProjectFormat;
        public static string Wait_Text_CheckingForUpdates => Langs.Wait_Text_CheckingForUpdates;
        public static string Wait_Text_IperfTest => Langs.IPERF_TEST_SETTINGS_ALERT_WAIT_TESTING;

        #endregion

        #region Windows

        /// <summary>
        /// Activation window texts, each read from an Activation_* key.
        /// </summary>
        public static string Activation_Caption => Langs.Activation_Caption;
        public static string Activation_Text_EnterActivationCode => Langs.Activation_Text_EnterActivationCode;
        public static string Activation_Text_ActivationCodeDescription => Langs.Activation_Text_ActivationCodeDescription;
        /// <summary>
        /// Encodes the key-recovery sentence with one (target, text) pair. It is rebuilt on every
        /// read, so a change to the recovery link text appears at the next access.
        /// </summary>
        public static string Activation_Text_KeyRecovery => HyperlinksFinder.Encode(Langs.RESTORE_KEY_STR_WIN, new (string, string)[] { (Refs.KeyRecoveryPage, Langs.RESTORE_KEY_LINK_TITLE) });
        public static string Activation_Button_Activate => Langs.ACTIVATION_WINDOW_ACTIVATE_BUTTON_TITLE;

        public static string ActivationOffline_Text_Header => Langs.Activation_Text_OfflineHeader;
        /// <summary>
        /// The inner string.Format passes "{0}" as argument 0, so the template's own {0} survives
        /// as a placeholder while {1} becomes msg006 text. For example a template "Save {0}, then
        /// use {1}" stays "Save {0}, then use &lt;msg006&gt;". The result then goes to Encode with
        /// one pair.
        /// </summary>
        public static string ActivationOffline_Text_Description => HyperlinksFinder.Encode(string.Format(Langs.Activation_Text_OfflineManualFormat, "{0}", Langs.msg006),
            new (string, string)[] { (Refs.OfflineActivationPage, "updates.product.example") });
        /// <summary>
        /// Button texts msg020 and msg006. The LoadFile label is the same msg006 text inserted into
        /// the offline description, so the instructions name the button as shown.
        /// </summary>
        public static string ActivationOffline_Button_SaveInfo => Langs.msg020;
        public static string ActivationOffline_Button_LoadFile => Langs.msg006;
                                                
        /// <summary>
        /// Member and key names are crossed. The caption reads ActivationSuccess_Text_Header, and
        /// the header reads ActivationSuccess_Text_MessageFormat.
        /// </summary>
        public static string ActivationSuccess_Caption => Langs.ActivationSuccess_Text_Header;
        public static string ActivationSuccess_Text_Header => Langs.ActivationSuccess_Text_MessageFormat;
        /// <summary>
        /// One description per license edition, chosen by the caller: home, pro or enterprise.
        /// </summary>
        public static string ActivationSuccess_Text_DescriptionHome => Langs.ActivationSuccess_Text_DescriptionHome;
        public static string ActivationSuccess_Text_DescriptionPro => Langs.ActivationSuccess_Text_DescriptionPro;
        public static string ActivationSuccess_Text_DescriptionEnterprise => Langs.ActivationSuccess_Text_DescriptionEnterprise;
        /// <summary>
        /// Uses the two-argument Encode overload with a target and its link text, not a template
        /// with a tuple array.
        /// </summary>
        public static string ActivationSuccess_Text_SeeMore => HyperlinksFinder.Encode(Refs.SeeMorePage, Langs.ActivationSuccess_Text_SeeMore_URL_Text);

        /// <summary>
        /// CSV format dialog labels and choices for line delimiter, value delimiter and escape
        /// character, each on a CsvFormatOptions_* key.
        /// </summary>
        public static string CsvFormatOptions_Caption_Import => Langs.CsvFormatOptions_Caption_Import;
        public static string CsvFormatOptions_Caption_Export => Langs.CsvFormatOptions_Caption_Export;
        public static string CsvFormatOptions_Text_Header => Langs.CsvFormatOptions_Text_Header;
        public static string CsvFormatOptions_MenuItem_Auto => Langs.CsvFormatOptions_MenuItem_Auto;
        public static string CsvFormatOptions_MenuItem_Custom => Langs.CsvFormatOptions_MenuItem_Custom;
        public static string CsvFormatOptions_Text_LineDelimiter => Langs.CsvFormatOptions_Text_LineDelimiter;
        public static string CsvFormatOptions_MenuItem_LineDelimiterCaretReturn => Langs.CsvFormatOptions_MenuItem_LineDelimiterCaretReturn;
        public static string CsvFormatOptions_MenuItem_LineDelimiterNewLine => Langs.CsvFormatOptions_MenuItem_LineDelimiterNewLine;
        public static string CsvFormatOptions_MenuItem_LineDelimiterBoth => Langs.CsvFormatOptions_MenuItem_LineDelimiterBoth;
        public static string CsvFormatOptions_Text_ValueDelimiter => Langs.CsvFormatOptions_Text_ValueDelimiter;
        public static string CsvFormatOptions_MenuItem_ValueDelimiterComma => Langs.CsvFormatOptions_MenuItem_ValueDelimiterComma;
        public static string CsvFormatOptions_MenuItem_ValueDelimiterSemiColon => Langs.CsvFormatOptions_MenuItem_ValueDelimiterSemiColon;
        public static string CsvFormatOptions_MenuItem_ValueDelimiterTabulation => Langs.CsvFormatOptions_MenuItem_ValueDelimiterTabulation;
        public static string CsvFormatOptions_Text_EscapeCharacter => Langs.CsvFormatOptions_Text_EscapeCharacter;
        public static string CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote => Langs.CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote;
        public static string CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote => Langs.CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote;
        public static string CsvFormatOptions_Button_Select => Langs.SELECT_BUTTON_TITLE;
        
        /// <summary>
        /// Alias edit dialog. The captions share MENU_ITEM_ADD_ALIAS_TITLE and
        /// MENU_ITEM_EDIT_AP_ALIAS with the alias menu items.
        /// </summary>
        public static string DgTextEdit_Caption_AliasAdd => Langs.MENU_ITEM_ADD_ALIAS_TITLE;
        public static string DgTextEdit_Caption_AliasEdit => Langs.MENU_ITEM_EDIT_AP_ALIAS;
        public static string DgTextEdit_Text_AliasName => Langs.DgTextEdit_Text_AliasName;

        /// <summary>
        /// Promotion window. HeaderForFeatures shares UPGRADE_PRO_LICENSE_MENU_ITEM_TITLE with
        /// Main_MenuItem_UpgradeLicense. The descriptions map one per feature limit onto
        /// NEW_PROMO_MESSAGE_* keys.
        /// </summary>
        public static string Promo_Caption => Langs.Promo_Caption;
        public static string Promo_Text_HeaderForUnknown => Langs.Promo_Text_HeaderForUnknown;
        public static string Promo_Text_HeaderForFeatures => Langs.UPGRADE_PRO_LICENSE_MENU_ITEM_TITLE;
        public static string Promo_Text_DescriptionForUnknown => Langs.Promo_Text_DescriptionForUnknown;
        public static string Promo_Text_DescriptionForOtherFeatures => Langs.NEW_PROMO_NOT_FREE_DEFAULT_MESSAGE;
        public static string Promo_Text_DescriptionForSurvey => Langs.NEW_PROMO_MESSAGE_SURVEY;
        public static string Promo_Text_DescriptionForInspectorExport => Langs.NEW_PROMO_MESSAGE_DISCOVER_EXPORT;
        public static string Promo_Text_DescriptionForMaxZones => Langs.NEW_PROMO_MESSAGE_MAX_ZONES;
        public static string Promo_Text_DescriptionForMaxSnapshots => Langs.NEW_PROMO_MESSAGE_MAX_SNAPSHOTS;
        public static string Promo_Text_DescriptionForMaxDataPoints => Langs.NEW_PROMO_MESSAGE_MAX_DATA_POINTS;
        public static string Promo_Text_DescriptionForActiveScan => Langs.NEW_PROMO_MESSAGE_ACTIVE_SCAN;
        public static string Promo_Text_DescriptionForVisualization => Langs.NEW_PROMO_MESSAGE_VISUALIZATION;
        public static string Promo_Text_DescriptionForMergeProjects => Langs.NEW_PROMO_MESSAGE_CROSS_PROJ_IMPORT;
        public static string Promo_Text_DescriptionForAdvancedExport => Langs.NEW_PROMO_MESSAGE_ADV_EXPORT;
        public static string Promo_Text_DescriptionForAutoSave => Langs.NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE;
        public static string Promo_Text_DescriptionForDataExport => Langs.NEW_PROMO_MESSAGE_FEATURE_EXPORT;
        public static string Promo_Text_DescriptionForScanHidden => Langs.NEW_PROMO_MESSAGE_FEATURE_SCAN_HIDDEN;
        public static string Promo_Text_DescriptionForAliases => Langs.NEW_PROMO_MESSAGE_FEATURE_ALIAS;
        public static string Promo_Text_DescriptionForNetworkGrouping => Langs.NEW_PROMO_MESSAGE_FEATURE_NETWORK_GROUP;
        public static string Promo_Text_DescriptionForDetailedDataPointMarkers => Langs.NEW_PROMO_MESSAGE_FEATURE_DETAILED_SAMPLE_POINT;
        public static string Promo_Text_DescriptionForMaxRouters => Langs.NEW_PROMO_MESSAGE_MAX_ROUTERS;
        public static string Promo_Text_DescriptionForPredictive => Langs.NEW_PROMO_MESSAGE_PLANNING;
        /// <summary>
        /// MaxAccessPoints reads NEW_PROMO_MESSAGE_MAX_APS_TEMPLATE, the only promo description
        /// whose key names itself a template.
        /// </summary>
        public static string Promo_Text_DescriptionForMaxAccessPoints => Langs.NEW_PROMO_MESSAGE_MAX_APS_TEMPLATE;
        public static string Promo_Text_DescriptionForMergeSnapshots => Langs.NEW_PROMO_MESSAGE_MERGE_SNAPSHOTS;
        public static string Promo_Text_SubDescription => Langs.PROMO_DISCOUNT_MESSAGE;

        /// <summary>
        /// Promo feature tiles, each a title and description pair. The predictive pair reads keys
        /// spelled PLANING.
        /// </summary>
        public static string Promo_Text_SurveyFeatureHeader => Langs.PROMO_FEATURE_SURVEY_TITLE;
        public static string Promo_Text_SurveyFeatureDescription => Langs.PROMO_FEATURE_SURVEY_DESCRIPTION;
        public static string Promo_Text_HeatmapsFeatureHeader => Langs.PROMO_FEATURE_HEATMAPS_TITLE;
        public static string Promo_Text_HeatmapsFeatureDescription => Langs.PROMO_FEATURE_HEATMAPS_DESCRIPTION;
        public static string Promo_Text_PredictiveFeatureHeader => Langs.PROMO_FEATURE_PLANING_TITLE;
        public static string Promo_Text_PredictiveFeatureDescription => Langs.PROMO_FEATURE_PLANING_DESCRIPTION;
        public static string Promo_Text_ActiveScanFeatureHeader => Langs.PROMO_FEATURE_ACTIVE_SCAN_TITLE;
        public static string Promo_Text_ActiveScanFeatureDescription => Langs.PROMO_FEATURE_ACTIVE_SCAN_DESCRIPTION;

        /// <summary>
        /// Edition comparison tiles, also as title and description pairs.
        /// </summary>
        public static string Promo_Text_ComplexityFeatureHeader => Langs.PROMO_FEATURE_COMPLEXITY_TITLE;
        public static string Promo_Text_ComplexityFeatureDescription => Langs.PROMO_FEATURE_COMPLEXITY_DESCRIPTION;
        public static string Promo_Text_UsersFeatureHeader => Langs.PROMO_FEATURE_USERS_TITLE;
        public static string Promo_Text_UsersFeatureDescription => Langs.PROMO_FEATURE_USERS_DESCRIPTION;
        public static string Promo_Text_LargeProjectsFeatureHeader => Langs.PROMO_FEATURE_LARGE_TITLE;
        public static string Promo_Text_LargeProjectsFeatureDescription => Langs.PROMO_FEATURE_LARGE_DESCRIPTION;
        public static string Promo_Text_UnlimitedFeatureHeader => Langs.PROMO_FEATURE_UNLIMITED_TITLE;
        public static string Promo_Text_UnlimitedFeatureDescription => Langs.PROMO_FEATURE_UNLIMITED_DESCRIPTION;
        public static string Promo_Text_TechnicianUsersFeatureHeader => Langs.PROMO_FEATURE_TECHNICIAN_TITLE;
        public static string Promo_Text_TechnicianUsersFeatureDescription => Langs.PROMO_FEATURE_TECHNICIAN_DESCRIPTION;

        /// <summary>
        /// License buttons, normal and discounted. Button_UpgradeWithDiscount near the end reads a
        /// different key.
        /// </summary>
        public static string Promo_Button_GetLicense => Langs.PROMO_BUTTON_GET_LICENCE_TITLE;
        public static string Promo_Button_GetLicenseWithDiscount => Langs.PROMO_DISCOUNT_UPGRADE_BUTTON_TITLE;

        /// <summary>
        /// Wall material names, each reading the key of the same name. The shelving materials are
        /// added separately in the wait region further down.
        /// </summary>
        public static string Materials_Aluminium => Langs.Aluminium;
        public static string Materials_Brick => Langs.Brick;
        public static string Materials_Concrete => Langs.Concrete;
        public static string Materials_Glass => Langs.Glass;
        public static string Materials_Iron => Langs.Iron;
        public static string Materials_Thermoblock => Langs.Thermoblock;
        public static string Materials_Wood => Langs.Wood;
        public static string Materials_ConcreteBlocks => Langs.ConcreteBlocks;
        public static string Materials_DrywallOrGypsumBoard => Langs.DrywallOrGypsumBoard;
        public static string Materials_Stone => Langs.Stone;
        public static string Materials_PlasterAndLathWood => Langs.PlasterAndLathWood;
        public static string Materials_PlasterAndLathMetal => Langs.PlasterAndLathMetal;
        public static string Materials_Stucco => Langs.Stucco;
        public static string Materials_Bamboo => Langs.Bamboo;
        public static string Materials_EarthOrMud => Langs.EarthOrMud;
        public static string Materials_Tiles => Langs.Tiles;
        public static string Materials_VinylSiding => Langs.VinylSiding;
        public static string Materials_FiberCementPanels => Langs.FiberCementPanels;

        /// <summary>
        /// Create-project tooltips, separate for survey and predictive.
        /// </summary>
        public static string Survey_ToolTip_CreateProject => Langs.Survey_ToolTip_CreateProject;
        public static string Predictive_ToolTip_CreateProject => Langs.Predictive_ToolTip_CreateProject;

        public static string App_ToolTip_BackToProjects => Langs.App_ToolTip_BackToProjects;

        public static string App_ToolTip_SidePanel => Langs.App_ToolTip_SidePanel;

        /// <summary>
        /// The shortcut suffix is literal text appended to the localized tooltip on each read.
        /// Nothing here ties it to the actual key binding, so a binding change needs a matching
        /// edit here and in the Ctrl+3 to Ctrl+7 tooltips.
        /// </summary>
        public static string Predictive_ToolTip_SelectionTool => $"{Langs.Predictive_ToolTip_SelectionTool} (Ctrl+1)";
        public static string Predictive_ToolTip_WallsTool => $"{Langs.Predictive_ToolTip_WallsTool} (Ctrl+2)";

        /// <summary>
        /// Windows use Ctrl+4 and doors Ctrl+5. Ctrl+3, Ctrl+6 and Ctrl+7 are on the
        /// rectangle-of-walls, shelf and ruler tooltips further down.
        /// </summary>
        public static string Predictive_ToolTip_WindowsTool => $"{Langs.Predictive_ToolTip_WindowsTool} (Ctrl+4)";
        public static string Predictive_ToolTip_DoorsTool => $"{Langs.Predictive_ToolTip_DoorsTool} (Ctrl+5)";

        /// <summary>
        /// Sidebar and toolbar tooltips, each on the key of the same name.
        /// </summary>
        public static string App_ToolTip_InfoPanel => Langs.App_ToolTip_InfoPanel;
        public static string App_ToolTip_ZoneAndSnapshots => Langs.App_ToolTip_ZoneAndSnapshots;
        public static string App_ToolTip_Networks => Langs.App_ToolTip_Networks;
        public static string App_ToolTip_NextToHeatmaps => Langs.App_ToolTip_NextToHeatmaps;

        /// <summary>
        /// Tooltips for cancelling a scan and editing a snapshot. Survey and predictive editing
        /// have separate keys.
        /// </summary>
        public static string Survey_ToolTip_CancelScan => Langs.Survey_ToolTip_CancelScan;
        public static string Survey_ToolTip_EditSnapshot => Langs.Survey_ToolTip_EditSnapshot;
        public static string Predictive_ToolTip_EditSnapshot => Langs.Predictive_ToolTip_EditSnapshot;
        public static string App_ToolTip_ExportReport => Langs.App_ToolTip_ExportReport;

        public static string App_ToolTip_HeatmapSettings => Langs.App_ToolTip_HeatmapSettings;
        public static string App_ToolTip_CurrentVisualization => Langs.App_ToolTip_CurrentVisualization;
        public static string Predictive_ToolTip_EditZone => Langs.Predictive_ToolTip_EditZone;

        /// <summary>
        /// Show and hide texts for the hint page selector.
        /// </summary>
        public static string App_MenuItem_ShowHintPageSelector => Langs.SHOW_DETAILED_SWITCH_MENU_ITEM;
        public static string App_MenuItem_HideHintPageSelector => Langs.HIDE_DETAILED_SWITCH_MENU_ITEM;

        /// <summary>
        /// Uses App_GHz, which reads GHZ_DIM_STR, with the fixed numbers 2.4, 5 and 6. The text
        /// matches Predictive_Label_Band filled with the same number, and no placeholder remains.
        /// </summary>
        public static string Predictive_MenuItem_Band24 => $"{Langs.App_FilterByBand} {"2.4"} {App_GHz}";
        public static string Predictive_MenuItem_Band5 => $"{Langs.App_FilterByBand} {"5"} {App_GHz}";
        public static string Predictive_MenuItem_Band6 => $"{Langs.App_FilterByBand} {"6"} {App_GHz}";

        /// <summary>
        /// Band editing. Delete-band text is shared with Predivtive_ToolTip_DeleteBand, whose
        /// member name is spelled that way.
        /// </summary>
        public static string Predictive_Button_DeleteBand => Langs.PREDICTIVE_ROUTER_DELETE_BAND_TITLE;
        public static string Predictive_Label_Bands => Langs.PREDICTIVE_ROUTER_BANDS_TITLE;
        public static string Predictive_Label_RouterChannelSide => Langs.PREDICTIVE_ROUTER_CHANNEL_SIDE_TITLE;
        public static string Predictive_Label_RouterChannelWidth => Langs.PREDICTIVE_ROUTER_CHANNEL_WIDTH_TITLE;
        public static string Predictive_Label_RouterTransmitPower => Langs.PREDICTIVE_ROUTER_TRANSMIT_POWER;

        /// <summary>
        /// Lower and upper channel side options.
        /// </summary>
        public static string Predictive_MenuItem_RouterChannelSideLower => Langs.PREDICTIVE_ROUTER_CHANNEL_SIDE_LOWER;
        public static string Predictive_MenuItem_RouterChannelSideUpper => Langs.PREDICTIVE_ROUTER_CHANNEL_SIDE_UPPER;

        public static string Predictive_Warning_AddingBand => Langs.PREDICTIVE_ROUTER_ADD_BAND_HINT;

        /// <summary>
        /// Custom model and custom vendor default names both read
        /// PREDICTIVE_CUSTOM_ROUTER_VENDOR_NAME, so a new custom router starts with identical model
        /// and vendor names.
        /// </summary>
        public static string Predictive_DefaultNameCustomRouterModel => Langs.PREDICTIVE_CUSTOM_ROUTER_VENDOR_NAME;
        public static string Predictive_DefaultNameCustomRouterVendor => Langs.PREDICTIVE_CUSTOM_ROUTER_VENDOR_NAME;
        public static string Predictive_DefaultNameCustomRouter => Langs.CUSTOM_PRESET_DEFAULT_NAME;

        /// <summary>
        /// Band and reset tooltips. Predivtive_ToolTip_DeleteBand must be referenced with that
        /// exact spelling.
        /// </summary>
        public static string Predictive_ToolTip_RouterAddBand => Langs.PREDICTIVE_ROUTER_ADD_BAND_TITLE;
        public static string Predivtive_ToolTip_DeleteBand => Langs.PREDICTIVE_ROUTER_DELETE_BAND_TITLE;
        public static string Predictive_ToolTip_RouterReset => Langs.PREDICTIVE_ROUTER_RESET;

        /// <summary>
        /// The save-preset button and its tooltip both read
        /// PLANNING_EDIT_AP_BUTTON_SAVE_AS_TEMPLATE, so they always show the same words.
        /// </summary>
        public static string Predictive_Buttom_SavePreset => Langs.PLANNING_EDIT_AP_BUTTON_SAVE_AS_TEMPLATE;
        public static string Predictive_ToolTip_SavePresetEnabled => Langs.PLANNING_EDIT_AP_BUTTON_SAVE_AS_TEMPLATE;

        /// <summary>
        /// Access point fields. Alias reads ROUTER_SETTINGS_AP_NAME, the same key as
        /// Predictive_TextBlock_APName. Model and power share keys with AccessPointList and
        /// PredictivePopup members.
        /// </summary>
        public static string Predictive_Text_AccessPointAlias => Langs.ROUTER_SETTINGS_AP_NAME;
        public static string Predictive_Text_AccessPointSsid => Langs.SURVEY_SIDEBAR_INFO_NETWORK_SSID;
        public static string Predictive_Text_AccessPointModel => Langs.SURVEY_SIDEBAR_INFO_ROUTER_MODEL_NAME;
        public static string Predictive_Text_AccessPointTransmitPower => Langs.SURVEY_SIDEBAR_INFO_ROUTER_POWER;

        public static string AccessPointList_ToolTip_Model => Langs.SURVEY_SIDEBAR_INFO_ROUTER_MODEL_NAME;
        public static string AccessPointList_ToolTip_TransmitPower => Langs.SURVEY_SIDEBAR_INFO_ROUTER_POWER;

        public static string PredictivePopup_Text_TransmitPower => Langs.SURVEY_SIDEBAR_INFO_ROUTER_POWER;

        /// <summary>
        /// Router and wall menu items. Copy and paste members share MENU_ITEM_EDIT_COPY and
        /// MENU_ITEM_EDIT_PASTE, and both deletes use the generic delete key.
        /// </summary>
        public static string Predictive_MenuItem_AddNewRouter => Langs.MENU_ITEM_ADD_ROUTER;
        public static string Predictive_MenuItem_DeleteWalls => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;
        public static string Predictive_MenuItem_DeleteRouter => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;
        public static string Predictive_MenuItem_ChangeSettingsRouter => Langs.MENU_ITEM_EDIT_ROUTER;
        public static string Predictive_MenuItem_CopyWalls => Langs.MENU_ITEM_EDIT_COPY;
        public static string Predictive_MenuItem_CopyRouter => Langs.MENU_ITEM_EDIT_COPY;
        public static string Predictive_MenuItem_PasteWalls => Langs.MENU_ITEM_EDIT_PASTE;
        public static string Predictive_MenuItem_PasteRouter => Langs.MENU_ITEM_EDIT_PASTE;

        /// <summary>
        /// Preset name dialog texts.
        /// </summary>
        public static string DgNameEdit_RouterModelPresetName_Message => Langs.NEW_PRESET_CREATE_TITLE;
        public static string DgNameEdit_Button_Confirm => Langs.NEW_PRESET_CREATE_BUTTON_TITLE;

        /// <summary>
        /// Router window buttons for the next step, adding to the map and applying changes. The
        /// Applay spelling in the member name must be kept.
        /// </summary>
        public static string Predictive_Button_RouterWindowNext => Langs.App_Button_Next;
        public static string Predictive_Button_RouterWindowAddToMap => Langs.ROUTER_SETTINGS_BUTTON_ADD_ROUTER_TITLE;
        public static string Predictive_Button_RouterWindowApplayChanges => Langs.ROUTER_SETTINGS_BUTTON_APPLY_CHANGES_TITLE;
        public static string Predictive_MenuItem_DeleteModelPreset => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;

        /// <summary>
        /// Sort options for the model list: A to Z, Z to A, recent.
        /// </summary>
        public static string Predictive_MenuItem_SortAscending => Langs.ROUTER_SETTINGS_SORT_AZ;
        public static string Predictive_MenuItem_SortDescending => Langs.ROUTER_SETTINGS_SORT_ZA;
        public static string Predictive_MenuItem_Recents => Langs.ROUTER_SETTINGS_SORT_RECENTS;

        public static string Predictive_Button_ChangeModel => Langs.PLANNING_EDIT_AP_BUTTON_CHANGE_MODEL;

        /// <summary>
        /// Router window headings. APName repeats ROUTER_SETTINGS_AP_NAME.
        /// </summary>
        public static string Predictive_TextBlock_APName => Langs.ROUTER_SETTINGS_AP_NAME;
        public static string Predictive_TextBlock_CreateAP => Langs.PLANNING_EDIT_AP_WINDOW_TITLE;
        /// <summary>
        /// Reads Predictive_TextBlock_CreateAPQuestion on every access, so the Encode result for
        /// the not-found link sits after a CR LF below the help string. A change in either part
        /// shows at the next read.
        /// </summary>
        public static string Predictive_TextBlock_PopupCreateAP => $"{Langs.ROUTER_SETTINGS_HELP_STRING}\r\n{Predictive_TextBlock_CreateAPQuestion}";
        /// <summary>
        /// Encodes the not-found template with one (target, text) pair.
        /// Predictive_TextBlock_PopupCreateAP embeds this result.
        /// </summary>
        public static string Predictive_TextBlock_CreateAPQuestion => HyperlinksFinder.Encode(Langs.ROUTER_SETTINGS_NOT_FOUND_ADD_MODEL_TEMPLATE_WIN, new (string, string)[] { (Refs.RouterNotFoundPage, Langs.ROUTER_SETTINGS_NOT_FOUND_ADD_LINK_STR) });
        /// <summary>
        /// Not-found preset text. Predictive_Label_NotFoundRouterModel is a separate member on
        /// another key.
        /// </summary>
        public static string Predictive_TextBlock_NotFoundRouterModel => Langs.ROUTER_SETTINGS_NOT_FOUND_PRESET_TEMPLATE_WIN;
        public static string Predictive_Button_ExportRouterModelPresets => Langs.BUTTON_EXPORT_SETUP_EXPORT_TITLE;
        public static string Predictive_Button_ImportRouterModelPresets => Langs.PREFS_ALIASES_IMPORT_BUTTON_TITLE;
        /// <summary>
        /// Choice between a listed model and a custom one when adding an access point.
        /// </summary>
        public static string Predictive_Text_AddAccessPoint => Langs.PLANNING_EDIT_AP_TYPE_TITLE;
        public static string Predictive_RadioButton_FromRouterModelList => Langs.PLANNING_EDIT_AP_TYPE_LIST;
        public static string Predictive_RadioButton_RouterModelCustom => Langs.PLANNING_EDIT_AP_TYPE_CUSTOM;

        public static string Predictive_TextBoxPlaceholder_RouterModelSearch => Langs.SEARCH_PLACEHOLDER;

        /// <summary>
        /// The vendor and model heading reads a key spelled TILTE. The antenna heading reuses
        /// Predictive_Label_RouterDirectionDiagram.
        /// </summary>
        public static string Predictive_TextBlock_VendorAndModel => Langs.PLANNING_EDIT_AP_SETTINGS_MODEL_TILTE;
        public static string Predictive_TextBlock_RouterAntenna => Langs.Predictive_Label_RouterDirectionDiagram;

        /// <summary>
        /// Captions for the add and change access point windows.
        /// </summary>
        public static string Predictive_Caption_AddAccessPoint => Langs.Predictive_Caption_AddAccessPoint;
        public static string Predictive_Caption_ChangeAccessPoint => Langs.Predictive_Caption_ChangeAccessPoint;

        /// <summary>
        /// Shelf default name and tooltips. Shelves use Ctrl+6 and rectangles of walls Ctrl+3,
        /// appended as literal text like the other shortcuts.
        /// </summary>
        public static string Predictive_DefaultNameShelf => Langs.Predictive_DefaultNameShelf;
        public static string Predictive_ToolTip_ShelfsTool => $"{Langs.TOOLTIP_PLANNING_DRAW_RACK} (Ctrl+6)";
        public static string Predictive_ToolTip_RectangleOfWallsTool => $"{Langs.TOOLTIP_PLANNING_DRAW_WALL_RECT} (Ctrl+3)";
        /// <summary>
        /// Reuses App_ToolTip_PaintExport, the paint export tooltip.
        /// </summary>
        public static string Predictive_ToolTip_ExportMap => Langs.App_ToolTip_PaintExport;

        public static string Predictive_TextBlock_Color => Langs.Predictive_TextBlock_Color;

        /// <summary>
        /// Default names for custom materials per element kind, on keys such as
        /// CUSTOM_WALLL_MATERIAL_NAME (spelled that way). The preset default name is separate.
        /// </summary>
        public static string Predictive_DefaultNameCustomWallMaterial => Langs.CUSTOM_WALLL_MATERIAL_NAME;
        public static string Predictive_DefaultNameCustomDoorMaterial => Langs.CUSTOM_DOOR_MATERIAL_NAME;
        public static string Predictive_DefaultNameCustomWindowMaterial => Langs.CUSTOM_WINDOW_MATERIAL_NAME;
        public static string Predictive_DefaultNameCustomShelfMaterial => Langs.CUSTOM_RACK_MATERIAL_NAME;
        public static string Predictive_DefaultNamePresetWallMaterial => Langs.CUSTOM_MATERIAL_PRESET_DEFAULT_NAME;

        /// <summary>
        /// Material preset actions. Delete uses the generic delete key, and the same-settings
        /// prompt reads a *_TEMPLATE_WIN key.
        /// </summary>
        public static string Predictive_Button_SaveWallMaterialPreset => Langs.NEW_MATERIAL_PRESET_CREATE_BUTTON_TITLE;
        public static string Predictive_Button_DeleteWallMaterialPreset => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;
        public static string Predictive_ToolTip_SaveSameWallMaterialPresetPrompt => Langs.ALERT_SAME_SETTINGS_MATERIAL_PRESET_INFO_TEMPLATE_WIN;
        public static string DgNameEdit_WallMaterialPresetName_Message => Langs.NEW_MATERIAL_PRESET_CREATE_TITLE;

        #endregion

        #region New

        #region wait

        /// <summary>
        /// The zone-map saving text is also read by the Wait_Text_SavingAntenna field near the end,
        /// so both waits share one message.
        /// </summary>
        public static string Wait_Text_SavingZoneMap => Langs.Wait_Text_SavingZoneMap;
        /// <summary>
        /// Shelving material names, each on the key of the same name. Predictive_Button_AddRouter
        /// reads its own key.
        /// </summary>
        public static string Materials_Bookshelves => Langs.Bookshelves;
        public static string Materials_RetailShelving => Langs.RetailShelving;
        public static string Materials_OfficeShelving => Langs.OfficeShelving;
        public static string Materials_WarehouseShelving => Langs.WarehouseShelving;
        public static string Predictive_Button_AddRouter => Langs.Predictive_Button_AddRouter;

        /// <summary>
        /// Ruler tool tooltip with the literal Ctrl+7 suffix. The key name is spelled RULLER.
        /// </summary>
        public static string Predictive_ToolTip_RulerTool => $"{Langs.TOOLTIP_PLANNING_DRAW_RULLER} (Ctrl+7)";
        #endregion

        #region hints & tooltip

        /// <summary>
        /// Zone hint texts. Survey and predictive share the header key but not the description.
        /// Show and hide read keys spelled SOW and HIDE.
        /// </summary>
        public static string App_Text_SurveyHintZonesHeader => Langs.Survey_RadioButton_Project;
        public static string App_Text_SurveyHintZonesDescription => Langs.SIDEBAR_ZONES_HINT_TEXT_SURVEY;
        public static string App_Text_PredictiveHintZonesHeader => Langs.Survey_RadioButton_Project;
        public static string App_Text_PredictiveHintZonesDescription => Langs.SIDEBAR_ZONES_HINT_TEXT_PLANING;
        public static string App_MenuItem_ShowHintZones => Langs.SIDEBAR_ZONES_HINT_SOW_MENU_ITEM_TITLE;
        public static string App_MenuItem_HideHintZones => Langs.SIDEBAR_ZONES_HINT_HIDE_MENU_ITEM_TITLE;

        /// <summary>
        /// Network hint texts. The show and hide items reuse the zone hint keys, so both hints have
        /// identical toggle wording.
        /// </summary>
        public static string App_Text_SurveyHintNetworksHeader => Langs.SURVEY_SIDEBAR_SWITCH_BUTTON_NETWORKS_TITLE;
        public static string App_Text_SurveyHintNetworksDescription => Langs.SIDEBAR_NETWORKS_HINT_TEXT_SURVEY;
        public static string App_Text_PredictiveHintNetworksHeader => Langs.SURVEY_SIDEBAR_SWITCH_BUTTON_NETWORKS_TITLE;
        public static string App_Text_PredictiveHintNetworksDescription => Langs.SIDEBAR_NETWORKS_HINT_TEXT_PLANING;
        public static string App_MenuItem_ShowHintNetworks => Langs.SIDEBAR_ZONES_HINT_SOW_MENU_ITEM_TITLE;
        public static string App_MenuItem_HideHintNetworks => Langs.SIDEBAR_ZONES_HINT_HIDE_MENU_ITEM_TITLE;

        /// <summary>
        /// More-info button and access point height label.
        /// </summary>
        public static string Predictive_Button_HelpAbsorptionReflection => Langs.MORE_INFO_BUTTON_TITLE;
        public static string Predictive_TextBlock_HeightRouter => Langs.AP_HEIGHT_TITLE;

        /// <summary>
        /// Switch labels for the access point and antenna views of router settings.
        /// </summary>
        public static string Predictive_RadioButton_RouterSettingsAccessPointType => Langs.ROUTER_SETTINGS_AP_SWITCH_TITLE;
        public static string Predictive_RadioButton_RouterSettingsAntennaType => Langs.ROUTER_SETTINGS_ANTENNA_SWITCH_TITLE;

        /// <summary>
        /// Antenna field labels. The model name key is shared with
        /// DgAntennaNameEdit_Text_ModelName.
        /// </summary>
        public static string Predictive_TextBlock_RouterAntennaModel => Langs.ANTENNA_MODEL_NAME_TITLE;
        public static string Predictive_TextBlock_RouterAntennaGain => Langs.ANTENNA_GAIN_TITLE;
        public static string Predictive_TextBlock_RouterAntennaVerticalAngle => Langs.ANTENNA_VERTICAL_ANGLE_TITLE;
        public static string Predictive_TextBlock_RouterAntennaHorizontalAngle => Langs.ANTENNA_HORIZONTAL_ANGLE_TITLE;

        /// <summary>
        /// Antenna chooser back button and heading.
        /// </summary>
        public static string Predictive_Button_BackToSettingsAccessPoint => Langs.ROUTER_SETTINGS_ANTENNA_CHOSE_BACK_BUTTON_TITLE;
        public static string Predictive_TextBlock_SelectingAntennaModel => Langs.ROUTER_SETTINGS_ANTENNA_CHOSE_TITLE;

        /// <summary>
        /// Antenna import button and error text. The import button reuses the aliases import key.
        /// </summary>
        public static string Predictive_Button_ImportRouterAntenna => Langs.PREFS_ALIASES_IMPORT_BUTTON_TITLE;

        public static string Alert_ImportAntennaModelsError => Langs.IMPORT_ANTENNA_ERROR;

        /// <summary>
        /// Group names for default, imported and project antennas.
        /// </summary>
        public static string Predictive_DefaultAntennasGroupName => Langs.DEFAULT_ANTENNAS_GROUP_NAME;
        public static string Predictive_ImportedAntennasGroupName => Langs.IMPORTED_ANTENNAS_GROUP_NAME;
        public static string Predictive_ProjectAntennasGroupName => Langs.PROJECT_ANTENNAS_GROUP_NAME;

        /// <summary>
        /// Antenna menu items for delete, rename and import.
        /// </summary>
        public static string Predictive_MenuItem_DeleteAntenna => Langs.DISCOVER_FILTER_BUTTON_DELETE_TITLE;
        public static string Predictive_MenuItem_RenameAntenna => Langs.MENU_ITEM_RENAME_TITLE;
        public static string Predictive_MenuItem_ImportAntenna => Langs.IMPORT_ANTENNA_MENU_TITLE;

        /// <summary>
        /// Antenna gain unit label.
        /// </summary>
        public static string Predictive_DBi => Langs.DBI_STR;

        /// <summary>
        /// Power-with-gain text read from a *_TEMPLATE_WIN key.
        /// </summary>
        public static string Predictive_TextBlock_RouterPowerWithAntenna => Langs.POWER_WITH_ANTENNA_GAIN_TEMPLATE_WIN;

        #endregion

        /// <summary>
        /// Antenna name dialog. Confirm reads CROP_AREA_APPLY_BUTTON_TITLE, the same key as the
        /// Button_Apply field, and the placeholders come from later fields.
        /// </summary>
        public static string DgAntennaNameEdit_Message => Langs.ANTENNA_NAME_WINDOW_TITLE;
        public static string DgAntennaNameEdit_Button_Confirm => Langs.CROP_AREA_APPLY_BUTTON_TITLE;
        public static string DgAntennaNameEdit_Text_VendorName => Langs.ANTENNA_VENDOR_NAME_TITLE;
        public static string DgAntennaNameEdit_Text_ModelName => Langs.ANTENNA_MODEL_NAME_TITLE;

        #region other

        /// <summary>
        /// From here on the members are static fields, not properties. Each is assigned once during
        /// type initialization, before it is first read, and keeps that text even if Langs would
        /// later return something else. The initializers read only Langs, Refs, HyperlinksFinder
        /// and literals, so their order does not matter.
        /// </summary>
        public static string Alert_ActivatingByLegacyKey = Langs.ALERT_OLD_VERSION_KEY_TITLE;
        public static string Alert_ActivatingByLegacyKeySub = Langs.ALERT_OLD_VERSION_KEY_DESCTIPTION;
        /// <summary>
        /// Activation failure texts, msg022 and msg010. The ALert spelling of the second member
        /// name must be kept when referencing it.
        /// </summary>
        public static string Alert_ActivatingFailed = Langs.msg022;
        public static string ALert_ActivationConnectionFailed = Langs.msg010;
        /// <summary>
        /// string.Format runs once at type initialization with App_Name as {0}. If the template
        /// were null or used {1}, the exception would abort type initialization, and every later
        /// use of Doc would fail with TypeInitializationException.
        /// </summary>
        public static string Alert_ActivationGraceDayRemained = string.Format(Langs.MsgBox_Text_ActivationByKey_Reactivate_1, Langs.App_Name);
        public static string Alert_ActivationGraceWeekRemained = string.Format(Langs.MsgBox_Text_ActivationByKey_Reactivate_7, Langs.App_Name);
        /// <summary>
        /// Fixed English template. {0} takes the key information, placed on the line after "Info:".
        /// </summary>
        public static string Alert_ActivationKeyInfo = "Info:\r\n{0}";
        /// <summary>
        /// Formatted once with msg015 as {0} and msg024 as {1}. The result holds no placeholder
        /// unless those two texts contain braces.
        /// </summary>
        public static string Alert_ActivationLimitExceeded = string.Format(Langs.MsgBox_Text_ActivationByKey_MaxHids, Langs.msg015, Langs.msg024);
        /// <summary>
        /// Activation and alias alerts, assigned once. Alert_AliasesImportFailedCsvFormatSub reads
        /// a DgBox_* explanation key.
        /// </summary>
        public static string Alert_ActivationNeeded = Langs.msg027;
        public static string Alert_ActivationRequestSavingFailed = Langs.msg028;
        public static string Alert_ActiveScanDisabled = Langs.ACTIVE_SCAN_DISABLED_ALERT_MESSAGE;
        public static string Alert_AliasesExportFailed = Langs.MsgBox_Text_AliasExportFail;
        public static string Alert_AliasesImportFailed = Langs.MsgBox_Text_AliasImportFail;
        public static string Alert_AliasesImportFailedCsvFormatSub = Langs.DgBox_ImportAliasesCsvFormatError_Explanation;
        public static string Alert_AntennaSavingFailed = Langs.Alert_AntennaSavingFailed;
        public static string Alert_ChangesForSampleProject = Langs.SAMPLE_CHANGE_ALERT_DESCRIPTION;
        /// <summary>
        /// Encode runs once at type initialization with the home page target. Unlike the Encode
        /// properties above, this text does not change after the first read.
        /// </summary>
        public static string Alert_CheckingDigitalSignatureFailed = HyperlinksFinder.Encode(Langs.Alert_Error_DigitalSignatureNotFoundFormat, new (string, string)[] { (Refs.HomePage, "www.product.example") });
        public static string Alert_CheckingLocalTimeFailed = Langs.msg018;
        public static string Alert_CheckingUpdatePackageHashCodeFailed = Langs.MsgBox_Text_CheckForUpdatesDigitalSignatureError;
        /// <summary>
        /// Alias, cut area, material preset and project deletion alerts. Each *Sub field is the
        /// explanation that pairs with the alert above it.
        /// </summary>
        public static string Alert_ClearAliases = Langs.FORGET_ALL_ALIAS_WARNING_MESSAGE;
        public static string Alert_CuttingHasChanges = Langs.CLOSE_CROP_AREA_ALERT_TITLE;
        public static string Alert_DataExportingFailed = Langs.Alert_Error_ExportingFailed;
        public static string Alert_DeleteMaterialPreset = Langs.ALERT_MATERIAL_REMOVE_PRESET_TITLE;
        public static string Alert_DeleteMaterialPresetSub = Langs.DgBox_DeleteWallMaterialPresetPrompt_Explanation;
        public static string Alert_DeleteProject = Langs.MsgBox_Text_RemoveProjectCards;
        /// <summary>
        /// Router preset, snapshot and zone deletion alerts. The *Sub texts pair with their alerts,
        /// and the router one reads a *_TEMPLATE_WIN key.
        /// </summary>
        public static string Alert_DeleteRouterPreset = Langs.ALERT_REMOVE_PRESET_TITLE;
        public static string Alert_DeleteRouterPresetSub = Langs.ALERT_REMOVE_PRESET_INFO_TEMPLATE_WIN;
        public static string Alert_DeleteSnapshot = Langs.MsgBox_Text_RemoveSnapshot;
        public static string Alert_DeleteSnapshotSub = Langs.MsgBox_Text_RemoveSnapshotDescription;
        public static string Alert_DeleteZone = Langs.MsgBox_Text_RemoveZone;
        public static string Alert_DeleteZoneSub = Langs.MsgBox_Text_RemoveZoneDescription;
        /// <summary>
        /// Empty layout alert. It pairs with Caption_EmptyLayout and the Button_AddElementsToLayout
        /// and Button_Proceed choices.
        /// </summary>
        public static string Alert_EmptyLayout = Langs.NO_WALLS_ALERT_DESCRIPTION;
        /// <summary>
        /// Permission and HTTP test alerts. The geolocation pair reads WLAN access-denied keys.
        /// </summary>
        public static string Alert_GeolocationDisabled = Langs.DgBox_WlanAccessDeniedError_Message;
        public static string Alert_GeolocationDisabledSub = Langs.DgBox_WlanAccessDeniedError_Explanation;
        public static string Alert_HttpSpeedTestFailed = Langs.REDIRECT_MESSAGE_STR_WIN;
        public static string Alert_HttpSpeedTestFailedSub = Langs.REDIRECT_INFO_TEXT;
        /// <summary>
        /// Invalid BSSID and image alerts. Alert_ImageAspectRatioTooHigh and
        /// Text_ImageAspectRatioTooHight read the same key.
        /// </summary>
        public static string Alert_IllegalBssid = Langs.MsgBox_Text_ValueInvalidOrExists;
        public static string Alert_ImageAspectRatioTooHigh = Langs.ASPECT_RATIO_IMAGE_ALERT_MESSAGE;
        public static string Alert_ImageOpeningFailed = Langs.MsgBox_Text_OpeningImageFileError;
        public static string Alert_ImageSavingFailed = Langs.MsgBox_Text_SavingImageError;
        public static string Alert_ImageTooSmall = Langs.SMALL_IMAGE_ALERT_MESSAGE;
        /// <summary>
        /// The failure detail goes inside square brackets on a new line. For example
        /// string.Format(field, "timeout") gives the message, CR LF, then "[timeout]". If the Langs
        /// template holds braces, they become part of this format string too.
        /// </summary>
        public static string Alert_IperfTestFailed = $"{Langs.MsgBox_Text_IperfTestFailedFormat}\r\n[{"{0}"}]";
        /// <summary>
        /// Iperf success, license over, custom access point and name-exists alerts, one key each.
        /// </summary>
        public static string Alert_IperfTestSucceed = Langs.IPERF_TEST_SETTINGS_ALERT_TEST_DONE_OK;
        public static string Alert_LicenseOver = Langs.LICENCE_OVER_ALERT_MESSAGE;
        public static string Alert_MakeCustomAccessPoint = Langs.ALERT_MODEL_TO_CUSTOM_INFO_TEMPLATE;
        public static string Alert_NameExists = Langs.App_Text_NameAlreadyExistsError;
        /// <summary>
        /// The inner string.Format passes "{0}" as argument 0, keeping a placeholder for later, and
        /// puts App_Name in {1}. For example "{0} is the latest {1}" becomes "{0} is the latest "
        /// followed by the app name.
        /// </summary>
        public static string Alert_NoUpdates = string.Format(Langs.MsgBox_Text_NoUpdatesFormat, "{0}", Langs.App_Name);
        /// <summary>
        /// Heatmap calculation, project file and project state alerts. Several read MsgBox_Text_*
        /// keys.
        /// </summary>
        public static string Alert_PlanningHeatmapsUncalculated = Langs.PLANING_CANT_CALCULATE_ALERT_MESSAGE;
        public static string Alert_ProjectDuplicatingFailed = Langs.MsgBox_Text_DuplicatingProjectError;
        public static string Alert_ProjectExportingFailed = Langs.MsgBox_Text_ExportingProjectError;
        public static string Alert_ProjectHasChanges = Langs.MsgBox_Text_SaveChanges;
        public static string Alert_ProjectLoadingFailed = Langs.Predictive_Alert_Error_OpeningProjectFailed_FromCards;
        public static string Alert_ProjectSavingFailed = Langs.MsgBox_Text_SavingProjectError;
        /// <summary>
        /// Antenna, report, autosave, preset and sample project alerts.
        /// </summary>
        public static string Alert_RemovingAntenna = Langs.REMOVE_ANTENNA_ALERT_TITLE;
        public static string Alert_ReportGeneratingFailed = Langs.MsgBox_Text_ExportGeneralError;
        public static string Alert_RestoreProject = Langs.RESTORE_AUTOSAVE_ALERT_DESCRIPTION;
        public static string Alert_RouterPresetExists = Langs.ALERT_SAME_SETTINGS_PRESET_INFO_TEMPLATE_WIN;
        public static string Alert_RouterPresetImportingFailed = Langs.IMPORT_AP_PRESET_ERROR;
        public static string Alert_SampleProjectDeletingDisabled = Langs.AppMessageBox_Text_DeleteSampleProject;
        /// <summary>
        /// Scan failure alerts. The *Sub fields give the reason: adapter disabled, adapter not
        /// found, no adapters found or service disabled. They read the same keys as
        /// Text_AdapterDisabled, Text_AdapterNotFound, Text_NoAdaptersFound and
        /// Text_ServiceDisabled.
        /// </summary>
        public static string Alert_ScanConnectionFailed = Langs.DgBox_ActiveScanConnectError_Message;
        public static string Alert_ScanFailed = Langs.MsgBox_Text_ScanFailed;
        public static string Alert_ScanFailedAdapterDisabledSub = Langs.Discover_Text_EmptyStateByErrorReasonAdapterDisabled;
        public static string Alert_ScanFailedAdapterNotFoundSub = Langs.Discover_Text_EmptyStateByErrorAdapterUnavailableReason;
        public static string Alert_ScanFailedNoAdaptersFoundSub = Langs.Main_MenuItem_AdapterNotFound;
        public static string Alert_ScanFailedServiceDisabledSub = Langs.Discover_Text_EmptyStateByErrorReasonServiceDisabled;
        /// <summary>
        /// Formats the shared Iperf error template with the TCP download test name as {0}, and
        /// passes "{0}" as {1} so a placeholder for the error detail survives. For example "{0}
        /// failed: {1}" becomes "&lt;test name&gt; failed: {0}".
        /// </summary>
        public static string Alert_ScanIperfTcpDownloadSpeedTestFailed = string.Format(Langs.IPERF_ERR_MESSAGE_STR_WIN, Langs.IPERF_TCP_DOWN_NAME, "{0}");
        /// <summary>
        /// Same pattern for the TCP upload, UDP download and UDP upload tests. Only the test-name
        /// key changes between the four fields.
        /// </summary>
        public static string Alert_ScanIperfTcpUploadSpeedTestFailed = string.Format(Langs.IPERF_ERR_MESSAGE_STR_WIN, Langs.IPERF_TCP_UP_NAME, "{0}");
        public static string Alert_ScanIperfUdpDownloadSpeedTestFailed = string.Format(Langs.IPERF_ERR_MESSAGE_STR_WIN, Langs.IPERF_UDP_DOWN_NAME, "{0}");
        public static string Alert_ScanIperfUdpUploadSpeedTestFailed = string.Format(Langs.IPERF_ERR_MESSAGE_STR_WIN, Langs.IPERF_UDP_UP_NAME, "{0}");
        /// <summary>
        /// Remaining alerts for heatmap calculation, unsupported project format or version, update
        /// packages, material updates and updating.
        /// </summary>
        public static string Alert_SurveyHeatmapsUncalculated = Langs.SURVEY_CANT_CALCULATE_ALERT_MESSAGE;
        public static string Alert_UnsupportedProjectFormat = Langs.UNSUPPORTED_PROJECT_FILE;
        public static string Alert_UnsupportedProjectVersion = Langs.UNSUPPORTED_VERSION_ALERT_MESSAGE;
        public static string Alert_UpdatePackageDownloadingFailed = Langs.MsgBox_Text_PackageDownloadFailed;
        public static string Alert_UpdatePackageReadyToInstall = Langs.MsgBox_Text_PackageReady;
        public static string Alert_UpdatesForMaterials = Langs.Predictive_Message_UpdatedWallMaterialsFile;
        public static string Alert_UpdatingDisabled = Langs.MsgBox_Text_DebugModeUpdateDisabled;
        public static string Alert_UpdatingFailed = Langs.MsgBox_Text_CheckForUpdatesGeneralError;
        public static string Alert_ZoneHasChanges = Langs.AppMessageBox_Text_UnsavedFirstZone;

        /// <summary>
        /// Button texts shared by dialogs, each assigned once. Several borrow keys from specific
        /// screens, such as crop area apply, file close and the no-walls alert buttons.
        /// </summary>
        public static string Button_AddElementsToLayout = Langs.NO_WALLS_ALERT_BUTTON_ADD_WALLS;
        public static string Button_Apply = Langs.CROP_AREA_APPLY_BUTTON_TITLE;
        public static string Button_Cancel = Langs.Reporter_Button_Cancel;
        public static string Button_Change = Langs.CHANGE_ANTENNA_BUTTON_TITLE;
        public static string Button_Close = Langs.App_MenuItem_FileClose;
        public static string Button_Continue = Langs.CONTINUE_BUTTON_TITLE_STR;
        public static string Button_CopyToClipboard = Langs.DISCOVER_TABULAR_DATA_COPY_CLIPBOARD;
        public static string Button_Discard = Langs.CLOSE_CROP_AREA_DISCARD_ALERT_BUTTON_TITLE;
        public static string Button_DontChange = Langs.Predictive_Message_UpdatedWallMaterialsFileButtonDontChange;
        public static string Button_EnterActivationKey = Langs.PROMO_BUTTON_ENTER_CODE_TITLE;
        public static string Button_ExcludeNetwork = Langs.EXCLUDE_NETWORK_BUTTON_STR;
        public static string Button_GoToSettings = Langs.DgBox_WlanAccessDeniedError_OpenSettings;
        public static string Button_IHaveGrantedAccess = Langs.DgBox_WlanAccessDeniedError_Confirm;
        /// <summary>
        /// Yes and No read AppMessage_Button_* keys. NoThanks and UseSuggested read the name-exists
        /// dialog keys.
        /// </summary>
        public static string Button_No = Langs.AppMessage_Button_No;
        public static string Button_NoThanks = Langs.DgBox_NameAlreadyExistsError_Ignore;
        public static string Button_NotNow = Langs.NOT_NOW_BUTTON_TITLE;
        /// <summary>
        /// msg003 and msg002 texts. Button_Ok reads OK_BUTTON_TITLE.
        /// </summary>
        public static string Button_OfflineActivation = Langs.msg003;
        public static string Button_Ok = Langs.OK_BUTTON_TITLE;
        public static string Button_Proceed = Langs.NO_WALLS_ALERT_BUTTON_PROCEED;
        public static string Button_ReplaceExisting = Langs.ALERT_NAME_IS_TAKEN_REPLACE_BUTTON;
        public static string Button_Reset = Langs.Predictive_Button_ResetEditingLayout;
        public static string Button_ResetActivations = Langs.Activation_Button_ResetActivations;
        public static string Button_Restore = Langs.RESTORE_ALERT_BUTTON_STR;
        public static string Button_Retry = Langs.DgBox_ActiveScanConnectError_Confirm;
        public static string Button_SendLog = Langs.DgBox_ScanError_SendFeedback;
        public static string Button_Skip = Langs.SKIP_BUTTON_STR;
        public static string Button_SkipAllTests = Langs.SKIP_ALL_TESTS_BUTTON_STR;
        public static string Button_TryAgain = Langs.msg002;
        public static string Button_Update = Langs.UPDATE_BUTTON_TITLE;
        public static string Button_Upgrade = Langs.Activation_Button_Upgrade;
        public static string Button_UpgradeWithDiscount = Langs.ALERT_OLD_VERSION_KEY_BUTTON_UPGRADE;
        public static string Button_UseSuggested = Langs.DgBox_NameAlreadyExistsError_Confirm;
        public static string Button_VisitSite = Langs.ABOUT_VISIT_SITE_BUTTON_TITLE;
        public static string Button_Yes = Langs.AppMessage_Button_Yes;

        /// <summary>
        /// Formatted once with App_Name as {0}, subject to the same type-initialization failure
        /// rule as the grace-period alerts.
        /// </summary>
        public static string Caption_About = string.Format(Langs.About_Caption, Langs.App_Name);
        /// <summary>
        /// Dialog captions that pair with the alerts above. Caption_Default is the plain app name.
        /// </summary>
        public static string Caption_ActivationFailed = Langs.msg001;
        public static string Caption_ActiveScanDisabled = Langs.ACTIVE_SCAN_DISABLED_ALERT_TITLE;
        public static string Caption_ChangesForSampleProject = Langs.SAMPLE_CHANGE_ALERT_TITLE;
        public static string Caption_ClearAliases = Langs.FORDET_ALL_ALIASES_ALERT_TITLE;
        public static string Caption_Default = Langs.App_Name;
        public static string Caption_DeleteProject = Langs.MsgBox_Caption_RemoveProjectCards;
        public static string Caption_EmptyLayout = Langs.NO_WALLS_ALERT_TITLE;
        public static string Caption_ImageAspectRatioTooHigh = Langs.ASPECT_RATIO_IMAGE_ALERT_TITLE;
        public static string Caption_ImageTooSmall = Langs.SMALL_IMAGE_ALERT_TITLE;
        public static string Caption_IperfTest = Langs.IPERF_TEST_SETTINGS_ALERT_TITLE;
        public static string Caption_LicenseOver = Langs.LICENCE_OVER_ALERT_TITLE;
        /// <summary>
        /// Caption_MakeCustomAccessPoint reads ALERT_MODEL_TO_CUSTOM_TEMPLATE, and its message
        /// Alert_MakeCustomAccessPoint reads the matching *_INFO_TEMPLATE key.
        /// </summary>
        public static string Caption_MakeCustomAccessPoint = Langs.ALERT_MODEL_TO_CUSTOM_TEMPLATE;
        public static string Caption_RenameSnapshot = Langs.RENAME_SNAPSHOT_TITLE;
        public static string Caption_RenameZone = Langs.RENAME_ZONE_TITLE;
        public static string Caption_RestoreProject = Langs.RESTORE_AUTOSAVE_ALERT_CAPTION;
        public static string Caption_RouterPresetExists = Langs.ALERT_SAME_SETTINGS_WARNING;
        public static string Caption_ScanConnectionFailed = Langs.DgBox_ActiveScanConnectError_Caption;
        public static string Caption_UnsupportedProjectVersion = Langs.UNSUPPORTED_VERSION_ALERT_TITLE;
        public static string Caption_UpdatesForMaterials = Langs.Predictive_Message_UpdatedWallMaterialsFileTitle;
        public static string Caption_ZoneHasChanges = Langs.AppMessageBox_Caption_UnsavedFirstZone;

        /// <summary>
        /// Data grid column headers. Most share keys with the MenuItem_* and ToolTip_* fields and
        /// the simple tokens, so a column, its menu entry and its tooltip stay worded alike.
        /// </summary>
        public static string CheckBox_ShowAverageValues = Langs.CHECKBOX_GRAPH_SHOW_AVERAGE;
        public static string DataGridColumn_Alias = Langs.AP_ALIAS_STR;
        public static string DataGridColumn_Band = Langs.App_FilterByBand;
        public static string DataGridColumn_Bssid = Langs.VP_COL_BSSID;
        public static string DataGridColumn_Channel = Langs.VP_COL_CHANNEL;
        public static string DataGridColumn_ChannelWidth = Langs.MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH;
        public static string DataGridColumn_Frequency = Langs.Discover_ChartLabel_Frequency;
        public static string DataGridColumn_LastSeen = Langs.LAST_SEEN_COLUMN_TITLE;
        public static string DataGridColumn_PhyTypes = Langs.MENU_DISCOVER_FILTER_TYPE_MODE;
        public static string DataGridColumn_SecurityTypes = Langs.VP_COL_SECURITY;
        public static string DataGridColumn_Signal = Langs.Discover_DataGridColumn_RecordRssi;
        public static string DataGridColumn_SignalAverage = Langs.AVG_COLUMN_TITLE;
        public static string DataGridColumn_SignalChart = Langs.GRAPH_COLUMN_TOOLTIP;
        public static string DataGridColumn_SignalLevel = Langs.Discover_DataGridColumn_RssiLevel;
        public static string DataGridColumn_SignalMax = Langs.MAX_COLUMN_TITLE;
        public static string DataGridColumn_SignalMin = Langs.MIN_COLUMN_TITLE;
        public static string DataGridColumn_SignalPercentage = Langs.SIGNAL_PERC_COLUMN_TITLE;
        public static string DataGridColumn_Ssid = Langs.SSID_COLUMN_TITLE;
        public static string DataGridColumn_Time = Langs.Discover_Col_Time_Export;
        public static string DataGridColumn_Type = Langs.Discover_Col_Type_Export;
        public static string DataGridColumn_Vendor = Langs.VP_COL_VENDOR;
        /// <summary>
        /// Add, sort and zoom dropdown texts. Sort and zoom read *ValueFormat keys, so their values
        /// are filled where shown.
        /// </summary>
        public static string DropDownButton_Add = Langs.ADD_BUTTON_TITLE;
        public static string DropDownButton_SortBy = Langs.App_SortValueFormat;
        public static string DropDownButton_Zoom = Langs.App_ZoomValueFormat;

        /// <summary>
        /// File dialog filter texts. FileFilter_Antenna near the end reads the router model presets
        /// filter key, so antenna and preset files show the same filter text.
        /// </summary>
        public static string FileFilter_ActivationFile = Langs.App_FileFilter_ActivationFile;
        public static string FileFilter_ActivationInformation = Langs.App_FileFilter_ActivationInformation;
        public static string FileFilter_Default = Langs.Glob_DefaultFileFilterName;
        public static string FileFilter_PDF = Langs.App_FileFilter_PortableDocumentFormat;
        public static string FileFilter_PlanningProject = Langs.Predictive_FilterFormat_Project;
        public static string FileFilter_PNG = Langs.Predictive_Export_FilterFormat_OnlyHeatmap;
        public static string FileFilter_SupportedFileTypes = Langs.App_FileFilter_SupportedFileTypes;
        public static string FileFilter_RouterAntennas = Langs.App_FileFilter_RouterAntenna;
        public static string FileFilter_RouterModelPresets = Langs.App_FileFilter_RouterModelPresets;
        public static string FileFilter_SurveyProject = Langs.App_FileFilter_SurveyProjects;

        /// <summary>
        /// Context and column menu items. Many mirror the DataGridColumn_* fields key for key.
        /// Device reads Predictive_AccessPointGroupType_ByRouter.
        /// </summary>
        public static string MenuItem_AddByChannel = Langs.Discover_MenuItem_AddByChannel;
        public static string MenuItem_Alias = Langs.AP_ALIAS_STR;
        public static string MenuItem_Ascending = Langs.ASCENDING_MENU_ITEM;
        public static string MenuItem_Band = Langs.App_FilterByBand;
        public static string MenuItem_Bssid = Langs.VP_COL_BSSID;
        public static string MenuItem_Channel = Langs.VP_COL_CHANNEL;
        public static string MenuItem_ChannelWidth = Langs.MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH;
        public static string MenuItem_Close = Langs.App_MenuItem_FileClose;
        public static string MenuItem_CollapseAll = Langs.COLLAPSE_ALL_MENU_ITEM_TITLE;
        public static string MenuItem_Copy = Langs.MENU_ITEM_EDIT_COPY;
        public static string MenuItem_CreateSnapshot = Langs.MENU_ITEM_ADD_SNAPHOT_TITLE;
        public static string MenuItem_CreateZone = Langs.MENU_ITEM_ADD_ZONE_TITLE;
        public static string MenuItem_Custom = Langs.GROUP_BY_CUSTOM_ITEM_TITLE;
        public static string MenuItem_Delete = Langs.MENU_ITEM_EDIT_DELETE;
        public static string MenuItem_Descending = Langs.DESCENDING_MENU_ITEM;
        public static string MenuItem_DeselectAll = Langs.EXPORT_DESELECT_ALL_MENU_ITEM_TITLE;
        public static string MenuItem_Device = Langs.Predictive_AccessPointGroupType_ByRouter;
        public static string MenuItem_Duplicate = Langs.MENU_ITEM_DUPLICATE_TITLE;
        public static string MenuItem_Edit = Langs.MENU_ITEM_EDIT;
        public static string MenuItem_EditCutting = Langs.MENU_ITEM_SURVEY_TOGGLE_EDIT_CROP_AREA;
        public static string MenuItem_ExpandAll = Langs.EXPAND_ALL_MENU_ITEM_TITLE;
        public static string MenuItem_FitSurveyedToView = Langs.App_MenuItem_FitMeasuredRegionToView;
        public static string MenuItem_FitToView = Langs.ZOOM_POPUP_FIT;
        public static string MenuItem_Frequency = Langs.Discover_ChartLabel_Frequency;
        public static string MenuItem_GetInfo = Langs.GET_INFO_PROJECT_MENU_TITLE;
        public static string MenuItem_InvertSelection = Langs.INVERT_SELECTION_MENU_ITEM_TITLE;
        public static string MenuItem_LastSeen = Langs.LAST_SEEN_COLUMN_TITLE;
        public static string MenuItem_NoAdaptersFound = Langs.Main_MenuItem_AdapterNotFound;
        public static string MenuItem_Noise = Langs.DISCOVER_TABULAR_DATA_AVERAGE_NOISE;
        /// <summary>
        /// MenuItem_Open reads ACTIVATE_SNAPSHOT_MENU_TITLE, and the noise and SNR items read
        /// Discover and Survey keys.
        /// </summary>
        public static string MenuItem_Open = Langs.ACTIVATE_SNAPSHOT_MENU_TITLE;
        public static string MenuItem_PhyTypes = Langs.MENU_DISCOVER_FILTER_TYPE_MODE;
        public static string MenuItem_RemovePoint = Langs.REMOVE_POINT_ITEM_TITLE;
        public static string MenuItem_Rename = Langs.MENU_ITEM_RENAME_TITLE;
        public static string MenuItem_SecurityTypes = Langs.VP_COL_SECURITY;
        public static string MenuItem_SelectAll = Langs.EXPORT_SELECT_ALL_MENU_ITEM_TITLE;
        public static string MenuItem_SelectByChannel = Langs.Discover_MenuItem_SelectByChannel;
        public static string MenuItem_SelectFiltered = Langs.SELECT_ALL_VISIBLE_MENU_ITEM_TITLE;
        public static string MenuItem_ShowDetails = Langs.MENU_ITEM_DISCOVER_SHOW_DETAILS;
        public static string MenuItem_Signal = Langs.Discover_DataGridColumn_RecordRssi;
        public static string MenuItem_SignalAverage = Langs.AVG_COLUMN_TITLE;
        public static string MenuItem_SignalChart = Langs.GRAPH_COLUMN_TOOLTIP;
        public static string MenuItem_SignalLevel = Langs.Discover_DataGridColumn_RssiLevel;
        public static string MenuItem_SignalMax = Langs.MAX_COLUMN_TITLE;
        public static string MenuItem_SignalMin = Langs.MIN_COLUMN_TITLE;
        public static string MenuItem_SignalPercentage = Langs.SIGNAL_PERC_COLUMN_TITLE;
        public static string MenuItem_Snr = Langs.Survey_AccessPointSortType_BySnr;
        public static string MenuItem_Ssid = Langs.SSID_COLUMN_TITLE;
        public static string MenuItem_SsidNetworkName = Langs.Discover_ComboBox_SortBySsid;
        public static string MenuItem_Type = Langs.Discover_Col_Type_Export;
        public static string MenuItem_Vendor = Langs.VP_COL_VENDOR;

        /// <summary>
        /// Report labels, each assigned once. Report_Footer, Report_Hyperlink and Report_HomePage
        /// read title-page keys.
        /// </summary>
        public static string Report_BeginTime = Langs.EXPORT_START_DATE_STR;
        public static string Report_Bssid = Langs.VP_COL_BSSID;
        public static string Report_ChangingTime = Langs.GLOB_CHANGING_TIME;
        public static string Report_Channel = Langs.VP_COL_CHANNEL;
        public static string Report_Company = Langs.EXPORT_PROJECT_COMPANY;
        public static string Report_Contents = Langs.ADVANCED_EXPORT_CONTENTS_TITLE;
        public static string Report_CreationTime = Langs.GLOB_CREATION_TIME;
        public static string Report_Customer = Langs.Predictive_Export_Label_Customer;
        public static string Report_DataPointCount = Langs.GP_DATAPOINTS;
        public static string Report_Duration = Langs.EXPORT_DURATION_TITLE_STR;
        public static string Report_EndTime = Langs.GLOB_END_TIME;
        public static string Report_ExternalImagesInfo = Langs.VP_EXTERNAL_IMAGES;
        public static string Report_Footer = Langs.EXPORT_TITLE_PAGE_MORE_INFO_STRING;
        public static string Report_GeneralInfo = Langs.CP_GENERAL;
        public static string Report_HomePage = Langs.GLOB_SITE;
        public static string Report_Hyperlink = Langs.EXPORT_TITLE_PAGE_SITE_STRING;
        public static string Report_Id = Langs.GP_COL_ID;
        public static string Report_Location = Langs.PROJECT_INFO_WINDOW_DETAILS_PROJECT_LOCATION_TITLE;
        public static string Report_MapSize = Langs.EXPORT_ZONE_MAP_SIZE;
        /// <summary>
        /// Report maximum columns. Most reuse VP_COL_MAX_* keys, shared with the App_Property_*Max
        /// members, so report tables and property labels stay consistent.
        /// </summary>
        public static string Report_MaxDownload = Langs.VP_COL_MAX_DOWNLOAD;
        public static string Report_MaxIperfTcpDownload = Langs.VP_COL_MAX_IPERF_TCP_DOWNLOAD;
        public static string Report_MaxIperfTcpUpload = Langs.VP_COL_MAX_IPERF_TCP_UPLOAD;
        public static string Report_MaxIperfUdpDownload = Langs.VP_COL_MAX_IPERF_UDP_DOWNLOAD;
        public static string Report_MaxIperfUdpJitter = Langs.VP_COL_MAX_IPERF_JITTER;
        public static string Report_MaxIperfUdpUpload = Langs.VP_COL_MAX_IPERF_UDP_UPLOAD;
        public static string Report_MaxNoise = Langs.MAX_NOISE_VALUE_CAPTION_PDF;
        public static string Report_MaxRssi = Langs.VP_COL_MAX_RSSI;
        public static string Report_MaxSir = Langs.VP_COL_MAX_SIR;
        public static string Report_MaxSnr = Langs.VP_COL_MAX_SNR;
        public static string Report_MaxTransmit = Langs.MAX_TX_RATE_VALUE_CAPTION_PDF;
        public static string Report_MaxUpload = Langs.Survey_Property_UploadMax;
        /// <summary>
        /// Planning and survey report titles and descriptions come in parallel pairs. The
        /// descriptions read *_WIN keys.
        /// </summary>
        public static string Report_PhyTypes = Langs.VP_COL_PHY;
        public static string Report_PlanningDates = Langs.EXPORT_DATES_STR;
        public static string Report_PlanningDescription = Langs.TP_APP_PREDICTIVE_DESCRIPTION_WIN;
        public static string Report_PlanningTitle = Langs.EXPORT_TITLE_PAGE_COLONTITLE_PREDICTIVE_STRING;
        public static string Report_ProjectDescription = Langs.GP_DESCRIPTION;
        public static string Report_RouterCount = Langs.GP_COL_ROUTERS;
        public static string Report_Security = Langs.VP_COL_SECURITY;
        public static string Report_Snapshot = Langs.CP_SNAPSHOT;
        public static string Report_SnapshotCount = Langs.PROJECT_INFO_WINDOW_VIEW_SWITCH_SNAPSHOTS_TITLE;
        public static string Report_SnapshotDescription = Langs.EXPORT_SNAPSHOT_DESCRIPTION;
        public static string Report_SnapshotName = Langs.ZP_COL_NAME;
        public static string Report_Ssid = Langs.VP_COL_SSID;
        public static string Report_SurveyDescription = Langs.TP_APP_SURVEY_DESCRIPTION_WIN;
        public static string Report_SurveyDuration = Langs.GLOB_DURATION;
        public static string Report_Surveyor = Langs.GP_SURVEYOR;
        public static string Report_SurveyTitle = Langs.EXPORT_TITLE_PAGE_COLONTITLE_STRING;
        public static string Report_Vendor = Langs.VP_COL_VENDOR;
        public static string Report_Visualization = Langs.VP_HEADER;
        public static string Report_VisualizationCount = Langs.EXPORT_SNAPSHOT_VISAUALIZATIONS;
        public static string Report_VisualizationSingle = Langs.VP_HEADER_SINGLE;
        public static string Report_Zone = Langs.CP_ZONE;
        public static string Report_ZoneCount = Langs.GP_ZONES;
        public static string Report_ZoneDescription = Langs.EXPORT_ZONE_DESCRIPTION;
        public static string Report_ZoneName = Langs.ADVANCED_EXPORT_ZONE_TITLE;

        /// <summary>
        /// Legend word, the band number and GHZ_DIM_STR, joined once at initialization. The
        /// Text_Channels24, 5 and 6 fields are built from the same parts, so the two sets are
        /// equal.
        /// </summary>
        public static string RadioButton_Channels24 = $"{Langs.DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 2.4 {Langs.GHZ_DIM_STR}";
        public static string RadioButton_Channels5 = $"{Langs.DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 5 {Langs.GHZ_DIM_STR}";
        public static string RadioButton_Channels6 = $"{Langs.DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 6 {Langs.GHZ_DIM_STR}";
        /// <summary>
        /// Mode names for radio buttons. Inspector reads App_Discover, the same key as the
        /// Inspector token.
        /// </summary>
        public static string RadioButton_Inspector = Langs.App_Discover;
        public static string RadioButton_Planning = Langs.MODE_NAME_PLANNING;
        public static string RadioButton_SignalStrength = Langs.Discover_Filter_Rssi;
        public static string RadioButton_Survey = Langs.App_Survey;

        public static string Text_Active = Langs.Discover_Label_ActivesLegendMark;
        public static string Text_AdapterDisabled = Langs.Discover_Text_EmptyStateByErrorReasonAdapterDisabled;
        public static string Text_AdapterNotFound = Langs.Discover_Text_EmptyStateByErrorAdapterUnavailableReason;
        public static string Text_AppVersion = Langs.About_Text_VersionFormat;
        public static string Text_SignalAverage = Langs.AVG_COLUMN_TITLE;
        public static string Text_Channels = Langs.DISCOVER_GRAPH_CHANNELS_LEGEND_STR;
        /// <summary>
        /// Identical construction to the RadioButton_Channels* fields, assigned separately.
        /// </summary>
        public static string Text_Channels24 = $"{Langs.DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 2.4 {Langs.GHZ_DIM_STR}";
        public static string Text_Channels5 = $"{Langs.DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 5 {Langs.GHZ_DIM_STR}";
        public static string Text_Channels6 = $"{Langs.DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 6 {Langs.GHZ_DIM_STR}";
        public static string Text_Copyrights = Langs.About_Text_CopyrightsFormat;
        public static string Text_DBm = Langs.DBM_STR;
        public static string Text_EmptyName = Langs.Text_EmptyName;
        public static string Text_Frequency = Langs.Discover_ChartLabel_Frequency;
        public static string Text_GeolocationDisabled = Langs.Discover_Text_EmptyStateByErrorWlanServiceBlockedReason;
        /// <summary>
        /// Fixed English literal. The name error next to it reads Langs.Text_IllegalName.
        /// </summary>
        public static string Text_IllegalDescription = "The description is too long.";
        public static string Text_IllegalName = Langs.Text_IllegalName;
        /// <summary>
        /// Same key as Alert_ImageAspectRatioTooHigh. The member name is spelled Hight.
        /// </summary>
        public static string Text_ImageAspectRatioTooHight = Langs.ASPECT_RATIO_IMAGE_ALERT_MESSAGE;
        public static string Text_Inactive = Langs.Discover_Label_InactivesLegendMark;
        /// <summary>
        /// License limit texts. One day reads ABOUT_EXPIRED_24_H, and more days read a format key
        /// whose count is filled where shown.
        /// </summary>
        public static string Text_LicenseDayLimit = Langs.ABOUT_EXPIRED_24_H;
        public static string Text_LicenseDaysLimit = Langs.About_Text_LicenseDaysLimitFormat;
        public static string Text_NetworksAroundYou = Langs.Discover_Label_TabularData;
        public static string Text_SignalMax = Langs.MAX_COLUMN_TITLE;
        public static string Text_SignalMin = Langs.MIN_COLUMN_TITLE;
        public static string Text_NameProperty = Langs.SurveyDetails_Text_ProjectName;
        public static string Text_NoAdaptersFound = Langs.Main_MenuItem_AdapterNotFound;
        public static string Text_ServiceDisabled = Langs.Discover_Text_EmptyStateByErrorReasonServiceDisabled;
        public static string Text_Signal = Langs.Discover_DataGridColumn_RecordRssi;
        public static string Text_SignalLevel = Langs.RSSI_NAME_STR;
        public static string Text_SignalProperty = Langs.Discover_Label_AccessPointStatisticParameters;
        public static string Text_SignalStrength = Langs.Discover_Filter_Rssi;
        /// <summary>
        /// Placeholders for antenna, project, snapshot and zone name boxes.
        /// </summary>
        public static string TextBox_AntennaModelName = Langs.ANTENNA_MODEL_NAME_PLACEHOLDER;
        public static string TextBox_AntennaVendorName = Langs.ANTENNA_VENDOR_NAME_PLACEHOLDER;
        public static string TextBox_ProjectName = Langs.ProjectCreation_TextBoxPlaceholder_ProjectName;
        public static string TextBox_SnapshotName = Langs.SnapshotCombination_Placeholder_Name;
        public static string TextBox_ZoneName = Langs.ProjectCreation_TextBoxPlaceholder_ZoneName;
        /// <summary>
        /// Tooltip texts mirroring the column and menu fields. The *DBm and *MHz members read the
        /// *_TOOLTIP keys, and the others reuse column titles.
        /// </summary>
        public static string ToolTip_Alias = Langs.AP_ALIAS_STR;
        public static string ToolTip_Band = Langs.App_FilterByBand;
        public static string ToolTip_BssidMac = Langs.BSSID_COLUMN_TOOLTIP;
        public static string ToolTip_Channel = Langs.VP_COL_CHANNEL;
        public static string ToolTip_ChannelWidthMHz = Langs.CHANNEL_WIDTH_TOOLTIP;
        public static string ToolTip_Charts = Langs.Discover_ToolTip_Graphs;
        public static string ToolTip_CurrentSnapshot = Langs.App_ToolTip_CurrentSnapshot;
        public static string ToolTip_CurrentZone = Langs.App_ToolTip_CurrentZone;
        public static string ToolTip_Duplicate = Langs.MENU_ITEM_DUPLICATE_TITLE;
        public static string ToolTip_FrequencyMHz = Langs.FREQ_COLUMN_TOOLTIP;
        public static string ToolTip_InspectorExport = Langs.Discover_ToolTip_Export;
        public static string ToolTip_LastSeen = Langs.LAST_SEEN_COLUMN_TITLE;
        public static string ToolTip_PhyTypes = Langs.MENU_DISCOVER_FILTER_TYPE_MODE;
        /// <summary>
        /// Undo and redo tooltips read Predictive_ToolTip_Undo and Predictive_ToolTip_Redo.
        /// </summary>
        public static string ToolTip_Redo = Langs.Predictive_ToolTip_Redo;
        public static string ToolTip_SecurityTypes = Langs.VP_COL_SECURITY;
        public static string ToolTip_SignalAverageDBm = Langs.AVG_COLUMN_TOOLTIP;
        public static string ToolTip_SignalChart = Langs.GRAPH_COLUMN_TOOLTIP;
        public static string ToolTip_SignalDBm = Langs.SIGNAL_COLUMN_TOOLTIP;
        public static string ToolTip_SignalLevel = Langs.Discover_DataGridColumn_RssiLevel;
        public static string ToolTip_SignalMaxDBm = Langs.MAX_COLUMN_TOOLTIP;
        public static string ToolTip_SignalMinDBm = Langs.MIN_COLUMN_TOOLTIP;
        public static string ToolTip_SignalPercentage = Langs.SIGNAL_PERC_COLUMN_TITLE;
        public static string ToolTip_SsidNetworkName = Langs.Discover_ComboBox_SortBySsid;
        public static string ToolTip_StartStopScan = Langs.Discover_ToolTip_StartStopScan;
        public static string ToolTip_TabularData = Langs.Discover_ToolTip_TabularData;
        public static string ToolTip_Time = Langs.Discover_Col_Time_Export;
        public static string ToolTip_Type = Langs.Discover_Col_Type_Export;
        public static string ToolTip_Undo = Langs.Predictive_ToolTip_Undo;
        public static string ToolTip_Vendor = Langs.VP_COL_VENDOR;
        #endregion

        #region simple tokens
            /// <summary>
            /// Short reusable tokens, also assigned once at type initialization. Remaining is
            /// spliced into the export time-remaining templates.
            /// </summary>
            public static string Alias = Langs.AP_ALIAS_STR;
            public static string AliasDefault = Langs.Pref_AliasDefault;
            public static string AppName = Langs.App_Name;
            public static string Band = Langs.App_FilterByBand;
            public static string Bssid = Langs.VP_COL_BSSID;
            public static string Channel = Langs.VP_COL_CHANNEL;
            public static string ChannelWidth = Langs.MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH;
            /// <summary>
            /// Edition and license-type words mix NEW_ABOUT_*_EDITION and App_LicenseType_* keys.
            /// </summary>
            public static string Decibel = Langs.DB_STR;
            public static string Enterprise = Langs.App_LicenseType_Enterprise;
            public static string EnterpriseTech = Langs.App_LicenseType_EnterpriseTech;
            public static string Free = Langs.NEW_ABOUT_FREE_EDITION;
            public static string Frequency = Langs.Discover_ChartLabel_Frequency;
            public static string GroupBy = Langs.SURVEY_NETWORKS_GROUP_BY_TEMPLATE;
            public static string HiddenSsid = Langs.HIDDEN_NETWORK_SSID_STR;
            public static string Home = Langs.NEW_ABOUT_HOME_EDITION;
            /// <summary>
            /// Elapsed-time tokens for hour, minute and second combinations, each on its own
            /// App_Text_* key. The day, week, month and year forms are the App_*Ago properties at
            /// the top.
            /// </summary>
            public static string HoursAgo = Langs.App_Text_HoursAgo;
            public static string HoursMinutesAgo = Langs.App_Text_HoursMinutesAgo;
            public static string HoursMinutesSecondsAgo = Langs.App_Text_HoursMinutesSecondsAgo;
            public static string HoursSecondsAgo = Langs.App_Text_HoursSecondsAgo;
            public static string Inspector = Langs.App_Discover;
            public static string LastSeen = Langs.LAST_SEEN_COLUMN_TITLE;
            public static string MergedProjectNameDefault = Langs.Survey_MergedProjectDefaultName;
            public static string MinutesAgo = Langs.App_Text_MinutesAgo;
            public static string MinutesSecondsAgo = Langs.App_Text_MinutesSecondsAgo;
            public static string NameProperty = Langs.SurveyDetails_Text_ProjectName;
            /// <summary>
            /// A fixed dash rather than a Langs key. It is the same in every localization.
            /// </summary>
            public static string NoValue = "-";
            public static string Now = Langs.DISCOVER_LAST_SEEN_NOW;
            public static string PhyTypes = Langs.MENU_DISCOVER_FILTER_TYPE_MODE;
            public static string Planning = Langs.MODE_NAME_PLANNING;
            public static string Pro = Langs.NEW_ABOUT_PRO_EDITION;
            /// <summary>
            /// Default names for a new project and a new merged project. ZoneNameDefault at the end
            /// of the list gives the zone default.
            /// </summary>
            public static string ProjectNameDefault = Langs.DEFAULT_PROJECT_NAME;
            public static string ProTech = Langs.App_LicenseType_ProTech;
            /// <summary>
            /// Captured once, so the time-remaining templates combine live unit labels with the
            /// Remaining text taken at type initialization.
            /// </summary>
            public static string Remaining = Langs.EXPORT_REMAINING_STR;
            public static string SecondsAgo = Langs.App_Text_SecondsAgo;
            public static string SecurityTypes = Langs.VP_COL_SECURITY;
            public static string Signal = Langs.Discover_DataGridColumn_RecordRssi;
            public static string SignalAverage = Langs.AVG_COLUMN_TITLE;
            public static string SignalMax = Langs.MAX_COLUMN_TITLE;
            public static string SignalMin = Langs.MIN_COLUMN_TITLE;
            public static string SignalPercentage = Langs.SIGNAL_PERC_COLUMN_TITLE;
            public static string Ssid = Langs.SSID_COLUMN_TITLE;
            public static string Survey = Langs.App_Survey;
            public static string Time = Langs.Discover_Col_Time_Export;
            /// <summary>
            /// Today, type, ungrouped, unknown and vendor tokens. Unknown reads
            /// FILTER_SECURITY_UNKNOWN.
            /// </summary>
            public static string Today = Langs.App_Text_Today;
            public static string Type = Langs.Discover_Col_Type_Export;
            public static string Ungrouped = Langs.UNGROUPED_GROUP_NAME;
            public static string Unknown = Langs.FILTER_SECURITY_UNKNOWN;
            public static string Vendor = Langs.VP_COL_VENDOR;
            public static string ZoneNameDefault = Langs.DEFAULT_ZONE_NAME;



            #endregion

            #region untranslated

            /// <summary>
            /// App_Never reads a Langs key despite the region name. It is the erase-never option
            /// text.
            /// </summary>
            public static string App_Never = Langs.DISCOVER_ERASE_OLD_DATA_NEVER;
        /// <summary>
        /// The export antenna item reuses the paint export tooltip key, and the usage count reads a
        /// *_TEMPLATE_WIN key.
        /// </summary>
        public static string Predictive_MenuItem_ExportAntenna = Langs.App_ToolTip_PaintExport;
        public static string Predictive_Label_CountAccessPointUseAntenna = Langs.USED_ANTENNAS_COUNT_TEMPLATE_WIN;
        /// <summary>
        /// Reuses the router model presets filter text for antenna files, and the zone-map saving
        /// text for saving an antenna.
        /// </summary>
        public static string FileFilter_Antenna = Langs.App_FileFilter_RouterModelPresets;
        public static string Wait_Text_SavingAntenna = Langs.Wait_Text_SavingZoneMap;
        /// <summary>
        /// Fixed English template. The escaped quotes put the searched text in quotation marks. For
        /// example string.Format(field, "ab") gives: No results were found for "ab".
        /// </summary>
        public static string Predictive_AntennaList_NoResultsFoundFor = "No results were found for \"{0}\".";
        #endregion

        #endregion

        #endregion
    }
}
