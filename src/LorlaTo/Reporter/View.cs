/*
 * Provides one reusable feedback and crash-report window that collects diagnostics in the
 * background and sends them with the user's message. Show or ShowDialog records the mode and
 * starts the BackgroundWorker. The worker fills the system-info and preferences property bags and
 * the program log text, and, once per instance, collects matching Application event-log errors.
 * The completion handler then pushes that data into the detail tabs and re-enables the buttons. In
 * LastClosing mode the window appears only from that handler, and only when event text was found.
 * When the user closes the form it is only hidden, so the same instance is shown again later.
 */
namespace LorlaTo.Reporter
{
    using LorlaTo.Core.Diagnostics;
    using LorlaTo.Localization;
    using LorlaTo.Properties;
    using LorlaTo.ReporterTools;
    using LorlaTo.WLAN;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Management;
    using System.Text;
    using System.Windows.Forms;

    public class View : Form
    {
        /// <summary>
        /// Property bag shown directly in Tab_System. It is rebuilt on the worker thread and
        /// repainted by Tab_System.Refresh in the completion handler.
        /// </summary>
        private readonly LorlaTo.ReporterTools.DynamicProperties m_SystemInfoObject;
        /// <summary>
        /// Plain-text copy of m_SystemInfoObject, one padded "name = value" row per property, used
        /// as the report's SystemInfo.
        /// </summary>
        private string m_SystemInfo;
        private readonly LorlaTo.ReporterTools.DynamicProperties m_PreferencesObject;
        /// <summary>
        /// Plain-text copy of m_PreferencesObject in the same padded row format, sent as the
        /// report's Preferences.
        /// </summary>
        private string m_Preferences;
        /// <summary>
        /// Three-level index of collected events: date (newest first), then time of day (newest
        /// first), then source key mapped to message text. UpdateEventsTreeView mirrors this shape
        /// as the day, time and source node levels.
        /// </summary>
        private readonly SortedList<DateTime, SortedList<TimeSpan, SortedDictionary<string, string>>> m_SystemEvents;

        /// <summary>
        /// The private constructor forces every caller through Instance. The Lazy wrapper builds
        /// the form on first access, and OnFormClosing keeps that object alive by hiding it instead
        /// of closing it.
        /// </summary>
        private static readonly Lazy<View> s_LazyInstance = new Lazy<View>(() => new View());

        /// <summary>
        /// Accumulates the "[DateTime] … [Source] … [Message]" blocks while events are inserted. It
        /// is turned into m_EventsInString only after the scan finishes.
        /// </summary>
        private readonly StringBuilder m_EventsStringBuilder;
        /// <summary>
        /// Event summary sent as the report's SystemEvents. A non-empty value is also what makes
        /// LastClosing mode actually display the window.
        /// </summary>
        private string m_EventsInString;
        private string m_LorlaToLogString;

        private Mode m_CurrentMode;
        /// <summary>
        /// Remembers whether Show or ShowDialog was used, so the deferred display in the completion
        /// handler uses the same style.
        /// </summary>
        private bool m_AsDialog;
        /// <summary>
        /// Set when a refresh is asked for while the worker is still running. The completion
        /// handler then starts one more run instead of restoring the buttons.
        /// </summary>
        private bool m_RefreshRequested;

        /// <summary>
        /// Net count of AfterExpand minus AfterCollapse events in the events tree. It goes from 0
        /// to 1 on the first expand and back to 0 when the last expanded node collapses, which is
        /// what enables and disables "Collapse all".
        /// </summary>
        private int m_ExpandCounter;

        /// <summary>
        /// Becomes true in the completion handler after the first tree build, so later refreshes
        /// skip the event-log scan and keep the first results.
        /// </summary>
        private bool m_IsEventsLoaded;

        private Exception m_CrashException;

        /// <summary>
        /// Form size taken right after InitializeComponent. AdjustLayout restores it on every show,
        /// so a size left over from an earlier showing is not kept.
        /// </summary>
        private Size m_InitialSize;
        /// <summary>
        /// Ratio of screen DPI to 96, measured in OnLoad. It starts at 1.0 until then.
        /// </summary>
        private float m_ScaleFactor;

        /// <summary>
        /// Height of the details area in 96-DPI pixels. It is multiplied by m_ScaleFactor before
        /// use, so 144 DPI gives 250 × 1.5 = 375.
        /// </summary>
        private const int DETAILS_TABS_HEIGHT = 250;

        private IContainer components;
        private TableLayoutPanel InnerLayout;
        private FlowLayoutPanel RightCommandPanel;
        private LorlaTo.Controls.Button SendBtn;
        private LorlaTo.Controls.Button CancelBtn;
        private FlowLayoutPanel LeftCommandPanel;
        private LorlaTo.Controls.ToggleButton DetailsBtn;
        private LorlaTo.Controls.Separator CommandPanelSeparator;
        private Label HeaderLabel;
        private Label SubHeaderLabel;
        private Label TextHeaderLabel;
        private Label EmailHeaderLabel;
        private ComboBox EmailBox;
        private BackgroundWorker Receiver;
        private ContextMenuStrip Ev_ContextMenu;
        private LorlaTo.Controls.Separator DetailsLayoutSeparator;
        private FlowLayoutPanel TabsCommandPanel;
        public LorlaTo.Controls.RadioButton SystemBtn;
        public LorlaTo.Controls.RadioButton PreferencesBtn;
        public LorlaTo.Controls.RadioButton EventsBtn;
        public LorlaTo.Controls.RadioButton ConsoleBtn;
        private Panel TabsPanel;
        public PropertyGrid Tab_System;
        public PropertyGrid Tab_Preferences;
        public SplitContainer Tab_Events;
        public TreeView Tab_Events_TreeView;
        public TextBox Tab_Events_TextBox;
        public TextBox Tab_Console;
        private TableLayoutPanel DetailsLayout;
        private LorlaTo.Controls.TextBox TextBox;
        private LorlaTo.Controls.MenuItem Ev_Copy_MenuItem;
        private LorlaTo.Controls.MenuSeparator Ev_MenuSeparator_0;
        private LorlaTo.Controls.MenuItem Ev_Expand_MenuItem;
        private LorlaTo.Controls.MenuItem Ev_Collapse_MenuItem;
        private LorlaTo.Visual.Controls.ImageBox m_Logo_ImageBox;

        public static View Instance
        {
            get { return s_LazyInstance.Value; }
        }

        /// <summary>
        /// Exception attached to the next report as report.Exception. SendBtn_Click sets it back to
        /// null after sending.
        /// </summary>
        public Exception CrashException
        {
            get
            {
                return m_CrashException;
            }
            set
            {
                m_CrashException = value;
            }
        }

        /// <summary>
        /// Feedback produces a Feedback report and the other two produce a Crash report.
        /// LastClosing also delays showing the window until the background scan finds matching
        /// events.
        /// </summary>
        public enum Mode
        {
            Feedback,
            Report,
            LastClosing
        }

        /// <summary>
        /// Tab control that paints through an off-screen buffer and skips background erase, which
        /// reduces flicker when it redraws.
        /// </summary>
        public class DoubleBufferedTabControl : TabControl
        {
            public DoubleBufferedTabControl()
            {
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            }
        }

        /// <summary>
        /// Sets up all state before InitializeComponent, then replaces designer texts with
        /// localized ones. The size captured here is the base for later layout.
        /// </summary>
        private View()
        {
            m_ScaleFactor = 1.0f;

            m_SystemInfoObject = new LorlaTo.ReporterTools.DynamicProperties();
            m_SystemInfo = string.Empty;
            m_PreferencesObject = new LorlaTo.ReporterTools.DynamicProperties();
            m_Preferences = string.Empty;
            m_SystemEvents = new SortedList<DateTime, SortedList<TimeSpan, SortedDictionary<string, string>>>(new DescendedDateTimeComparer());

            m_EventsStringBuilder = new StringBuilder();
            m_EventsInString = string.Empty;
            m_LorlaToLogString = string.Empty;

            m_CurrentMode = Mode.Feedback;
            m_AsDialog = false;
            m_RefreshRequested = false;
            m_ExpandCounter = 0;

            m_IsEventsLoaded = false;

            m_CrashException = null;

            InitializeComponent();

            TextHeaderLabel.Text = Lang.RPT_MESSAGE;
            EmailHeaderLabel.Text = Lang.RPT_EMAIL;
            DetailsBtn.Text = Lang.RPT_BTN_DETAILS;
            CancelBtn.Text = Lang.RPT_BTN_CANCEL;
            SendBtn.Text = Lang.RPT_BTN_SEND;

            SystemBtn.Text = Lang.RPT_TAB_SYSTEM_INFO;
            PreferencesBtn.Text = Lang.RPT_TAB_PREFERENCES;
            EventsBtn.Text = Lang.RPT_TAB_SYSTEM_EVENTS;
            ConsoleBtn.Text = Lang.RPT_TAB_LOG;

            Ev_Copy_MenuItem.Text = Lang.RPT_CMI_COPY;
            Ev_Expand_MenuItem.Text = Lang.RPT_CMI_EXPAND;
            Ev_Collapse_MenuItem.Text = Lang.RPT_CMI_COLLAPSE_ALL;

            // Taken after InitializeComponent so it reflects the designer client size of 504 × 461
            // plus the window frame.
            m_InitialSize = Size;

            // The grids hold the same bag instances for the whole lifetime. The bags are reset and
            // refilled in place rather than replaced.
            Tab_System.SelectedObject = m_SystemInfoObject;
            Tab_Preferences.SelectedObject = m_PreferencesObject;
        }

        /// <summary>
        /// Modeless entry point. It starts a data refresh and, except in LastClosing mode, centres
        /// and shows the window at once. In LastClosing mode, display is left to
        /// Receiver_RunWorkerCompleted.
        /// </summary>
        public void Show(Mode mode, Form owner = null)
        {
            m_CurrentMode = mode;
            m_AsDialog = false;
            Owner = owner;

            RefreshInformation();

            // In LastClosing mode nothing is shown here, because whether to show depends on the
            // event scan result that is not ready yet.
            if (m_CurrentMode != Mode.LastClosing)
            {
                AdjustLayout();
                AdjustAppearance();

                Show(Owner);
            }
        }

        /// <summary>
        /// Modal counterpart of Show. The same deferral applies, and in LastClosing mode this call
        /// returns without blocking.
        /// </summary>
        public void ShowDialog(Mode mode, Form owner = null)
        {
            m_CurrentMode = mode;
            m_AsDialog = true;
            Owner = owner;

            RefreshInformation();

            if (m_CurrentMode != Mode.LastClosing)
            {
                AdjustLayout();
                AdjustAppearance();

                ShowDialog(Owner);
            }
        }

        /// <summary>
        /// Hides the base Hide so every dismissal path (Cancel, Send and user close) also stops a
        /// running refresh and drops any queued one.
        /// </summary>
        public new void Hide()
        {
            if (Receiver.IsBusy)
            {
                Receiver.CancelAsync();
                m_RefreshRequested = false;
            }

            // Resets a maximized or minimized state, so the next show starts from a normal window
            // that AdjustLayout can size and position.
            WindowState = FormWindowState.Normal;

            base.Hide();

            // Detaches the owner so the hidden form does not stay tied to a window that may go
            // away before the next show.
            Owner = null;
        }

        /// <summary>
        /// Collapses the details area and disables Details and Send until fresh data arrives. If
        /// the worker is still busy, only a follow-up run is flagged, because a BackgroundWorker
        /// cannot start twice at once.
        /// </summary>
        private void RefreshInformation()
        {
            DetailsBtn.Toggled = false;
            DetailsBtn.Enabled = false;
            SendBtn.Enabled = false;

            UseWaitCursor = true;

            if (Receiver.IsBusy)
            {
                m_RefreshRequested = true;
            }
            else
            {
                Receiver.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Centres the form on its owner's client area, or on the primary screen when there is no
        /// owner, after restoring the initial size.
        /// </summary>
        private void AdjustLayout()
        {
            Rectangle workingArea = Rectangle.Empty;

            if (Owner == null)
            {
                workingArea = Screen.PrimaryScreen.Bounds;
            }
            else
            {
                // Only the working area of the screen showing the owner counts, so the form is not
                // centred over parts of the owner that lie off-screen or under the taskbar.
                Rectangle screenArea = Screen.FromControl(Owner ).WorkingArea;

                // Owner client area converted to screen coordinates, then clipped to that screen's
                // working area.
                workingArea = Owner.RectangleToScreen(Owner.DisplayRectangle);
                workingArea.Intersect(screenArea);

                // Make working area bigger (if there is space!) so it can cover our form
                workingArea.Inflate(Math.Max(0, m_InitialSize.Width - workingArea.Width), Math.Max(0, m_InitialSize.Height - workingArea.Height));

                // Trim intersections with adjust screen working area
                workingArea.Intersect(screenArea);
            }

            // Restore initial size
            Size = m_InitialSize;

            // Centres within the computed area. For example, if the owner area is 300 × 200 and
            // the initial size is 504 × 461, Inflate adds 204 and 261 on each side, giving a 708 ×
            // 722 area (before the screen clip), so X offset = (708 − 504) / 2 = 102.
            Location = new Point(workingArea.X + (workingArea.Width - Width) / 2, workingArea.Y + (workingArea.Height - Height) / 2);
        }

        /// <summary>
        /// Chooses the window caption, header and sub-header for the current mode. The header
        /// formats include the product name. Any mode not listed falls back to the feedback texts.
        /// </summary>
        private void AdjustAppearance()
        {
            switch (m_CurrentMode)
            {
                case Mode.LastClosing:
                    Text = Lang.RPT_CAPT_STARTUP;
                    HeaderLabel.Text = string.Format(Lang.RPT_STARTUP_HEADER, Lang.GLOB_PRODUCT_NAME);
                    SubHeaderLabel.Text = Lang.RPT_STARTUP_SUBHEADER;
                break;
                case Mode.Report:
                    Text = Lang.RPT_CAPT_CRASH;
                    HeaderLabel.Text = string.Format(Lang.RPT_CRASH_HEADER, Lang.GLOB_PRODUCT_NAME);
                    SubHeaderLabel.Text = Lang.RPT_CRASH_SUBHEADER;
                break;
                case Mode.Feedback:
                default:
                    Text = Lang.RPT_CAPT_FEEDBACK;
                    HeaderLabel.Text = string.Format(Lang.RPT_FEEDBACK_HEADER, Lang.GLOB_PRODUCT_NAME);
                    SubHeaderLabel.Text = Lang.RPT_FEEDBACK_SUBHEADER;
                break;
            }
        }

        /// <summary>
        /// Refills the e-mail combo from saved settings and puts the localized placeholder in the
        /// text. When a saved list exists but is empty, the placeholder is the only item. When no
        /// list is saved, no items are added.
        /// </summary>
        private void LoadRecentEmails()
        {
            EmailBox.Items.Clear();
            EmailBox.Text = Lang.RPT_DEFAULT_EMAIL;

            if (Settings.Default.RecentEmails != null)
            {
                if (Settings.Default.RecentEmails.Count == 0)
                {
                    EmailBox.Items.Add(Lang.RPT_DEFAULT_EMAIL);
                }
                else
                {
                    foreach (string o in Settings.Default.RecentEmails)
                    {
                        EmailBox.Items.Add(o);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the events tree under the designer's "RootNode": day nodes at level 1, time
        /// nodes at level 2 and source nodes at level 3, whose Tag holds the message. Each new node
        /// copies its parent's context menu so right-click works at every depth.
        /// </summary>
        private void UpdateEventsTreeView()
        {
            TreeNode rootNode = Tab_Events_TreeView.Nodes["RootNode"];
            // Collapsing before clearing fires AfterCollapse for the root, which brings
            // m_ExpandCounter back toward zero before the old nodes are discarded.
            rootNode.Collapse();
            rootNode.Nodes.Clear();

            int totalCount = 0;

            foreach (var items in m_SystemEvents)
            {
                TreeNode newDayNode = rootNode.Nodes.Add(items.Key.ToShortDateString());
                newDayNode.ContextMenuStrip = newDayNode.Parent.ContextMenuStrip;

                foreach (var ipair in items.Value)
                {
                    TreeNode newTimeNode = newDayNode.Nodes.Add(ipair.Key.ToString());
                    newTimeNode.ContextMenuStrip = newTimeNode.Parent.ContextMenuStrip;

                    // Counts time slots, not sources, so two sources logged at the same moment add
                    // 1 to the number shown in the root text.
                    totalCount += 1;

                    foreach (var epair in ipair.Value)
                    {
                        TreeNode newItemNode = newTimeNode.Nodes.Add(epair.Key);
                        newItemNode.ContextMenuStrip = newItemNode.Parent.ContextMenuStrip;
                        newItemNode.Tag = epair.Value; // Store info 
                    }
                }
            }

            rootNode.Text = string.Format(Lang.RPT_SYSTEM_EVENTS_ROOT_NODE_FORMAT, totalCount);

            // The new child nodes all start collapsed, so nothing is left to collapse.
            Ev_Collapse_MenuItem.Enabled = false;

            Tab_Events_TextBox.Text = string.Empty;

            Tab_Events_TreeView.Refresh();
        }

        /// <summary>
        /// Returns true when the node or any descendant is collapsed and has children, meaning
        /// "Expand all child nodes" would still open something. A leaf returns false. A fully
        /// expanded subtree returns false at every level.
        /// </summary>
        private bool IsExpandAllAvailable(TreeNode o)
        {
            foreach (TreeNode n in o.Nodes)
            {
                if (IsExpandAllAvailable(n))
                {
                    return true;
                }
            }

            return !o.IsExpanded && o.Nodes.Count != 0;
        }

        /// <summary>
        /// Queries WMI for operating-system and processor data, then adds screen and WLAN adapter
        /// details to the system bag. Any exception logs a warning and empties the bag, so the grid
        /// shows nothing rather than a partial list.
        /// </summary>
        private void UpdateSystemInfoObject()
        {
            try
            {
                m_SystemInfoObject.Reset();

                // System information: targeting the machine even if application is not run as privileged one
                ManagementObjectSearcher searcher = new ManagementObjectSearcher();

                // OS information
                searcher.Query = new SelectQuery("Win32_OperatingSystem");

                // One set of rows is registered per returned instance, so a machine reporting
                // several processors gets a set of CPU rows for each.
                foreach (ManagementObject o in searcher.Get())
                {
                    m_SystemInfoObject.Register(new DynamicProperty("OS name", string.Format("{0}", o["Caption"]), Lang.RPT_SYSTEM_CATEGORY_OS, true));
                    m_SystemInfoObject.Register(new DynamicProperty("OS version", string.Format("{0}", o["Version"]), Lang.RPT_SYSTEM_CATEGORY_OS, true));
                    m_SystemInfoObject.Register(new DynamicProperty("OS type", string.Format("{0}", o["OSArchitecture"]), Lang.RPT_SYSTEM_CATEGORY_OS, true));
                    m_SystemInfoObject.Register(new DynamicProperty("OS language", string.Format("{0}", o["OSLanguage"]), Lang.RPT_SYSTEM_CATEGORY_OS, true));
                    m_SystemInfoObject.Register(new DynamicProperty("OS locale", string.Format("{0}", o["Locale"]), Lang.RPT_SYSTEM_CATEGORY_OS, true));
                    m_SystemInfoObject.Register(new DynamicProperty("OS codeset", string.Format("{0}", o["CodeSet"]), Lang.RPT_SYSTEM_CATEGORY_OS, true));
                    // WMI reports these memory values in kilobytes, hence the KB suffix.
                    m_SystemInfoObject.Register(new DynamicProperty("Total RAM", string.Format("{0} KB", o["TotalVisibleMemorySize"]), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                    m_SystemInfoObject.Register(new DynamicProperty("Free RAM", string.Format("{0} KB", o["FreePhysicalMemory"]), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                }

                // CPU information
                searcher.Query = new SelectQuery("Win32_Processor");

                foreach (ManagementObject o in searcher.Get())
                {
                    m_SystemInfoObject.Register(new DynamicProperty("CPU type", string.Format("{0}", o["Name"]), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                    m_SystemInfoObject.Register(new DynamicProperty("CPU count (physical)", string.Format("{0}", o["NumberOfCores"]), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                    m_SystemInfoObject.Register(new DynamicProperty("CPU count (logical)", string.Format("{0}", o["NumberOfLogicalProcessors"]), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                    m_SystemInfoObject.Register(new DynamicProperty("CPU max speed", string.Format("{0} MHz", o["MaxClockSpeed"]), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                    m_SystemInfoObject.Register(new DynamicProperty("CPU address width", string.Format("{0}", o["AddressWidth"]), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                }
                
                // Screen information
                foreach (var info in ScreenInfoProvider.GetScreenParameters())
                {
                    m_SystemInfoObject.Register(new DynamicProperty(string.Concat("Screen", info.IsPrimary ? " (primary)" : string.Empty), string.Format("{0}: {1} {2}", info.Description, info.Bounds, info.Dpi), Lang.RPT_SYSTEM_CATEGORY_HARDWARE, true));
                }

                // WLAN information
                WlanScanner scanner = WlanScanner.Current;

                // WLAN rows are skipped when no scanner is available. Adapter details are read
                // only when an active adapter description exists.
                if (scanner != null)
                {
                    if (scanner.AdapterDescription != null)
                    {
                        try
                        {
                            m_SystemInfoObject.Register(new DynamicProperty("WLAN interface description", scanner.AdapterDescription.Description, Lang.RPT_SYSTEM_CATEGORY_WLAN, true));
                            m_SystemInfoObject.Register(new DynamicProperty("WLAN interface BSS type", string.Format("{0}", scanner.AdapterDescription.BssType), Lang.RPT_SYSTEM_CATEGORY_WLAN, true));
                            m_SystemInfoObject.Register(new DynamicProperty("WLAN interface state", string.Format("{0}", scanner.AdapterDescription.State), Lang.RPT_SYSTEM_CATEGORY_WLAN, true));

                            ConnectionTarget ct = scanner.AdapterDescription.ConnectionTarget;

                            if (ct != null)
                            {
                                m_SystemInfoObject.Register(new DynamicProperty("Current connection SSID", ct.Ssid, Lang.RPT_SYSTEM_CATEGORY_WLAN, true));
                                m_SystemInfoObject.Register(new DynamicProperty("Current connection BSSID", ct.Bssid, Lang.RPT_SYSTEM_CATEGORY_WLAN, true));
                            }
                        }
                        catch (Win32Exception o) when (o.NativeErrorCode == 5023)
                        {
                            // Ignore ERROR_INVALID_STATE and skip the remaining interface details
                        }
                    }

                    // Every adapter the provider lists, except the one compared equal to the
                    // active adapter description, is recorded as an inactive interface.
                    foreach (AdapterDescription description in scanner.Provider.GetAdapterDescriptions())
                    {
                        if (description != scanner.AdapterDescription)
                        {
                            m_SystemInfoObject.Register(new DynamicProperty("WLAN inactive interface description", description.Description, Lang.RPT_SYSTEM_CATEGORY_WLAN, true));
                        }
                    }
                }

                // Pads each name to 32 characters so values line up. For example, "OS name"
                // becomes "OS name" followed by 25 spaces, then " = " and the value.
                m_SystemInfo = string.Join(Environment.NewLine, m_SystemInfoObject.Select(o => string.Format("{0} = {1}", o.Name.PadRight(32), o.Value)));
            }
            catch (Exception e)
            {
                Program.Debugger.Log(ImportanceType.Warning, e);

                m_SystemInfoObject.Reset();
            }
        }

        /// <summary>
        /// Builds the preferences bag from the license type and from three named lists of setting
        /// keys. Each value is read through the settings indexer and formatted as text. Any failure
        /// logs a warning and leaves the bag empty.
        /// </summary>
        private void UpdatePreferencesObject()
        {
            try
            {
                m_PreferencesObject.Reset();

                // Common settings
                {
                    // Pseudo-preferences
                    m_PreferencesObject.Register(new DynamicProperty("License type", string.Format("{0}", Program.Base.Activator.License.Type), Lang.RPT_PREFERENCES_CATEGORY_COMMON, true));
                    
                    foreach (string o in Settings.Default.CommonSettingsList)
                    {
                        m_PreferencesObject.Register(new DynamicProperty(o, string.Format("{0}", Settings.Default[o]), Lang.RPT_PREFERENCES_CATEGORY_COMMON, true));
                    }
                }

                // Discover settings
                foreach (string o in Settings.Default.DiscoverSettingsList)
                {
                    m_PreferencesObject.Register(new DynamicProperty(o, string.Format("{0}", Settings.Default[o]), Lang.RPT_PREFERENCES_CATEGORY_DISCOVER, true));
                }

                // Survey settings
                foreach (string o in Settings.Default.SurveySettingsList)
                {
                    m_PreferencesObject.Register(new DynamicProperty(o, string.Format("{0}", Settings.Default[o]), Lang.RPT_PREFERENCES_CATEGORY_SURVEY, true));
                }
                
                // Same 32-character padded format as the system summary.
                m_Preferences = string.Join(Environment.NewLine, m_PreferencesObject.Select(o => string.Format("{0} = {1}", o.Name.PadRight(32), o.Value)));
            }
            catch (Exception e)
            {
                Program.Debugger.Log(ImportanceType.Warning, e);

                m_PreferencesObject.Reset();
            }
        }

        /// <summary>
        /// Clears previous results and scans only the log named "Application". Events are collected
        /// starting from the last successful send time, which SendBtn_Click saves.
        /// </summary>
        private void ReceiveWindowsEventLogs()
        {
            m_SystemEvents.Clear();
            m_EventsStringBuilder.Clear();

            // SingleOrDefault gives null when no log has that name, and the scan is then skipped.
            EventLog appLog = EventLog.GetEventLogs().SingleOrDefault(o => o.Log == "Application");

            if (appLog != null)
            {
                BinarySearchEvents(appLog, Settings.Default.SysEventsLastSent);
            }
        }

        /// <summary>
        /// Finds the first entry written at or after initial and collects from there to the end.
        /// This relies on entries being in ascending TimeWritten order. During the loop, left stays
        /// before initial and right stays at or after it.
        /// </summary>
        private void BinarySearchEvents(EventLog log, DateTime initial)
        {
            int left = 0;
            int right = log.Entries.Count - 1;

            // An empty log has Count 0, so right is −1 and there is nothing to search.
            if (right < 0)
            {
                return;
            }

            // If initial time identifier is less than or equal to left time identifier - collect from beginning
            if (initial <= log.Entries[left].TimeWritten)
            {
                AddEventsFrom(log, left);
                return;
            }
            
            // If initial time identifier is less than or equal to right time identifier - cut the appropriate middle part
            if (initial <= log.Entries[right].TimeWritten)
            {
                // Narrows until left and right are adjacent, so right is the first qualifying
                // entry. For times 10, 20, 30, 40 and initial 25: the middle of 0 and 3 is 1, and
                // 20 < 25 gives left = 1; the middle of 1 and 3 is 2, and 30 ≥ 25 gives right = 2.
                // The loop stops and collection starts at index 2.
                while (1 < right - left)
                {
                    int middle = (left + right) / 2;

                    if (log.Entries[middle].TimeWritten < initial)
                    {
                        // Focus to the right and try again
                        left = middle;
                    }
                    else
                    {
                        // Focus to the left and try again
                        right = middle;
                    }
                }

                AddEventsFrom(log, right);
            }

            // Nothing to collect
        }

        /// <summary>
        /// Walks entries from the given index to the end, keeps the matching ones in the event
        /// index, and then takes the text summary from the builder.
        /// </summary>
        private void AddEventsFrom(EventLog log, int from)
        {
            for (int i = from; i < log.Entries.Count; i += 1)
            {
                // Only errors whose message mentions LorlaTo are kept, and of those only
                // crash-category entries or .NET Runtime entries. The key becomes the source node
                // text in the tree.
                if (log.Entries[i].EntryType == EventLogEntryType.Error && log.Entries[i].Message.Contains("LorlaTo"))
                {
                    if (log.Entries[i].Category == "Application Crashing Events")
                    {
                        InsertEvent(log.Entries[i], "Application");
                    }
                    else if (log.Entries[i].Source == ".NET Runtime")
                    {
                        InsertEvent(log.Entries[i], ".NET-Runtime");
                    }
                }
            }

            // Save in literal format for performance purposes
            m_EventsInString = m_EventsStringBuilder.ToString();
        }

        /// <summary>
        /// Adds one event under its date, then time of day, then source key, creating missing
        /// levels with descending comparers. If that exact date, time and key already exist, the
        /// first stored message stays in the tree.
        /// </summary>
        private void InsertEvent(EventLogEntry o, string key)
        {
            SortedList<TimeSpan, SortedDictionary<string, string>> byTime;
            SortedDictionary<string, string> byEntry;

            if (m_SystemEvents.TryGetValue(o.TimeWritten.Date, out byTime))
            {
                if (byTime.TryGetValue(o.TimeWritten.TimeOfDay, out byEntry))
                {
                    if (!byEntry.ContainsKey(key))
                    {
                        // Event messages use bare line feeds, so they are converted to
                        // Environment.NewLine; the multiline TextBox would otherwise not break
                        // lines.
                        byEntry.Add(key, o.Message.Replace("\n", Environment.NewLine));
                    }
                }
                else
                {
                    // Time identifier doesn't exist
                    byEntry = new SortedDictionary<string, string>();
                    byEntry.Add(key, o.Message.Replace("\n", Environment.NewLine));

                    byTime.Add(o.TimeWritten.TimeOfDay, byEntry);
                }
            }
            else
            {
                // Date identifier doesn't exist
                byEntry = new SortedDictionary<string, string>();
                byEntry.Add(key, o.Message.Replace("\n", Environment.NewLine));

                // Each new day gets its own descending list, so the latest time within a day comes
                // first.
                byTime = new SortedList<TimeSpan, SortedDictionary<string, string>>(new DescendedTimeSpanComparer());
                byTime.Add(o.TimeWritten.TimeOfDay, byEntry);

                m_SystemEvents.Add(o.TimeWritten.Date, byTime);
            }

            // The summary keeps the raw message and uses the same block format that the Copy menu
            // item produces.
            m_EventsStringBuilder.AppendFormat("[DateTime] {0}\n[Source] {1}\n[Message] {2}\n\n", o.TimeWritten, key, o.Message);
        }

        /// <summary>
        /// Takes the program's own log summary. It is shown in the Console tab and sent as
        /// report.Log.
        /// </summary>
        private void ReceiveLorlaToLogs()
        {
            m_LorlaToLogString = Program.Debugger.CreateRepositorySummary();
        }

        /// <summary>
        /// Measures the actual DPI once the window handle exists and sizes the details area from
        /// it. For example, 120 DPI gives a factor of 1.25 and a height of 312 pixels.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            using (Graphics graphics = CreateGraphics())
            {
                // The smaller of the two axes is used, so the area is not over-scaled on displays
                // with unequal DPI.
                m_ScaleFactor = Math.Min(graphics.DpiX, graphics.DpiY) / 96.0f;
            }

            DetailsLayout.Height = (int)(m_ScaleFactor * DETAILS_TABS_HEIGHT);
            
            LoadRecentEmails();
        }

        /// <summary>
        /// Escape sets a Cancel result. On a modal dialog this closes the form, which goes through
        /// OnFormClosing and only hides it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);

            if (args.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Hides instead of closing when the user closes the window, so the singleton form survives
        /// for the next show. Other close reasons, such as application exit, are allowed to
        /// proceed.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            Hide();

            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs on a worker thread and only gathers data into fields and the property bags.
        /// Controls are updated later in the completion handler on the UI thread.
        /// </summary>
        private void Receiver_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateSystemInfoObject();
            UpdatePreferencesObject();
            ReceiveLorlaToLogs();

            // Receive system events only once (in scope of one View objects' lifetime)
            if (!m_IsEventsLoaded)
            {
                ReceiveWindowsEventLogs();
            }
        }

        /// <summary>
        /// Copies gathered data into the tabs, then either starts a queued refresh or restores the
        /// controls. In LastClosing mode it also decides whether to show the window at all.
        /// </summary>
        private void Receiver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new RunWorkerCompletedEventHandler(Receiver_RunWorkerCompleted));
                return;
            }

            Tab_System.Refresh();
            Tab_Preferences.Refresh();
            Tab_Console.Text = m_LorlaToLogString;

            // The event tree is built only once per instance, matching the one-time event scan in
            // Receiver_DoWork.
            if (!m_IsEventsLoaded)
            {
                UpdateEventsTreeView();

                m_IsEventsLoaded = true;
            }

            // While a queued refresh runs, the buttons stay disabled and the wait cursor stays on.
            // Only the final run re-enables them.
            if (m_RefreshRequested)
            {
                m_RefreshRequested = false;
                Receiver.RunWorkerAsync();
            }
            else
            {
                UseWaitCursor = false;

                DetailsBtn.Enabled = true;
                SendBtn.Enabled = true;

                SendBtn.Focus();
            }

            // Show (when feedback or crash are available)
            if (m_CurrentMode == Mode.LastClosing && m_EventsInString != string.Empty)
            {
                AdjustLayout();
                AdjustAppearance();

                if (m_AsDialog)
                {
                    ShowDialog(Owner);
                }
                else
                {
                    Show(Owner);
                }
            }
        }

        /// <summary>
        /// Underlines the text on hover, link style. The matching MouseLeave handler toggles the
        /// same flag off with XOR.
        /// </summary>
        private void LinkBtn_MouseEnter(object sender, EventArgs e)
        {
            Button b = sender as Button;

            b.Font = new Font(b.Font, b.Font.Style | FontStyle.Underline);
        }

        private void LinkBtn_MouseLeave(object sender, EventArgs e)
        {
            Button b = sender as Button;

            b.Font = new Font(b.Font, b.Font.Style ^ FontStyle.Underline);
        }

        /// <summary>
        /// Grows the form by the details height and raises the minimum height when expanding;
        /// shrinks them when collapsing. Layout is suspended so the change is applied in one pass.
        /// </summary>
        private void DetailsBtn_ToggledChanged(object sender, EventArgs e)
        {
            InnerLayout.SuspendLayout();

            if (DetailsBtn.Toggled)
            {
                Height += DetailsLayout.Height;
                MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + DetailsLayout.Height);
                DetailsLayout.Visible = true;

                // Move up if overlaps the bottom border of it's screen working area
                Rectangle workingArea = Screen.GetWorkingArea(this);

                // If the taller form now extends below the working area, it is either moved up or,
                // when it cannot fit even at the top, moved to the top and shortened.
                if (workingArea.Bottom < Bottom)
                {
                    // If there is no space under the form
                    if (Location.Y - workingArea.Y < Bottom - workingArea.Bottom)
                    {
                        // Going to the top of the screen and lowering its height
                        Location = new Point(Location.X, workingArea.Y);
                        // Location already points to the top here, so this reduces Height by the
                        // remaining overshoot. For example, with a working area from 0 to 1040 and
                        // a 1200-high form at Y = 200, the form ends at Y = 0 with height 1040.
                        Height = Height - (Bottom - workingArea.Bottom - (Location.Y - workingArea.Y));
                    }
                    else
                    {
                        // Move up so the bottom fits the working area
                        Location = new Point(Location.X, Location.Y - (Bottom - workingArea.Bottom));
                    }
                }
            }
            else
            {
                DetailsLayout.Visible = false;
                MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height - DetailsLayout.Height);
                // Subtracts the scaled constant rather than the panel height. The X and Y position
                // are left unchanged.
                Height -= (int) (m_ScaleFactor * DETAILS_TABS_HEIGHT);

                // Do not change X or Y location
            }

            InnerLayout.ResumeLayout();
            InnerLayout.PerformLayout();

            // Refocus on default button
            SendBtn.Focus();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Builds a report from the cached diagnostic strings and the user's input, then hides the
        /// window before awaiting delivery so the user is not blocked. A failed send is only logged
        /// as a warning, and the cleanup and settings save run either way.
        /// </summary>
        private async void SendBtn_Click(object sender, EventArgs args)
        {
            LorlaTo.Core.Diagnostics.Reporter reporter = new LorlaTo.Core.Diagnostics.Reporter();
            // Both Report and LastClosing modes produce a Crash report.
            LorlaTo.Core.Diagnostics.Report report = new LorlaTo.Core.Diagnostics.Report(m_CurrentMode == Mode.Feedback ? ReportType.Feedback : ReportType.Crash);

            // Some other data
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                // The version is available only for a ClickOnce network deployment; otherwise it
                // is left unset.
                report.Version = System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion;
            }

            report.Description = TextBox.Text;
            // An empty e-mail field is sent as the localized placeholder.
            report.Email = string.IsNullOrEmpty(EmailBox.Text) ? Lang.RPT_DEFAULT_EMAIL : EmailBox.Text;
            report.Exception = CrashException;
            report.Log = m_LorlaToLogString;
            report.Preferences = m_Preferences;
            report.Shell = "LorlaTo (win)";
            report.SystemEvents = m_EventsInString;
            report.SystemInfo = m_SystemInfo;

            Hide();
            
            try
            {
                // Send
                await reporter.Report(report);

                // For debug purposes - because debug data is omitted in final log
                Program.Debugger.Log(ImportanceType.Info, "---------------------------------------- The log was sent.");
            }
            catch (Exception e)
            {
                // NOTE. It's not usual to explicitly log this condition, it happens a lot when connection is not available
                Program.Debugger.Log(ImportanceType.Warning, e);
            }

            // Do some cleanup
            CrashException = null;
            TextBox.Text = string.Empty;

            // Store email
            if (EmailBox.Text != string.Empty && EmailBox.Text != Lang.RPT_DEFAULT_EMAIL)
            {
                if (Settings.Default.RecentEmails == null)
                {
                    Settings.Default.RecentEmails = new System.Collections.Specialized.StringCollection();
                    Settings.Default.RecentEmails.Add(EmailBox.Text);
                }
                else if (!Settings.Default.RecentEmails.Contains(EmailBox.Text))
                {
                    Settings.Default.RecentEmails.Add(EmailBox.Text);
                }
            }

            // Update last sent time
            Settings.Default.SysEventsLastSent = DateTime.Now;
            
            Settings.Default.Save();

            // Reloads the combo so a newly saved address appears and the text goes back to the
            // placeholder.
            LoadRecentEmails();
        }

        /// <summary>
        /// Each tab handler brings its own page to the front and hides the other three, so only one
        /// page is visible inside TabsPanel.
        /// </summary>
        private void SystemBtn_ToggledChanged(object sender, EventArgs e)
        {
            Tab_System.BringToFront();
            Tab_System.Visible = true;
            Tab_Preferences.Visible = false;
            Tab_Events.Visible = false;
            Tab_Console.Visible = false;
        }

        private void PreferencesBtn_ToggledChanged(object sender, EventArgs e)
        {
            Tab_Preferences.BringToFront();
            Tab_Preferences.Visible = true;
            Tab_System.Visible = false;
            Tab_Events.Visible = false;
            Tab_Console.Visible = false;
        }

        private void EventsBtn_ToggledChanged(object sender, EventArgs e)
        {
            Tab_Events.BringToFront();
            Tab_Events.Visible = true;
            Tab_System.Visible = false;
            Tab_Preferences.Visible = false;
            Tab_Console.Visible = false;
        }

        private void ConsoleBtn_ToggledChanged(object sender, EventArgs e)
        {
            Tab_Console.BringToFront();
            Tab_Console.Visible = true;
            Tab_System.Visible = false;
            Tab_Preferences.Visible = false;
            Tab_Events.Visible = false;
        }

        /// <summary>
        /// Only level-3 (source) nodes carry a message in Tag. Selecting a day, time or the root
        /// clears the text box.
        /// </summary>
        private void EventsTabTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Tab_Events_TextBox.Text = e.Node.Level == 3 ? e.Node.Tag as string : string.Empty;
        }

        /// <summary>
        /// Post-increment means only the first expansion from zero enables "Collapse all".
        /// </summary>
        private void EventsTabTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (m_ExpandCounter++ == 0)
            {
                Ev_Collapse_MenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Pre-decrement disables "Collapse all" when the last expanded node collapses.
        /// </summary>
        private void EventsTabTreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (--m_ExpandCounter == 0)
            {
                Ev_Collapse_MenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Right-clicking selects the node first, so the context menu's Opening and Click handlers
        /// act on the node under the mouse.
        /// </summary>
        private void EventsTabTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Tab_Events_TreeView.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// Copy is offered only on source nodes, and Expand only when IsExpandAllAvailable finds
        /// something still collapsed.
        /// </summary>
        private void EventTreeContextMenu_Opening(object sender, CancelEventArgs e)
        {
            TreeNode selected = Tab_Events_TreeView.SelectedNode;

            Ev_Copy_MenuItem.Enabled = selected != null && selected.Level == 3; // Message info is available in deepest node only
            Ev_Expand_MenuItem.Enabled = selected != null && IsExpandAllAvailable(selected);
        }

        /// <summary>
        /// Rebuilds the event's date and time from the tree text: the day node's short date plus
        /// the time node's TimeSpan text. It then copies the same block format used in the summary.
        /// </summary>
        private void Ev_Copy_MenuItem_Click(object sender, EventArgs e)
        {
            TreeNode selected = Tab_Events_TreeView.SelectedNode;

            // Depending on the level
            if (selected != null && selected.Level == 3)
            {
                DateTime when = DateTime.Parse(selected.Parent.Parent.Text).Add(TimeSpan.Parse(selected.Parent.Text));
                string source = selected.Text;
                string details = selected.Tag as string;

                Clipboard.SetText(string.Format("[DateTime] {0}\n[Source] {1}\n[Message] {2}\n\n", when, source, details));
            }
        }

        /// <summary>
        /// Expands the selected node and all its descendants. The null-conditional makes this a
        /// no-op when nothing is selected.
        /// </summary>
        private void Ev_Expand_MenuItem_Click(object sender, EventArgs e)
        {
            Tab_Events_TreeView.SelectedNode?.ExpandAll();
        }

        /// <summary>
        /// Collapses every node. The AfterCollapse events bring m_ExpandCounter back to zero and
        /// disable this item.
        /// </summary>
        private void Ev_Collapse_MenuItem_Click(object sender, EventArgs e)
        {
            Tab_Events_TreeView.CollapseAll();
        }

        /// <summary>
        /// Disposes the designer component container, which owns the context menu, before base form
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. InnerLayout holds the logo, headers, message and e-mail inputs,
        /// the hidden details area and the command panels. Wait cursors start on until the first
        /// refresh completes. Manual start position lets AdjustLayout place the form.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            TreeNode rootNode = new TreeNode("Recent system events");
            LorlaTo.Visual.Controls.ImageVariant expandImage24 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant expandImage30 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant expandImage36 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant expandImage48 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant collapseImage24 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant collapseImage30 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant collapseImage36 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant collapseImage48 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant logoImage96 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant logoImage144 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant logoImage192 = new LorlaTo.Visual.Controls.ImageVariant();
            InnerLayout = new TableLayoutPanel();
            DetailsLayout = new TableLayoutPanel();
            DetailsLayoutSeparator = new LorlaTo.Controls.Separator();
            TabsCommandPanel = new FlowLayoutPanel();
            SystemBtn = new LorlaTo.Controls.RadioButton();
            PreferencesBtn = new LorlaTo.Controls.RadioButton();
            EventsBtn = new LorlaTo.Controls.RadioButton();
            ConsoleBtn = new LorlaTo.Controls.RadioButton();
            TabsPanel = new Panel();
            Tab_System = new PropertyGrid();
            Tab_Preferences = new PropertyGrid();
            Tab_Events = new SplitContainer();
            Tab_Events_TreeView = new TreeView();
            Ev_ContextMenu = new ContextMenuStrip(components);
            Ev_Copy_MenuItem = new LorlaTo.Controls.MenuItem();
            Ev_MenuSeparator_0 = new LorlaTo.Controls.MenuSeparator();
            Ev_Expand_MenuItem = new LorlaTo.Controls.MenuItem();
            Ev_Collapse_MenuItem = new LorlaTo.Controls.MenuItem();
            Tab_Events_TextBox = new TextBox();
            Tab_Console = new TextBox();
            TextBox = new LorlaTo.Controls.TextBox();
            EmailBox = new ComboBox();
            EmailHeaderLabel = new Label();
            HeaderLabel = new Label();
            SubHeaderLabel = new Label();
            LeftCommandPanel = new FlowLayoutPanel();
            DetailsBtn = new LorlaTo.Controls.ToggleButton();
            RightCommandPanel = new FlowLayoutPanel();
            SendBtn = new LorlaTo.Controls.Button();
            CancelBtn = new LorlaTo.Controls.Button();
            CommandPanelSeparator = new LorlaTo.Controls.Separator();
            TextHeaderLabel = new Label();
            m_Logo_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            Receiver = new BackgroundWorker();
            InnerLayout.SuspendLayout();
            DetailsLayout.SuspendLayout();
            TabsCommandPanel.SuspendLayout();
            TabsPanel.SuspendLayout();
            ((ISupportInitialize)Tab_Events).BeginInit();
            Tab_Events.Panel1.SuspendLayout();
            Tab_Events.Panel2.SuspendLayout();
            Tab_Events.SuspendLayout();
            Ev_ContextMenu.SuspendLayout();
            LeftCommandPanel.SuspendLayout();
            RightCommandPanel.SuspendLayout();
            SuspendLayout();
            // 
            // InnerLayout
            // 
            InnerLayout.ColumnCount = 2;
            InnerLayout.ColumnStyles.Add(new ColumnStyle());
            InnerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            InnerLayout.Controls.Add(DetailsLayout, 0, 8);
            InnerLayout.Controls.Add(TextBox, 0, 5);
            InnerLayout.Controls.Add(EmailBox, 0, 7);
            InnerLayout.Controls.Add(EmailHeaderLabel, 0, 6);
            InnerLayout.Controls.Add(HeaderLabel, 1, 1);
            InnerLayout.Controls.Add(SubHeaderLabel, 1, 2);
            InnerLayout.Controls.Add(LeftCommandPanel, 0, 10);
            InnerLayout.Controls.Add(RightCommandPanel, 1, 10);
            InnerLayout.Controls.Add(CommandPanelSeparator, 0, 9);
            InnerLayout.Controls.Add(TextHeaderLabel, 0, 4);
            InnerLayout.Controls.Add(m_Logo_ImageBox, 0, 0);
            InnerLayout.Dock = DockStyle.Fill;
            InnerLayout.Location = new Point(0, 0);
            InnerLayout.Margin = new Padding(0);
            InnerLayout.Name = "InnerLayout";
            InnerLayout.RowCount = 11;
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.RowStyles.Add(new RowStyle());
            InnerLayout.Size = new Size(504, 461);
            InnerLayout.TabIndex = 0;
            InnerLayout.UseWaitCursor = true;
            // 
            // DetailsLayout
            // 
            DetailsLayout.BackColor = Color.WhiteSmoke;
            DetailsLayout.ColumnCount = 1;
            InnerLayout.SetColumnSpan(DetailsLayout, 2);
            DetailsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            DetailsLayout.Controls.Add(DetailsLayoutSeparator, 0, 0);
            DetailsLayout.Controls.Add(TabsCommandPanel, 0, 1);
            DetailsLayout.Controls.Add(TabsPanel, 0, 2);
            DetailsLayout.Dock = DockStyle.Fill;
            DetailsLayout.Location = new Point(0, 359);
            DetailsLayout.Margin = new Padding(0);
            DetailsLayout.Name = "DetailsLayout";
            DetailsLayout.RowCount = 3;
            DetailsLayout.RowStyles.Add(new RowStyle());
            DetailsLayout.RowStyles.Add(new RowStyle());
            DetailsLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            DetailsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            DetailsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            DetailsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            DetailsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            DetailsLayout.Size = new Size(504, 60);
            DetailsLayout.TabIndex = 13;
            DetailsLayout.UseWaitCursor = true;
            DetailsLayout.Visible = false;
            // 
            // DetailsLayoutSeparator
            // 
            DetailsLayoutSeparator.AutoSize = true;
            DetailsLayoutSeparator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DetailsLayoutSeparator.DashPattern = new float[] { 3F, 1F };
            DetailsLayoutSeparator.Dock = DockStyle.Fill;
            DetailsLayoutSeparator.Font = new Font("Segoe UI Semibold", 9F);
            DetailsLayoutSeparator.ForeColor = Color.FromArgb(235, 235, 235);
            DetailsLayoutSeparator.Location = new Point(0, 0);
            DetailsLayoutSeparator.Margin = new Padding(0);
            DetailsLayoutSeparator.MinimumSize = new Size(1, 1);
            DetailsLayoutSeparator.Name = "DetailsLayoutSeparator";
            DetailsLayoutSeparator.Size = new Size(504, 1);
            DetailsLayoutSeparator.TabIndex = 3;
            DetailsLayoutSeparator.UseWaitCursor = true;
            // 
            // TabsCommandPanel
            // 
            TabsCommandPanel.AutoSize = true;
            TabsCommandPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            TabsCommandPanel.Controls.Add(SystemBtn);
            TabsCommandPanel.Controls.Add(PreferencesBtn);
            TabsCommandPanel.Controls.Add(EventsBtn);
            TabsCommandPanel.Controls.Add(ConsoleBtn);
            TabsCommandPanel.Dock = DockStyle.Fill;
            TabsCommandPanel.Location = new Point(0, 1);
            TabsCommandPanel.Margin = new Padding(0);
            TabsCommandPanel.Name = "TabsCommandPanel";
            TabsCommandPanel.Size = new Size(504, 36);
            TabsCommandPanel.TabIndex = 6;
            TabsCommandPanel.UseWaitCursor = true;
            // 
            // SystemBtn
            // 
            SystemBtn.AutoSize = true;
            SystemBtn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            SystemBtn.BackColor = Color.FromArgb(235, 235, 235);
            SystemBtn.BackColorOnDisabled = Color.FromArgb(235, 235, 235);
            SystemBtn.BackColorOnFocus = Color.FromArgb(205, 220, 235);
            SystemBtn.BackColorOnMouseDown = Color.FromArgb(205, 230, 255);
            SystemBtn.BackColorOnMouseHover = Color.FromArgb(185, 210, 235);
            SystemBtn.BackColorOnToggled = Color.FromArgb(185, 200, 215);
            SystemBtn.BorderColor = Color.FromArgb(230, 230, 230);
            SystemBtn.BorderColorOnDisabled = Color.FromArgb(235, 235, 235);
            SystemBtn.BorderColorOnFocus = Color.FromArgb(185, 200, 215);
            SystemBtn.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
            SystemBtn.BorderColorOnMouseDown = Color.FromArgb(200, 225, 250);
            SystemBtn.BorderColorOnMouseHover = Color.FromArgb(180, 205, 230);
            SystemBtn.BorderColorOnToggled = Color.FromArgb(165, 180, 195);
            SystemBtn.Font = new Font("Segoe UI Semibold", 9F);
            SystemBtn.ForeColor = Color.Black;
            SystemBtn.ForeColorOnDisabled = Color.FromArgb(180, 180, 180);
            SystemBtn.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
            SystemBtn.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
            SystemBtn.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
            SystemBtn.ForeColorOnToggled = Color.FromArgb(0, 0, 0);
            SystemBtn.Location = new Point(5, 5);
            SystemBtn.Margin = new Padding(5, 5, 0, 1);
            SystemBtn.Menu = null;
            SystemBtn.MinimumSize = new Size(0, 30);
            SystemBtn.Name = "SystemBtn";
            SystemBtn.Padding = new Padding(2, 3, 2, 2);
            SystemBtn.PictureTextSpace = 2;
            SystemBtn.Size = new Size(51, 30);
            SystemBtn.TabIndex = 0;
            SystemBtn.Tag = "0";
            SystemBtn.Text = "System";
            SystemBtn.Toggled = true;
            SystemBtn.UseWaitCursor = true;
            SystemBtn.ToggledChanged += new EventHandler(SystemBtn_ToggledChanged);
            // 
            // PreferencesBtn
            // 
            PreferencesBtn.AutoSize = true;
            PreferencesBtn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            PreferencesBtn.BackColor = Color.FromArgb(235, 235, 235);
            PreferencesBtn.BackColorOnDisabled = Color.FromArgb(235, 235, 235);
            PreferencesBtn.BackColorOnFocus = Color.FromArgb(205, 220, 235);
            PreferencesBtn.BackColorOnMouseDown = Color.FromArgb(205, 230, 255);
            PreferencesBtn.BackColorOnMouseHover = Color.FromArgb(185, 210, 235);
            PreferencesBtn.BackColorOnToggled = Color.FromArgb(185, 200, 215);
            PreferencesBtn.BorderColor = Color.FromArgb(230, 230, 230);
            PreferencesBtn.BorderColorOnDisabled = Color.FromArgb(235, 235, 235);
            PreferencesBtn.BorderColorOnFocus = Color.FromArgb(185, 200, 215);
            PreferencesBtn.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
            PreferencesBtn.BorderColorOnMouseDown = Color.FromArgb(200, 225, 250);
            PreferencesBtn.BorderColorOnMouseHover = Color.FromArgb(180, 205, 230);
            PreferencesBtn.BorderColorOnToggled = Color.FromArgb(165, 180, 195);
            PreferencesBtn.Font = new Font("Segoe UI Semibold", 9F);
            PreferencesBtn.ForeColor = Color.Black;
            PreferencesBtn.ForeColorOnDisabled = Color.FromArgb(180, 180, 180);
            PreferencesBtn.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
            PreferencesBtn.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
            PreferencesBtn.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
            PreferencesBtn.ForeColorOnToggled = Color.FromArgb(0, 0, 0);
            PreferencesBtn.Location = new Point(57, 5);
            PreferencesBtn.Margin = new Padding(1, 5, 0, 1);
            PreferencesBtn.Menu = null;
            PreferencesBtn.MinimumSize = new Size(0, 30);
            PreferencesBtn.Name = "PreferencesBtn";
            PreferencesBtn.Padding = new Padding(2, 3, 2, 2);
            PreferencesBtn.PictureTextSpace = 2;
            PreferencesBtn.Size = new Size(76, 30);
            PreferencesBtn.TabIndex = 1;
            PreferencesBtn.Text = "Preferences";
            PreferencesBtn.Toggled = false;
            PreferencesBtn.UseWaitCursor = true;
            PreferencesBtn.ToggledChanged += new EventHandler(PreferencesBtn_ToggledChanged);
            // 
            // EventsBtn
            // 
            EventsBtn.AutoSize = true;
            EventsBtn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            EventsBtn.BackColor = Color.FromArgb(235, 235, 235);
            EventsBtn.BackColorOnDisabled = Color.FromArgb(235, 235, 235);
            EventsBtn.BackColorOnFocus = Color.FromArgb(205, 220, 235);
            EventsBtn.BackColorOnMouseDown = Color.FromArgb(205, 230, 255);
            EventsBtn.BackColorOnMouseHover = Color.FromArgb(185, 210, 235);
            EventsBtn.BackColorOnToggled = Color.FromArgb(185, 200, 215);
            EventsBtn.BorderColor = Color.FromArgb(230, 230, 230);
            EventsBtn.BorderColorOnDisabled = Color.FromArgb(235, 235, 235);
            EventsBtn.BorderColorOnFocus = Color.FromArgb(185, 200, 215);
            EventsBtn.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
            EventsBtn.BorderColorOnMouseDown = Color.FromArgb(200, 225, 250);
            EventsBtn.BorderColorOnMouseHover = Color.FromArgb(180, 205, 230);
            EventsBtn.BorderColorOnToggled = Color.FromArgb(165, 180, 195);
            EventsBtn.Font = new Font("Segoe UI Semibold", 9F);
            EventsBtn.ForeColor = Color.Black;
            EventsBtn.ForeColorOnDisabled = Color.FromArgb(180, 180, 180);
            EventsBtn.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
            EventsBtn.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
            EventsBtn.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
            EventsBtn.ForeColorOnToggled = Color.FromArgb(0, 0, 0);
            EventsBtn.Location = new Point(134, 5);
            EventsBtn.Margin = new Padding(1, 5, 0, 1);
            EventsBtn.Menu = null;
            EventsBtn.MinimumSize = new Size(0, 30);
            EventsBtn.Name = "EventsBtn";
            EventsBtn.Padding = new Padding(2, 3, 2, 2);
            EventsBtn.PictureTextSpace = 2;
            EventsBtn.Size = new Size(47, 30);
            EventsBtn.TabIndex = 2;
            EventsBtn.Text = "Events";
            EventsBtn.Toggled = false;
            EventsBtn.UseWaitCursor = true;
            EventsBtn.ToggledChanged += new EventHandler(EventsBtn_ToggledChanged);
            // 
            // ConsoleBtn
            // 
            ConsoleBtn.AutoSize = true;
            ConsoleBtn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ConsoleBtn.BackColor = Color.FromArgb(235, 235, 235);
            ConsoleBtn.BackColorOnDisabled = Color.FromArgb(235, 235, 235);
            ConsoleBtn.BackColorOnFocus = Color.FromArgb(205, 220, 235);
            ConsoleBtn.BackColorOnMouseDown = Color.FromArgb(205, 230, 255);
            ConsoleBtn.BackColorOnMouseHover = Color.FromArgb(185, 210, 235);
            ConsoleBtn.BackColorOnToggled = Color.FromArgb(185, 200, 215);
            ConsoleBtn.BorderColor = Color.FromArgb(230, 230, 230);
            ConsoleBtn.BorderColorOnDisabled = Color.FromArgb(235, 235, 235);
            ConsoleBtn.BorderColorOnFocus = Color.FromArgb(185, 200, 215);
            ConsoleBtn.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
            ConsoleBtn.BorderColorOnMouseDown = Color.FromArgb(200, 225, 250);
            ConsoleBtn.BorderColorOnMouseHover = Color.FromArgb(180, 205, 230);
            ConsoleBtn.BorderColorOnToggled = Color.FromArgb(165, 180, 195);
            ConsoleBtn.Font = new Font("Segoe UI Semibold", 9F);
            ConsoleBtn.ForeColor = Color.Black;
            ConsoleBtn.ForeColorOnDisabled = Color.FromArgb(180, 180, 180);
            ConsoleBtn.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
            ConsoleBtn.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
            ConsoleBtn.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
            ConsoleBtn.ForeColorOnToggled = Color.FromArgb(0, 0, 0);
            ConsoleBtn.Location = new Point(182, 5);
            ConsoleBtn.Margin = new Padding(1, 5, 0, 1);
            ConsoleBtn.Menu = null;
            ConsoleBtn.MinimumSize = new Size(0, 30);
            ConsoleBtn.Name = "ConsoleBtn";
            ConsoleBtn.Padding = new Padding(2, 3, 2, 2);
            ConsoleBtn.PictureTextSpace = 2;
            ConsoleBtn.Size = new Size(55, 30);
            ConsoleBtn.TabIndex = 3;
            ConsoleBtn.Text = "Console";
            ConsoleBtn.Toggled = false;
            ConsoleBtn.UseWaitCursor = true;
            ConsoleBtn.ToggledChanged += new EventHandler(ConsoleBtn_ToggledChanged);
            // 
            // TabsPanel
            // 
            TabsPanel.Controls.Add(Tab_System);
            TabsPanel.Controls.Add(Tab_Preferences);
            TabsPanel.Controls.Add(Tab_Events);
            TabsPanel.Controls.Add(Tab_Console);
            TabsPanel.Dock = DockStyle.Fill;
            TabsPanel.Location = new Point(5, 37);
            TabsPanel.Margin = new Padding(5, 0, 5, 5);
            TabsPanel.Name = "TabsPanel";
            TabsPanel.Size = new Size(494, 18);
            TabsPanel.TabIndex = 7;
            TabsPanel.UseWaitCursor = true;
            // 
            // Tab_System
            // 
            Tab_System.BackColor = SystemColors.Window;
            Tab_System.CategoryForeColor = SystemColors.InactiveCaptionText;
            Tab_System.CommandsBackColor = SystemColors.Window;
            Tab_System.CommandsVisibleIfAvailable = false;
            Tab_System.Dock = DockStyle.Fill;
            Tab_System.HelpVisible = false;
            Tab_System.LineColor = SystemColors.Control;
            Tab_System.Location = new Point(0, 0);
            Tab_System.Margin = new Padding(0);
            Tab_System.Name = "Tab_System";
            Tab_System.Size = new Size(494, 18);
            Tab_System.TabIndex = 0;
            Tab_System.ToolbarVisible = false;
            Tab_System.UseWaitCursor = true;
            Tab_System.ViewBorderColor = Color.FromArgb(122, 122, 122);
            // 
            // Tab_Preferences
            // 
            Tab_Preferences.BackColor = SystemColors.Window;
            Tab_Preferences.CategoryForeColor = SystemColors.InactiveCaptionText;
            Tab_Preferences.CommandsBackColor = SystemColors.Window;
            Tab_Preferences.CommandsVisibleIfAvailable = false;
            Tab_Preferences.Dock = DockStyle.Fill;
            Tab_Preferences.HelpVisible = false;
            Tab_Preferences.LineColor = SystemColors.Control;
            Tab_Preferences.Location = new Point(0, 0);
            Tab_Preferences.Margin = new Padding(0);
            Tab_Preferences.Name = "Tab_Preferences";
            Tab_Preferences.Size = new Size(494, 18);
            Tab_Preferences.TabIndex = 0;
            Tab_Preferences.ToolbarVisible = false;
            Tab_Preferences.UseWaitCursor = true;
            Tab_Preferences.ViewBorderColor = Color.FromArgb(122, 122, 122);
            Tab_Preferences.Visible = false;
            // 
            // Tab_Events
            // 
            Tab_Events.Dock = DockStyle.Fill;
            Tab_Events.Location = new Point(0, 0);
            Tab_Events.Margin = new Padding(0);
            Tab_Events.Name = "Tab_Events";
            Tab_Events.Panel1.Controls.Add(Tab_Events_TreeView);
            Tab_Events.Panel1.UseWaitCursor = true;
            Tab_Events.Panel1MinSize = 50;
            Tab_Events.Panel2.Controls.Add(Tab_Events_TextBox);
            Tab_Events.Panel2.UseWaitCursor = true;
            Tab_Events.Panel2MinSize = 50;
            Tab_Events.Size = new Size(494, 18);
            Tab_Events.SplitterDistance = 240;
            Tab_Events.SplitterWidth = 2;
            Tab_Events.TabIndex = 1;
            Tab_Events.UseWaitCursor = true;
            Tab_Events.Visible = false;
            // 
            // Tab_Events_TreeView
            // 
            Tab_Events_TreeView.ContextMenuStrip = Ev_ContextMenu;
            Tab_Events_TreeView.Dock = DockStyle.Fill;
            Tab_Events_TreeView.HideSelection = false;
            Tab_Events_TreeView.Location = new Point(0, 0);
            Tab_Events_TreeView.Margin = new Padding(0);
            Tab_Events_TreeView.Name = "Tab_Events_TreeView";
            rootNode.Name = "RootNode";
            rootNode.NodeFont = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            rootNode.Text = "Recent system events";
            Tab_Events_TreeView.Nodes.AddRange(new TreeNode[] { rootNode });
            Tab_Events_TreeView.ShowNodeToolTips = true;
            Tab_Events_TreeView.Size = new Size(240, 18);
            Tab_Events_TreeView.TabIndex = 0;
            Tab_Events_TreeView.UseWaitCursor = true;
            Tab_Events_TreeView.AfterCollapse += new TreeViewEventHandler(EventsTabTreeView_AfterCollapse);
            Tab_Events_TreeView.AfterExpand += new TreeViewEventHandler(EventsTabTreeView_AfterExpand);
            Tab_Events_TreeView.AfterSelect += new TreeViewEventHandler(EventsTabTreeView_AfterSelect);
            Tab_Events_TreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(EventsTabTreeView_NodeMouseClick);
            // 
            // Ev_ContextMenu
            // 
            Ev_ContextMenu.BackColor = Color.White;
            Ev_ContextMenu.Items.AddRange(new ToolStripItem[] { Ev_Copy_MenuItem, Ev_MenuSeparator_0, Ev_Expand_MenuItem, Ev_Collapse_MenuItem });
            Ev_ContextMenu.Name = "EventTreeContextMenu";
            Ev_ContextMenu.ShowImageMargin = false;
            Ev_ContextMenu.Size = new Size(168, 73);
            Ev_ContextMenu.Opening += new CancelEventHandler(EventTreeContextMenu_Opening);
            // 
            // Ev_Copy_MenuItem
            // 
            Ev_Copy_MenuItem.Name = "Ev_Copy_MenuItem";
            Ev_Copy_MenuItem.Padding = new Padding(10, 2, 0, 2);
            Ev_Copy_MenuItem.ShortcutKeyDisplayString = "Ctrl+C";
            Ev_Copy_MenuItem.ShortcutKeys = Keys.Control | Keys.C;
            Ev_Copy_MenuItem.Size = new Size(168, 22);
            Ev_Copy_MenuItem.Text = "Copy";
            Ev_Copy_MenuItem.Click += new EventHandler(Ev_Copy_MenuItem_Click);
            // 
            // Ev_MenuSeparator_0
            // 
            Ev_MenuSeparator_0.ForeColor = Color.FromArgb(230, 230, 230);
            Ev_MenuSeparator_0.Name = "Ev_MenuSeparator_0";
            Ev_MenuSeparator_0.Padding = new Padding(8, 1, 1, 1);
            Ev_MenuSeparator_0.Size = new Size(164, 3);
            // 
            // Ev_Expand_MenuItem
            // 
            Ev_Expand_MenuItem.Name = "Ev_Expand_MenuItem";
            Ev_Expand_MenuItem.Padding = new Padding(10, 2, 0, 2);
            Ev_Expand_MenuItem.Size = new Size(168, 22);
            Ev_Expand_MenuItem.Text = "Expand all child nodes";
            Ev_Expand_MenuItem.Click += new EventHandler(Ev_Expand_MenuItem_Click);
            // 
            // Ev_Collapse_MenuItem
            // 
            Ev_Collapse_MenuItem.Name = "Ev_Collapse_MenuItem";
            Ev_Collapse_MenuItem.Padding = new Padding(10, 2, 0, 2);
            Ev_Collapse_MenuItem.Size = new Size(168, 22);
            Ev_Collapse_MenuItem.Text = "Collapse all";
            Ev_Collapse_MenuItem.Click += new EventHandler(Ev_Collapse_MenuItem_Click);
            // 
            // Tab_Events_TextBox
            // 
            Tab_Events_TextBox.AcceptsReturn = true;
            Tab_Events_TextBox.BackColor = Color.White;
            Tab_Events_TextBox.Dock = DockStyle.Fill;
            Tab_Events_TextBox.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Tab_Events_TextBox.ForeColor = Color.Black;
            Tab_Events_TextBox.Location = new Point(0, 0);
            Tab_Events_TextBox.Multiline = true;
            Tab_Events_TextBox.Name = "Tab_Events_TextBox";
            Tab_Events_TextBox.ReadOnly = true;
            Tab_Events_TextBox.ScrollBars = ScrollBars.Vertical;
            Tab_Events_TextBox.Size = new Size(252, 18);
            Tab_Events_TextBox.TabIndex = 0;
            Tab_Events_TextBox.UseWaitCursor = true;
            // 
            // Tab_Console
            // 
            Tab_Console.BackColor = Color.White;
            Tab_Console.Dock = DockStyle.Fill;
            Tab_Console.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Tab_Console.ForeColor = Color.Black;
            Tab_Console.Location = new Point(0, 0);
            Tab_Console.Margin = new Padding(0);
            Tab_Console.MaxLength = int.MaxValue;
            Tab_Console.Multiline = true;
            Tab_Console.Name = "Tab_Console";
            Tab_Console.ReadOnly = true;
            Tab_Console.ScrollBars = ScrollBars.Vertical;
            Tab_Console.Size = new Size(494, 18);
            Tab_Console.TabIndex = 0;
            Tab_Console.UseWaitCursor = true;
            Tab_Console.Visible = false;
            // 
            // TextBox
            // 
            TextBox.AcceptsReturn = true;
            TextBox.BackColor = SystemColors.Window;
            InnerLayout.SetColumnSpan(TextBox, 2);
            TextBox.Dock = DockStyle.Fill;
            TextBox.Location = new Point(15, 148);
            TextBox.Margin = new Padding(15, 0, 15, 5);
            TextBox.Multiline = true;
            TextBox.Name = "TextBox";
            TextBox.Size = new Size(474, 148);
            TextBox.TabIndex = 12;
            TextBox.UseWaitCursor = true;
            // 
            // EmailBox
            // 
            EmailBox.AutoCompleteMode = AutoCompleteMode.Append;
            EmailBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            InnerLayout.SetColumnSpan(EmailBox, 2);
            EmailBox.Dock = DockStyle.Fill;
            EmailBox.FormattingEnabled = true;
            EmailBox.Location = new Point(15, 323);
            EmailBox.Margin = new Padding(15, 0, 15, 15);
            EmailBox.Name = "EmailBox";
            EmailBox.Size = new Size(474, 23);
            EmailBox.TabIndex = 10;
            EmailBox.UseWaitCursor = true;
            // 
            // EmailHeaderLabel
            // 
            EmailHeaderLabel.AutoSize = true;
            InnerLayout.SetColumnSpan(EmailHeaderLabel, 2);
            EmailHeaderLabel.Dock = DockStyle.Fill;
            EmailHeaderLabel.Location = new Point(15, 306);
            EmailHeaderLabel.Margin = new Padding(15, 5, 15, 2);
            EmailHeaderLabel.Name = "EmailHeaderLabel";
            EmailHeaderLabel.Size = new Size(474, 15);
            EmailHeaderLabel.TabIndex = 9;
            EmailHeaderLabel.Text = "Your email address, if you would like us to get in touch with you:";
            EmailHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            EmailHeaderLabel.UseWaitCursor = true;
            // 
            // HeaderLabel
            // 
            HeaderLabel.AutoEllipsis = true;
            HeaderLabel.AutoSize = true;
            HeaderLabel.CausesValidation = false;
            HeaderLabel.Dock = DockStyle.Fill;
            HeaderLabel.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            HeaderLabel.ForeColor = Color.Black;
            HeaderLabel.Location = new Point(121, 32);
            HeaderLabel.Margin = new Padding(5, 5, 15, 5);
            HeaderLabel.MaximumSize = new Size(450, 200);
            HeaderLabel.Name = "HeaderLabel";
            HeaderLabel.Size = new Size(368, 21);
            HeaderLabel.TabIndex = 7;
            HeaderLabel.Text = "Got an idea how to improve LorlaTo?";
            HeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            HeaderLabel.UseWaitCursor = true;
            // 
            // SubHeaderLabel
            // 
            SubHeaderLabel.AutoEllipsis = true;
            SubHeaderLabel.AutoSize = true;
            SubHeaderLabel.CausesValidation = false;
            SubHeaderLabel.Dock = DockStyle.Fill;
            SubHeaderLabel.ForeColor = Color.Black;
            SubHeaderLabel.Location = new Point(121, 63);
            SubHeaderLabel.Margin = new Padding(5, 5, 15, 5);
            SubHeaderLabel.MaximumSize = new Size(450, 200);
            SubHeaderLabel.Name = "SubHeaderLabel";
            SubHeaderLabel.Size = new Size(368, 30);
            SubHeaderLabel.TabIndex = 6;
            SubHeaderLabel.Text = "To help us improve our software your feedback is highly welcome! Click Details to see what information is sent to us.";
            SubHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            SubHeaderLabel.UseWaitCursor = true;
            // 
            // LeftCommandPanel
            // 
            LeftCommandPanel.AutoSize = true;
            LeftCommandPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            LeftCommandPanel.BackColor = Color.WhiteSmoke;
            LeftCommandPanel.Controls.Add(DetailsBtn);
            LeftCommandPanel.Dock = DockStyle.Fill;
            LeftCommandPanel.Location = new Point(0, 420);
            LeftCommandPanel.Margin = new Padding(0);
            LeftCommandPanel.Name = "LeftCommandPanel";
            LeftCommandPanel.Size = new Size(116, 41);
            LeftCommandPanel.TabIndex = 1;
            LeftCommandPanel.UseWaitCursor = true;
            LeftCommandPanel.WrapContents = false;
            // 
            // DetailsBtn
            // 
            DetailsBtn.AutoSize = true;
            DetailsBtn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DetailsBtn.BackColor = Color.WhiteSmoke;
            DetailsBtn.BackColorOnDisabled = Color.WhiteSmoke;
            DetailsBtn.BackColorOnFocus = Color.Transparent;
            DetailsBtn.BackColorOnMouseDown = Color.Transparent;
            DetailsBtn.BackColorOnMouseHover = Color.Transparent;
            DetailsBtn.BackColorOnToggled = Color.WhiteSmoke;
            DetailsBtn.BorderColor = Color.Transparent;
            DetailsBtn.BorderColorOnDisabled = Color.Transparent;
            DetailsBtn.BorderColorOnFocus = Color.Transparent;
            DetailsBtn.BorderColorOnFocusCues = Color.Gainsboro;
            DetailsBtn.BorderColorOnMouseDown = Color.Transparent;
            DetailsBtn.BorderColorOnMouseHover = Color.Transparent;
            DetailsBtn.BorderColorOnToggled = Color.Transparent;
            DetailsBtn.Font = new Font("Segoe UI Semibold", 9F);
            DetailsBtn.ForeColor = Color.Black;
            DetailsBtn.ForeColorOnDisabled = Color.FromArgb(150, 150, 150);
            DetailsBtn.ForeColorOnFocus = Color.Black;
            DetailsBtn.ForeColorOnMouseDown = Color.Black;
            DetailsBtn.ForeColorOnMouseHover = Color.Black;
            DetailsBtn.ForeColorOnToggled = Color.Black;
            expandImage24.Image = Resources.Btn_Expand_24x24;
            expandImage30.Image = Resources.Btn_Expand_30x30;
            expandImage30.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            expandImage36.Image = Resources.Btn_Expand_36x36;
            expandImage36.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            expandImage48.Image = Resources.Btn_Expand_48x48;
            expandImage48.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            DetailsBtn.Image.Variants.Add(expandImage24);
            DetailsBtn.Image.Variants.Add(expandImage30);
            DetailsBtn.Image.Variants.Add(expandImage36);
            DetailsBtn.Image.Variants.Add(expandImage48);
            DetailsBtn.Location = new Point(5, 5);
            DetailsBtn.Margin = new Padding(5);
            DetailsBtn.Menu = null;
            DetailsBtn.MinimumSize = new Size(90, 30);
            DetailsBtn.Name = "DetailsBtn";
            DetailsBtn.Padding = new Padding(4, 3, 2, 2);
            DetailsBtn.PictureTextSpace = 4;
            DetailsBtn.Size = new Size(90, 31);
            DetailsBtn.TabIndex = 2;
            DetailsBtn.Text = "&Details";
            DetailsBtn.TextAlign = ContentAlignment.MiddleLeft;
            DetailsBtn.Toggled = false;
            collapseImage24.Image = Resources.Btn_Collapse_24x24;
            collapseImage30.Image = Resources.Btn_Collapse_30x30;
            collapseImage30.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            collapseImage36.Image = Resources.Btn_Collapse_36x36;
            collapseImage36.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            collapseImage48.Image = Resources.Btn_Collapse_48x48;
            collapseImage48.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            DetailsBtn.ToggledImage.Variants.Add(collapseImage24);
            DetailsBtn.ToggledImage.Variants.Add(collapseImage30);
            DetailsBtn.ToggledImage.Variants.Add(collapseImage36);
            DetailsBtn.ToggledImage.Variants.Add(collapseImage48);
            DetailsBtn.UseWaitCursor = true;
            DetailsBtn.ToggledChanged += new EventHandler(DetailsBtn_ToggledChanged);
            DetailsBtn.MouseEnter += new EventHandler(LinkBtn_MouseEnter);
            DetailsBtn.MouseLeave += new EventHandler(LinkBtn_MouseLeave);
            // 
            // RightCommandPanel
            // 
            RightCommandPanel.AutoSize = true;
            RightCommandPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            RightCommandPanel.BackColor = Color.WhiteSmoke;
            RightCommandPanel.Controls.Add(SendBtn);
            RightCommandPanel.Controls.Add(CancelBtn);
            RightCommandPanel.Dock = DockStyle.Fill;
            RightCommandPanel.FlowDirection = FlowDirection.RightToLeft;
            RightCommandPanel.Location = new Point(116, 420);
            RightCommandPanel.Margin = new Padding(0);
            RightCommandPanel.Name = "RightCommandPanel";
            RightCommandPanel.Size = new Size(388, 41);
            RightCommandPanel.TabIndex = 0;
            RightCommandPanel.UseWaitCursor = true;
            RightCommandPanel.WrapContents = false;
            // 
            // SendBtn
            // 
            SendBtn.AutoSize = true;
            SendBtn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            SendBtn.BackColor = Color.FromArgb(235, 235, 235);
            SendBtn.BackColorOnDisabled = Color.FromArgb(235, 235, 235);
            SendBtn.BackColorOnFocus = Color.FromArgb(205, 220, 235);
            SendBtn.BackColorOnMouseDown = Color.FromArgb(205, 230, 255);
            SendBtn.BackColorOnMouseHover = Color.FromArgb(185, 210, 235);
            SendBtn.BorderColor = Color.FromArgb(230, 230, 230);
            SendBtn.BorderColorOnDisabled = Color.FromArgb(235, 235, 235);
            SendBtn.BorderColorOnFocus = Color.FromArgb(185, 200, 215);
            SendBtn.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
            SendBtn.BorderColorOnMouseDown = Color.FromArgb(200, 225, 250);
            SendBtn.BorderColorOnMouseHover = Color.FromArgb(180, 205, 230);
            SendBtn.Font = new Font("Segoe UI Semibold", 9F);
            SendBtn.ForeColor = Color.Black;
            SendBtn.ForeColorOnDisabled = Color.FromArgb(180, 180, 180);
            SendBtn.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
            SendBtn.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
            SendBtn.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
            SendBtn.Location = new Point(293, 5);
            SendBtn.Margin = new Padding(0, 5, 5, 5);
            SendBtn.Menu = null;
            SendBtn.MinimumSize = new Size(90, 30);
            SendBtn.Name = "SendBtn";
            SendBtn.Padding = new Padding(2, 3, 2, 2);
            SendBtn.PictureTextSpace = 2;
            SendBtn.Size = new Size(90, 30);
            SendBtn.TabIndex = 0;
            SendBtn.Text = "&Send";
            SendBtn.UseWaitCursor = true;
            SendBtn.Click += new EventHandler(SendBtn_Click);
            // 
            // CancelBtn
            // 
            CancelBtn.AutoSize = true;
            CancelBtn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelBtn.BackColor = Color.FromArgb(235, 235, 235);
            CancelBtn.BackColorOnDisabled = Color.FromArgb(235, 235, 235);
            CancelBtn.BackColorOnFocus = Color.FromArgb(205, 220, 235);
            CancelBtn.BackColorOnMouseDown = Color.FromArgb(205, 230, 255);
            CancelBtn.BackColorOnMouseHover = Color.FromArgb(185, 210, 235);
            CancelBtn.BorderColor = Color.FromArgb(230, 230, 230);
            CancelBtn.BorderColorOnDisabled = Color.FromArgb(235, 235, 235);
            CancelBtn.BorderColorOnFocus = Color.FromArgb(185, 200, 215);
            CancelBtn.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
            CancelBtn.BorderColorOnMouseDown = Color.FromArgb(200, 225, 250);
            CancelBtn.BorderColorOnMouseHover = Color.FromArgb(180, 205, 230);
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.Font = new Font("Segoe UI Semibold", 9F);
            CancelBtn.ForeColor = Color.Black;
            CancelBtn.ForeColorOnDisabled = Color.FromArgb(180, 180, 180);
            CancelBtn.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
            CancelBtn.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
            CancelBtn.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
            CancelBtn.Location = new Point(198, 5);
            CancelBtn.Margin = new Padding(0, 5, 5, 5);
            CancelBtn.Menu = null;
            CancelBtn.MinimumSize = new Size(90, 30);
            CancelBtn.Name = "CancelBtn";
            CancelBtn.Padding = new Padding(2, 3, 2, 2);
            CancelBtn.PictureTextSpace = 2;
            CancelBtn.Size = new Size(90, 30);
            CancelBtn.TabIndex = 1;
            CancelBtn.Text = "&Cancel";
            CancelBtn.UseWaitCursor = true;
            CancelBtn.Click += new EventHandler(CancelBtn_Click);
            // 
            // CommandPanelSeparator
            // 
            CommandPanelSeparator.AutoSize = true;
            CommandPanelSeparator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            InnerLayout.SetColumnSpan(CommandPanelSeparator, 2);
            CommandPanelSeparator.DashPattern = new float[] { 3F, 1F };
            CommandPanelSeparator.Dock = DockStyle.Fill;
            CommandPanelSeparator.Font = new Font("Segoe UI Semibold", 9F);
            CommandPanelSeparator.ForeColor = Color.FromArgb(235, 235, 235);
            CommandPanelSeparator.Location = new Point(0, 419);
            CommandPanelSeparator.Margin = new Padding(0);
            CommandPanelSeparator.MinimumSize = new Size(1, 1);
            CommandPanelSeparator.Name = "CommandPanelSeparator";
            CommandPanelSeparator.Size = new Size(504, 1);
            CommandPanelSeparator.TabIndex = 2;
            CommandPanelSeparator.UseWaitCursor = true;
            // 
            // TextHeaderLabel
            // 
            TextHeaderLabel.AutoSize = true;
            InnerLayout.SetColumnSpan(TextHeaderLabel, 2);
            TextHeaderLabel.Dock = DockStyle.Fill;
            TextHeaderLabel.Location = new Point(15, 131);
            TextHeaderLabel.Margin = new Padding(15, 5, 15, 2);
            TextHeaderLabel.Name = "TextHeaderLabel";
            TextHeaderLabel.Size = new Size(474, 15);
            TextHeaderLabel.TabIndex = 8;
            TextHeaderLabel.Text = "Your feedback:";
            TextHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            TextHeaderLabel.UseWaitCursor = true;
            // 
            // m_Logo_ImageBox
            // 
            logoImage96.Image = Resources.App_Logo_96x96;
            logoImage144.Image = Resources.App_Logo_144x144;
            logoImage144.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            logoImage192.Image = Resources.App_Logo_192x192;
            logoImage192.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            m_Logo_ImageBox.Image.Variants.Add(logoImage96);
            m_Logo_ImageBox.Image.Variants.Add(logoImage144);
            m_Logo_ImageBox.Image.Variants.Add(logoImage192);
            m_Logo_ImageBox.Location = new Point(15, 15);
            m_Logo_ImageBox.Margin = new Padding(15, 15, 5, 15);
            m_Logo_ImageBox.Name = "m_Logo_ImageBox";
            InnerLayout.SetRowSpan(m_Logo_ImageBox, 4);
            m_Logo_ImageBox.Size = new Size(96, 96);
            m_Logo_ImageBox.TabIndex = 14;
            m_Logo_ImageBox.UseWaitCursor = true;
            // 
            // Receiver
            // 
            Receiver.WorkerReportsProgress = true;
            Receiver.WorkerSupportsCancellation = true;
            Receiver.DoWork += new DoWorkEventHandler(Receiver_DoWork);
            Receiver.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Receiver_RunWorkerCompleted);
            // 
            // View
            // 
            AcceptButton = SendBtn;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            CancelButton = CancelBtn;
            ClientSize = new Size(504, 461);
            Controls.Add(InnerLayout);
            Font = new Font("Segoe UI Semibold", 9F);
            ForeColor = Color.Black;
            KeyPreview = true;
            MinimumSize = new Size(400, 360);
            Name = "View";
            ShowIcon = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Text = "Reporter";
            UseWaitCursor = true;
            InnerLayout.ResumeLayout(false);
            InnerLayout.PerformLayout();
            DetailsLayout.ResumeLayout(false);
            DetailsLayout.PerformLayout();
            TabsCommandPanel.ResumeLayout(false);
            TabsCommandPanel.PerformLayout();
            TabsPanel.ResumeLayout(false);
            TabsPanel.PerformLayout();
            Tab_Events.Panel1.ResumeLayout(false);
            Tab_Events.Panel2.ResumeLayout(false);
            Tab_Events.Panel2.PerformLayout();
            ((ISupportInitialize)Tab_Events).EndInit();
            Tab_Events.ResumeLayout(false);
            Ev_ContextMenu.ResumeLayout(false);
            LeftCommandPanel.ResumeLayout(false);
            LeftCommandPanel.PerformLayout();
            RightCommandPanel.ResumeLayout(false);
            RightCommandPanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Reverses the default DateTime order so the event index lists the newest day first.
        /// </summary>
        private class DescendedDateTimeComparer : IComparer<DateTime>
        {
            public int Compare(DateTime x, DateTime y)
            {
                return -Comparer<DateTime>.Default.Compare(x, y);
            }
        }

        /// <summary>
        /// Reverses the default TimeSpan order so the latest time of day comes first within each
        /// day.
        /// </summary>
        private class DescendedTimeSpanComparer : IComparer<TimeSpan>
        {
            public int Compare(TimeSpan x, TimeSpan y)
            {
                return -Comparer<TimeSpan>.Default.Compare(x, y);
            }
        }
    }
}
