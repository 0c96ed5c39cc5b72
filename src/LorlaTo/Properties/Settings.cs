/*
 * Each property is a typed view over the ApplicationSettingsBase indexer. The getter unboxes the
 * stored object to the declared type, and the setter writes under the key that nameof yields. The
 * property name is therefore the storage key, and renaming a property leaves values saved under
 * the old name unread. UserScopedSetting makes a key writable and saved per user, and
 * ApplicationScopedSetting makes it read-only. DefaultSettingValue gives the text that the
 * settings provider converts into the property's type when nothing is saved. All code shares the
 * one instance behind Default, and writes reach disk only when Save is called on it.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using BaseFramework.Controls;
using LorlaTo.Base.Enums;
using LorlaTo.ViewModels;

namespace LorlaTo.Properties {
    /// <summary>
    /// The user settings store behind AppSettings, kept by ApplicationSettingsBase in the user's
    /// config file. AppSettings reads and writes it by key and takes a setting's default from the
    /// definition below, so each setting here is named like the AppSettings property over it.
    /// The defaults follow the Windows Forms screens' reset values (signal -96..-10 dBm, limits
    /// -70/-40 dBm and 10/40 dB, speeds 1/10 Mbps, HTTP test package sizes), the
    /// parameter ranges of AccessPointParameters, the materials of WallMaterials.json and the
    /// ranges the preference view models keep values in. The HTTP test addresses are the speed
    /// test's stand-in on this machine (README, "Stand-ins"): HttpSpeedTestProvider appends
    /// "buffer?size=N" to the download address and posts to the upload address.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase {

        /// <summary>
        /// The instance is built once, when the class is first touched, and is never replaced.
        /// Synchronized makes access through the base indexer thread-safe, which matters because
        /// this singleton can be reached from any thread.
        /// </summary>
        private static readonly Settings s_Default = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Every caller gets the same object, so a value set in one place is seen by all readers at
        /// once, even before Save runs.
        /// </summary>
        public static Settings Default => s_Default;

        /// <summary>
        /// Together with MainWindowTop, this default places a first-run window 100 units right of
        /// the origin.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100")]
        public double MainWindowLeft { get => (double)this[nameof(MainWindowLeft)]; set => this[nameof(MainWindowLeft)] = value; }

        /// <summary>
        /// Uses the same 100 default as MainWindowLeft. The getter's unboxing cast needs a boxed
        /// double, which the base class provides because it creates values of the property's
        /// declared type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100")]
        public double MainWindowTop { get => (double)this[nameof(MainWindowTop)]; set => this[nameof(MainWindowTop)] = value; }

        /// <summary>
        /// Together with MainWindowHeight, the first-run window is 1280 by 800, a 16:10 ratio (1280
        /// / 800 = 1.6).
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1280")]
        public double MainWindowWidth { get => (double)this[nameof(MainWindowWidth)]; set => this[nameof(MainWindowWidth)] = value; }

        /// <summary>
        /// 800 is 0.625 of the 1280 default width, so changing only one of the pair changes the
        /// starting aspect ratio.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("800")]
        public double MainWindowHeight { get => (double)this[nameof(MainWindowHeight)]; set => this[nameof(MainWindowHeight)] = value; }

        /// <summary>
        /// The default text must match a WindowState member name to convert; Normal is the state
        /// that is neither minimised nor maximised.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Normal")]
        public WindowState MainWindowState { get => (WindowState)this[nameof(MainWindowState)]; set => this[nameof(MainWindowState)] = value; }

        /// <summary>
        /// The type is written with its full namespace, the same enum the LorlaTo.Base.Enums using
        /// brings in. Inspector must remain one of its member names, or the default cannot be
        /// converted.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Inspector")]
        public LorlaTo.Base.Enums.AppearanceType AppearanceTypeCurrent { get => (LorlaTo.Base.Enums.AppearanceType)this[nameof(AppearanceTypeCurrent)]; set => this[nameof(AppearanceTypeCurrent)] = value; }

        /// <summary>
        /// A bool default's text is read by the Boolean converter, so True or False in any letter
        /// case is accepted.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsHintPageSelectorVisible { get => (bool)this[nameof(IsHintPageSelectorVisible)]; set => this[nameof(IsHintPageSelectorVisible)] = value; }

        /// <summary>
        /// Starts at 0. As an int it cannot hold more than 2,147,483,647.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int AppRunCount { get => (int)this[nameof(AppRunCount)]; set => this[nameof(AppRunCount)] = value; }

        /// <summary>
        /// A separate key from AppRunCount and also starting at 0, so clearing one counter leaves
        /// the other alone.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int AppTotalRunCount { get => (int)this[nameof(AppTotalRunCount)]; set => this[nameof(AppTotalRunCount)] = value; }

        /// <summary>
        /// Starts True on a first run; it is stored per user, so each Windows account keeps its own
        /// choice.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsStartWindowAlwaysShowEnabled { get => (bool)this[nameof(IsStartWindowAlwaysShowEnabled)]; set => this[nameof(IsStartWindowAlwaysShowEnabled)] = value; }

        /// <summary>
        /// Held as raw text rather than a Version, so nothing is parsed or checked on load.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string WelcomeVersion { get => (string)this[nameof(WelcomeVersion)]; set => this[nameof(WelcomeVersion)] = value; }

        /// <summary>
        /// A plain string key; this class imposes no format on what is written to it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string AnalyticsClientId { get => (string)this[nameof(AnalyticsClientId)]; set => this[nameof(AnalyticsClientId)] = value; }

        /// <summary>
        /// Starts True, unlike the development analytics switch below, which starts False.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsAnalyticsEnabled { get => (bool)this[nameof(IsAnalyticsEnabled)]; set => this[nameof(IsAnalyticsEnabled)] = value; }

        /// <summary>
        /// Starts False, the opposite of IsAnalyticsEnabled just above.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsDevAnalyticsEnabled { get => (bool)this[nameof(IsDevAnalyticsEnabled)]; set => this[nameof(IsDevAnalyticsEnabled)] = value; }

        /// <summary>
        /// Starts False, so sharing has to be switched on explicitly by the user.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsTemporaryDirectoryShared { get => (bool)this[nameof(IsTemporaryDirectoryShared)]; set => this[nameof(IsTemporaryDirectoryShared)] = value; }

        /// <summary>
        /// Guid's converter parses the default text, so it must keep the 8-4-4-4-12 hexadecimal
        /// layout.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("00000000-0000-0000-0000-000000000000")]
        public Guid AdapterIdentityCurrentGuid { get => (Guid)this[nameof(AdapterIdentityCurrentGuid)]; set => this[nameof(AdapterIdentityCurrentGuid)] = value; }

        /// <summary>
        /// Stored beside the GUID key above as a second field for the same current adapter
        /// identity.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string AdapterIdentityCurrentDescription { get => (string)this[nameof(AdapterIdentityCurrentDescription)]; set => this[nameof(AdapterIdentityCurrentDescription)] = value; }

        /// <summary>
        /// The default is XML for an empty ArrayOfString. The collection therefore starts empty
        /// rather than null, and items can be added to it straight away.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection Aliases { get => (StringCollection)this[nameof(Aliases)]; set => this[nameof(Aliases)] = value; }

        /// <summary>
        /// Uses the same empty ArrayOfString default as Aliases, but the two keys hold separate
        /// collections.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection Filters { get => (StringCollection)this[nameof(Filters)]; set => this[nameof(Filters)] = value; }

        /// <summary>
        /// Kept as raw text with no parsing, so any comparison with a package version happens in
        /// its readers.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string SkipPackageVersion { get => (string)this[nameof(SkipPackageVersion)]; set => this[nameof(SkipPackageVersion)] = value; }

        /// <summary>
        /// Starts True. It is user-scoped and therefore editable, unlike the application-scoped
        /// Updater_Enabled that follows it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsAutoDownloadUpdateEnabled { get => (bool)this[nameof(IsAutoDownloadUpdateEnabled)]; set => this[nameof(IsAutoDownloadUpdateEnabled)] = value; }

        // Application scope: set in the program's config file, read-only to the user; the updater's
        // "check for updates" tells the user updates are disabled while it is False.
        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool Updater_Enabled => (bool)this[nameof(Updater_Enabled)];

        /// <summary>
        /// Stored as entered; no format check is applied at this layer.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string ReporterEmail { get => (string)this[nameof(ReporterEmail)]; set => this[nameof(ReporterEmail)] = value; }

        /// <summary>
        /// Stored as a plain string; this class applies no validation and no protection to it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string PreviousKeyCode { get => (string)this[nameof(PreviousKeyCode)]; set => this[nameof(PreviousKeyCode)] = value; }

        /// <summary>
        /// Auto must remain an AppSpecificCultureType member name for the default text to convert.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public AppSpecificCultureType AppSpecificCultureTypeCurrent { get => (AppSpecificCultureType)this[nameof(AppSpecificCultureTypeCurrent)]; set => this[nameof(AppSpecificCultureTypeCurrent)] = value; }

        /// <summary>
        /// Starts True. Because the scope is per user, setting it False affects only that user.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsBackupsEnabled { get => (bool)this[nameof(IsBackupsEnabled)]; set => this[nameof(IsBackupsEnabled)] = value; }

        /// <summary>
        /// GridLength's converter reads "300" as a fixed pixel length rather than Auto or star, so
        /// the side panel starts 300 units wide.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("300")]
        public GridLength InspectorSidePanelWidth { get => (GridLength)this[nameof(InspectorSidePanelWidth)]; set => this[nameof(InspectorSidePanelWidth)] = value; }

        /// <summary>
        /// Starts True, like every graph-visibility key in this group.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsRssiGraphsVisible { get => (bool)this[nameof(IsRssiGraphsVisible)]; set => this[nameof(IsRssiGraphsVisible)] = value; }

        /// <summary>
        /// The Band2, Band5 and Band6 flags are separate keys, each True, so the graphs of one band
        /// can be hidden without touching the others.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsBand2GraphsVisible { get => (bool)this[nameof(IsBand2GraphsVisible)]; set => this[nameof(IsBand2GraphsVisible)] = value; }

        /// <summary>
        /// Defaults to True, like the Band2 and Band6 flags on either side of it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsBand5GraphsVisible { get => (bool)this[nameof(IsBand5GraphsVisible)]; set => this[nameof(IsBand5GraphsVisible)] = value; }

        /// <summary>
        /// Last of the three band-graph flags. A further band would need a key like this under its
        /// own name.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsBand6GraphsVisible { get => (bool)this[nameof(IsBand6GraphsVisible)]; set => this[nameof(IsBand6GraphsVisible)] = value; }

        /// <summary>
        /// The XML default deserialises to Sort = Rssi and Direction = Descending, so the inspector
        /// list starts with the highest RSSI at the top. Rssi must stay an InspectorSortingType
        /// member for the default to load.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SortingRule xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Sort>Rssi</Sort>\r\n  <Direction>Descending</Direction>\r\n</SortingRule>")]
        public SortingRule<InspectorSortingType> InspectorSortingRuleCurrent { get => (SortingRule<InspectorSortingType>)this[nameof(InspectorSortingRuleCurrent)]; set => this[nameof(InspectorSortingRuleCurrent)] = value; }

        /// <summary>
        /// Each column owns three keys: visibility, display index and width. All nineteen columns
        /// start visible.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColSsidVisible { get => (bool)this[nameof(IsColSsidVisible)]; set => this[nameof(IsColSsidVisible)] = value; }

        /// <summary>
        /// Across the nineteen column index keys, the defaults run from 0 to 18 with no gaps and no
        /// repeats; SSID is first.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int ColSsidIndex { get => (int)this[nameof(ColSsidIndex)]; set => this[nameof(ColSsidIndex)] = value; }

        /// <summary>
        /// DataGridLength's converter reads "Auto" as automatic sizing, which is the default for
        /// every column width key here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColSsidWidth { get => (DataGridLength)this[nameof(ColSsidWidth)]; set => this[nameof(ColSsidWidth)] = value; }

        /// <summary>
        /// The BSSID column starts visible, like every other column.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColBssidVisible { get => (bool)this[nameof(IsColBssidVisible)]; set => this[nameof(IsColBssidVisible)] = value; }

        /// <summary>
        /// Index 1 puts BSSID directly after SSID.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ColBssidIndex { get => (int)this[nameof(ColBssidIndex)]; set => this[nameof(ColBssidIndex)] = value; }

        /// <summary>
        /// Auto until a different DataGridLength is saved under this key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColBssidWidth { get => (DataGridLength)this[nameof(ColBssidWidth)]; set => this[nameof(ColBssidWidth)] = value; }

        /// <summary>
        /// The alias column also starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColAliasVisible { get => (bool)this[nameof(IsColAliasVisible)]; set => this[nameof(IsColAliasVisible)] = value; }

        /// <summary>
        /// Index 2 puts alias third, after SSID and BSSID.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2")]
        public int ColAliasIndex { get => (int)this[nameof(ColAliasIndex)]; set => this[nameof(ColAliasIndex)] = value; }

        /// <summary>
        /// Auto width, like every other column default here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColAliasWidth { get => (DataGridLength)this[nameof(ColAliasWidth)]; set => this[nameof(ColAliasWidth)] = value; }

        /// <summary>
        /// The graph column starts shown, like all the others.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColRssiGraphVisible { get => (bool)this[nameof(IsColRssiGraphVisible)]; set => this[nameof(IsColRssiGraphVisible)] = value; }

        /// <summary>
        /// Index 3 places the RSSI graph right after the alias.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("3")]
        public int ColRssiGraphIndex { get => (int)this[nameof(ColRssiGraphIndex)]; set => this[nameof(ColRssiGraphIndex)] = value; }

        /// <summary>
        /// Auto width; this key is separate from the RSSI value column's width further down.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRssiGraphWidth { get => (DataGridLength)this[nameof(ColRssiGraphWidth)]; set => this[nameof(ColRssiGraphWidth)] = value; }

        /// <summary>
        /// Channel visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColChannelVisible { get => (bool)this[nameof(IsColChannelVisible)]; set => this[nameof(IsColChannelVisible)] = value; }

        /// <summary>
        /// Index 4 puts channel fifth in the default order.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("4")]
        public int ColChannelIndex { get => (int)this[nameof(ColChannelIndex)]; set => this[nameof(ColChannelIndex)] = value; }

        /// <summary>
        /// Auto width by default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColChannelWidth { get => (DataGridLength)this[nameof(ColChannelWidth)]; set => this[nameof(ColChannelWidth)] = value; }

        /// <summary>
        /// Frequency visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColFrequencyVisible { get => (bool)this[nameof(IsColFrequencyVisible)]; set => this[nameof(IsColFrequencyVisible)] = value; }

        /// <summary>
        /// Index 5, immediately following channel.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("5")]
        public int ColFrequencyIndex { get => (int)this[nameof(ColFrequencyIndex)]; set => this[nameof(ColFrequencyIndex)] = value; }

        /// <summary>
        /// Auto width; each column keeps its width under its own key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColFrequencyWidth { get => (DataGridLength)this[nameof(ColFrequencyWidth)]; set => this[nameof(ColFrequencyWidth)] = value; }

        /// <summary>
        /// The key name repeats "Width" because the column itself is the channel width; this is its
        /// visibility flag.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColChannelWidthVisible { get => (bool)this[nameof(IsColChannelWidthVisible)]; set => this[nameof(IsColChannelWidthVisible)] = value; }

        /// <summary>
        /// Index 6, just after frequency.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("6")]
        public int ColChannelWidthIndex { get => (int)this[nameof(ColChannelWidthIndex)]; set => this[nameof(ColChannelWidthIndex)] = value; }

        /// <summary>
        /// "WidthWidth" is the saved size of the channel-width column, defaulting to Auto.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColChannelWidthWidth { get => (DataGridLength)this[nameof(ColChannelWidthWidth)]; set => this[nameof(ColChannelWidthWidth)] = value; }

        /// <summary>
        /// Band visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColBandVisible { get => (bool)this[nameof(IsColBandVisible)]; set => this[nameof(IsColBandVisible)] = value; }

        /// <summary>
        /// Index 7 follows channel width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("7")]
        public int ColBandIndex { get => (int)this[nameof(ColBandIndex)]; set => this[nameof(ColBandIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColBandWidth { get => (DataGridLength)this[nameof(ColBandWidth)]; set => this[nameof(ColBandWidth)] = value; }

        /// <summary>
        /// Security visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColSecurityVisible { get => (bool)this[nameof(IsColSecurityVisible)]; set => this[nameof(IsColSecurityVisible)] = value; }

        /// <summary>
        /// Index 8, just after band.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("8")]
        public int ColSecurityIndex { get => (int)this[nameof(ColSecurityIndex)]; set => this[nameof(ColSecurityIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColSecurityWidth { get => (DataGridLength)this[nameof(ColSecurityWidth)]; set => this[nameof(ColSecurityWidth)] = value; }

        /// <summary>
        /// Vendor visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColVendorVisible { get => (bool)this[nameof(IsColVendorVisible)]; set => this[nameof(IsColVendorVisible)] = value; }

        /// <summary>
        /// Index 9 puts vendor tenth.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("9")]
        public int ColVendorIndex { get => (int)this[nameof(ColVendorIndex)]; set => this[nameof(ColVendorIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColVendorWidth { get => (DataGridLength)this[nameof(ColVendorWidth)]; set => this[nameof(ColVendorWidth)] = value; }

        /// <summary>
        /// Type visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColTypeVisible { get => (bool)this[nameof(IsColTypeVisible)]; set => this[nameof(IsColTypeVisible)] = value; }

        /// <summary>
        /// Index 10, following vendor.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public int ColTypeIndex { get => (int)this[nameof(ColTypeIndex)]; set => this[nameof(ColTypeIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColTypeWidth { get => (DataGridLength)this[nameof(ColTypeWidth)]; set => this[nameof(ColTypeWidth)] = value; }

        /// <summary>
        /// PHY types visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColPhyTypesVisible { get => (bool)this[nameof(IsColPhyTypesVisible)]; set => this[nameof(IsColPhyTypesVisible)] = value; }

        /// <summary>
        /// Index 11, following type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("11")]
        public int ColPhyTypesIndex { get => (int)this[nameof(ColPhyTypesIndex)]; set => this[nameof(ColPhyTypesIndex)] = value; }

        /// <summary>
        /// Auto width; the record grid has a separate key named ColRecordPhyTypesWidth.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColPhyTypesWidth { get => (DataGridLength)this[nameof(ColPhyTypesWidth)]; set => this[nameof(ColPhyTypesWidth)] = value; }

        /// <summary>
        /// RSSI level visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColRssiLevelVisible { get => (bool)this[nameof(IsColRssiLevelVisible)]; set => this[nameof(IsColRssiLevelVisible)] = value; }

        /// <summary>
        /// Index 12, following PHY types.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("12")]
        public int ColRssiLevelIndex { get => (int)this[nameof(ColRssiLevelIndex)]; set => this[nameof(ColRssiLevelIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRssiLevelWidth { get => (DataGridLength)this[nameof(ColRssiLevelWidth)]; set => this[nameof(ColRssiLevelWidth)] = value; }

        /// <summary>
        /// RSSI value visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColRssiVisible { get => (bool)this[nameof(IsColRssiVisible)]; set => this[nameof(IsColRssiVisible)] = value; }

        /// <summary>
        /// Index 13, directly after the RSSI level column.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("13")]
        public int ColRssiIndex { get => (int)this[nameof(ColRssiIndex)]; set => this[nameof(ColRssiIndex)] = value; }

        /// <summary>
        /// Auto width; this key is separate from the RSSI graph column's width at index 3.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRssiWidth { get => (DataGridLength)this[nameof(ColRssiWidth)]; set => this[nameof(ColRssiWidth)] = value; }

        /// <summary>
        /// RSSI percentage visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColRssiPercentageVisible { get => (bool)this[nameof(IsColRssiPercentageVisible)]; set => this[nameof(IsColRssiPercentageVisible)] = value; }

        /// <summary>
        /// Index 14; the RSSI value, percentage, average, maximum and minimum columns sit together
        /// at 13 to 17.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("14")]
        public int ColRssiPercentageIndex { get => (int)this[nameof(ColRssiPercentageIndex)]; set => this[nameof(ColRssiPercentageIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRssiPercentageWidth { get => (DataGridLength)this[nameof(ColRssiPercentageWidth)]; set => this[nameof(ColRssiPercentageWidth)] = value; }

        /// <summary>
        /// RSSI average visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColRssiAverageVisible { get => (bool)this[nameof(IsColRssiAverageVisible)]; set => this[nameof(IsColRssiAverageVisible)] = value; }

        /// <summary>
        /// Index 15.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("15")]
        public int ColRssiAverageIndex { get => (int)this[nameof(ColRssiAverageIndex)]; set => this[nameof(ColRssiAverageIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRssiAverageWidth { get => (DataGridLength)this[nameof(ColRssiAverageWidth)]; set => this[nameof(ColRssiAverageWidth)] = value; }

        /// <summary>
        /// RSSI maximum visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColRssiMaxVisible { get => (bool)this[nameof(IsColRssiMaxVisible)]; set => this[nameof(IsColRssiMaxVisible)] = value; }

        /// <summary>
        /// Index 16, before the minimum.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("16")]
        public int ColRssiMaxIndex { get => (int)this[nameof(ColRssiMaxIndex)]; set => this[nameof(ColRssiMaxIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRssiMaxWidth { get => (DataGridLength)this[nameof(ColRssiMaxWidth)]; set => this[nameof(ColRssiMaxWidth)] = value; }

        /// <summary>
        /// RSSI minimum visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColRssiMinVisible { get => (bool)this[nameof(IsColRssiMinVisible)]; set => this[nameof(IsColRssiMinVisible)] = value; }

        /// <summary>
        /// Index 17, the last of the RSSI block.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("17")]
        public int ColRssiMinIndex { get => (int)this[nameof(ColRssiMinIndex)]; set => this[nameof(ColRssiMinIndex)] = value; }

        /// <summary>
        /// Auto width.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRssiMinWidth { get => (DataGridLength)this[nameof(ColRssiMinWidth)]; set => this[nameof(ColRssiMinWidth)] = value; }

        /// <summary>
        /// Time visibility starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsColTimeVisible { get => (bool)this[nameof(IsColTimeVisible)]; set => this[nameof(IsColTimeVisible)] = value; }

        /// <summary>
        /// Index 18 is the highest default, so time comes last among the nineteen columns.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("18")]
        public int ColTimeIndex { get => (int)this[nameof(ColTimeIndex)]; set => this[nameof(ColTimeIndex)] = value; }

        /// <summary>
        /// Auto width for the last main column.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColTimeWidth { get => (DataGridLength)this[nameof(ColTimeWidth)]; set => this[nameof(ColTimeWidth)] = value; }

        /// <summary>
        /// The record-grid keys below store widths only, with no visibility or index key, and all
        /// default to Auto.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRecordTimeWidth { get => (DataGridLength)this[nameof(ColRecordTimeWidth)]; set => this[nameof(ColRecordTimeWidth)] = value; }

        /// <summary>
        /// Auto; this key is separate from the main grid's ColRssiWidth.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRecordRssiWidth { get => (DataGridLength)this[nameof(ColRecordRssiWidth)]; set => this[nameof(ColRecordRssiWidth)] = value; }

        /// <summary>
        /// Auto; this key is separate from ColChannelWidth.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRecordChannelWidth { get => (DataGridLength)this[nameof(ColRecordChannelWidth)]; set => this[nameof(ColRecordChannelWidth)] = value; }

        /// <summary>
        /// Auto; this key is separate from ColSecurityWidth.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRecordSecurityWidth { get => (DataGridLength)this[nameof(ColRecordSecurityWidth)]; set => this[nameof(ColRecordSecurityWidth)] = value; }

        /// <summary>
        /// Auto; this is the last of the five record-grid width keys.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Auto")]
        public DataGridLength ColRecordPhyTypesWidth { get => (DataGridLength)this[nameof(ColRecordPhyTypesWidth)]; set => this[nameof(ColRecordPhyTypesWidth)] = value; }

        /// <summary>
        /// Medium must be an InspectorPeriodicScanIntervalType member. The interval it stands for
        /// is defined by that enum's users, not here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Medium")]
        public InspectorPeriodicScanIntervalType InspectorPeriodicScanIntervalTypeCurrent { get => (InspectorPeriodicScanIntervalType)this[nameof(InspectorPeriodicScanIntervalTypeCurrent)]; set => this[nameof(InspectorPeriodicScanIntervalTypeCurrent)] = value; }

        /// <summary>
        /// Also Medium, but in a different enum type, so the scan and removal choices cannot be
        /// assigned to each other by mistake.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Medium")]
        public InspectorAccessPointRemovingIntervalType InspectorAccessPointRemovingIntervalTypeCurrent { get => (InspectorAccessPointRemovingIntervalType)this[nameof(InspectorAccessPointRemovingIntervalTypeCurrent)]; set => this[nameof(InspectorAccessPointRemovingIntervalTypeCurrent)] = value; }

        /// <summary>
        /// Small, unlike the Medium defaults around it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Small")]
        public InspectorRecordRemovingIntervalType InspectorRecordRemovingIntervalTypeCurrent { get => (InspectorRecordRemovingIntervalType)this[nameof(InspectorRecordRemovingIntervalTypeCurrent)]; set => this[nameof(InspectorRecordRemovingIntervalTypeCurrent)] = value; }

        /// <summary>
        /// Medium again, with the member name repeated in this key's own enum.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Medium")]
        public InspectorRssiGraphsIntervalType InspectorRssiGraphsIntervalTypeCurrent { get => (InspectorRssiGraphsIntervalType)this[nameof(InspectorRssiGraphsIntervalTypeCurrent)]; set => this[nameof(InspectorRssiGraphsIntervalTypeCurrent)] = value; }

        /// <summary>
        /// Starts True and is kept per user.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsRssiGraphsAutoscrollEnabled { get => (bool)this[nameof(IsRssiGraphsAutoscrollEnabled)]; set => this[nameof(IsRssiGraphsAutoscrollEnabled)] = value; }

        /// <summary>
        /// Each band has its own inactive-networks flag, and all three start True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsBand2GraphsInactiveNetworksVisible { get => (bool)this[nameof(IsBand2GraphsInactiveNetworksVisible)]; set => this[nameof(IsBand2GraphsInactiveNetworksVisible)] = value; }

        /// <summary>
        /// The 5 GHz counterpart of the Band2 flag, also True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsBand5GraphsInactiveNetworksVisible { get => (bool)this[nameof(IsBand5GraphsInactiveNetworksVisible)]; set => this[nameof(IsBand5GraphsInactiveNetworksVisible)] = value; }

        /// <summary>
        /// The third of the per-band inactive-network flags, also True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsBand6GraphsInactiveNetworksVisible { get => (bool)this[nameof(IsBand6GraphsInactiveNetworksVisible)]; set => this[nameof(IsBand6GraphsInactiveNetworksVisible)] = value; }

        /// <summary>
        /// Empty ArrayOfString default, so the collection starts empty and non-null.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection CheckedNetworks { get => (StringCollection)this[nameof(CheckedNetworks)]; set => this[nameof(CheckedNetworks)] = value; }

        /// <summary>
        /// A separate collection from CheckedNetworks. Nothing in this class links the two, so one
        /// entry can appear in both.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection PinnedNetworks { get => (StringCollection)this[nameof(PinnedNetworks)]; set => this[nameof(PinnedNetworks)] = value; }

        /// <summary>
        /// Starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsSidePanelVisible { get => (bool)this[nameof(IsSidePanelVisible)]; set => this[nameof(IsSidePanelVisible)] = value; }

        /// <summary>
        /// The XML default deserialises to Sort = ChangingTime and Direction = Descending, which
        /// puts the most recently changed element first.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SortingRule xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Sort>ChangingTime</Sort>\r\n  <Direction>Descending</Direction>\r\n</SortingRule>")]
        public SortingRule<ExplorerElementSortingType> ExplorerElementSortingRuleCurrent { get => (SortingRule<ExplorerElementSortingType>)this[nameof(ExplorerElementSortingRuleCurrent)]; set => this[nameof(ExplorerElementSortingRuleCurrent)] = value; }

        /// <summary>
        /// A single flag rather than an enum, so only two unit systems can be told apart; True is
        /// the first-run choice.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsMetric { get => (bool)this[nameof(IsMetric)]; set => this[nameof(IsMetric)] = value; }

        /// <summary>
        /// Default must remain a HeatmapGradientType member. The preview gradient below has its own
        /// key with the same default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapGradientType HeatmapGradientTypeCurrent { get => (HeatmapGradientType)this[nameof(HeatmapGradientTypeCurrent)]; set => this[nameof(HeatmapGradientTypeCurrent)] = value; }

        /// <summary>
        /// Kept apart from HeatmapGradientTypeCurrent, so the preview and the main heat map can
        /// hold different gradients.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapGradientType HeatmapPreviewGradientTypeCurrent { get => (HeatmapGradientType)this[nameof(HeatmapPreviewGradientTypeCurrent)]; set => this[nameof(HeatmapPreviewGradientTypeCurrent)] = value; }

        /// <summary>
        /// One HeatmapDataScaleType key per visualization, each set to Default. The names pair with
        /// the Heatmap…Min and …Max keys further down.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeRssiCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeRssiCurrent)]; set => this[nameof(HeatmapDataScaleTypeRssiCurrent)] = value; }

        /// <summary>
        /// The noise scale is stored independently of the RSSI scale.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeNoiseCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeNoiseCurrent)]; set => this[nameof(HeatmapDataScaleTypeNoiseCurrent)] = value; }

        /// <summary>
        /// The SNR scale type, with its own key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeSnrCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeSnrCurrent)]; set => this[nameof(HeatmapDataScaleTypeSnrCurrent)] = value; }

        /// <summary>
        /// The SIR scale type, with its own key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeSirCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeSirCurrent)]; set => this[nameof(HeatmapDataScaleTypeSirCurrent)] = value; }

        /// <summary>
        /// The secondary RSSI scale type, separate from the primary RSSI scale.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeSecondaryRssiCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeSecondaryRssiCurrent)]; set => this[nameof(HeatmapDataScaleTypeSecondaryRssiCurrent)] = value; }

        /// <summary>
        /// The download scale type; its numeric bounds are HeatmapDownloadMin and
        /// HeatmapDownloadMax.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeDownloadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeDownloadCurrent)]; set => this[nameof(HeatmapDataScaleTypeDownloadCurrent)] = value; }

        /// <summary>
        /// The upload scale type; its bounds are HeatmapUploadMin and HeatmapUploadMax.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeUploadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeUploadCurrent)]; set => this[nameof(HeatmapDataScaleTypeUploadCurrent)] = value; }

        /// <summary>
        /// The transmit scale type, paired with the HeatmapTransmit bounds.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeTransmitCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeTransmitCurrent)]; set => this[nameof(HeatmapDataScaleTypeTransmitCurrent)] = value; }

        /// <summary>
        /// The iperf TCP download scale type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeIperfTcpDownloadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeIperfTcpDownloadCurrent)]; set => this[nameof(HeatmapDataScaleTypeIperfTcpDownloadCurrent)] = value; }

        /// <summary>
        /// The iperf TCP upload scale type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeIperfTcpUploadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeIperfTcpUploadCurrent)]; set => this[nameof(HeatmapDataScaleTypeIperfTcpUploadCurrent)] = value; }

        /// <summary>
        /// The iperf UDP download scale type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeIperfUdpDownloadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeIperfUdpDownloadCurrent)]; set => this[nameof(HeatmapDataScaleTypeIperfUdpDownloadCurrent)] = value; }

        /// <summary>
        /// The iperf UDP upload scale type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeIperfUdpUploadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeIperfUdpUploadCurrent)]; set => this[nameof(HeatmapDataScaleTypeIperfUdpUploadCurrent)] = value; }

        /// <summary>
        /// The jitter scale type. Its bounds of 0 to 100 are wider than the 0 to 10 throughput
        /// ranges.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeIperfUdpJitterCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeIperfUdpJitterCurrent)]; set => this[nameof(HeatmapDataScaleTypeIperfUdpJitterCurrent)] = value; }

        /// <summary>
        /// The access-point quantity scale type, whose only numeric default is a Min.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeAccessPointQuantityCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeAccessPointQuantityCurrent)]; set => this[nameof(HeatmapDataScaleTypeAccessPointQuantityCurrent)] = value; }

        /// <summary>
        /// The band scale type, which also has only a Min bound.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeBandCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeBandCurrent)]; set => this[nameof(HeatmapDataScaleTypeBandCurrent)] = value; }

        /// <summary>
        /// The PHY scale type, which likewise has only a Min bound.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypePhyCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypePhyCurrent)]; set => this[nameof(HeatmapDataScaleTypePhyCurrent)] = value; }

        /// <summary>
        /// The low-SNR scale type. The Low…, High… keys use Critical and Acceptable thresholds
        /// instead of Min and Max.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeLowSnrCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeLowSnrCurrent)]; set => this[nameof(HeatmapDataScaleTypeLowSnrCurrent)] = value; }

        /// <summary>
        /// The low-RSSI scale type, paired with HeatmapLowRssiCritical and
        /// HeatmapLowRssiAcceptable.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeLowRssiCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeLowRssiCurrent)]; set => this[nameof(HeatmapDataScaleTypeLowRssiCurrent)] = value; }

        /// <summary>
        /// The high-noise scale type, whose thresholds run in the opposite direction to the Low…
        /// pairs.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeHighNoiseCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeHighNoiseCurrent)]; set => this[nameof(HeatmapDataScaleTypeHighNoiseCurrent)] = value; }

        /// <summary>
        /// The low-SIR scale type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeLowSirCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeLowSirCurrent)]; set => this[nameof(HeatmapDataScaleTypeLowSirCurrent)] = value; }

        /// <summary>
        /// The low secondary RSSI scale type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeLowSecondaryRssiCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeLowSecondaryRssiCurrent)]; set => this[nameof(HeatmapDataScaleTypeLowSecondaryRssiCurrent)] = value; }

        /// <summary>
        /// The low-download scale type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeLowDownloadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeLowDownloadCurrent)]; set => this[nameof(HeatmapDataScaleTypeLowDownloadCurrent)] = value; }

        /// <summary>
        /// The low-upload scale type, the last in this group of Default scale keys.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public HeatmapDataScaleType HeatmapDataScaleTypeLowUploadCurrent { get => (HeatmapDataScaleType)this[nameof(HeatmapDataScaleTypeLowUploadCurrent)]; set => this[nameof(HeatmapDataScaleTypeLowUploadCurrent)] = value; }

        /// <summary>
        /// The map starts visible.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsMapVisible { get => (bool)this[nameof(IsMapVisible)]; set => this[nameof(IsMapVisible)] = value; }

        /// <summary>
        /// Medium must be an AccessPointMarkerType member for the default to convert.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Medium")]
        public AccessPointMarkerType AccessPointMarkerTypeCurrent { get => (AccessPointMarkerType)this[nameof(AccessPointMarkerTypeCurrent)]; set => this[nameof(AccessPointMarkerTypeCurrent)] = value; }

        /// <summary>
        /// Marker titles start shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsAccessPointMarkerTitleVisible { get => (bool)this[nameof(IsAccessPointMarkerTitleVisible)]; set => this[nameof(IsAccessPointMarkerTitleVisible)] = value; }

        /// <summary>
        /// Starts False, so triangulation must be switched on by the user.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsTriangulationVisible { get => (bool)this[nameof(IsTriangulationVisible)]; set => this[nameof(IsTriangulationVisible)] = value; }

        /// <summary>
        /// Starts False; the count of isolines is a separate key, IsolineCount, which defaults to
        /// 10.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsIsolinesVisible { get => (bool)this[nameof(IsIsolinesVisible)]; set => this[nameof(IsIsolinesVisible)] = value; }

        /// <summary>
        /// Starts False. RasterStepMultiplier below is named for the same raster method.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsRasterMethodEnabled { get => (bool)this[nameof(IsRasterMethodEnabled)]; set => this[nameof(IsRasterMethodEnabled)] = value; }

        /// <summary>
        /// Stored as a double, so fractional multipliers are possible; the default is 2.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2")]
        public double RasterStepMultiplier { get => (double)this[nameof(RasterStepMultiplier)]; set => this[nameof(RasterStepMultiplier)] = value; }

        /// <summary>
        /// RSSI lower bound of -96. With the -10 maximum, the default span is 86 dB.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-96")]
        public double HeatmapRssiMin { get => (double)this[nameof(HeatmapRssiMin)]; set => this[nameof(HeatmapRssiMin)] = value; }

        /// <summary>
        /// The upper bound of -10 must stay above the -96 minimum for the range to be non-empty.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-10")]
        public double HeatmapRssiMax { get => (double)this[nameof(HeatmapRssiMax)]; set => this[nameof(HeatmapRssiMax)] = value; }

        /// <summary>
        /// Noise uses the same -96 lower bound as RSSI.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-96")]
        public double HeatmapNoiseMin { get => (double)this[nameof(HeatmapNoiseMin)]; set => this[nameof(HeatmapNoiseMin)] = value; }

        /// <summary>
        /// Noise uses the same -10 upper bound as RSSI.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-10")]
        public double HeatmapNoiseMax { get => (double)this[nameof(HeatmapNoiseMax)]; set => this[nameof(HeatmapNoiseMax)] = value; }

        /// <summary>
        /// SNR starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapSnrMin { get => (double)this[nameof(HeatmapSnrMin)]; set => this[nameof(HeatmapSnrMin)] = value; }

        /// <summary>
        /// 86 = -10 - (-96), so the default SNR span matches the width of the default RSSI range.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("86")]
        public double HeatmapSnrMax { get => (double)this[nameof(HeatmapSnrMax)]; set => this[nameof(HeatmapSnrMax)] = value; }

        /// <summary>
        /// SIR also starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapSirMin { get => (double)this[nameof(HeatmapSirMin)]; set => this[nameof(HeatmapSirMin)] = value; }

        /// <summary>
        /// The same 86 as HeatmapSnrMax, so SIR and SNR share a default scale.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("86")]
        public double HeatmapSirMax { get => (double)this[nameof(HeatmapSirMax)]; set => this[nameof(HeatmapSirMax)] = value; }

        /// <summary>
        /// Secondary RSSI reuses the primary's -96 lower bound.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-96")]
        public double HeatmapSecondaryRssiMin { get => (double)this[nameof(HeatmapSecondaryRssiMin)]; set => this[nameof(HeatmapSecondaryRssiMin)] = value; }

        /// <summary>
        /// Secondary RSSI reuses the primary's -10 upper bound.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-10")]
        public double HeatmapSecondaryRssiMax { get => (double)this[nameof(HeatmapSecondaryRssiMax)]; set => this[nameof(HeatmapSecondaryRssiMax)] = value; }

        /// <summary>
        /// -70 equals the default of HeatmapLowRssiCritical. Unlike the metrics above, this one has
        /// no Max key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-70")]
        public double HeatmapAccessPointQuantityMin { get => (double)this[nameof(HeatmapAccessPointQuantityMin)]; set => this[nameof(HeatmapAccessPointQuantityMin)] = value; }

        /// <summary>
        /// The same -70 Min as the access-point quantity, with no Max.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-70")]
        public double HeatmapBandMin { get => (double)this[nameof(HeatmapBandMin)]; set => this[nameof(HeatmapBandMin)] = value; }

        /// <summary>
        /// The same -70 Min again, the third key with a Min only.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-70")]
        public double HeatmapPhyMin { get => (double)this[nameof(HeatmapPhyMin)]; set => this[nameof(HeatmapPhyMin)] = value; }

        /// <summary>
        /// Download starts at 0, one end of a 0 to 10 range.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapDownloadMin { get => (double)this[nameof(HeatmapDownloadMin)]; set => this[nameof(HeatmapDownloadMin)] = value; }

        /// <summary>
        /// 10 is also the default of HeatmapLowDownloadAcceptable, so the top of the scale meets
        /// the acceptable threshold.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapDownloadMax { get => (double)this[nameof(HeatmapDownloadMax)]; set => this[nameof(HeatmapDownloadMax)] = value; }

        /// <summary>
        /// Upload mirrors download's 0 lower bound.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapUploadMin { get => (double)this[nameof(HeatmapUploadMin)]; set => this[nameof(HeatmapUploadMin)] = value; }

        /// <summary>
        /// Upload's upper bound of 10 equals HeatmapLowUploadAcceptable.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapUploadMax { get => (double)this[nameof(HeatmapUploadMax)]; set => this[nameof(HeatmapUploadMax)] = value; }

        /// <summary>
        /// Transmit starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapTransmitMin { get => (double)this[nameof(HeatmapTransmitMin)]; set => this[nameof(HeatmapTransmitMin)] = value; }

        /// <summary>
        /// Transmit shares the 0 to 10 range with download and upload.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapTransmitMax { get => (double)this[nameof(HeatmapTransmitMax)]; set => this[nameof(HeatmapTransmitMax)] = value; }

        /// <summary>
        /// iperf TCP download starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapIperfTcpDownloadMin { get => (double)this[nameof(HeatmapIperfTcpDownloadMin)]; set => this[nameof(HeatmapIperfTcpDownloadMin)] = value; }

        /// <summary>
        /// Same 10 ceiling as the HTTP download scale.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapIperfTcpDownloadMax { get => (double)this[nameof(HeatmapIperfTcpDownloadMax)]; set => this[nameof(HeatmapIperfTcpDownloadMax)] = value; }

        /// <summary>
        /// iperf TCP upload starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapIperfTcpUploadMin { get => (double)this[nameof(HeatmapIperfTcpUploadMin)]; set => this[nameof(HeatmapIperfTcpUploadMin)] = value; }

        /// <summary>
        /// Same 10 ceiling as TCP download.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapIperfTcpUploadMax { get => (double)this[nameof(HeatmapIperfTcpUploadMax)]; set => this[nameof(HeatmapIperfTcpUploadMax)] = value; }

        /// <summary>
        /// iperf UDP download starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapIperfUdpDownloadMin { get => (double)this[nameof(HeatmapIperfUdpDownloadMin)]; set => this[nameof(HeatmapIperfUdpDownloadMin)] = value; }

        /// <summary>
        /// Same 10 ceiling as the other throughput scales.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapIperfUdpDownloadMax { get => (double)this[nameof(HeatmapIperfUdpDownloadMax)]; set => this[nameof(HeatmapIperfUdpDownloadMax)] = value; }

        /// <summary>
        /// iperf UDP upload starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapIperfUdpUploadMin { get => (double)this[nameof(HeatmapIperfUdpUploadMin)]; set => this[nameof(HeatmapIperfUdpUploadMin)] = value; }

        /// <summary>
        /// The last of the 0 to 10 throughput ranges.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapIperfUdpUploadMax { get => (double)this[nameof(HeatmapIperfUdpUploadMax)]; set => this[nameof(HeatmapIperfUdpUploadMax)] = value; }

        /// <summary>
        /// Jitter starts at 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double HeatmapIperfUdpJitterMin { get => (double)this[nameof(HeatmapIperfUdpJitterMin)]; set => this[nameof(HeatmapIperfUdpJitterMin)] = value; }

        /// <summary>
        /// 100 is ten times the throughput ceilings, so this range spans 0 to 100.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100")]
        public double HeatmapIperfUdpJitterMax { get => (double)this[nameof(HeatmapIperfUdpJitterMax)]; set => this[nameof(HeatmapIperfUdpJitterMax)] = value; }

        /// <summary>
        /// The critical SNR of 10 lies 30 dB below the acceptable value of 40.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapLowSnrCritical { get => (double)this[nameof(HeatmapLowSnrCritical)]; set => this[nameof(HeatmapLowSnrCritical)] = value; }

        /// <summary>
        /// Acceptable must sit above critical here, because low SNR is the bad end of the scale.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("40")]
        public double HeatmapLowSnrAcceptable { get => (double)this[nameof(HeatmapLowSnrAcceptable)]; set => this[nameof(HeatmapLowSnrAcceptable)] = value; }

        /// <summary>
        /// The critical RSSI of -70 sits below the acceptable value of -40, a 30 dB gap.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-70")]
        public double HeatmapLowRssiCritical { get => (double)this[nameof(HeatmapLowRssiCritical)]; set => this[nameof(HeatmapLowRssiCritical)] = value; }

        /// <summary>
        /// -40 is also the default of AccessPointDetectionProximity.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-40")]
        public double HeatmapLowRssiAcceptable { get => (double)this[nameof(HeatmapLowRssiAcceptable)]; set => this[nameof(HeatmapLowRssiAcceptable)] = value; }

        /// <summary>
        /// For noise the order is reversed: the critical -70 sits above the acceptable -90, because
        /// higher noise is the worse end.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-70")]
        public double HeatmapHighNoiseCritical { get => (double)this[nameof(HeatmapHighNoiseCritical)]; set => this[nameof(HeatmapHighNoiseCritical)] = value; }

        /// <summary>
        /// -90 is 20 dB below the critical -70.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-90")]
        public double HeatmapHighNoiseAcceptable { get => (double)this[nameof(HeatmapHighNoiseAcceptable)]; set => this[nameof(HeatmapHighNoiseAcceptable)] = value; }

        /// <summary>
        /// Critical SIR uses the same 10 as critical SNR.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapLowSirCritical { get => (double)this[nameof(HeatmapLowSirCritical)]; set => this[nameof(HeatmapLowSirCritical)] = value; }

        /// <summary>
        /// Acceptable SIR uses the same 40 as acceptable SNR.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("40")]
        public double HeatmapLowSirAcceptable { get => (double)this[nameof(HeatmapLowSirAcceptable)]; set => this[nameof(HeatmapLowSirAcceptable)] = value; }

        /// <summary>
        /// Secondary RSSI critical reuses the primary's -70.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-70")]
        public double HeatmapLowSecondaryRssiCritical { get => (double)this[nameof(HeatmapLowSecondaryRssiCritical)]; set => this[nameof(HeatmapLowSecondaryRssiCritical)] = value; }

        /// <summary>
        /// Secondary RSSI acceptable reuses the primary's -40.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-40")]
        public double HeatmapLowSecondaryRssiAcceptable { get => (double)this[nameof(HeatmapLowSecondaryRssiAcceptable)]; set => this[nameof(HeatmapLowSecondaryRssiAcceptable)] = value; }

        /// <summary>
        /// A critical download of 1 is one tenth of the acceptable value.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public double HeatmapLowDownloadCritical { get => (double)this[nameof(HeatmapLowDownloadCritical)]; set => this[nameof(HeatmapLowDownloadCritical)] = value; }

        /// <summary>
        /// The acceptable download of 10 is also HeatmapDownloadMax.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapLowDownloadAcceptable { get => (double)this[nameof(HeatmapLowDownloadAcceptable)]; set => this[nameof(HeatmapLowDownloadAcceptable)] = value; }

        /// <summary>
        /// Upload critical mirrors download's 1.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public double HeatmapLowUploadCritical { get => (double)this[nameof(HeatmapLowUploadCritical)]; set => this[nameof(HeatmapLowUploadCritical)] = value; }

        /// <summary>
        /// Upload acceptable mirrors download's 10.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public double HeatmapLowUploadAcceptable { get => (double)this[nameof(HeatmapLowUploadAcceptable)]; set => this[nameof(HeatmapLowUploadAcceptable)] = value; }

        /// <summary>
        /// Each exported metric has three keys: Checked starts True, while its PerAccessPoint and
        /// PerFrequencyBand variants start False. Every metric below follows the same pattern.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportRssiChecked { get => (bool)this[nameof(IsExportRssiChecked)]; set => this[nameof(IsExportRssiChecked)] = value; }

        /// <summary>
        /// False, so per-access-point RSSI output must be asked for.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportRssiPerAccessPointRequested { get => (bool)this[nameof(IsExportRssiPerAccessPointRequested)]; set => this[nameof(IsExportRssiPerAccessPointRequested)] = value; }

        /// <summary>
        /// False, so the per-band split of RSSI must be asked for.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportRssiPerFrequencyBandRequested { get => (bool)this[nameof(IsExportRssiPerFrequencyBandRequested)]; set => this[nameof(IsExportRssiPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Noise export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportNoiseChecked { get => (bool)this[nameof(IsExportNoiseChecked)]; set => this[nameof(IsExportNoiseChecked)] = value; }

        /// <summary>
        /// Per-access-point noise starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportNoisePerAccessPointRequested { get => (bool)this[nameof(IsExportNoisePerAccessPointRequested)]; set => this[nameof(IsExportNoisePerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band noise starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportNoisePerFrequencyBandRequested { get => (bool)this[nameof(IsExportNoisePerFrequencyBandRequested)]; set => this[nameof(IsExportNoisePerFrequencyBandRequested)] = value; }

        /// <summary>
        /// SNR export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportSnrChecked { get => (bool)this[nameof(IsExportSnrChecked)]; set => this[nameof(IsExportSnrChecked)] = value; }

        /// <summary>
        /// Per-access-point SNR starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportSnrPerAccessPointRequested { get => (bool)this[nameof(IsExportSnrPerAccessPointRequested)]; set => this[nameof(IsExportSnrPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band SNR starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportSnrPerFrequencyBandRequested { get => (bool)this[nameof(IsExportSnrPerFrequencyBandRequested)]; set => this[nameof(IsExportSnrPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// SIR export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportSirChecked { get => (bool)this[nameof(IsExportSirChecked)]; set => this[nameof(IsExportSirChecked)] = value; }

        /// <summary>
        /// Per-access-point SIR starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportSirPerAccessPointRequested { get => (bool)this[nameof(IsExportSirPerAccessPointRequested)]; set => this[nameof(IsExportSirPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band SIR starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportSirPerFrequencyBandRequested { get => (bool)this[nameof(IsExportSirPerFrequencyBandRequested)]; set => this[nameof(IsExportSirPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Secondary RSSI export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportSecondaryRssiChecked { get => (bool)this[nameof(IsExportSecondaryRssiChecked)]; set => this[nameof(IsExportSecondaryRssiChecked)] = value; }

        /// <summary>
        /// Per-access-point secondary RSSI starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportSecondaryRssiPerAccessPointRequested { get => (bool)this[nameof(IsExportSecondaryRssiPerAccessPointRequested)]; set => this[nameof(IsExportSecondaryRssiPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band secondary RSSI starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportSecondaryRssiPerFrequencyBandRequested { get => (bool)this[nameof(IsExportSecondaryRssiPerFrequencyBandRequested)]; set => this[nameof(IsExportSecondaryRssiPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Access-point quantity export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportAccessPointQuantityChecked { get => (bool)this[nameof(IsExportAccessPointQuantityChecked)]; set => this[nameof(IsExportAccessPointQuantityChecked)] = value; }

        /// <summary>
        /// The per-access-point variant of access-point quantity starts False, like the others.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportAccessPointQuantityPerAccessPointRequested { get => (bool)this[nameof(IsExportAccessPointQuantityPerAccessPointRequested)]; set => this[nameof(IsExportAccessPointQuantityPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band access-point quantity starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportAccessPointQuantityPerFrequencyBandRequested { get => (bool)this[nameof(IsExportAccessPointQuantityPerFrequencyBandRequested)]; set => this[nameof(IsExportAccessPointQuantityPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Band export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportBandChecked { get => (bool)this[nameof(IsExportBandChecked)]; set => this[nameof(IsExportBandChecked)] = value; }

        /// <summary>
        /// Per-access-point band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportBandPerAccessPointRequested { get => (bool)this[nameof(IsExportBandPerAccessPointRequested)]; set => this[nameof(IsExportBandPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band band export starts off, following the same naming pattern.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportBandPerFrequencyBandRequested { get => (bool)this[nameof(IsExportBandPerFrequencyBandRequested)]; set => this[nameof(IsExportBandPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// PHY export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportPhyChecked { get => (bool)this[nameof(IsExportPhyChecked)]; set => this[nameof(IsExportPhyChecked)] = value; }

        /// <summary>
        /// Per-access-point PHY starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportPhyPerAccessPointRequested { get => (bool)this[nameof(IsExportPhyPerAccessPointRequested)]; set => this[nameof(IsExportPhyPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band PHY starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportPhyPerFrequencyBandRequested { get => (bool)this[nameof(IsExportPhyPerFrequencyBandRequested)]; set => this[nameof(IsExportPhyPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Download export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportDownloadChecked { get => (bool)this[nameof(IsExportDownloadChecked)]; set => this[nameof(IsExportDownloadChecked)] = value; }

        /// <summary>
        /// Per-access-point download starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportDownloadPerAccessPointRequested { get => (bool)this[nameof(IsExportDownloadPerAccessPointRequested)]; set => this[nameof(IsExportDownloadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band download starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportDownloadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportDownloadPerFrequencyBandRequested)]; set => this[nameof(IsExportDownloadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Upload export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportUploadChecked { get => (bool)this[nameof(IsExportUploadChecked)]; set => this[nameof(IsExportUploadChecked)] = value; }

        /// <summary>
        /// Per-access-point upload starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportUploadPerAccessPointRequested { get => (bool)this[nameof(IsExportUploadPerAccessPointRequested)]; set => this[nameof(IsExportUploadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band upload starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportUploadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportUploadPerFrequencyBandRequested)]; set => this[nameof(IsExportUploadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Transmit export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportTransmitChecked { get => (bool)this[nameof(IsExportTransmitChecked)]; set => this[nameof(IsExportTransmitChecked)] = value; }

        /// <summary>
        /// Per-access-point transmit starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportTransmitPerAccessPointRequested { get => (bool)this[nameof(IsExportTransmitPerAccessPointRequested)]; set => this[nameof(IsExportTransmitPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band transmit starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportTransmitPerFrequencyBandRequested { get => (bool)this[nameof(IsExportTransmitPerFrequencyBandRequested)]; set => this[nameof(IsExportTransmitPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// iperf TCP download export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportIperfTcpDownloadChecked { get => (bool)this[nameof(IsExportIperfTcpDownloadChecked)]; set => this[nameof(IsExportIperfTcpDownloadChecked)] = value; }

        /// <summary>
        /// Its per-access-point variant starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfTcpDownloadPerAccessPointRequested { get => (bool)this[nameof(IsExportIperfTcpDownloadPerAccessPointRequested)]; set => this[nameof(IsExportIperfTcpDownloadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Its per-band variant starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfTcpDownloadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportIperfTcpDownloadPerFrequencyBandRequested)]; set => this[nameof(IsExportIperfTcpDownloadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// iperf TCP upload export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportIperfTcpUploadChecked { get => (bool)this[nameof(IsExportIperfTcpUploadChecked)]; set => this[nameof(IsExportIperfTcpUploadChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfTcpUploadPerAccessPointRequested { get => (bool)this[nameof(IsExportIperfTcpUploadPerAccessPointRequested)]; set => this[nameof(IsExportIperfTcpUploadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfTcpUploadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportIperfTcpUploadPerFrequencyBandRequested)]; set => this[nameof(IsExportIperfTcpUploadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// iperf UDP download export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportIperfUdpDownloadChecked { get => (bool)this[nameof(IsExportIperfUdpDownloadChecked)]; set => this[nameof(IsExportIperfUdpDownloadChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfUdpDownloadPerAccessPointRequested { get => (bool)this[nameof(IsExportIperfUdpDownloadPerAccessPointRequested)]; set => this[nameof(IsExportIperfUdpDownloadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfUdpDownloadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportIperfUdpDownloadPerFrequencyBandRequested)]; set => this[nameof(IsExportIperfUdpDownloadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// iperf UDP upload export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportIperfUdpUploadChecked { get => (bool)this[nameof(IsExportIperfUdpUploadChecked)]; set => this[nameof(IsExportIperfUdpUploadChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfUdpUploadPerAccessPointRequested { get => (bool)this[nameof(IsExportIperfUdpUploadPerAccessPointRequested)]; set => this[nameof(IsExportIperfUdpUploadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfUdpUploadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportIperfUdpUploadPerFrequencyBandRequested)]; set => this[nameof(IsExportIperfUdpUploadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Jitter export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportIperfUdpJitterChecked { get => (bool)this[nameof(IsExportIperfUdpJitterChecked)]; set => this[nameof(IsExportIperfUdpJitterChecked)] = value; }

        /// <summary>
        /// Per-access-point jitter starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfUdpJitterPerAccessPointRequested { get => (bool)this[nameof(IsExportIperfUdpJitterPerAccessPointRequested)]; set => this[nameof(IsExportIperfUdpJitterPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band jitter starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportIperfUdpJitterPerFrequencyBandRequested { get => (bool)this[nameof(IsExportIperfUdpJitterPerFrequencyBandRequested)]; set => this[nameof(IsExportIperfUdpJitterPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Low-SNR export starts checked; the Low… and High… metrics keep the same triple.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportLowSnrChecked { get => (bool)this[nameof(IsExportLowSnrChecked)]; set => this[nameof(IsExportLowSnrChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowSnrPerAccessPointRequested { get => (bool)this[nameof(IsExportLowSnrPerAccessPointRequested)]; set => this[nameof(IsExportLowSnrPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowSnrPerFrequencyBandRequested { get => (bool)this[nameof(IsExportLowSnrPerFrequencyBandRequested)]; set => this[nameof(IsExportLowSnrPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Low-RSSI export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportLowRssiChecked { get => (bool)this[nameof(IsExportLowRssiChecked)]; set => this[nameof(IsExportLowRssiChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowRssiPerAccessPointRequested { get => (bool)this[nameof(IsExportLowRssiPerAccessPointRequested)]; set => this[nameof(IsExportLowRssiPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowRssiPerFrequencyBandRequested { get => (bool)this[nameof(IsExportLowRssiPerFrequencyBandRequested)]; set => this[nameof(IsExportLowRssiPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// High-noise export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportHighNoiseChecked { get => (bool)this[nameof(IsExportHighNoiseChecked)]; set => this[nameof(IsExportHighNoiseChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportHighNoisePerAccessPointRequested { get => (bool)this[nameof(IsExportHighNoisePerAccessPointRequested)]; set => this[nameof(IsExportHighNoisePerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportHighNoisePerFrequencyBandRequested { get => (bool)this[nameof(IsExportHighNoisePerFrequencyBandRequested)]; set => this[nameof(IsExportHighNoisePerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Low-SIR export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportLowSirChecked { get => (bool)this[nameof(IsExportLowSirChecked)]; set => this[nameof(IsExportLowSirChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowSirPerAccessPointRequested { get => (bool)this[nameof(IsExportLowSirPerAccessPointRequested)]; set => this[nameof(IsExportLowSirPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowSirPerFrequencyBandRequested { get => (bool)this[nameof(IsExportLowSirPerFrequencyBandRequested)]; set => this[nameof(IsExportLowSirPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Low secondary RSSI export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportLowSecondaryRssiChecked { get => (bool)this[nameof(IsExportLowSecondaryRssiChecked)]; set => this[nameof(IsExportLowSecondaryRssiChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowSecondaryRssiPerAccessPointRequested { get => (bool)this[nameof(IsExportLowSecondaryRssiPerAccessPointRequested)]; set => this[nameof(IsExportLowSecondaryRssiPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowSecondaryRssiPerFrequencyBandRequested { get => (bool)this[nameof(IsExportLowSecondaryRssiPerFrequencyBandRequested)]; set => this[nameof(IsExportLowSecondaryRssiPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Low-download export starts checked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportLowDownloadChecked { get => (bool)this[nameof(IsExportLowDownloadChecked)]; set => this[nameof(IsExportLowDownloadChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowDownloadPerAccessPointRequested { get => (bool)this[nameof(IsExportLowDownloadPerAccessPointRequested)]; set => this[nameof(IsExportLowDownloadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowDownloadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportLowDownloadPerFrequencyBandRequested)]; set => this[nameof(IsExportLowDownloadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Low-upload export starts checked; this is the last metric triple.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsExportLowUploadChecked { get => (bool)this[nameof(IsExportLowUploadChecked)]; set => this[nameof(IsExportLowUploadChecked)] = value; }

        /// <summary>
        /// Per-access-point starts off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowUploadPerAccessPointRequested { get => (bool)this[nameof(IsExportLowUploadPerAccessPointRequested)]; set => this[nameof(IsExportLowUploadPerAccessPointRequested)] = value; }

        /// <summary>
        /// Per-band starts off, closing the export keys.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportLowUploadPerFrequencyBandRequested { get => (bool)this[nameof(IsExportLowUploadPerFrequencyBandRequested)]; set => this[nameof(IsExportLowUploadPerFrequencyBandRequested)] = value; }

        /// <summary>
        /// Starts True and is stored per user, apart from the per-metric export choices.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsOpeningReportRequested { get => (bool)this[nameof(IsOpeningReportRequested)]; set => this[nameof(IsOpeningReportRequested)] = value; }

        /// <summary>
        /// Every Hint… key starts True, so each hint shows until its own flag is cleared.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintNetworks { get => (bool)this[nameof(HintNetworks)]; set => this[nameof(HintNetworks)] = value; }

        /// <summary>
        /// Survey and predictive RSSI hints are separate keys.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintRssiSurvey { get => (bool)this[nameof(HintRssiSurvey)]; set => this[nameof(HintRssiSurvey)] = value; }

        /// <summary>
        /// The predictive counterpart of HintRssiSurvey.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintRssiPredictive { get => (bool)this[nameof(HintRssiPredictive)]; set => this[nameof(HintRssiPredictive)] = value; }

        /// <summary>
        /// The noise hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintNoise { get => (bool)this[nameof(HintNoise)]; set => this[nameof(HintNoise)] = value; }

        /// <summary>
        /// The SNR hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintSnr { get => (bool)this[nameof(HintSnr)]; set => this[nameof(HintSnr)] = value; }

        /// <summary>
        /// SIR is split into survey and predictive flags, like RSSI.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintSirSurvey { get => (bool)this[nameof(HintSirSurvey)]; set => this[nameof(HintSirSurvey)] = value; }

        /// <summary>
        /// The predictive SIR hint, independent of the survey flag.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintSirPredictive { get => (bool)this[nameof(HintSirPredictive)]; set => this[nameof(HintSirPredictive)] = value; }

        /// <summary>
        /// The secondary RSSI hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintSecondaryRssi { get => (bool)this[nameof(HintSecondaryRssi)]; set => this[nameof(HintSecondaryRssi)] = value; }

        /// <summary>
        /// The access-point quantity hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintAccessPointQuantity { get => (bool)this[nameof(HintAccessPointQuantity)]; set => this[nameof(HintAccessPointQuantity)] = value; }

        /// <summary>
        /// The band hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintBand { get => (bool)this[nameof(HintBand)]; set => this[nameof(HintBand)] = value; }

        /// <summary>
        /// The PHY hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintPhy { get => (bool)this[nameof(HintPhy)]; set => this[nameof(HintPhy)] = value; }

        /// <summary>
        /// The download hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintDownload { get => (bool)this[nameof(HintDownload)]; set => this[nameof(HintDownload)] = value; }

        /// <summary>
        /// The upload hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintUpload { get => (bool)this[nameof(HintUpload)]; set => this[nameof(HintUpload)] = value; }

        /// <summary>
        /// The transmit hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintTransmit { get => (bool)this[nameof(HintTransmit)]; set => this[nameof(HintTransmit)] = value; }

        /// <summary>
        /// The iperf TCP download hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintIperfTcpDownload { get => (bool)this[nameof(HintIperfTcpDownload)]; set => this[nameof(HintIperfTcpDownload)] = value; }

        /// <summary>
        /// The iperf TCP upload hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintIperfTcpUpload { get => (bool)this[nameof(HintIperfTcpUpload)]; set => this[nameof(HintIperfTcpUpload)] = value; }

        /// <summary>
        /// The iperf UDP download hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintIperfUdpDownload { get => (bool)this[nameof(HintIperfUdpDownload)]; set => this[nameof(HintIperfUdpDownload)] = value; }

        /// <summary>
        /// The iperf UDP upload hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintIperfUdpUpload { get => (bool)this[nameof(HintIperfUdpUpload)]; set => this[nameof(HintIperfUdpUpload)] = value; }

        /// <summary>
        /// The jitter hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintIperfUdpJitter { get => (bool)this[nameof(HintIperfUdpJitter)]; set => this[nameof(HintIperfUdpJitter)] = value; }

        /// <summary>
        /// The low-SNR hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintLowSnr { get => (bool)this[nameof(HintLowSnr)]; set => this[nameof(HintLowSnr)] = value; }

        /// <summary>
        /// The low-RSSI hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintLowRssi { get => (bool)this[nameof(HintLowRssi)]; set => this[nameof(HintLowRssi)] = value; }

        /// <summary>
        /// The high-noise hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintHighNoise { get => (bool)this[nameof(HintHighNoise)]; set => this[nameof(HintHighNoise)] = value; }

        /// <summary>
        /// The low-SIR hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintLowSir { get => (bool)this[nameof(HintLowSir)]; set => this[nameof(HintLowSir)] = value; }

        /// <summary>
        /// The low secondary RSSI hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintLowSecondaryRssi { get => (bool)this[nameof(HintLowSecondaryRssi)]; set => this[nameof(HintLowSecondaryRssi)] = value; }

        /// <summary>
        /// The low-download hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintLowDownload { get => (bool)this[nameof(HintLowDownload)]; set => this[nameof(HintLowDownload)] = value; }

        /// <summary>
        /// The low-upload hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintLowUpload { get => (bool)this[nameof(HintLowUpload)]; set => this[nameof(HintLowUpload)] = value; }

        /// <summary>
        /// This hint and the four below are not tied to any metric, but they default the same way.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintNoSelection { get => (bool)this[nameof(HintNoSelection)]; set => this[nameof(HintNoSelection)] = value; }

        /// <summary>
        /// The scan hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintScanNetworks { get => (bool)this[nameof(HintScanNetworks)]; set => this[nameof(HintScanNetworks)] = value; }

        /// <summary>
        /// The add-routers hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintAddRouters { get => (bool)this[nameof(HintAddRouters)]; set => this[nameof(HintAddRouters)] = value; }

        /// <summary>
        /// The align-levels hint starts shown.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintAlignLevels { get => (bool)this[nameof(HintAlignLevels)]; set => this[nameof(HintAlignLevels)] = value; }

        /// <summary>
        /// The floor-cutouts hint starts shown and is the last Hint… key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool HintFloorCutouts { get => (bool)this[nameof(HintFloorCutouts)]; set => this[nameof(HintFloorCutouts)] = value; }

        /// <summary>
        /// Starts True, while the paired …Used flag below starts False.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsSampleProjectNotificationEnabled { get => (bool)this[nameof(IsSampleProjectNotificationEnabled)]; set => this[nameof(IsSampleProjectNotificationEnabled)] = value; }

        /// <summary>
        /// The opposite default to the Enabled flag above, so a fresh profile has the notification
        /// on and not yet used.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsSampleProjectNotificationUsed { get => (bool)this[nameof(IsSampleProjectNotificationUsed)]; set => this[nameof(IsSampleProjectNotificationUsed)] = value; }

        /// <summary>
        /// Rssi must be a VisualizationType member. The predictive view keeps its own key with the
        /// same default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Rssi")]
        public VisualizationType SurveyVisualizationTypeCurrent { get => (VisualizationType)this[nameof(SurveyVisualizationTypeCurrent)]; set => this[nameof(SurveyVisualizationTypeCurrent)] = value; }

        /// <summary>
        /// Simple must be a SurveyDataPointMarkerType member.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Simple")]
        public SurveyDataPointMarkerType SurveyDataPointMarkerTypeCurrent { get => (SurveyDataPointMarkerType)this[nameof(SurveyDataPointMarkerTypeCurrent)]; set => this[nameof(SurveyDataPointMarkerTypeCurrent)] = value; }

        /// <summary>
        /// The path starts visible.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsPathVisible { get => (bool)this[nameof(IsPathVisible)]; set => this[nameof(IsPathVisible)] = value; }

        /// <summary>
        /// Starts False, while the interpolated region below starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsUnmeasuredRegionVisible { get => (bool)this[nameof(IsUnmeasuredRegionVisible)]; set => this[nameof(IsUnmeasuredRegionVisible)] = value; }

        /// <summary>
        /// Starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsInterpolatedRegionVisible { get => (bool)this[nameof(IsInterpolatedRegionVisible)]; set => this[nameof(IsInterpolatedRegionVisible)] = value; }

        /// <summary>
        /// Starts False, so values below the minimum are not hidden by default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsHideBelowMinimum { get => (bool)this[nameof(IsHideBelowMinimum)]; set => this[nameof(IsHideBelowMinimum)] = value; }

        /// <summary>
        /// -40 equals the default of HeatmapLowRssiAcceptable.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-40")]
        public double AccessPointDetectionProximity { get => (double)this[nameof(AccessPointDetectionProximity)]; set => this[nameof(AccessPointDetectionProximity)] = value; }

        /// <summary>
        /// Starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsSoundsEnabled { get => (bool)this[nameof(IsSoundsEnabled)]; set => this[nameof(IsSoundsEnabled)] = value; }

        /// <summary>
        /// The default of 3 means three samples per scan.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("3")]
        public int ScanSampleCount { get => (int)this[nameof(ScanSampleCount)]; set => this[nameof(ScanSampleCount)] = value; }

        /// <summary>
        /// TimeSpan's converter reads "00:00:01" as hours:minutes:seconds, which is one second.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("00:00:01")]
        public TimeSpan ActiveScanDelay { get => (TimeSpan)this[nameof(ActiveScanDelay)]; set => this[nameof(ActiveScanDelay)] = value; }

        /// <summary>
        /// Starts False, like the iperf TCP and UDP switches further down.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsHttpsTestsEnabled { get => (bool)this[nameof(IsHttpsTestsEnabled)]; set => this[nameof(IsHttpsTestsEnabled)] = value; }

        /// <summary>
        /// The Uri default is parsed from its attribute text. The Designer text box displays it
        /// through ?.ToString(), so a null stored value leaves that box without text.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8931/speed/")]
        public Uri HttpsDownloadTestUri { get => (Uri)this[nameof(HttpsDownloadTestUri)]; set => this[nameof(HttpsDownloadTestUri)] = value; }

        /// <summary>
        /// 8192 equals the initial Value of the download NumericUpDown in the Designer and lies
        /// within its 32 to 32768 bounds; by that control's KB label, this is 8192 KB, or 8 MB.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("8192")]
        public int HttpsDownloadTestPackageSize { get => (int)this[nameof(HttpsDownloadTestPackageSize)]; set => this[nameof(HttpsDownloadTestPackageSize)] = value; }

        /// <summary>
        /// Kept under its own key, apart from the download address, so the two can point to
        /// different endpoints.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("http://127.0.0.1:8931/speed/upload")]
        public Uri HttpsUploadTestUri { get => (Uri)this[nameof(HttpsUploadTestUri)]; set => this[nameof(HttpsUploadTestUri)] = value; }

        /// <summary>
        /// 2048 matches the initial Value of the upload NumericUpDown and its 32 to 32768 range; by
        /// the KB label, this is 2048 KB, or 2 MB.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2048")]
        public int HttpsUploadTestPackageSize { get => (int)this[nameof(HttpsUploadTestPackageSize)]; set => this[nameof(HttpsUploadTestPackageSize)] = value; }

        /// <summary>
        /// iperf TCP tests start off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsIperfTcpTestsEnabled { get => (bool)this[nameof(IsIperfTcpTestsEnabled)]; set => this[nameof(IsIperfTcpTestsEnabled)] = value; }

        /// <summary>
        /// iperf UDP tests start off, independently of TCP.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsIperfUdpTestsEnabled { get => (bool)this[nameof(IsIperfUdpTestsEnabled)]; set => this[nameof(IsIperfUdpTestsEnabled)] = value; }

        /// <summary>
        /// The default UDP limit is 100. UseIperfTcpSpeedForIperfUdpTests below also starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100")]
        public int IperfUdpTestsSpeedLimit { get => (int)this[nameof(IperfUdpTestsSpeedLimit)]; set => this[nameof(IperfUdpTestsSpeedLimit)] = value; }

        /// <summary>
        /// Starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UseIperfTcpSpeedForIperfUdpTests { get => (bool)this[nameof(UseIperfTcpSpeedForIperfUdpTests)]; set => this[nameof(UseIperfTcpSpeedForIperfUdpTests)] = value; }

        /// <summary>
        /// A plain string with no parsing. Together with IperfPort below it forms the iperf
        /// endpoint.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string IperfHost { get => (string)this[nameof(IperfHost)]; set => this[nameof(IperfHost)] = value; }

        /// <summary>
        /// Being a ushort, the port is limited to 0 to 65535; the default is 5201.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("5201")]
        public ushort IperfPort { get => (ushort)this[nameof(IperfPort)]; set => this[nameof(IperfPort)] = value; }

        /// <summary>
        /// "00:00:10" is read as ten seconds.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("00:00:10")]
        public TimeSpan IperfTestDuration { get => (TimeSpan)this[nameof(IperfTestDuration)]; set => this[nameof(IperfTestDuration)] = value; }

        /// <summary>
        /// Starts False. IperfWindowSize below is named for this switch.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsIperfWindowSizeEnabled { get => (bool)this[nameof(IsIperfWindowSizeEnabled)]; set => this[nameof(IsIperfWindowSizeEnabled)] = value; }

        /// <summary>
        /// 65536 = 64 × 1024.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("65536")]
        public int IperfWindowSize { get => (int)this[nameof(IperfWindowSize)]; set => this[nameof(IperfWindowSize)] = value; }

        /// <summary>
        /// Starts False. IperfParallelStreamCount below is named for this switch.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsIperfParallelStreamCountEnabled { get => (bool)this[nameof(IsIperfParallelStreamCountEnabled)]; set => this[nameof(IsIperfParallelStreamCountEnabled)] = value; }

        /// <summary>
        /// A default of one stream.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int IperfParallelStreamCount { get => (int)this[nameof(IperfParallelStreamCount)]; set => this[nameof(IperfParallelStreamCount)] = value; }

        /// <summary>
        /// Starts False, so the whole region is exported unless the user narrows it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsExportingOnlyMeasuredRegionRequested { get => (bool)this[nameof(IsExportingOnlyMeasuredRegionRequested)]; set => this[nameof(IsExportingOnlyMeasuredRegionRequested)] = value; }

        /// <summary>
        /// The survey path is separate from AutoSaveCurrentProjectFilePathPredictive, so each
        /// project kind keeps its own path.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string AutoSaveCurrentProjectFilePathSurvey { get => (string)this[nameof(AutoSaveCurrentProjectFilePathSurvey)]; set => this[nameof(AutoSaveCurrentProjectFilePathSurvey)] = value; }

        /// <summary>
        /// Starts False.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsLegacyRecentProjectsDetected { get => (bool)this[nameof(IsLegacyRecentProjectsDetected)]; set => this[nameof(IsLegacyRecentProjectsDetected)] = value; }

        /// <summary>
        /// BySsid must be an AccessPointGroupingType member. The predictive view repeats the same
        /// default under its own key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("BySsid")]
        public AccessPointGroupingType SurveyAccessPointGroupingType { get => (AccessPointGroupingType)this[nameof(SurveyAccessPointGroupingType)]; set => this[nameof(SurveyAccessPointGroupingType)] = value; }

        /// <summary>
        /// Ascending must be a SortingDirectionType member.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Ascending")]
        public SortingDirectionType SurveyAccessPointSortingDirectionType { get => (SortingDirectionType)this[nameof(SurveyAccessPointSortingDirectionType)]; set => this[nameof(SurveyAccessPointSortingDirectionType)] = value; }

        /// <summary>
        /// BySsid here belongs to AccessPointSortingType, a different enum from the grouping key
        /// above, even though the member name is the same.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("BySsid")]
        public AccessPointSortingType SurveyAccessPointSortingType { get => (AccessPointSortingType)this[nameof(SurveyAccessPointSortingType)]; set => this[nameof(SurveyAccessPointSortingType)] = value; }

        /// <summary>
        /// Starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsInfoPanelVisible { get => (bool)this[nameof(IsInfoPanelVisible)]; set => this[nameof(IsInfoPanelVisible)] = value; }

        /// <summary>
        /// The predictive view's Rssi default is separate from SurveyVisualizationTypeCurrent.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Rssi")]
        public VisualizationType PredictiveVisualizationTypeCurrent { get => (VisualizationType)this[nameof(PredictiveVisualizationTypeCurrent)]; set => this[nameof(PredictiveVisualizationTypeCurrent)] = value; }

        /// <summary>
        /// Walls start visible.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsWallsVisible { get => (bool)this[nameof(IsWallsVisible)]; set => this[nameof(IsWallsVisible)] = value; }

        /// <summary>
        /// Router names start visible.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsRouterNameVisible { get => (bool)this[nameof(IsRouterNameVisible)]; set => this[nameof(IsRouterNameVisible)] = value; }

        /// <summary>
        /// Starts False. RayCount below is named for this method.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsRaysMethodEnabled { get => (bool)this[nameof(IsRaysMethodEnabled)]; set => this[nameof(IsRaysMethodEnabled)] = value; }

        /// <summary>
        /// Ten isolines by default, named for IsIsolinesVisible, which starts False.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public int IsolineCount { get => (int)this[nameof(IsolineCount)]; set => this[nameof(IsolineCount)] = value; }

        /// <summary>
        /// 360 rays by default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("360")]
        public int RayCount { get => (int)this[nameof(RayCount)]; set => this[nameof(RayCount)] = value; }

        /// <summary>
        /// Each drawn element kind (wall, window, door, shelf, overlap) has five keys: thickness,
        /// material index, custom absorption, custom reflection and colour.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.2")]
        public double WallThickness { get => (double)this[nameof(WallThickness)]; set => this[nameof(WallThickness)] = value; }

        /// <summary>
        /// An int index into the material list; its meaning is defined by that list, not here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int WallMaterial { get => (int)this[nameof(WallMaterial)]; set => this[nameof(WallMaterial)] = value; }

        /// <summary>
        /// 8 is the wall's custom absorption, second only to the overlap's 12 among the five kinds.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("8")]
        public double WallCustomMaterialAbsorption { get => (double)this[nameof(WallCustomMaterialAbsorption)]; set => this[nameof(WallCustomMaterialAbsorption)] = value; }

        /// <summary>
        /// The wall's custom reflection of 0.3 is below the overlap's 0.4.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.3")]
        public double WallCustomMaterialReflection { get => (double)this[nameof(WallCustomMaterialReflection)]; set => this[nameof(WallCustomMaterialReflection)] = value; }

        /// <summary>
        /// An ARGB hex string rather than a Color, so its readers must parse it. The leading FF
        /// means full opacity.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("#FF5A5A5A")]
        public string WallColor { get => (string)this[nameof(WallColor)]; set => this[nameof(WallColor)] = value; }

        /// <summary>
        /// 0.05, a quarter of the wall's default thickness of 0.2.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.05")]
        public double WindowThickness { get => (double)this[nameof(WindowThickness)]; set => this[nameof(WindowThickness)] = value; }

        /// <summary>
        /// Material index 5, chosen from the same list as WallMaterial.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("5")]
        public int WindowMaterial { get => (int)this[nameof(WindowMaterial)]; set => this[nameof(WindowMaterial)] = value; }

        /// <summary>
        /// 2 is the lowest custom absorption among the five kinds.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2")]
        public double WindowCustomMaterialAbsorption { get => (double)this[nameof(WindowCustomMaterialAbsorption)]; set => this[nameof(WindowCustomMaterialAbsorption)] = value; }

        /// <summary>
        /// 0.2 for custom reflection.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.2")]
        public double WindowCustomMaterialReflection { get => (double)this[nameof(WindowCustomMaterialReflection)]; set => this[nameof(WindowCustomMaterialReflection)] = value; }

        /// <summary>
        /// An opaque ARGB string in the same format as WallColor.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("#FF87CEEB")]
        public string WindowColor { get => (string)this[nameof(WindowColor)]; set => this[nameof(WindowColor)] = value; }

        /// <summary>
        /// The same 0.05 as the window.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.05")]
        public double DoorThickness { get => (double)this[nameof(DoorThickness)]; set => this[nameof(DoorThickness)] = value; }

        /// <summary>
        /// Material index 4.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("4")]
        public int DoorMaterial { get => (int)this[nameof(DoorMaterial)]; set => this[nameof(DoorMaterial)] = value; }

        /// <summary>
        /// A custom absorption of 4, half the wall's 8.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("4")]
        public double DoorCustomMaterialAbsorption { get => (double)this[nameof(DoorCustomMaterialAbsorption)]; set => this[nameof(DoorCustomMaterialAbsorption)] = value; }

        /// <summary>
        /// 0.1, the same as the shelf's custom reflection.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.1")]
        public double DoorCustomMaterialReflection { get => (double)this[nameof(DoorCustomMaterialReflection)]; set => this[nameof(DoorCustomMaterialReflection)] = value; }

        /// <summary>
        /// An opaque ARGB string.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("#FF8B4513")]
        public string DoorColor { get => (string)this[nameof(DoorColor)]; set => this[nameof(DoorColor)] = value; }

        /// <summary>
        /// 0.3, thicker than the wall default and equal to the overlap's.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.3")]
        public double ShelfThickness { get => (double)this[nameof(ShelfThickness)]; set => this[nameof(ShelfThickness)] = value; }

        /// <summary>
        /// Material index 3.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("3")]
        public int ShelfMaterial { get => (int)this[nameof(ShelfMaterial)]; set => this[nameof(ShelfMaterial)] = value; }

        /// <summary>
        /// A custom absorption of 3.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("3")]
        public double ShelfCustomMaterialAbsorption { get => (double)this[nameof(ShelfCustomMaterialAbsorption)]; set => this[nameof(ShelfCustomMaterialAbsorption)] = value; }

        /// <summary>
        /// 0.1 for custom reflection.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.1")]
        public double ShelfCustomMaterialReflection { get => (double)this[nameof(ShelfCustomMaterialReflection)]; set => this[nameof(ShelfCustomMaterialReflection)] = value; }

        /// <summary>
        /// An opaque ARGB string.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("#FFA0522D")]
        public string ShelfColor { get => (string)this[nameof(ShelfColor)]; set => this[nameof(ShelfColor)] = value; }

        /// <summary>
        /// The same 0.3 as the shelf.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.3")]
        public double OverlapThickness { get => (double)this[nameof(OverlapThickness)]; set => this[nameof(OverlapThickness)] = value; }

        /// <summary>
        /// Material index 2.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2")]
        public int OverlapMaterial { get => (int)this[nameof(OverlapMaterial)]; set => this[nameof(OverlapMaterial)] = value; }

        /// <summary>
        /// 12 is the highest custom absorption of the five kinds.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("12")]
        public double OverlapCustomMaterialAbsorption { get => (double)this[nameof(OverlapCustomMaterialAbsorption)]; set => this[nameof(OverlapCustomMaterialAbsorption)] = value; }

        /// <summary>
        /// 0.4 is the highest custom reflection of the five kinds.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0.4")]
        public double OverlapCustomMaterialReflection { get => (double)this[nameof(OverlapCustomMaterialReflection)]; set => this[nameof(OverlapCustomMaterialReflection)] = value; }

        /// <summary>
        /// Empty ArrayOfString default, so the list starts empty and non-null.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection RecentRouterModels { get => (StringCollection)this[nameof(RecentRouterModels)]; set => this[nameof(RecentRouterModels)] = value; }

        /// <summary>
        /// A separate collection from RecentRouterModels; nothing in this class relates the two.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection PinnedRouterModels { get => (StringCollection)this[nameof(PinnedRouterModels)]; set => this[nameof(PinnedRouterModels)] = value; }

        /// <summary>
        /// Router presets start as an empty collection.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection RecentRouterPresets { get => (StringCollection)this[nameof(RecentRouterPresets)]; set => this[nameof(RecentRouterPresets)] = value; }

        /// <summary>
        /// Pinned presets start as an empty collection that is independent of the recent ones.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection PinnedRouterPresets { get => (StringCollection)this[nameof(PinnedRouterPresets)]; set => this[nameof(PinnedRouterPresets)] = value; }

        /// <summary>
        /// Recent antennas start empty. There is no pinned counterpart for antennas.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection RecentRouterAntennas { get => (StringCollection)this[nameof(RecentRouterAntennas)]; set => this[nameof(RecentRouterAntennas)] = value; }

        /// <summary>
        /// A default height of 2, stored as a double.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2")]
        public double RouterHeight { get => (double)this[nameof(RouterHeight)]; set => this[nameof(RouterHeight)] = value; }

        /// <summary>
        /// The same BySsid default as SurveyAccessPointGroupingType, under a separate key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("BySsid")]
        public AccessPointGroupingType PredictiveAccessPointGroupingType { get => (AccessPointGroupingType)this[nameof(PredictiveAccessPointGroupingType)]; set => this[nameof(PredictiveAccessPointGroupingType)] = value; }

        /// <summary>
        /// Ascending, matching the survey direction default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Ascending")]
        public SortingDirectionType PredictiveAccessPointSortingDirectionType { get => (SortingDirectionType)this[nameof(PredictiveAccessPointSortingDirectionType)]; set => this[nameof(PredictiveAccessPointSortingDirectionType)] = value; }

        /// <summary>
        /// BySsid, matching the survey sorting default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("BySsid")]
        public AccessPointSortingType PredictiveAccessPointSortingType { get => (AccessPointSortingType)this[nameof(PredictiveAccessPointSortingType)]; set => this[nameof(PredictiveAccessPointSortingType)] = value; }

        /// <summary>
        /// The predictive counterpart of AutoSaveCurrentProjectFilePathSurvey.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string AutoSaveCurrentProjectFilePathPredictive { get => (string)this[nameof(AutoSaveCurrentProjectFilePathPredictive)]; set => this[nameof(AutoSaveCurrentProjectFilePathPredictive)] = value; }

        /// <summary>
        /// Starts False.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsDrawStraightWallWithoutShift { get => (bool)this[nameof(IsDrawStraightWallWithoutShift)]; set => this[nameof(IsDrawStraightWallWithoutShift)] = value; }

        /// <summary>
        /// Both layout checks start True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsProjectLayoutChecked { get => (bool)this[nameof(IsProjectLayoutChecked)]; set => this[nameof(IsProjectLayoutChecked)] = value; }

        /// <summary>
        /// Starts True, like IsProjectLayoutChecked.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsNetworksLayoutChecked { get => (bool)this[nameof(IsNetworksLayoutChecked)]; set => this[nameof(IsNetworksLayoutChecked)] = value; }

        /// <summary>
        /// The no-walls notification starts enabled.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsNoWallsNotificationEnabled { get => (bool)this[nameof(IsNoWallsNotificationEnabled)]; set => this[nameof(IsNoWallsNotificationEnabled)] = value; }

        /// <summary>
        /// Starts True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowAddAccessPointButton { get => (bool)this[nameof(ShowAddAccessPointButton)]; set => this[nameof(ShowAddAccessPointButton)] = value; }

        /// <summary>
        /// True, while ShowFromOtherLevels below starts False, so only the current level's items
        /// show at first.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowFromCurrentLevel { get => (bool)this[nameof(ShowFromCurrentLevel)]; set => this[nameof(ShowFromCurrentLevel)] = value; }

        /// <summary>
        /// Starts False.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ShowFromOtherLevels { get => (bool)this[nameof(ShowFromOtherLevels)]; set => this[nameof(ShowFromOtherLevels)] = value; }

        /// <summary>
        /// Zone and network info panels each have their own key, and both start True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsZoneInfoPanelVisible { get => (bool)this[nameof(IsZoneInfoPanelVisible)]; set => this[nameof(IsZoneInfoPanelVisible)] = value; }

        /// <summary>
        /// Starts True; this is the last key in the store.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsNetworkInfoPanelVisible { get => (bool)this[nameof(IsNetworkInfoPanelVisible)]; set => this[nameof(IsNetworkInfoPanelVisible)] = value; }
    }
}
