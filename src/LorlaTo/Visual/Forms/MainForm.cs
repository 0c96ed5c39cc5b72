/*
 * Runs the application's main window, which switches between a Discover view and a Survey view and
 * routes toolbar buttons, context menus, keyboard shortcuts, file drops and system events to them.
 * The ModeTypeCurrent property is the hub: the radio buttons, the saved setting and
 * settings-change notifications all feed into it, and it swaps view visibility, right-panel
 * buttons and the caption. Survey commands first force Survey mode by toggling its radio button,
 * then check licensed features through KeyActivator before calling the survey view or the project
 * manager. The caption and the Active Scan and Export buttons follow the current project and
 * survey view through subscriptions made in the constructor. Power and session handlers are
 * attached in OnShown and removed only when closing succeeds, and a message filter forwards
 * mouse-wheel messages to the application window under the cursor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using LorlaTo.Core;
using LorlaTo.Properties;
using LorlaTo.Localization;
using LorlaTo.Preferences;
using LorlaTo.Visual.Controls;
using LorlaTo.Visual.Dialogs;
using MenuItem = LorlaTo.Controls.MenuItem;
using RadioButton = LorlaTo.Controls.RadioButton;
namespace LorlaTo.Visual.Forms
{
    /// <summary>
    ///     The application`s main window.
    /// </summary>
    public class MainForm : RestorableForm, IMessageFilter
    {
        #region Declarations

        /// <summary>
        /// Remembers which Preferences tab was open when that dialog last closed, so the next
        /// opening starts there. It starts at the Discover tab and lives only as long as this form,
        /// because nothing here writes it to settings.
        /// </summary>
        PreferencesForm.TabType m_LastPreferencesTab = PreferencesForm.TabType.Discover;

        /// <summary>
        /// True only while SurveyView_HasSurveyChanged sets the Active Scan toggle from code. While
        /// it is true, ActiveScanBtn_ToggledChanging does nothing, so syncing the button neither
        /// opens the scan dialog nor clears the snapshot's profile list.
        /// </summary>
        bool m_IsActiveScanFormSuppressed = false;

        /// <summary>
        /// Starts at -1, which is not a ModeType value. The constructor's first assignment of
        /// ModeTypeCurrent therefore always differs from it and runs the full view switch, whatever
        /// mode was saved. AdjustCaption handles this value in its default branch.
        /// </summary>
        ModeType m_ModeTypeCurrent = (ModeType)(-1);

        /// <summary>
        /// Container that owns the context menu strips created with it in InitializeComponent;
        /// Dispose releases it together with them.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Public, unlike most controls here; ModeTypeCurrent shows and hides it opposite
        /// m_DiscoverView, and many handlers call into it.
        /// </summary>
        public LorlaTo.Survey.SurveyView m_SurveyView;

        #endregion

        #region Controls

        System.Windows.Forms.TableLayoutPanel InnerLayout;
        System.Windows.Forms.Panel WorkPanel;
        System.Windows.Forms.FlowLayoutPanel RightCommandPanel;
        System.Windows.Forms.ContextMenuStrip AboutMenuStrip;
        LorlaTo.Controls.MenuItem Msc_AboutMenuItem;
        LorlaTo.Controls.MenuItem Msc_CheckForUpdatesMenuItem;
        System.Windows.Forms.FlowLayoutPanel LeftCommandPanel;
        LorlaTo.Controls.RadioButton m_Discover_RadioButton;
        LorlaTo.Controls.RadioButton m_Survey_RadioButton;
        System.Windows.Forms.ContextMenuStrip SurveyMenuStrip;
        LorlaTo.Controls.MenuItem Srv_New_MenuItem;
        LorlaTo.Controls.MenuItem Srv_Open_MenuItem;
        LorlaTo.Controls.MenuItem Srv_Save_MenuItem;
        LorlaTo.Controls.MenuItem Srv_SaveAs_MenuItem;
        LorlaTo.Controls.MenuSeparator Srv_0_MenuSeparator;
        LorlaTo.Controls.MenuItem Srv_OpenRecent_MenuItem;
        LorlaTo.Controls.MenuSeparator Srv_2_MenuSeparator;
        LorlaTo.Controls.MenuItem Srv_ClearRecent_MenuItem;
        LorlaTo.Controls.MenuItem Msc_ActivateMenuItem;
        LorlaTo.Visual.Controls.ImageButton m_Export_ImageButton;
        /// <summary>
        /// Folder picker reused by ExportDiscoverTable; its SelectedPath becomes the target
        /// directory for the discover export.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog DiscoverExportFolderBrowserDialog;
        LorlaTo.Controls.ToggleButton m_ActiveScan_ToggleButton;
        LorlaTo.Controls.Button TopMenuBtn;
        LorlaTo.Controls.MenuItem Msc_FeedbackMenuItem;
        LorlaTo.Controls.MenuItem Msc_UserGuideMenuItem;
        LorlaTo.Controls.MenuItem Srv_Project_MenuItem;
        LorlaTo.Controls.MenuItem Srv_Zone_MenuItem;
        LorlaTo.Controls.MenuSeparator Srv_1_MenuSeparator;
        LorlaTo.Controls.MenuItem Srv_RenameProject_MenuItem;
        LorlaTo.Controls.MenuItem Srv_ChangeProjectDescription_MenuItem;
        LorlaTo.Controls.MenuItem Srv_RenameZone_MenuItem;
        LorlaTo.Controls.MenuItem Srv_ChangeZoneDescription_MenuItem;
        LorlaTo.Controls.MenuItem Srv_RemoveZone_MenuItem;
        LorlaTo.Controls.MenuItem Srv_Autosave_MenuItem;
        LorlaTo.Controls.MenuItem Srv_AutosaveDisable_MenuItem;
        LorlaTo.Controls.MenuItem Srv_AutosaveShortInterval_MenuItem;
        LorlaTo.Controls.MenuItem Srv_AutosaveRegularInterval_MenuItem;
        LorlaTo.Controls.MenuItem Srv_AutosaveLongInterval_MenuItem;
        System.Windows.Forms.ContextMenuStrip AutosaveMenuStrip;
        LorlaTo.Controls.MenuItem Srv_OpenSample_MenuItem;
        LorlaTo.Controls.MenuItem Srv_FirstSample_MenuItem;
        LorlaTo.Controls.MenuItem Srv_SecondSample_MenuItem;
        LorlaTo.Controls.MenuItem Srv_AddZone_MenuItem;
        LorlaTo.Controls.MenuItem Msc_PreferencesMenuItem;
        LorlaTo.Controls.MenuItem Srv_View_MenuItem;
        LorlaTo.Controls.MenuItem Srv_ZoomIn_MenuItem;
        LorlaTo.Controls.MenuItem Srv_ZoomOut_MenuItem;
        LorlaTo.Controls.MenuItem Srv_FitToView_MenuItem;
        LorlaTo.Controls.MenuItem Srv_ZoomToMeasurementArea_MenuItem;
        LorlaTo.Controls.MenuSeparator Srv_3_Separator;
        LorlaTo.Controls.MenuItem Srv_ViewUnits_MenuItem;
        System.Windows.Forms.ContextMenuStrip ViewUnitsMenuStrip;
        /// <summary>
        /// The meters and feet items carry Tag strings "0" and "1". SurveyMenuStrip_Opening and
        /// ViewUnitsMenuStrip_ItemClicked parse these with int.Parse against Settings.ViewUnits, so
        /// any further unit item needs a numeric string Tag.
        /// </summary>
        LorlaTo.Controls.MenuItem Srv_Meters_MenuItem;
        LorlaTo.Controls.MenuItem Srv_Feet_MenuItem;
        public LorlaTo.Discover.DiscoverView m_DiscoverView;
        LorlaTo.Controls.MenuItem Srv_ApplyAliases_MenuItem;
        /// <summary>
        /// Starts hidden in InitializeComponent, and no code in this form makes it visible. Because
        /// it is public, its visibility can be set from outside. A click runs the same manual
        /// update check as the menu item.
        /// </summary>
        public LorlaTo.Controls.Button PromoButton;

        #endregion

        #region Properties

        /// <summary>
        ///     Defines the current application`s mode.
        /// </summary>
        [Browsable(false)]
        public ModeType ModeTypeCurrent
        {
            get
            {
                return m_ModeTypeCurrent;
            }
            set
            {
                // Rejects any value not defined in ModeType, such as the initial -1 or a damaged
                // saved setting, by throwing PropertyAssignmentException. The constructor assigns
                // the saved value, so a bad setting makes construction fail.
                if (!Enum.IsDefined(typeof(ModeType), value))
                    throw new Core.Exceptions.PropertyAssignmentException(value, "ModeTypeCurrent");

                // Same-value assignments return here, and this is what stops loops. Toggling a
                // radio button below, and saving the setting, both lead back into this setter.
                if (m_ModeTypeCurrent != value)
                {
                    // The field is updated before the setting is saved. When
                    // Settings_PropertyChanged re-enters this setter with the same value, it then
                    // finds nothing to do.
                    m_ModeTypeCurrent = value;
                    // Settings are written and saved only on a real difference, so restoring the
                    // saved mode at startup does not call Save.
                    if (Properties.Settings.Default.ModeTypeCurrent != m_ModeTypeCurrent)
                    {
                        Properties.Settings.Default.ModeTypeCurrent = m_ModeTypeCurrent;
                        Properties.Settings.Default.Save();
                    }

                    switch (m_ModeTypeCurrent)
                    {
                        // Discover shows its own view plus Export, and hides Active Scan. Export
                        // is enabled unconditionally in this mode, unlike Survey, where it follows
                        // CanExport.
                        case ModeType.Discover:
                            {
                                m_DiscoverView.Visible = true;
                                m_SurveyView.Visible = false;

                                m_Export_ImageButton.Visible = true;
                                m_ActiveScan_ToggleButton.Visible = false;
                                // Toggling the radio button keeps it in step when the mode came
                                // from settings rather than a click. Its ToggledChanged handler
                                // re-enters this setter with the same value and returns at once.
                                m_Discover_RadioButton.IsToggled = true;
                                m_Export_ImageButton.Enabled = true;

                                AdjustCaption();
                                // The view being left is deactivated before the new one is
                                // activated; the Survey branch keeps the same order.
                                m_SurveyView.Activate(false);
                                m_DiscoverView.Activate(true);
                                break;
                            }
                        case ModeType.Survey:
                            {
                                m_DiscoverView.Visible = false;
                                m_SurveyView.Visible = true;

                                // In Survey mode the right panel shows Export only in
                                // Visualization work mode and shows Active Scan in every other
                                // work mode. SurveyView_WorkModeChanged applies the same rule
                                // whenever the work mode changes later.
                                m_Export_ImageButton.Visible = (m_SurveyView.WorkMode == Survey.SurveyWorkView.ViewMode.Visualization);
                                m_ActiveScan_ToggleButton.Visible = !(m_SurveyView.WorkMode == Survey.SurveyWorkView.ViewMode.Visualization);
                                m_Survey_RadioButton.IsToggled = true;
                                // Export availability follows the survey view's CanExport;
                                // SurveyView_CanExportChanged keeps it current afterwards.
                                m_Export_ImageButton.Enabled = m_SurveyView.CanExport;

                                AdjustCaption();
                                m_DiscoverView.Activate(false);
                                m_SurveyView.Activate(true);
                                break;
                            }
                    }
                }
            }
        }

        #endregion

        #region Init methods

        /// <summary>
        ///     Initializes a new instance of the MainForm class.
        /// </summary>
        public MainForm()
        {
            // InitializeComponent must run first, because every statement below touches controls
            // it creates. The mode assignment that follows already shows one of the two views.
            InitializeComponent();

            // Init system-wide message filter
            Application.AddMessageFilter(this);
            // Load last mode from settings
            ModeTypeCurrent = Properties.Settings.Default.ModeTypeCurrent;

            // Update all interface strings additionally because it is too complicated
            // to set them all from the designer.
            m_Discover_RadioButton.Text                 = Lang.APP_BTN_DISCOVER;
            m_Survey_RadioButton.Text                   = Lang.APP_BTN_SURVEY;
            m_Export_ImageButton.Text                   = Lang.APP_BTN_EXPORT;
            m_ActiveScan_ToggleButton.Text              = Lang.APP_BTN_ACTIVE_SCAN;

            Srv_New_MenuItem.Text                       = Lang.APP_SRV_MI_CREATE_PROJECT;
            Srv_Open_MenuItem.Text                      = Lang.APP_SRV_MI_OPEN_PROJECT;
            Srv_OpenRecent_MenuItem.Text                = Lang.APP_SRV_MI_OPEN_RECENT_PROJECT;
            Srv_ClearRecent_MenuItem.Text               = Lang.APP_SRV_MI_RESET_RECENT_PROJECTS;
            Srv_OpenSample_MenuItem.Text                = Lang.APP_SRV_MI_OPEN_SAMPLE_PROJECT;
            // Both sample items share one template, filled with each sample's name; the aliases
            // and activation items fill in the product name the same way.
            Srv_FirstSample_MenuItem.Text               = string.Format(Lang.APP_SRV_MI_SAMPLE_PROJECT, Lang.SRV_FIRST_SAMPLE_PROJECT_NAME);
            Srv_SecondSample_MenuItem.Text              = string.Format(Lang.APP_SRV_MI_SAMPLE_PROJECT, Lang.SRV_SECOND_SAMPLE_PROJECT_NAME);
            Srv_Save_MenuItem.Text                      = Lang.APP_SRV_MI_SAVE_PROJECT;
            Srv_SaveAs_MenuItem.Text                    = Lang.APP_SRV_MI_SAVE_PROJECT_AS;

            Srv_Project_MenuItem.Text                   = Lang.APP_SRV_MI_PROJECT;
            Srv_RenameProject_MenuItem.Text             = Lang.APP_SRV_MI_RENAME_PROJECT;
            Srv_ChangeProjectDescription_MenuItem.Text  = Lang.APP_SRV_MI_DESCRIBE_PROJECT;
            Srv_ApplyAliases_MenuItem.Text              = string.Format(Lang.APP_SRV_MI_APPLY_ALIASES, Lang.GLOB_PRODUCT_NAME);

            Srv_Zone_MenuItem.Text                      = Lang.APP_SRV_MI_ZONE;
            Srv_AddZone_MenuItem.Text                   = Lang.APP_SRV_MI_ADD_ZONE;
            Srv_RenameZone_MenuItem.Text                = Lang.APP_SRV_MI_RENAME_ZONE;
            Srv_ChangeZoneDescription_MenuItem.Text     = Lang.APP_SRV_MI_DESCRIBE_ZONE;
            Srv_RemoveZone_MenuItem.Text                = Lang.APP_SRV_MI_REMOVE_ZONE;

            Srv_View_MenuItem.Text                      = Lang.APP_SRV_MI_VIEW;
            Srv_ZoomIn_MenuItem.Text                    = Lang.APP_SRV_MI_ZOOM_IN;
            Srv_ZoomOut_MenuItem.Text                   = Lang.APP_SRV_MI_ZOOM_OUT;
            Srv_FitToView_MenuItem.Text                 = Lang.APP_SRV_MI_FIT_TO_VIEW;
            Srv_ZoomToMeasurementArea_MenuItem.Text     = Lang.APP_SRV_MI_ZOOM_TO_MEASUREMENT_AREA;
            Srv_ViewUnits_MenuItem.Text                 = Lang.APP_SRV_MI_UNITS_TYPE;
            Srv_Meters_MenuItem.Text                    = string.Format(Lang.APP_SRV_MI_UNITS, Lang.GLOB_METERS);
            Srv_Feet_MenuItem.Text                      = string.Format(Lang.APP_SRV_MI_UNITS, Lang.GLOB_FEET);

            Srv_Autosave_MenuItem.Text                  = Lang.APP_SRV_MI_AUTOSAVE;
            Srv_AutosaveDisable_MenuItem.Text           = Lang.APP_SRV_MI_DISABLE_AUTOSAVE;
            // The 1, 5 and 30 minute figures shown here match the Tag strings on the autosave
            // items. The click handlers select intervals by AutoSaveIntervalType, however, not by
            // these numbers.
            Srv_AutosaveShortInterval_MenuItem.Text     = string.Format(Lang.APP_SRV_MI_AUTOSAVE_INTERVAL, 1, Lang.GLOB_MIN);
            Srv_AutosaveRegularInterval_MenuItem.Text   = string.Format(Lang.APP_SRV_MI_AUTOSAVE_INTERVAL, 5, Lang.GLOB_MIN);
            Srv_AutosaveLongInterval_MenuItem.Text      = string.Format(Lang.APP_SRV_MI_AUTOSAVE_INTERVAL, 30, Lang.GLOB_MIN);

            Msc_PreferencesMenuItem.Text                = Lang.APP_MI_PREFERENCES;
            Msc_ActivateMenuItem.Text                   = string.Format(Lang.APP_MI_ACTIVATION, Lang.GLOB_PRODUCT_NAME);
            Msc_CheckForUpdatesMenuItem.Text            = Lang.APP_MI_UPDATE;
            Msc_FeedbackMenuItem.Text                   = Lang.APP_MI_REPORT;
            Msc_UserGuideMenuItem.Text                  = Lang.APP_MI_USER_GUIDE;
            Msc_AboutMenuItem.Text                      = Lang.APP_MI_ABOUT;

            PromoButton.Text                            = Lang.APP_BTN_GET_NEW_VERSION;

            // Add survey view events handlers
            m_SurveyView.HasSurveyChanged += SurveyView_HasSurveyChanged;
            // These subscriptions keep the Export and Active Scan buttons in step with the survey
            // view. The HasSurvey, CanExport and busy handlers marshal themselves onto the form's
            // thread before touching controls.
            m_SurveyView.CanExportChanged += SurveyView_CanExportChanged;
            m_SurveyView.IsWorkViewBusyChanged += SurveyView_IsWorkViewBusyChanged;
            m_SurveyView.WorkModeChanged += SurveyView_WorkModeChanged;

            // Add the event handler for the current project changing to be able to update
            // current snapshot`s view instantly.
            App.Components.ProjectManagement.CurrentProjectChanging += ProjectManagement_CurrentProjectChanging;
            // Changing fires while the old project is still current, and Changed fires after the
            // new one is set. Together they move the PropertyChanged subscription from the old
            // project to the new one.
            App.Components.ProjectManagement.CurrentProjectChanged += ProjectManagement_CurrentProjectChanged;

            // Init settings changes dispatcher
            Properties.Settings.Default.PropertyChanged += Settings_PropertyChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Applies the pre-filter to the message.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // This filter provides the scroll ability without any focus on a form window
            // which is essential for the sample zoom slider
            bool result = false;
            // 0x20A is the Win32 WM_MOUSEWHEEL message code; every other message passes through
            // untouched with result false.
            const uint WM_MOUSEWHEEL = 0x20A;
            if (m.Msg == WM_MOUSEWHEEL)
            {
                // The low and high words of LParam hold the cursor's screen x and y. Casting each
                // to short keeps negative coordinates on monitors left of or above the primary
                // one. Example: LParam 0x00C8FFF6 gives x = -10 and y = 200.
                int x = unchecked((short) m.LParam.ToInt64());
                int y = unchecked((short) (m.LParam.ToInt64() >> 16));
                // WindowFromPoint returns the window under the cursor, which can differ from the
                // focused window that received the wheel message.
                var control = NativeMethods.WindowFromPoint(new Point(x, y));
                // The message is forwarded only when three things hold: a window is under the
                // cursor, it is not already the message's target, and Control.FromHandle maps it
                // to a control of this application. Windows of other processes are never sent the
                // message.
                if (control != IntPtr.Zero && control != m.HWnd && Control.FromHandle(control) != null)
                {
                    // Re-sending with the original WParam and LParam delivers the same wheel delta
                    // and position. Returning true then consumes the original, so the focused
                    // control does not scroll as well.
                    NativeMethods.SendMessage(control, m.Msg, m.WParam, m.LParam);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        ///     Adjust the form caption.
        /// </summary>
        void AdjustCaption()
        {
            // When called off the form's thread, the same method is re-issued through InvokeHelper
            // and this call returns without touching Text.
            if (InvokeRequired)
            {
                InvokeHelper.InvokeOperation(this, new Action(AdjustCaption));
                return;
            }

            switch (m_ModeTypeCurrent)
            {
                case ModeType.Discover:
                    {
                        this.Text = string.Format(Lang.APP_CAPT_NORMAL, Lang.GLOB_PRODUCT_NAME, Lang.GLOB_DISCOVER);
                        break;
                    }
                case ModeType.Survey:
                    {
                        var project = App.Components.ProjectManagement.CurrentProject;
                        string caption;
                        if (project != null)
                        {
                            // Example: a project named Office saved at C:\data\office.netspw gives
                            // "Office (office.netspw)". An unsaved project with a null FilePath
                            // gives just "Office", and no project gives the generic survey text.
                            // The result is then placed into APP_CAPT_NORMAL beside the product
                            // name.
                            caption = project.FilePath == null ? project.Name : string.Format("{0} ({1})", project.Name, Path.GetFileName(project.FilePath));
                        }
                        else
                            caption = Lang.GLOB_SURVEY;
                        this.Text = string.Format(Lang.APP_CAPT_NORMAL, Lang.GLOB_PRODUCT_NAME, caption);
                        break;
                    }
                default:
                    // Covers any mode outside the two cases, such as the initial -1, by showing
                    // only the product name.
                    this.Text = Lang.GLOB_PRODUCT_NAME;
                    break;
            }
        }

        /// <summary>
        ///     Called when the form has been shown.
        /// </summary>
        protected override void OnShown(EventArgs args)
        {
            base.OnShown(args);

            bool result = false;
            // If an autosave file exists, the user is asked whether to restore it. Any answer
            // other than Yes erases the file, so the same prompt does not appear at the next
            // start.
            if (File.Exists(App.Components.ProjectManagement.AutoSave.FilePath))
            {
                switch (MsgForm.ShowDialog(this, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_RESTORE_PROJECT, Lang.SRV_MB_RESTORE_PROJECT, MsgForm.ButtonsType.YesNo))
                {
                    case DialogResult.Yes:
                        // result records that the autosave was restored, which also skips opening
                        // a file passed at launch further down.
                        result = true;
                        m_SurveyView.TryLoadProjectFromFile(App.Components.ProjectManagement.AutoSave.FilePath, false);
                        break;
                    case DialogResult.No:
                        break;
                }
                if (!result)
                    App.Components.ProjectManagement.AutoSave.EraseFile();
            }

            // If we are not going to restore the autosaved project - lets see what other data is here for us
            if (!result)
            {
                // Activation data is read only when no autosave was restored, and only its first
                // entry is opened. The null-conditional operators turn a missing
                // ActivationArguments or an empty array into a no-op, and OpenFile ignores paths
                // that do not exist.
                string[] arguments = AppDomain.CurrentDomain.SetupInformation.ActivationArguments?.ActivationData;
                if(arguments?.Length > 0)
                    OpenFile(arguments[0]);
            }

            // Import settings is necessary
            if (Settings.Default.IsAutoimportSettingsEnabled)
            {
                // AutoImport's boolean result only chooses between the information and error
                // message boxes; a failed import changes nothing else here.
                if (App.Components.AppConfigComponent.AutoImport())
                {
                    MsgForm.ShowDialog(this, MsgForm.IconType.Information, Lang.APP_MB_CAPT_SETTINGS_AUTOIMPORT,
                        Lang.APP_MB_SETTINGS_IMPORTED, MsgForm.ButtonsType.Ok);
                }
                else
                {
                    MsgForm.ShowDialog(this, MsgForm.IconType.Error, Lang.APP_MB_CAPT_SETTINGS_AUTOIMPORT,
                        Lang.APP_MB_SETTINGS_IMPORT_FAILED, MsgForm.ButtonsType.Ok);
                }
            }

            // Init OS events dispatching
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            // These handlers are attached only once the window has been shown. OnFormClosing
            // detaches them after the project closes; SystemEvents are static, so they would
            // otherwise keep referring to this form.
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;

            // Check acquire updates
            App.Current.CheckForUpdates(true);

            // Check last instance was crashed
            if (App.Current.IsPreviousInstanceCrashed)
            {
                // The crash flag is only cleared here; this form takes no other action on it.
                App.Current.IsPreviousInstanceCrashed = false;
            }
        }

        /// <summary>
        ///     Called when the form is closing.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs args)
        {
            base.OnFormClosing(args);

            // Closes caused by Application.Exit skip the project check entirely. Every other
            // reason, including the user closing the window, must pass TryCloseProject first.
            if (args.CloseReason != CloseReason.ApplicationExitCall)
            {
                // If TryCloseProject returns false, the close is cancelled and the system event
                // handlers stay attached. Otherwise the discover view is deactivated and both
                // handlers are removed.
                if (m_SurveyView.TryCloseProject())
                {
                    m_DiscoverView.Activate(false);
                    SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
                    SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;
                }
                else
                    args.Cancel = true;
            }
        }

        /// <summary>
        ///     Called when user has pressed any key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);

            // KeyPreview is set in InitializeComponent, so these keys reach the form before the
            // focused control handles them. Every shortcut here needs Ctrl. Zoom, fit and undo
            // also require Survey mode, while New and Open first switch into it.
            switch (args.KeyCode)
            {
                // Zoom in
                case Keys.Oemplus:
                case Keys.Add:
                    {
                        if (args.Control && m_ModeTypeCurrent == ModeType.Survey)
                            m_SurveyView.ZoomIn();
                        break;
                    }

                // Zoom out
                case Keys.OemMinus:
                case Keys.Subtract:
                    {
                        if (args.Control && m_ModeTypeCurrent == ModeType.Survey)
                            m_SurveyView.ZoomOut();
                        break;
                    }

                // Fit to view
                case Keys.D0:
                // Both the top-row 0 and the keypad 0 fit the view. The View menu handlers reuse
                // these cases by building KeyEventArgs with Ctrl set.
                case Keys.NumPad0:
                    {
                        if (args.Control && m_ModeTypeCurrent == ModeType.Survey)
                            m_SurveyView.ZoomFit();
                        break;
                    }

                    // Undo
                case Keys.Z:
                    {
                        if (args.Control && m_ModeTypeCurrent == ModeType.Survey)
                            m_SurveyView.Undo();
                        break;
                    }

                // New
                case Keys.N:
                    {
                        if (args.Control)
                        {
                            // Toggling the Survey radio button changes the mode through its
                            // ToggledChanged handler. The mode check after it makes project
                            // creation run only once the switch has actually taken effect, and it
                            // also needs the Project feature.
                            m_Survey_RadioButton.IsToggled = true;
                            if (m_ModeTypeCurrent == ModeType.Survey)
                                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.Project))
                                    m_SurveyView.TryCreateProject();
                        }
                        break;
                    }

                // Open
                case Keys.O:
                    {
                        if (args.Control)
                        {
                            m_Survey_RadioButton.IsToggled = true;
                            if (m_ModeTypeCurrent == ModeType.Survey)
                                m_SurveyView.OpenProject();
                        }
                        break;
                    }

                // Save
                case Keys.S:
                    {
                        // Ctrl+Shift+S is tested before plain Ctrl+S, because args.Control is also
                        // true for the Shift combination. Save(true) is the same call Save As
                        // uses, and Save(false) the same as Save. Unlike New and Open, saving
                        // never switches mode, so it does nothing in Discover mode.
                        if (args.Control && args.Shift)
                        {
                            if (m_ModeTypeCurrent == ModeType.Survey)
                                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
                                    m_SurveyView.Save(true);
                        }
                        else if (args.Control && m_ModeTypeCurrent == ModeType.Survey)
                            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
                                m_SurveyView.Save(false);
                        break;
                    }
            }
        }

        /// <summary>
        ///     Called while dragging over the form.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs args)
        {
            base.OnDragEnter(args);

            // Drops are refused by default. Only one dragged file whose extension is .netspw or
            // .netspu, compared case-insensitively, gets the Copy effect. Two files, a path
            // without an extension, or non-file data all stay at None.
            args.Effect = DragDropEffects.None;
            string[] data = args.Data.GetData(DataFormats.FileDrop) as string[];
            if (data != null && data.Length == 1)
            {
                string ext = Path.GetExtension(data[0]);
                if (ext.Equals(".netspw", StringComparison.InvariantCultureIgnoreCase) ||
                    ext.Equals(".netspu", StringComparison.InvariantCultureIgnoreCase))
                {
                    args.Effect = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        ///     Called when the dragged data is getting dropped.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs args)
        {
            base.OnDragDrop(args);

            // Reads the same FileDrop data that OnDragEnter accepted and loads its first and only
            // path. The drop forces Survey mode before loading.
            string[] data = args.Data.GetData(DataFormats.FileDrop) as string[];
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                m_SurveyView.TryLoadProjectFromFile(data[0], true);
        }

        public void OpenFile(string name)
        {
            // Paths that do not exist are ignored without a message. Existing files switch to
            // Survey mode and load through the same call used for drops and recent files.
            if (File.Exists(name))
            {
                m_Survey_RadioButton.IsToggled = true;
                if(m_ModeTypeCurrent == ModeType.Survey)
                    m_SurveyView.TryLoadProjectFromFile(name, true);
            }
        }

        /// <summary>
        ///     Exports the selected networks of the discover table.
        /// </summary>
        void ExportDiscoverTable()
        {
            // The whole export is gated on the HtmlExport feature; without it, nothing is shown.
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.HtmlExport))
            {
                var dialog = new NetworkSelectorForm();
                foreach (var network in Discover.Dashboard.Default)
                {
                    // Each dashboard network becomes a checklist entry labelled "revised SSID -
                    // BSSID". The entry keeps the network's current checked state and carries the
                    // network object in its Tag, so the checked Tags can be handed to the
                    // exporter.
                    var item  = new CheckList.Item(string.Format("{0} - {1}",
                        Localization.Utils.GetRevisedSsid(network.Network.Ssid), network.Network.Bssid), network.Network);
                    item.IsChecked = network.IsChecked;
                    dialog.Items.Add(item);
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The folder picker appears only after the selection dialog returns OK.
                    // Cancelling either dialog ends the export without a message.
                    if (DiscoverExportFolderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // Only checked items reach Exporter.Export. Any exception is logged at
                            // error importance and reported with a generic message box instead of
                            // propagating to the caller.
                            Discover.Exporter.Export(DiscoverExportFolderBrowserDialog.SelectedPath,
                                dialog.Items.Where(o => o.IsChecked).Select(o => o.Tag as Discover.Network));
                            MsgForm.ShowDialog(this, MsgForm.IconType.Information, "Success", "Successfully exported.", 
                                MsgForm.ButtonsType.Ok);
                        }
                        catch (Exception ex)
                        {
                            App.Components.Debug.Log(ImportanceType.Error, ex, "Discover export error.");
                            MsgForm.ShowDialog(this, MsgForm.IconType.Error, "Fail", "An error has occured while exporting.",
                                MsgForm.ButtonsType.Ok);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Exports the current survey project to PDF.
        /// </summary>
        void ExportSurveyProject()
        {
            // Nothing happens without a current project. Sample projects skip the PdfExport check:
            // the || short-circuits, so UsingFeature is not even called for them.
            if (App.Components.ProjectManagement.CurrentProject != null)
            {
                if (App.Components.ProjectManagement.CurrentProject.IsSampleProject ||
                    App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.PdfExport))
                {
                    var form = new LorlaTo.Survey.Export.PDF.ExportForm();
                    var model = new LorlaTo.Survey.Export.PDF.Exporter();
                    // The presenter is built from the form and the exporter model, linking them
                    // before the form is shown modally over this window.
                    var presenter = new LorlaTo.Survey.Export.PDF.ExportPresenter(form, model);
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        ///     Adjust the Open Recent menu item accordingly to determine if recent projects exist.
        /// </summary>
        void AdjustOpenRecentMenuItem()
        {
            MenuItem recentMI = Srv_OpenRecent_MenuItem;

            StringCollection recentFiles = Properties.Settings.Default.RecentFiles;
            // A null or empty recent-files setting disables the Open recent item and leaves its
            // existing submenu entries untouched.
            if (recentFiles == null || recentFiles.Count == 0)
            {
                recentMI.Enabled = false;
            }
            else
            {
                recentMI.Enabled = true;

                // Clear recent files
                while (recentMI.DropDownItems[0] is MenuItem)
                {
                    recentMI.DropDownItems[0].Click -= Srv_RecentFile_MenuItem_Click;
                    recentMI.DropDownItems.RemoveAt(0);
                }

                // Generate new submenu
                MenuItem subMenuItem;

                // First we should reverse the stored items to not iterate through the collection end to start
                var recentFilesReversed = new List<string>(recentFiles.Count);
                // The stored list is copied in reverse, because each entry is later inserted at
                // index 0; the final menu order then matches the stored order.
                for (int i = recentFiles.Count - 1; i >= 0; i--)
                    recentFilesReversed.Add(recentFiles[i]);

                // Do replacement of extra path data in displayed file path
                const int maximumFileLength = 50;
                // Example for a stored list [a, b, c]: the loop sees c, b and a in turn, making
                // "3. c", "2. b" and "1. a". Each goes to the top, so the menu reads 1. a, 2. b,
                // 3. c above the separator.
                for (int i = 0; i < recentFilesReversed.Count; i++)
                {
                    string file = recentFilesReversed[i];
                    // Paths over 50 characters keep their root plus a tail and one reserved
                    // character for the ellipsis. For a root of C:\ (3 characters) the tail is the
                    // last 50 - 3 - 1 = 46 characters. It is then cut to start at its first
                    // directory separator, so no partial folder name is shown.
                    if (maximumFileLength < file.Length)
                    {
                        var root = Path.GetPathRoot(file);
                        var symbolsLeftAfterCut = file.Substring(file.Length - (maximumFileLength - root.Length - 1));
                        var separatorCharIndex =
                            symbolsLeftAfterCut.IndexOf(Path.DirectorySeparatorChar);
                        if (separatorCharIndex != -1)
                        {
                            symbolsLeftAfterCut = symbolsLeftAfterCut.Substring(separatorCharIndex);
                        }
                        file = root + "…" + symbolsLeftAfterCut;
                    }

                    subMenuItem = new MenuItem();
                    subMenuItem.Text = string.Format("{0}. {1}", recentFilesReversed.Count - i, file);
                    // The Tag keeps the full, untrimmed path that Srv_RecentFile_MenuItem_Click
                    // loads; only the displayed text is shortened.
                    subMenuItem.Tag = recentFilesReversed[i];
                    subMenuItem.Padding = new Padding(10, 2,  0, 2);
                    subMenuItem.Click += Srv_RecentFile_MenuItem_Click;
                    recentMI.DropDownItems.Insert(0, subMenuItem);
                }
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        ///     Called when one of the application`s settings changes.
        /// </summary>
        void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            Settings settings = sender as Settings;
            // Only the ModeTypeCurrent setting is acted on. The setter ignores the value when the
            // form already has that mode, which is the case whenever the setter itself saved it.
            if (settings != null && args.PropertyName == "ModeTypeCurrent")
            {
                ModeTypeCurrent = settings.ModeTypeCurrent;
            }
        }

        /// <summary>
        ///     Called when the discover button`s state is going to change.
        /// </summary>
        void Discover_RadioButton_ToggledChanging(object sender, CancelEventArgs args)
        {
            // A busy survey work view blocks switching to Discover by cancelling the toggle. The
            // Survey button's Changing handler is empty, so nothing here ever blocks switching
            // into Survey.
            if (m_SurveyView.IsWorkViewBusy)
                args.Cancel = true;
        }

        /// <summary>
        ///     Called when the discover button`s state has changed.
        /// </summary>
        void Discover_RadioButton_ToggledChanged(object sender, EventArgs args)
        {
            RadioButton button = sender as RadioButton;
            if (button != null )
            {
                // Only the event where the button ends up toggled changes the mode; a
                // ToggledChanged with IsToggled false is ignored.
                if(button.IsToggled)
                    ModeTypeCurrent = ModeType.Discover;
            }
        }

        /// <summary>
        ///     Called when the measurement button`s state is going to change.
        /// </summary>
        void Survey_RadioButton_ToggledChanging(object sender, CancelEventArgs args)
        {
        }

        /// <summary>
        ///     Called when the measurement button`s state has changed.
        /// </summary>
        void Survey_RadioButton_ToggledChanged(object sender, EventArgs args)
        {
            RadioButton button = sender as RadioButton;
            if (button != null)
            {
                if (button.IsToggled)
                    ModeTypeCurrent = ModeType.Survey;
            }
        }

        /// <summary>
        ///     Adjust the Survey context menu accordingly to determine if result has been recieved and everything is working.
        /// </summary>
        void SurveyMenuStrip_Opening(object sender, CancelEventArgs args)
        {
            // These states are recomputed every time the menu opens rather than tracked through
            // events. File and project items need both Survey mode and a loaded survey; View and
            // Autosave need only Survey mode.
            bool isSurveyMode = (m_ModeTypeCurrent == ModeType.Survey);
            bool hasSurvey = m_SurveyView.HasSurvey;

            Srv_Save_MenuItem.Enabled                       = isSurveyMode & hasSurvey;
            Srv_SaveAs_MenuItem.Enabled                     = isSurveyMode & hasSurvey;
            Srv_Project_MenuItem.Enabled                    = isSurveyMode & hasSurvey;
            Srv_Zone_MenuItem.Enabled                       = isSurveyMode & hasSurvey;
            Srv_View_MenuItem.Enabled                       = isSurveyMode;
            Srv_Autosave_MenuItem.Enabled                   = isSurveyMode;

            Srv_ZoomIn_MenuItem.Enabled                     = hasSurvey;
            Srv_ZoomOut_MenuItem.Enabled                    = hasSurvey;
            Srv_FitToView_MenuItem.Enabled                  = hasSurvey;
            Srv_ZoomToMeasurementArea_MenuItem.Enabled      = hasSurvey;
            // Remove is enabled only with at least two zones, the same rule
            // Srv_RemoveZone_MenuItem_Click enforces. Example: with one zone, 2 > 1 disables it;
            // with two zones it is enabled.
            Srv_RemoveZone_MenuItem.Enabled                 = hasSurvey && !(2 > App.Components.ProjectManagement.CurrentProject.Zones.Count);

            // Each unit item's Tag string is parsed and compared with Settings.ViewUnits, so
            // exactly the matching item gets the check mark.
            foreach (MenuItem item in Srv_ViewUnits_MenuItem.DropDown.Items)
            {
                item.Checked = Properties.Settings.Default.ViewUnits == int.Parse((string)item.Tag);
            }

            Srv_AutosaveDisable_MenuItem.Checked                = Properties.Settings.Default.SurveyAutoSaveIntervalType == Core.Survey.AutoSaveIntervalType.Disable;
            Srv_AutosaveShortInterval_MenuItem.Checked          = Properties.Settings.Default.SurveyAutoSaveIntervalType == Core.Survey.AutoSaveIntervalType.ShortTimeInterval;
            Srv_AutosaveRegularInterval_MenuItem.Checked        = Properties.Settings.Default.SurveyAutoSaveIntervalType == Core.Survey.AutoSaveIntervalType.RegularTimeInterval;
            Srv_AutosaveLongInterval_MenuItem.Checked           = Properties.Settings.Default.SurveyAutoSaveIntervalType == Core.Survey.AutoSaveIntervalType.LongTimeInterval;

            // The recent-files submenu is rebuilt from settings on every opening.
            AdjustOpenRecentMenuItem();
        }

        /// <summary>
        ///     Called when the "Project new" menu item has been clicked.
        /// </summary>
        void Srv_New_MenuItem_Click(object sender, EventArgs args)
        {
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.Project))
                    m_SurveyView.TryCreateProject();
        }

        /// <summary>
        ///     Called when the "Open project" menu item has been clicked.
        /// </summary>
        void Srv_Open_MenuItem_Click(object sender, EventArgs args)
        {
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                m_SurveyView.OpenProject();
        }

        /// <summary>
        ///     Called when the recent menu item has been clicked.
        /// </summary>
        void Srv_RecentFile_MenuItem_Click(object sender, EventArgs args)
        {
            // The sender's Tag holds the full path that AdjustOpenRecentMenuItem stored.
            string file = (string)((MenuItem) sender).Tag;
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                m_SurveyView.TryLoadProjectFromFile(file, true);
        }

        /// <summary>
        ///     Called when the Clear list menu item has been clicked.
        /// </summary>
        void Srv_ClearRecent_MenuItem_Click(object sender, EventArgs args)
        {
            // The submenu itself is rebuilt the next time the survey menu opens.
            App.Components.ProjectManagement.ClearRecentProjectFiles();
        }

        /// <summary>
        ///     Called when the sample project #1 should be loaded.
        /// </summary>
        void Srv_FirstSample_MenuItem_Click(object sender, EventArgs args)
        {
            // Samples are loaded from built-in data chosen by enum rather than from a file path.
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                m_SurveyView.TryLoadProjectFromData(Core.Survey.SampleProjectType.HomeOfficeAndFamilySpace);
        }

        /// <summary>
        ///     Called when the sample project #2 should be loaded.
        /// </summary>
        void Srv_SecondSample_MenuItem_Click(object sender, EventArgs args)
        {
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                m_SurveyView.TryLoadProjectFromData(Core.Survey.SampleProjectType.SingleFamilyHouse);
        }

        /// <summary>
        ///     Called when the Save menu item has been clicked.
        /// </summary>
        void Srv_Save_MenuItem_Click(object sender, EventArgs args)
        {
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
                    m_SurveyView.Save(false);
        }

        /// <summary>
        ///     Called when the Save as menu item has been clicked.
        /// </summary>
        void Srv_SaveAs_MenuItem_Click(object sender, EventArgs args)
        {
            m_Survey_RadioButton.IsToggled = true;
            if (m_ModeTypeCurrent == ModeType.Survey)
                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
                    m_SurveyView.Save(true);
        }

        /// <summary>
        ///     Called when the project rename menu item has been clicked.
        /// </summary>
        void Srv_RenameProject_MenuItem_Click(object sender, EventArgs args)
        {
            // The ProjectSaving feature is checked before the mode switch, so without it the mode
            // does not change either.
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
            {
                m_Survey_RadioButton.IsToggled = true;
                if (m_ModeTypeCurrent == ModeType.Survey)
                {
                    if (App.Components.ProjectManagement.CurrentProject != null)
                    {
                        InlineStringForm form = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_PROJECT,
                            Lang.SRV_TB_PROJECT_NAME);
                        form.Value = App.Components.ProjectManagement.CurrentProject.Name;
                        // An empty name is refused by the form. The accepted value is trimmed
                        // before assignment, and the form is disposed whether or not it was
                        // accepted.
                        form.CanBeEmpty = false;
                        if (form.ShowDialog(this) == DialogResult.OK)
                            App.Components.ProjectManagement.CurrentProject.Name = form.Value.Trim();
                        form.Dispose();
                    }
                }
            }
        }

        /// <summary>
        ///     Called when the project description menu item has been clicked.
        /// </summary>
        void Srv_ChangeProjectDescription_MenuItem_Click(object sender, EventArgs args)
        {
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
            {
                m_Survey_RadioButton.IsToggled = true;
                if (m_ModeTypeCurrent == ModeType.Survey)
                {
                    if (App.Components.ProjectManagement.CurrentProject != null)
                    {
                        // Unlike the project name, the description may be empty and is stored
                        // without trimming.
                        MultilineStringForm form = new MultilineStringForm(Lang.SRV_TB_CAPT_DESCRIBE_PROJECT,
                            Lang.SRV_TB_PROJECT_DESCRIPTION);
                        form.Value = App.Components.ProjectManagement.CurrentProject.Description;
                        form.CanBeEmpty = true;
                        if (form.ShowDialog(this) == DialogResult.OK)
                            App.Components.ProjectManagement.CurrentProject.Description = form.Value;
                        form.Dispose();
                    }
                }
            }
        }

        /// <summary>
        ///     Called when need to apply the Aliases
        /// </summary>
        void Srv_ApplyAliases_MenuItem_Click(object sender, EventArgs args)
        {
            // Same feature, mode and current-project gate as the other project edits; the aliases
            // themselves are applied by the survey view.
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
            {
                m_Survey_RadioButton.IsToggled = true;
                if (m_ModeTypeCurrent == ModeType.Survey)
                {
                    if (App.Components.ProjectManagement.CurrentProject != null)
                    {
                        m_SurveyView.ApplyAliases();
                    }
                }
            }
        }

        /// <summary>
        ///     Called when the Add zone menu item has been clicked.
        /// </summary>
        void Srv_AddZone_MenuItem_Click(object sender, EventArgs args)
        {
            // Adding a zone needs ProjectSaving, then MeasurementZones checked against the count
            // the project would reach, e.g. 3 when it has 2 zones. The mode switch happens only
            // after both checks pass.
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.MeasurementZones, App.Components.ProjectManagement.CurrentProject.Zones.Count + 1))
                {
                    m_Survey_RadioButton.IsToggled = true;
                    if (m_ModeTypeCurrent == ModeType.Survey)
                        m_SurveyView.CreateZone();
                }
        }

        /// <summary>
        ///     Called when the rename zone menu item has been clicked.
        /// </summary>
        void Srv_RenameZone_MenuItem_Click(object sender, EventArgs args)
        {
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
            {
                m_Survey_RadioButton.IsToggled = true;
                if (m_ModeTypeCurrent == ModeType.Survey)
                {
                    if (App.Components.ProjectManagement.CurrentZone != null)
                    {
                        InlineStringForm form = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_ZONE,
                            Lang.SRV_TB_ZONE_NAME);
                        form.Value = App.Components.ProjectManagement.CurrentZone.Name;
                        form.CanBeEmpty = false;
                        DialogResult result;
                        string name;
                        bool userAccepted;
                        // The dialog repeats only when the user rejects a proposed replacement
                        // name; userAccepted is set to true only by a No answer. Cancel or an
                        // unchanged name leaves name null. A name GetRevisedName returns
                        // unchanged, or a revised name answered with Yes, ends the loop with that
                        // name.
                        do
                        {
                            userAccepted = false;
                            name = null;
                            result = form.ShowDialog(this);
                            string data = form.Value.Trim();

                            // The new name is compared case-sensitively with the current one; an
                            // identical name counts as no change.
                            if (result == DialogResult.OK && !App.Components.ProjectManagement.CurrentZone.Name.Equals(data))
                            {
                                // GetRevisedName may return a different name than the one entered;
                                // when it does, the user is asked whether to take it.
                                name = App.Components.ProjectManagement.CurrentProject.GetRevisedName(data);
                                if (!data.Equals(name))
                                {
                                    string sMessage = string.Format(Lang.SRV_MB_ZONE_NAME_EXISTS, data, name);
                                    result = MsgForm.ShowDialog(this, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_ZONE_NAME_EXISTS,
                                        sMessage, MsgForm.ButtonsType.YesNo);
                                    if (result == DialogResult.No)
                                        userAccepted = true;
                                }
                            }
                        }
                        while (userAccepted);

                        // The zone's name is assigned once, after the loop, and only when a name
                        // was settled.
                        if (name != null)
                            App.Components.ProjectManagement.CurrentZone.Name = name;

                        form.Dispose();
                    }
                }
            }
        }

        /// <summary>
        ///     Called when the change description zone menu item has been clicked.
        /// </summary>
        void Srv_ChangeZoneDescription_MenuItem_Click(object sender, EventArgs args)
        {
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
            {
                m_Survey_RadioButton.IsToggled = true;
                if (m_ModeTypeCurrent == ModeType.Survey)
                {
                    if (App.Components.ProjectManagement.CurrentZone != null)
                    {
                        MultilineStringForm form = new MultilineStringForm(Lang.SRV_TB_CAPT_DESCRIBE_ZONE,
                            string.Format(Lang.SRV_TB_ZONE_DESCRIPTION, 120));
                        form.Value = App.Components.ProjectManagement.CurrentZone.Description;
                        form.CanBeEmpty = true;
                        // The 120-character limit is both stated in the prompt text and enforced
                        // through MaxLength.
                        form.MaxLength = 120;
                        if (form.ShowDialog(this) == DialogResult.OK)
                        {
                            // String.Equals compares ordinally, so any change, even in letter
                            // case, is assigned; identical text leaves the description untouched.
                            if (!App.Components.ProjectManagement.CurrentZone.Description.Equals(form.Value))
                                App.Components.ProjectManagement.CurrentZone.Description = form.Value;
                        }
                        form.Dispose();
                    }
                }
            }
        }

        /// <summary>
        ///     Called when the remove zone menu item has been clicked.
        /// </summary>
        void Srv_RemoveZone_MenuItem_Click(object sender, EventArgs args)
        {
            if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectSaving))
            {
                m_Survey_RadioButton.IsToggled = true;
                if (m_ModeTypeCurrent == ModeType.Survey)
                {
                    // A current zone is required, along with at least two zones, which matches the
                    // enable rule in SurveyMenuStrip_Opening.
                    if (App.Components.ProjectManagement.CurrentZone != null && 2 <= App.Components.ProjectManagement.CurrentProject.Zones.Count)
                    {
                        if (MsgForm.ShowDialog(this, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_REMOVE_ZONE,
                                Lang.SRV_MB_REMOVE_ZONE, MsgForm.ButtonsType.YesNo) == DialogResult.Yes)
                        {
                            // The zone is removed, the project is marked changed, and then the
                            // first remaining zone becomes current. Because there were at least
                            // two zones before removal, index 0 always exists.
                            App.Components.ProjectManagement.CurrentProject.Zones.Remove(App.Components.ProjectManagement.CurrentZone);
                            App.Components.ProjectManagement.CurrentProject.HasChanges = true;

                            App.Components.ProjectManagement.CurrentZone = App.Components.ProjectManagement.CurrentProject.Zones[0];
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Called when the Zoom in menu item has been clicked.
        /// </summary>
        void Srv_ZoomIn_MenuItem_Click(object sender, EventArgs args)
        {
            // The zoom menu handlers build the key event their shortcut would produce and pass it
            // to OnKeyDown, so the Ctrl and Survey-mode checks live in one place. Keys.Add |
            // Keys.Control gives KeyCode Add with Control set.
            OnKeyDown(new KeyEventArgs(Keys.Add | Keys.Control));
        }

        /// <summary>
        ///     Called when the Zoom out menu item has been clicked.
        /// </summary>
        void Srv_ZoomOut_MenuItem_Click(object sender, EventArgs args)
        {
            OnKeyDown(new KeyEventArgs(Keys.Subtract | Keys.Control));
        }

        /// <summary>
        ///     Called when the Fit to view menu item has been clicked.
        /// </summary>
        void Srv_FitToView_MenuItem_Click(object sender, EventArgs args)
        {
            OnKeyDown(new KeyEventArgs(Keys.NumPad0 | Keys.Control));
        }

        /// <summary>
        ///     Called when the Zoom to measurement area menu item has been clicked.
        /// </summary>
        void Srv_ZoomToMeasurementArea_MenuItem_Click(object sender, EventArgs args)
        {
            OnKeyDown(new KeyEventArgs(Keys.NumPad1 | Keys.Control));
        }

        /// <summary>
        ///     Called when the user has been clicked on the units menu item.
        /// </summary>
        void ViewUnitsMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
        {
            // The check marks act like radio buttons: only the clicked item stays checked. The
            // setting is then written from that item's Tag, e.g. "1" for feet.
            ContextMenuStrip menu = sender as ContextMenuStrip;
            if(menu != null)
            {
                foreach (MenuItem item in menu.Items)
                    item.Checked = (item == args.ClickedItem);
            }
            Properties.Settings.Default.ViewUnits = int.Parse((string)args.ClickedItem.Tag);
        }

        /// <summary>
        ///     Called when the user disables the autosave this project.
        /// </summary>
        void Srv_AutosaveDisable_MenuItem_Click(object sender, EventArgs args)
        {
            // Turning autosave off needs no feature, while the three interval items below require
            // ProjectAutosave. All four write the setting only when it actually changes.
            if (Properties.Settings.Default.SurveyAutoSaveIntervalType != Core.Survey.AutoSaveIntervalType.Disable)
                Properties.Settings.Default.SurveyAutoSaveIntervalType = Core.Survey.AutoSaveIntervalType.Disable;
        }

        /// <summary>
        ///     Called when the user enables a short autosave this project.
        /// </summary>
        void Srv_AutosaveShortInterval_MenuItem_Click(object sender, EventArgs args)
        {
            if (Properties.Settings.Default.SurveyAutoSaveIntervalType != Core.Survey.AutoSaveIntervalType.ShortTimeInterval)
                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectAutosave))
                    Properties.Settings.Default.SurveyAutoSaveIntervalType = Core.Survey.AutoSaveIntervalType.ShortTimeInterval;
        }

        /// <summary>
        ///     Called when the user enables a regular autosave this project.
        /// </summary>
        void Srv_AutosaveRegularInterval_MenuItem_Click(object sender, EventArgs args)
        {
            if (Properties.Settings.Default.SurveyAutoSaveIntervalType != Core.Survey.AutoSaveIntervalType.RegularTimeInterval)
                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectAutosave))
                    Properties.Settings.Default.SurveyAutoSaveIntervalType = Core.Survey.AutoSaveIntervalType.RegularTimeInterval;
        }

        /// <summary>
        ///     Called when the user enables a long autosave this project.
        /// </summary>
        void Srv_AutosaveLongInterval_MenuItem_Click(object sender, EventArgs args)
        {
            if (Properties.Settings.Default.SurveyAutoSaveIntervalType != Core.Survey.AutoSaveIntervalType.LongTimeInterval)
                if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ProjectAutosave))
                    Properties.Settings.Default.SurveyAutoSaveIntervalType = Core.Survey.AutoSaveIntervalType.LongTimeInterval;
        }

        /// <summary>
        ///     Called when the user has clicked on the Export heat-map button.
        /// </summary>
        void ExportBtn_Click(object sender, EventArgs args)
        {
            // The single Export button routes by mode: Discover exports the network table and
            // Survey opens the PDF export. The initial -1 mode matches neither case.
            switch (m_ModeTypeCurrent)
            {
                case ModeType.Discover:
                {
                    ExportDiscoverTable();
                    break;
                }
                case ModeType.Survey:
                {
                    ExportSurveyProject();
                    break;
                }
            }
        }

        /// <summary>
        ///     Called when the user clicked on the preferences menu item.
        /// </summary>
        void Msc_PreferencesMenuItem_Click(object sender, EventArgs args)
        {
            PreferencesForm form = new PreferencesForm();
            // The dialog opens on the remembered tab, and the tab is read back after closing
            // whatever the dialog result. The survey view's heatmap and overlay images are then
            // refreshed after every close, even if nothing changed.
            form.TabCurrent = m_LastPreferencesTab;
            form.ShowDialog(this);
            m_LastPreferencesTab = form.TabCurrent;
            form.Dispose();

            m_SurveyView.UpdateHeatmapAndOverlayImages();
        }

        /// <summary>
        ///     Called when the user clicked on the activate menu item.
        /// </summary>
        void Msc_ActivateMenuItem_Click(object sender, EventArgs args)
        {
            App.Current.ShowActivationForm();
        }

        /// <summary>
        ///     Called when the user clicked to check for updates.
        /// </summary>
        void Msc_CheckForUpdatesMenuItem_Click(object sender, EventArgs args)
        {
            // Passes false here; OnShown passes true for the startup check, and PromoButton_Click
            // uses this same false call.
            App.Current.CheckForUpdates(false);
        }

        /// <summary>
        ///     Called when the user has clicked on the Ask a question menu item.
        /// </summary>
        void Msc_FeedbackMenuItem_Click(object sender, EventArgs args)
        {
            ReporterForm.ShowDialog(this, ReporterForm.AppearanceType.Feedback, null);
        }

        /// <summary>
        ///     Called when the user has clicked on the user guide menu item.
        /// </summary>
        void Msc_UserGuideMenuItem_Click(object sender, EventArgs args)
        {
            App.Components.Browser.Browse(Refs.HelpPage);
        }

        /// <summary>
        ///     Called when the user has clicked on the about menu item.
        /// </summary>
        void Msc_AboutMenuItem_Click(object sender, EventArgs args)
        {
            App.Current.ShowAboutForm();
        }

        /// <summary>
        ///     Called when Sleep/hibernation state was entered/left.
        /// </summary>
        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs args)
        {
            // Power events are acted on only in Discover mode: resume reactivates the discover
            // view and suspend deactivates it. In Survey mode they are ignored.
            if (m_ModeTypeCurrent == ModeType.Discover)
            {
                switch (args.Mode)
                {
                    case PowerModes.Resume:
                        {
                            // Make sure I wake up properly
                            m_DiscoverView.Activate(true);
                            break;
                        }
                    case PowerModes.Suspend:
                        {
                            // Call it quits while I might be hoping for a little bit more...
                            m_DiscoverView.Activate(false);
                            break;
                        }
                }
            }
        }

        /// <summary>
        ///     Called when the user has been session switched / locked.
        /// </summary>
        void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs args)
        {
            // Unlock and logon restart the discover view, and lock and logoff stop it. Other
            // reasons, such as console or remote connects, change nothing, as does any event in
            // Survey mode.
            if (m_ModeTypeCurrent == ModeType.Discover)
            {
                switch (args.Reason)
                {
                    case SessionSwitchReason.SessionUnlock:
                    case SessionSwitchReason.SessionLogon:
                        m_DiscoverView.Activate(true);
                        break;
                    case SessionSwitchReason.SessionLock:
                    case SessionSwitchReason.SessionLogoff:
                        m_DiscoverView.Activate(false);
                        break;
                }
            }
        }

        /// <summary>
        /// Adjust the Active Scan button state.
        /// </summary>
        void AdjustActiveScanBtn()
        {
            // Active Scan is usable only with a loaded survey whose work view is idle. Both the
            // survey-changed and busy-changed handlers call this.
            m_ActiveScan_ToggleButton.Enabled = (m_SurveyView.HasSurvey && !m_SurveyView.IsWorkViewBusy);
        }

        /// <summary>
        /// Called when the work survey has been changed.
        /// </summary>
        void SurveyView_HasSurveyChanged(object sender, EventArgs args)
        {
            // When raised off the form's thread, the handler re-invokes itself through
            // InvokeHelper with the same sender and args, then returns.
            if (InvokeRequired)
            {
                InvokeHelper.InvokeOperation(this, new EventHandler(SurveyView_HasSurveyChanged), sender, args);
                return;
            }

            AdjustActiveScanBtn();
            // The flag brackets the toggle set from code, so ActiveScanBtn_ToggledChanging skips
            // its dialog and list reset. The button ends up on when a current snapshot exists with
            // at least one active scan profile, and off when there is no snapshot.
            m_IsActiveScanFormSuppressed = true;
            m_ActiveScan_ToggleButton.IsToggled = App.Components.ProjectManagement.CurrentSnapshot != null && App.Components.ProjectManagement.CurrentSnapshot.ActiveScanProfiles.Count != 0;
            m_IsActiveScanFormSuppressed = false;
        }

        /// <summary>
        /// Called when the work survey can be exported now.
        /// </summary>
        void SurveyView_CanExportChanged(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                InvokeHelper.InvokeOperation(this, new EventHandler(SurveyView_CanExportChanged), sender, args);
                return;
            }

            m_Export_ImageButton.Enabled = m_SurveyView.CanExport;
        }

        /// <summary>
        /// Called when the survey view got busy/idle.
        /// </summary>
        void SurveyView_IsWorkViewBusyChanged(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                InvokeHelper.InvokeOperation(this, new EventHandler(SurveyView_IsWorkViewBusyChanged), sender, args);
                return;
            }

            AdjustActiveScanBtn();
        }

        /// <summary>
        ///     Called when the active scan button`s state is going to change.
        /// </summary>
        void ActiveScanBtn_ToggledChanging(object sender, CancelEventArgs args)
        {
            // Runs before the toggle flips, so IsToggled still holds the old state. Going from on
            // to off clears the snapshot's profile list. Going from off to on needs the ActiveScan
            // feature and the dialog; a missing feature or a cancelled dialog cancels the toggle,
            // so the button stays off.
            if (!m_IsActiveScanFormSuppressed)
            {
                if (m_ActiveScan_ToggleButton.IsToggled)
                {
                    App.Components.ProjectManagement.CurrentSnapshot.ActiveScanProfiles = new List<string>();
                }
                else if (App.Components.KeyActivator.UsingFeature(Core.Policies.AppFeatureType.ActiveScan))
                {
                    Survey.Active.ActiveScanForm form = new Survey.Active.ActiveScanForm();
                    // Any dialog result other than Cancel stores the dialog's checked networks as
                    // the current snapshot's profile list.
                    if (form.ShowDialog(this) != DialogResult.Cancel)
                        App.Components.ProjectManagement.CurrentSnapshot.ActiveScanProfiles = form.CheckedNetworks;
                    else
                        args.Cancel = true;
                    form.Dispose();
                }
                else
                    args.Cancel = true;
            }
        }

        /// <summary>
        /// Called when the survey work mode has changed.
        /// </summary>
        void SurveyView_WorkModeChanged(object sender, EventArgs args)
        {
            // Repeats the Survey branch of ModeTypeCurrent whenever the work mode changes: Scan
            // and Calibration show Active Scan, and Visualization shows Export. Enabled states are
            // left as they are.
            switch (m_SurveyView.WorkMode)
            {
                case Survey.SurveyWorkView.ViewMode.Scan:
                case Survey.SurveyWorkView.ViewMode.Calibration:
                    {
                        m_ActiveScan_ToggleButton.Show();
                        m_Export_ImageButton.Hide();
                        break;
                    }
                case Survey.SurveyWorkView.ViewMode.Visualization:
                    {
                        m_ActiveScan_ToggleButton.Hide();
                        m_Export_ImageButton.Show();
                        break;
                    }
            }
        }

        /// <summary>
        ///     Called when the current project has been changing.
        /// </summary>
        void ProjectManagement_CurrentProjectChanging(object sender, EventArgs args)
        {
            // Remove the event handler if the current project is not null
            if (App.Components.ProjectManagement.CurrentProject != null)
                App.Components.ProjectManagement.CurrentProject.PropertyChanged -= CurrentProject_PropertyChanged;
        }

        /// <summary>
        ///     Called when the current project has been changed.
        /// </summary>
        void ProjectManagement_CurrentProjectChanged(object sender, EventArgs args)
        {
            // Add the event handler if the current project is not null
            if (App.Components.ProjectManagement.CurrentProject != null)
                App.Components.ProjectManagement.CurrentProject.PropertyChanged += CurrentProject_PropertyChanged;

            // The caption is refreshed for the new project, or falls back to the generic survey
            // text when the project becomes null.
            AdjustCaption();
        }

        /// <summary>
        ///     Called when the current project has been changed.
        /// </summary>
        void CurrentProject_PropertyChanged(object sender, Core.PropertyChangedEventArgs args)
        {
            // Only Name and FilePath appear in the caption, so all other property changes are
            // ignored.
            Core.Survey.Project project = sender as Core.Survey.Project;
            if (project != null)
            {
                switch (args.PropertyName)
                {
                    case "Name":
                    case "FilePath":
                        AdjustCaption();
                        break;
                }
            }
        }

        /// <summary>
        ///     Called when the user has clicked top new version button.
        /// </summary>
        void PromoButton_Click(object sender, EventArgs args)
        {
            // Runs the same manual update check as the Check for updates menu item.
            App.Current.CheckForUpdates(false);
        }

        #endregion

        #region Component Designer methods

        /// <summary>
        ///     Releases all resources used by this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container, which owns the context menu strips, is released only on
            // managed disposal; base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            LorlaTo.Visual.Controls.ImageVariant imageVariant1 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant2 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant3 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant4 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant5 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant6 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant7 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant8 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant9 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant10 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant11 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant12 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant13 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant14 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant15 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant16 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant17 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant18 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant19 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant20 = new LorlaTo.Visual.Controls.ImageVariant();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.InnerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.LeftCommandPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_Discover_RadioButton = new LorlaTo.Controls.RadioButton();
            this.m_Survey_RadioButton = new LorlaTo.Controls.RadioButton();
            this.SurveyMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Srv_New_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_Open_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_OpenRecent_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_2_MenuSeparator = new LorlaTo.Controls.MenuSeparator();
            this.Srv_ClearRecent_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_OpenSample_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_FirstSample_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_SecondSample_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_0_MenuSeparator = new LorlaTo.Controls.MenuSeparator();
            this.Srv_Save_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_SaveAs_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_1_MenuSeparator = new LorlaTo.Controls.MenuSeparator();
            this.Srv_Project_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_RenameProject_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_ChangeProjectDescription_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_ApplyAliases_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_Zone_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_AddZone_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_RenameZone_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_ChangeZoneDescription_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_RemoveZone_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_View_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_ZoomIn_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_ZoomOut_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_FitToView_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_ZoomToMeasurementArea_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_3_Separator = new LorlaTo.Controls.MenuSeparator();
            this.Srv_ViewUnits_MenuItem = new LorlaTo.Controls.MenuItem();
            this.ViewUnitsMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Srv_Meters_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_Feet_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_Autosave_MenuItem = new LorlaTo.Controls.MenuItem();
            this.AutosaveMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Srv_AutosaveDisable_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_AutosaveShortInterval_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_AutosaveRegularInterval_MenuItem = new LorlaTo.Controls.MenuItem();
            this.Srv_AutosaveLongInterval_MenuItem = new LorlaTo.Controls.MenuItem();
            this.WorkPanel = new System.Windows.Forms.Panel();
            this.m_SurveyView = new LorlaTo.Survey.SurveyView();
            this.m_DiscoverView = new LorlaTo.Discover.DiscoverView();
            this.RightCommandPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.TopMenuBtn = new LorlaTo.Controls.Button();
            this.AboutMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Msc_PreferencesMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_ActivateMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_CheckForUpdatesMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_FeedbackMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_UserGuideMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_AboutMenuItem = new LorlaTo.Controls.MenuItem();
            this.PromoButton = new LorlaTo.Controls.Button();
            this.m_ActiveScan_ToggleButton = new LorlaTo.Controls.ToggleButton();
            this.m_Export_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.DiscoverExportFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.InnerLayout.SuspendLayout();
            this.LeftCommandPanel.SuspendLayout();
            this.SurveyMenuStrip.SuspendLayout();
            this.ViewUnitsMenuStrip.SuspendLayout();
            this.AutosaveMenuStrip.SuspendLayout();
            this.WorkPanel.SuspendLayout();
            this.RightCommandPanel.SuspendLayout();
            this.AboutMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // InnerLayout
            // 
            this.InnerLayout.ColumnCount = 2;
            this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.InnerLayout.Controls.Add(this.LeftCommandPanel, 0, 0);
            this.InnerLayout.Controls.Add(this.WorkPanel, 0, 1);
            this.InnerLayout.Controls.Add(this.RightCommandPanel, 1, 0);
            this.InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InnerLayout.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.InnerLayout.Location = new System.Drawing.Point(0, 0);
            this.InnerLayout.Name = "InnerLayout";
            this.InnerLayout.RowCount = 2;
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.InnerLayout.Size = new System.Drawing.Size(1280, 720);
            this.InnerLayout.TabIndex = 5;
            // 
            // LeftCommandPanel
            // 
            this.LeftCommandPanel.AutoSize = true;
            this.LeftCommandPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.LeftCommandPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.LeftCommandPanel.Controls.Add(this.m_Discover_RadioButton);
            this.LeftCommandPanel.Controls.Add(this.m_Survey_RadioButton);
            this.LeftCommandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LeftCommandPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftCommandPanel.Margin = new System.Windows.Forms.Padding(0);
            this.LeftCommandPanel.Name = "LeftCommandPanel";
            this.LeftCommandPanel.Size = new System.Drawing.Size(254, 46);
            this.LeftCommandPanel.TabIndex = 7;
            this.LeftCommandPanel.WrapContents = false;
            // 
            // m_Discover_RadioButton
            // 
            this.m_Discover_RadioButton.AutoSize = true;
            this.m_Discover_RadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_Discover_RadioButton.BackColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_Discover_RadioButton.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_Discover_RadioButton.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Discover_RadioButton.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Discover_RadioButton.BackColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.m_Discover_RadioButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_Discover_RadioButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_Discover_RadioButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_Discover_RadioButton.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.m_Discover_RadioButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Discover_RadioButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Discover_RadioButton.BorderColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.m_Discover_RadioButton.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Discover_RadioButton.ForeColor = System.Drawing.Color.Black;
            this.m_Discover_RadioButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.m_Discover_RadioButton.ForeColorOnFocus = System.Drawing.Color.Black;
            this.m_Discover_RadioButton.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.m_Discover_RadioButton.ForeColorOnMouseHover = System.Drawing.Color.Black;
            this.m_Discover_RadioButton.ForeColorOnToggled = System.Drawing.Color.Black;
            imageVariant1.Image = LorlaTo.Properties.Resources.Btn_Discover_32x32;
            imageVariant2.Image = LorlaTo.Properties.Resources.Btn_Discover_64x64;
            imageVariant2.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Discover_RadioButton.Image.Variants.Add(imageVariant1);
            this.m_Discover_RadioButton.Image.Variants.Add(imageVariant2);
            this.m_Discover_RadioButton.IsToggled = false;
            this.m_Discover_RadioButton.Location = new System.Drawing.Point(0, 0);
            this.m_Discover_RadioButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_Discover_RadioButton.Menu = null;
            this.m_Discover_RadioButton.MinimumSize = new System.Drawing.Size(125, 46);
            this.m_Discover_RadioButton.Name = "m_Discover_RadioButton";
            this.m_Discover_RadioButton.Padding = new System.Windows.Forms.Padding(10, 3, 2, 2);
            this.m_Discover_RadioButton.PictureTextSpace = 4;
            this.m_Discover_RadioButton.Size = new System.Drawing.Size(129, 46);
            this.m_Discover_RadioButton.TabIndex = 1;
            this.m_Discover_RadioButton.Text = "DISCOVER";
            this.m_Discover_RadioButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_Discover_RadioButton.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.Discover_RadioButton_ToggledChanging);
            this.m_Discover_RadioButton.IsToggledChanged += new System.EventHandler(this.Discover_RadioButton_ToggledChanged);
            // 
            // m_Survey_RadioButton
            // 
            this.m_Survey_RadioButton.AutoSize = true;
            this.m_Survey_RadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_Survey_RadioButton.BackColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_Survey_RadioButton.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_Survey_RadioButton.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Survey_RadioButton.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Survey_RadioButton.BackColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.m_Survey_RadioButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_Survey_RadioButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_Survey_RadioButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_Survey_RadioButton.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.m_Survey_RadioButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Survey_RadioButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Survey_RadioButton.BorderColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.m_Survey_RadioButton.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Survey_RadioButton.ForeColor = System.Drawing.Color.Black;
            this.m_Survey_RadioButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.m_Survey_RadioButton.ForeColorOnFocus = System.Drawing.Color.Black;
            this.m_Survey_RadioButton.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.m_Survey_RadioButton.ForeColorOnMouseHover = System.Drawing.Color.Black;
            this.m_Survey_RadioButton.ForeColorOnToggled = System.Drawing.Color.Black;
            imageVariant3.Image = LorlaTo.Properties.Resources.Btn_Survey_32x32;
            imageVariant4.Image = LorlaTo.Properties.Resources.Btn_Survey_64x64;
            imageVariant4.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Survey_RadioButton.Image.Variants.Add(imageVariant3);
            this.m_Survey_RadioButton.Image.Variants.Add(imageVariant4);
            this.m_Survey_RadioButton.IsToggled = false;
            this.m_Survey_RadioButton.Location = new System.Drawing.Point(129, 0);
            this.m_Survey_RadioButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_Survey_RadioButton.Menu = this.SurveyMenuStrip;
            this.m_Survey_RadioButton.MinimumSize = new System.Drawing.Size(125, 46);
            this.m_Survey_RadioButton.Name = "m_Survey_RadioButton";
            this.m_Survey_RadioButton.Padding = new System.Windows.Forms.Padding(10, 3, 2, 2);
            this.m_Survey_RadioButton.PictureTextSpace = 4;
            this.m_Survey_RadioButton.Size = new System.Drawing.Size(125, 46);
            this.m_Survey_RadioButton.TabIndex = 2;
            this.m_Survey_RadioButton.Text = "SURVEY";
            this.m_Survey_RadioButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_Survey_RadioButton.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.Survey_RadioButton_ToggledChanging);
            this.m_Survey_RadioButton.IsToggledChanged += new System.EventHandler(this.Survey_RadioButton_ToggledChanged);
            // 
            // SurveyMenuStrip
            // 
            this.SurveyMenuStrip.BackColor = System.Drawing.Color.White;
            this.SurveyMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_New_MenuItem,
            this.Srv_Open_MenuItem,
            this.Srv_OpenRecent_MenuItem,
            this.Srv_OpenSample_MenuItem,
            this.Srv_0_MenuSeparator,
            this.Srv_Save_MenuItem,
            this.Srv_SaveAs_MenuItem,
            this.Srv_1_MenuSeparator,
            this.Srv_Project_MenuItem,
            this.Srv_Zone_MenuItem,
            this.Srv_View_MenuItem,
            this.Srv_Autosave_MenuItem});
            this.SurveyMenuStrip.Name = "SurveyMenuStrip";
            this.SurveyMenuStrip.ShowImageMargin = false;
            this.SurveyMenuStrip.Size = new System.Drawing.Size(169, 230);
            this.SurveyMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.SurveyMenuStrip_Opening);
            // 
            // Srv_New_MenuItem
            // 
            this.Srv_New_MenuItem.Name = "Srv_New_MenuItem";
            this.Srv_New_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_New_MenuItem.ShortcutKeyDisplayString = "Ctrl+N";
            this.Srv_New_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.Srv_New_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_New_MenuItem.Text = "New";
            this.Srv_New_MenuItem.Click += new System.EventHandler(this.Srv_New_MenuItem_Click);
            // 
            // Srv_Open_MenuItem
            // 
            this.Srv_Open_MenuItem.Name = "Srv_Open_MenuItem";
            this.Srv_Open_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Open_MenuItem.ShortcutKeyDisplayString = "Ctrl+O";
            this.Srv_Open_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.Srv_Open_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_Open_MenuItem.Text = "Open...";
            this.Srv_Open_MenuItem.Click += new System.EventHandler(this.Srv_Open_MenuItem_Click);
            // 
            // Srv_OpenRecent_MenuItem
            // 
            this.Srv_OpenRecent_MenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_2_MenuSeparator,
            this.Srv_ClearRecent_MenuItem});
            this.Srv_OpenRecent_MenuItem.Name = "Srv_OpenRecent_MenuItem";
            this.Srv_OpenRecent_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_OpenRecent_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_OpenRecent_MenuItem.Text = "Open recent";
            // 
            // Srv_2_MenuSeparator
            // 
            this.Srv_2_MenuSeparator.BackColor = System.Drawing.Color.White;
            this.Srv_2_MenuSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.Srv_2_MenuSeparator.Name = "Srv_2_MenuSeparator";
            this.Srv_2_MenuSeparator.Padding = new System.Windows.Forms.Padding(8, 1, 1, 1);
            this.Srv_2_MenuSeparator.Size = new System.Drawing.Size(116, 3);
            // 
            // Srv_ClearRecent_MenuItem
            // 
            this.Srv_ClearRecent_MenuItem.BackColor = System.Drawing.Color.White;
            this.Srv_ClearRecent_MenuItem.Name = "Srv_ClearRecent_MenuItem";
            this.Srv_ClearRecent_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ClearRecent_MenuItem.Size = new System.Drawing.Size(120, 22);
            this.Srv_ClearRecent_MenuItem.Text = "Clear list";
            this.Srv_ClearRecent_MenuItem.Click += new System.EventHandler(this.Srv_ClearRecent_MenuItem_Click);
            // 
            // Srv_OpenSample_MenuItem
            // 
            this.Srv_OpenSample_MenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_FirstSample_MenuItem,
            this.Srv_SecondSample_MenuItem});
            this.Srv_OpenSample_MenuItem.Name = "Srv_OpenSample_MenuItem";
            this.Srv_OpenSample_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_OpenSample_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_OpenSample_MenuItem.Text = "Open sample";
            // 
            // Srv_FirstSample_MenuItem
            // 
            this.Srv_FirstSample_MenuItem.Name = "Srv_FirstSample_MenuItem";
            this.Srv_FirstSample_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_FirstSample_MenuItem.Size = new System.Drawing.Size(233, 22);
            this.Srv_FirstSample_MenuItem.Text = "Home office and family space";
            this.Srv_FirstSample_MenuItem.Click += new System.EventHandler(this.Srv_FirstSample_MenuItem_Click);
            // 
            // Srv_SecondSample_MenuItem
            // 
            this.Srv_SecondSample_MenuItem.Name = "Srv_SecondSample_MenuItem";
            this.Srv_SecondSample_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_SecondSample_MenuItem.Size = new System.Drawing.Size(233, 22);
            this.Srv_SecondSample_MenuItem.Text = "Single family house";
            this.Srv_SecondSample_MenuItem.Click += new System.EventHandler(this.Srv_SecondSample_MenuItem_Click);
            // 
            // Srv_0_MenuSeparator
            // 
            this.Srv_0_MenuSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.Srv_0_MenuSeparator.Name = "Srv_0_MenuSeparator";
            this.Srv_0_MenuSeparator.Padding = new System.Windows.Forms.Padding(8, 1, 1, 1);
            this.Srv_0_MenuSeparator.Size = new System.Drawing.Size(165, 3);
            // 
            // Srv_Save_MenuItem
            // 
            this.Srv_Save_MenuItem.Name = "Srv_Save_MenuItem";
            this.Srv_Save_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Save_MenuItem.ShortcutKeyDisplayString = "Ctrl+S";
            this.Srv_Save_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.Srv_Save_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_Save_MenuItem.Text = "Save";
            this.Srv_Save_MenuItem.Click += new System.EventHandler(this.Srv_Save_MenuItem_Click);
            // 
            // Srv_SaveAs_MenuItem
            // 
            this.Srv_SaveAs_MenuItem.Name = "Srv_SaveAs_MenuItem";
            this.Srv_SaveAs_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_SaveAs_MenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+S";
            this.Srv_SaveAs_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
            this.Srv_SaveAs_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_SaveAs_MenuItem.Text = "Save as...";
            this.Srv_SaveAs_MenuItem.Click += new System.EventHandler(this.Srv_SaveAs_MenuItem_Click);
            // 
            // Srv_1_MenuSeparator
            // 
            this.Srv_1_MenuSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.Srv_1_MenuSeparator.Name = "Srv_1_MenuSeparator";
            this.Srv_1_MenuSeparator.Padding = new System.Windows.Forms.Padding(8, 1, 1, 1);
            this.Srv_1_MenuSeparator.Size = new System.Drawing.Size(165, 3);
            // 
            // Srv_Project_MenuItem
            // 
            this.Srv_Project_MenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_RenameProject_MenuItem,
            this.Srv_ChangeProjectDescription_MenuItem,
            this.Srv_ApplyAliases_MenuItem});
            this.Srv_Project_MenuItem.Name = "Srv_Project_MenuItem";
            this.Srv_Project_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Project_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_Project_MenuItem.Text = "Project";
            // 
            // Srv_RenameProject_MenuItem
            // 
            this.Srv_RenameProject_MenuItem.Name = "Srv_RenameProject_MenuItem";
            this.Srv_RenameProject_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_RenameProject_MenuItem.Size = new System.Drawing.Size(219, 22);
            this.Srv_RenameProject_MenuItem.Text = "Rename...";
            this.Srv_RenameProject_MenuItem.Click += new System.EventHandler(this.Srv_RenameProject_MenuItem_Click);
            // 
            // Srv_ChangeProjectDescription_MenuItem
            // 
            this.Srv_ChangeProjectDescription_MenuItem.Name = "Srv_ChangeProjectDescription_MenuItem";
            this.Srv_ChangeProjectDescription_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ChangeProjectDescription_MenuItem.Size = new System.Drawing.Size(219, 22);
            this.Srv_ChangeProjectDescription_MenuItem.Text = "Change description...";
            this.Srv_ChangeProjectDescription_MenuItem.Click += new System.EventHandler(this.Srv_ChangeProjectDescription_MenuItem_Click);
            // 
            // Srv_ApplyAliases_MenuItem
            // 
            this.Srv_ApplyAliases_MenuItem.Name = "Srv_ApplyAliases_MenuItem";
            this.Srv_ApplyAliases_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ApplyAliases_MenuItem.Size = new System.Drawing.Size(219, 22);
            this.Srv_ApplyAliases_MenuItem.Text = "Apply LorlaTo-wide aliases";
            this.Srv_ApplyAliases_MenuItem.Click += new System.EventHandler(this.Srv_ApplyAliases_MenuItem_Click);
            // 
            // Srv_Zone_MenuItem
            // 
            this.Srv_Zone_MenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_AddZone_MenuItem,
            this.Srv_RenameZone_MenuItem,
            this.Srv_ChangeZoneDescription_MenuItem,
            this.Srv_RemoveZone_MenuItem});
            this.Srv_Zone_MenuItem.Name = "Srv_Zone_MenuItem";
            this.Srv_Zone_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Zone_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_Zone_MenuItem.Text = "Zone";
            // 
            // Srv_AddZone_MenuItem
            // 
            this.Srv_AddZone_MenuItem.Name = "Srv_AddZone_MenuItem";
            this.Srv_AddZone_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_AddZone_MenuItem.Size = new System.Drawing.Size(187, 22);
            this.Srv_AddZone_MenuItem.Text = "Add zone";
            this.Srv_AddZone_MenuItem.Click += new System.EventHandler(this.Srv_AddZone_MenuItem_Click);
            // 
            // Srv_RenameZone_MenuItem
            // 
            this.Srv_RenameZone_MenuItem.Name = "Srv_RenameZone_MenuItem";
            this.Srv_RenameZone_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_RenameZone_MenuItem.Size = new System.Drawing.Size(187, 22);
            this.Srv_RenameZone_MenuItem.Text = "Rename...";
            this.Srv_RenameZone_MenuItem.Click += new System.EventHandler(this.Srv_RenameZone_MenuItem_Click);
            // 
            // Srv_ChangeZoneDescription_MenuItem
            // 
            this.Srv_ChangeZoneDescription_MenuItem.Name = "Srv_ChangeZoneDescription_MenuItem";
            this.Srv_ChangeZoneDescription_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ChangeZoneDescription_MenuItem.Size = new System.Drawing.Size(187, 22);
            this.Srv_ChangeZoneDescription_MenuItem.Text = "Change description...";
            this.Srv_ChangeZoneDescription_MenuItem.Click += new System.EventHandler(this.Srv_ChangeZoneDescription_MenuItem_Click);
            // 
            // Srv_RemoveZone_MenuItem
            // 
            this.Srv_RemoveZone_MenuItem.Name = "Srv_RemoveZone_MenuItem";
            this.Srv_RemoveZone_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_RemoveZone_MenuItem.Size = new System.Drawing.Size(187, 22);
            this.Srv_RemoveZone_MenuItem.Text = "Remove";
            this.Srv_RemoveZone_MenuItem.Click += new System.EventHandler(this.Srv_RemoveZone_MenuItem_Click);
            // 
            // Srv_View_MenuItem
            // 
            this.Srv_View_MenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_ZoomIn_MenuItem,
            this.Srv_ZoomOut_MenuItem,
            this.Srv_FitToView_MenuItem,
            this.Srv_ZoomToMeasurementArea_MenuItem,
            this.Srv_3_Separator,
            this.Srv_ViewUnits_MenuItem});
            this.Srv_View_MenuItem.Name = "Srv_View_MenuItem";
            this.Srv_View_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_View_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_View_MenuItem.Text = "View";
            // 
            // Srv_ZoomIn_MenuItem
            // 
            this.Srv_ZoomIn_MenuItem.Name = "Srv_ZoomIn_MenuItem";
            this.Srv_ZoomIn_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ZoomIn_MenuItem.ShortcutKeyDisplayString = "Ctrl++";
            this.Srv_ZoomIn_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton) 
            | System.Windows.Forms.Keys.Back) 
            | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.F17) 
            | System.Windows.Forms.Keys.Control)));
            this.Srv_ZoomIn_MenuItem.Size = new System.Drawing.Size(222, 22);
            this.Srv_ZoomIn_MenuItem.Text = "Zoom in";
            this.Srv_ZoomIn_MenuItem.Click += new System.EventHandler(this.Srv_ZoomIn_MenuItem_Click);
            // 
            // Srv_ZoomOut_MenuItem
            // 
            this.Srv_ZoomOut_MenuItem.Name = "Srv_ZoomOut_MenuItem";
            this.Srv_ZoomOut_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ZoomOut_MenuItem.ShortcutKeyDisplayString = "Ctrl+-";
            this.Srv_ZoomOut_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Back) 
            | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.F17) 
            | System.Windows.Forms.Keys.Control)));
            this.Srv_ZoomOut_MenuItem.Size = new System.Drawing.Size(222, 22);
            this.Srv_ZoomOut_MenuItem.Text = "Zoom out";
            this.Srv_ZoomOut_MenuItem.Click += new System.EventHandler(this.Srv_ZoomOut_MenuItem_Click);
            // 
            // Srv_FitToView_MenuItem
            // 
            this.Srv_FitToView_MenuItem.Name = "Srv_FitToView_MenuItem";
            this.Srv_FitToView_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_FitToView_MenuItem.ShortcutKeyDisplayString = "Ctrl+0";
            this.Srv_FitToView_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.NumPad0 | System.Windows.Forms.Keys.Control)));
            this.Srv_FitToView_MenuItem.Size = new System.Drawing.Size(222, 22);
            this.Srv_FitToView_MenuItem.Text = "Fit to view";
            this.Srv_FitToView_MenuItem.Click += new System.EventHandler(this.Srv_FitToView_MenuItem_Click);
            // 
            // Srv_ZoomToMeasurementArea_MenuItem
            // 
            this.Srv_ZoomToMeasurementArea_MenuItem.Name = "Srv_ZoomToMeasurementArea_MenuItem";
            this.Srv_ZoomToMeasurementArea_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ZoomToMeasurementArea_MenuItem.Size = new System.Drawing.Size(222, 22);
            this.Srv_ZoomToMeasurementArea_MenuItem.Text = "Zoom to measurement area";
            this.Srv_ZoomToMeasurementArea_MenuItem.Visible = false;
            this.Srv_ZoomToMeasurementArea_MenuItem.Click += new System.EventHandler(this.Srv_ZoomToMeasurementArea_MenuItem_Click);
            // 
            // Srv_3_Separator
            // 
            this.Srv_3_Separator.BackColor = System.Drawing.Color.White;
            this.Srv_3_Separator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.Srv_3_Separator.Name = "Srv_3_Separator";
            this.Srv_3_Separator.Padding = new System.Windows.Forms.Padding(8, 1, 1, 1);
            this.Srv_3_Separator.Size = new System.Drawing.Size(218, 3);
            // 
            // Srv_ViewUnits_MenuItem
            // 
            this.Srv_ViewUnits_MenuItem.DropDown = this.ViewUnitsMenuStrip;
            this.Srv_ViewUnits_MenuItem.Name = "Srv_ViewUnits_MenuItem";
            this.Srv_ViewUnits_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ViewUnits_MenuItem.Size = new System.Drawing.Size(222, 22);
            this.Srv_ViewUnits_MenuItem.Text = "View units";
            // 
            // ViewUnitsMenuStrip
            // 
            this.ViewUnitsMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_Meters_MenuItem,
            this.Srv_Feet_MenuItem});
            this.ViewUnitsMenuStrip.Name = "ViewUnitsMenuStrip";
            this.ViewUnitsMenuStrip.OwnerItem = this.Srv_ViewUnits_MenuItem;
            this.ViewUnitsMenuStrip.ShowCheckMargin = true;
            this.ViewUnitsMenuStrip.ShowImageMargin = false;
            this.ViewUnitsMenuStrip.Size = new System.Drawing.Size(111, 48);
            this.ViewUnitsMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ViewUnitsMenuStrip_ItemClicked);
            // 
            // Srv_Meters_MenuItem
            // 
            this.Srv_Meters_MenuItem.Checked = true;
            this.Srv_Meters_MenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Srv_Meters_MenuItem.Name = "Srv_Meters_MenuItem";
            this.Srv_Meters_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Meters_MenuItem.Size = new System.Drawing.Size(111, 22);
            this.Srv_Meters_MenuItem.Tag = "0";
            this.Srv_Meters_MenuItem.Text = "Meters";
            // 
            // Srv_Feet_MenuItem
            // 
            this.Srv_Feet_MenuItem.Name = "Srv_Feet_MenuItem";
            this.Srv_Feet_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Feet_MenuItem.Size = new System.Drawing.Size(111, 22);
            this.Srv_Feet_MenuItem.Tag = "1";
            this.Srv_Feet_MenuItem.Text = "Feet";
            // 
            // Srv_Autosave_MenuItem
            // 
            this.Srv_Autosave_MenuItem.DropDown = this.AutosaveMenuStrip;
            this.Srv_Autosave_MenuItem.Name = "Srv_Autosave_MenuItem";
            this.Srv_Autosave_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Autosave_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_Autosave_MenuItem.Text = "Autosave";
            // 
            // AutosaveMenuStrip
            // 
            this.AutosaveMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Srv_AutosaveDisable_MenuItem,
            this.Srv_AutosaveShortInterval_MenuItem,
            this.Srv_AutosaveRegularInterval_MenuItem,
            this.Srv_AutosaveLongInterval_MenuItem});
            this.AutosaveMenuStrip.Name = "AutosaveMenuStrip";
            this.AutosaveMenuStrip.OwnerItem = this.Srv_Autosave_MenuItem;
            this.AutosaveMenuStrip.ShowCheckMargin = true;
            this.AutosaveMenuStrip.ShowImageMargin = false;
            this.AutosaveMenuStrip.Size = new System.Drawing.Size(164, 92);
            // 
            // Srv_AutosaveDisable_MenuItem
            // 
            this.Srv_AutosaveDisable_MenuItem.Checked = true;
            this.Srv_AutosaveDisable_MenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Srv_AutosaveDisable_MenuItem.Name = "Srv_AutosaveDisable_MenuItem";
            this.Srv_AutosaveDisable_MenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.Srv_AutosaveDisable_MenuItem.Size = new System.Drawing.Size(164, 22);
            this.Srv_AutosaveDisable_MenuItem.Tag = "0";
            this.Srv_AutosaveDisable_MenuItem.Text = "No";
            this.Srv_AutosaveDisable_MenuItem.Click += new System.EventHandler(this.Srv_AutosaveDisable_MenuItem_Click);
            // 
            // Srv_AutosaveShortInterval_MenuItem
            // 
            this.Srv_AutosaveShortInterval_MenuItem.Name = "Srv_AutosaveShortInterval_MenuItem";
            this.Srv_AutosaveShortInterval_MenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.Srv_AutosaveShortInterval_MenuItem.Size = new System.Drawing.Size(164, 22);
            this.Srv_AutosaveShortInterval_MenuItem.Tag = "1";
            this.Srv_AutosaveShortInterval_MenuItem.Text = "Every minute";
            this.Srv_AutosaveShortInterval_MenuItem.Click += new System.EventHandler(this.Srv_AutosaveShortInterval_MenuItem_Click);
            // 
            // Srv_AutosaveRegularInterval_MenuItem
            // 
            this.Srv_AutosaveRegularInterval_MenuItem.Name = "Srv_AutosaveRegularInterval_MenuItem";
            this.Srv_AutosaveRegularInterval_MenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.Srv_AutosaveRegularInterval_MenuItem.Size = new System.Drawing.Size(164, 22);
            this.Srv_AutosaveRegularInterval_MenuItem.Tag = "5";
            this.Srv_AutosaveRegularInterval_MenuItem.Text = "Every 5 minutes";
            this.Srv_AutosaveRegularInterval_MenuItem.Click += new System.EventHandler(this.Srv_AutosaveRegularInterval_MenuItem_Click);
            // 
            // Srv_AutosaveLongInterval_MenuItem
            // 
            this.Srv_AutosaveLongInterval_MenuItem.Name = "Srv_AutosaveLongInterval_MenuItem";
            this.Srv_AutosaveLongInterval_MenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.Srv_AutosaveLongInterval_MenuItem.Size = new System.Drawing.Size(164, 22);
            this.Srv_AutosaveLongInterval_MenuItem.Tag = "30";
            this.Srv_AutosaveLongInterval_MenuItem.Text = "Every 30 minutes";
            this.Srv_AutosaveLongInterval_MenuItem.Click += new System.EventHandler(this.Srv_AutosaveLongInterval_MenuItem_Click);
            // 
            // WorkPanel
            // 
            this.InnerLayout.SetColumnSpan(this.WorkPanel, 2);
            this.WorkPanel.Controls.Add(this.m_SurveyView);
            this.WorkPanel.Controls.Add(this.m_DiscoverView);
            this.WorkPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WorkPanel.Location = new System.Drawing.Point(0, 46);
            this.WorkPanel.Margin = new System.Windows.Forms.Padding(0);
            this.WorkPanel.Name = "WorkPanel";
            this.WorkPanel.Size = new System.Drawing.Size(1280, 674);
            this.WorkPanel.TabIndex = 5;
            // 
            // m_SurveyView
            // 
            this.m_SurveyView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SurveyView.Location = new System.Drawing.Point(0, 0);
            this.m_SurveyView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_SurveyView.Name = "m_SurveyView";
            this.m_SurveyView.Size = new System.Drawing.Size(1280, 674);
            this.m_SurveyView.TabIndex = 3;
            this.m_SurveyView.Visible = false;
            // 
            // m_DiscoverView
            // 
            this.m_DiscoverView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_DiscoverView.BackColor = System.Drawing.SystemColors.Window;
            this.m_DiscoverView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DiscoverView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_DiscoverView.Location = new System.Drawing.Point(0, 0);
            this.m_DiscoverView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_DiscoverView.Name = "m_DiscoverView";
            this.m_DiscoverView.Size = new System.Drawing.Size(1280, 674);
            this.m_DiscoverView.TabIndex = 2;
            // 
            // RightCommandPanel
            // 
            this.RightCommandPanel.AutoSize = true;
            this.RightCommandPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.RightCommandPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.RightCommandPanel.Controls.Add(this.TopMenuBtn);
            this.RightCommandPanel.Controls.Add(this.PromoButton);
            this.RightCommandPanel.Controls.Add(this.m_ActiveScan_ToggleButton);
            this.RightCommandPanel.Controls.Add(this.m_Export_ImageButton);
            this.RightCommandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RightCommandPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.RightCommandPanel.Location = new System.Drawing.Point(254, 0);
            this.RightCommandPanel.Margin = new System.Windows.Forms.Padding(0);
            this.RightCommandPanel.Name = "RightCommandPanel";
            this.RightCommandPanel.Size = new System.Drawing.Size(1026, 46);
            this.RightCommandPanel.TabIndex = 6;
            this.RightCommandPanel.WrapContents = false;
            // 
            // TopMenuBtn
            // 
            this.TopMenuBtn.AutoSize = true;
            this.TopMenuBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TopMenuBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.TopMenuBtn.BackColorOnDisabled = System.Drawing.Color.Transparent;
            this.TopMenuBtn.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.TopMenuBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.TopMenuBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.TopMenuBtn.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.TopMenuBtn.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.TopMenuBtn.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.TopMenuBtn.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.TopMenuBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.TopMenuBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.TopMenuBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.TopMenuBtn.ForeColor = System.Drawing.Color.Black;
            this.TopMenuBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.TopMenuBtn.ForeColorOnFocus = System.Drawing.Color.Black;
            this.TopMenuBtn.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.TopMenuBtn.ForeColorOnMouseHover = System.Drawing.Color.Black;
            imageVariant5.Image = LorlaTo.Properties.Resources.Btn_TopOptions_24x24;
            imageVariant6.Image = LorlaTo.Properties.Resources.Btn_TopOptions_30x30;
            imageVariant6.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant7.Image = LorlaTo.Properties.Resources.Btn_TopOptions_36x36;
            imageVariant7.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant8.Image = LorlaTo.Properties.Resources.Btn_TopOptions_48x48;
            imageVariant8.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.TopMenuBtn.Image.Variants.Add(imageVariant5);
            this.TopMenuBtn.Image.Variants.Add(imageVariant6);
            this.TopMenuBtn.Image.Variants.Add(imageVariant7);
            this.TopMenuBtn.Image.Variants.Add(imageVariant8);
            this.TopMenuBtn.IsArrowVisible = false;
            this.TopMenuBtn.IsMenuRtl = true;
            this.TopMenuBtn.IsMenuShowingOnClick = true;
            this.TopMenuBtn.Location = new System.Drawing.Point(995, 10);
            this.TopMenuBtn.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
            this.TopMenuBtn.Menu = this.AboutMenuStrip;
            this.TopMenuBtn.MinimumSize = new System.Drawing.Size(24, 24);
            this.TopMenuBtn.Name = "TopMenuBtn";
            this.TopMenuBtn.PictureTextSpace = 0;
            this.TopMenuBtn.Size = new System.Drawing.Size(26, 26);
            this.TopMenuBtn.TabIndex = 6;
            // 
            // AboutMenuStrip
            // 
            this.AboutMenuStrip.BackColor = System.Drawing.Color.White;
            this.AboutMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Msc_PreferencesMenuItem,
            this.Msc_ActivateMenuItem,
            this.Msc_CheckForUpdatesMenuItem,
            this.Msc_FeedbackMenuItem,
            this.Msc_UserGuideMenuItem,
            this.Msc_AboutMenuItem});
            this.AboutMenuStrip.Name = "AboutMenuStrip";
            this.AboutMenuStrip.ShowImageMargin = false;
            this.AboutMenuStrip.Size = new System.Drawing.Size(155, 136);
            // 
            // Msc_PreferencesMenuItem
            // 
            this.Msc_PreferencesMenuItem.Name = "Msc_PreferencesMenuItem";
            this.Msc_PreferencesMenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Msc_PreferencesMenuItem.Size = new System.Drawing.Size(155, 22);
            this.Msc_PreferencesMenuItem.Text = "Preferences...";
            this.Msc_PreferencesMenuItem.Click += new System.EventHandler(this.Msc_PreferencesMenuItem_Click);
            // 
            // Msc_ActivateMenuItem
            // 
            this.Msc_ActivateMenuItem.Name = "Msc_ActivateMenuItem";
            this.Msc_ActivateMenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Msc_ActivateMenuItem.Size = new System.Drawing.Size(155, 22);
            this.Msc_ActivateMenuItem.Text = "Activate LorlaTo...";
            this.Msc_ActivateMenuItem.Click += new System.EventHandler(this.Msc_ActivateMenuItem_Click);
            // 
            // Msc_CheckForUpdatesMenuItem
            // 
            this.Msc_CheckForUpdatesMenuItem.Name = "Msc_CheckForUpdatesMenuItem";
            this.Msc_CheckForUpdatesMenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Msc_CheckForUpdatesMenuItem.Size = new System.Drawing.Size(155, 22);
            this.Msc_CheckForUpdatesMenuItem.Text = "Check for updates...";
            this.Msc_CheckForUpdatesMenuItem.Click += new System.EventHandler(this.Msc_CheckForUpdatesMenuItem_Click);
            // 
            // Msc_FeedbackMenuItem
            // 
            this.Msc_FeedbackMenuItem.Name = "Msc_FeedbackMenuItem";
            this.Msc_FeedbackMenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Msc_FeedbackMenuItem.Size = new System.Drawing.Size(155, 22);
            this.Msc_FeedbackMenuItem.Text = "Ask a question...";
            this.Msc_FeedbackMenuItem.Click += new System.EventHandler(this.Msc_FeedbackMenuItem_Click);
            // 
            // Msc_UserGuideMenuItem
            // 
            this.Msc_UserGuideMenuItem.Name = "Msc_UserGuideMenuItem";
            this.Msc_UserGuideMenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Msc_UserGuideMenuItem.Size = new System.Drawing.Size(155, 22);
            this.Msc_UserGuideMenuItem.Text = "User guide";
            this.Msc_UserGuideMenuItem.Click += new System.EventHandler(this.Msc_UserGuideMenuItem_Click);
            // 
            // Msc_AboutMenuItem
            // 
            this.Msc_AboutMenuItem.Name = "Msc_AboutMenuItem";
            this.Msc_AboutMenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Msc_AboutMenuItem.Size = new System.Drawing.Size(155, 22);
            this.Msc_AboutMenuItem.Text = "About...";
            this.Msc_AboutMenuItem.Click += new System.EventHandler(this.Msc_AboutMenuItem_Click);
            // 
            // PromoButton
            // 
            this.PromoButton.AutoSize = true;
            this.PromoButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(126)))), ((int)(((byte)(187)))));
            this.PromoButton.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(126)))), ((int)(((byte)(187)))));
            this.PromoButton.BackColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(126)))), ((int)(((byte)(187)))));
            this.PromoButton.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(106)))), ((int)(((byte)(157)))));
            this.PromoButton.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(116)))), ((int)(((byte)(172)))));
            this.PromoButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(126)))), ((int)(((byte)(187)))));
            this.PromoButton.BorderColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(126)))), ((int)(((byte)(187)))));
            this.PromoButton.BorderColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(126)))), ((int)(((byte)(187)))));
            this.PromoButton.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(126)))), ((int)(((byte)(187)))));
            this.PromoButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.PromoButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(116)))), ((int)(((byte)(172)))));
            this.PromoButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PromoButton.ForeColor = System.Drawing.Color.White;
            this.PromoButton.ForeColorOnDisabled = System.Drawing.Color.White;
            this.PromoButton.ForeColorOnFocus = System.Drawing.Color.White;
            this.PromoButton.ForeColorOnMouseDown = System.Drawing.Color.White;
            this.PromoButton.ForeColorOnMouseHover = System.Drawing.Color.White;
            this.PromoButton.Location = new System.Drawing.Point(845, 8);
            this.PromoButton.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.PromoButton.Menu = null;
            this.PromoButton.MinimumSize = new System.Drawing.Size(140, 30);
            this.PromoButton.Name = "PromoButton";
            this.PromoButton.PictureTextSpace = 0;
            this.PromoButton.Size = new System.Drawing.Size(140, 30);
            this.PromoButton.TabIndex = 5;
            this.PromoButton.Text = "GET NEW VERSION";
            this.PromoButton.Visible = false;
            this.PromoButton.Click += new System.EventHandler(this.PromoButton_Click);
            // 
            // m_ActiveScan_ToggleButton
            // 
            this.m_ActiveScan_ToggleButton.AutoSize = true;
            this.m_ActiveScan_ToggleButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_ActiveScan_ToggleButton.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_ActiveScan_ToggleButton.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ActiveScan_ToggleButton.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_ActiveScan_ToggleButton.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_ActiveScan_ToggleButton.BackColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.m_ActiveScan_ToggleButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_ActiveScan_ToggleButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_ActiveScan_ToggleButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ActiveScan_ToggleButton.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.m_ActiveScan_ToggleButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_ActiveScan_ToggleButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_ActiveScan_ToggleButton.BorderColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.m_ActiveScan_ToggleButton.CausesValidation = false;
            this.m_ActiveScan_ToggleButton.Enabled = false;
            this.m_ActiveScan_ToggleButton.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_ActiveScan_ToggleButton.ForeColor = System.Drawing.Color.Black;
            this.m_ActiveScan_ToggleButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.m_ActiveScan_ToggleButton.ForeColorOnFocus = System.Drawing.Color.Black;
            this.m_ActiveScan_ToggleButton.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.m_ActiveScan_ToggleButton.ForeColorOnMouseHover = System.Drawing.Color.Black;
            this.m_ActiveScan_ToggleButton.ForeColorOnToggled = System.Drawing.Color.Black;
            imageVariant9.Image = LorlaTo.Properties.Resources.SrvAs_Off_38x24;
            imageVariant10.Image = LorlaTo.Properties.Resources.SrvAs_Off_48x30;
            imageVariant10.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant11.Image = LorlaTo.Properties.Resources.SrvAs_Off_57x36;
            imageVariant11.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant12.Image = LorlaTo.Properties.Resources.SrvAs_Off_76x48;
            imageVariant12.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_ActiveScan_ToggleButton.Image.Variants.Add(imageVariant9);
            this.m_ActiveScan_ToggleButton.Image.Variants.Add(imageVariant10);
            this.m_ActiveScan_ToggleButton.Image.Variants.Add(imageVariant11);
            this.m_ActiveScan_ToggleButton.Image.Variants.Add(imageVariant12);
            this.m_ActiveScan_ToggleButton.IsToggled = false;
            this.m_ActiveScan_ToggleButton.Location = new System.Drawing.Point(692, 0);
            this.m_ActiveScan_ToggleButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_ActiveScan_ToggleButton.Menu = null;
            this.m_ActiveScan_ToggleButton.Name = "m_ActiveScan_ToggleButton";
            this.m_ActiveScan_ToggleButton.Padding = new System.Windows.Forms.Padding(6, 3, 10, 2);
            this.m_ActiveScan_ToggleButton.PictureTextSpace = 2;
            this.m_ActiveScan_ToggleButton.Size = new System.Drawing.Size(148, 46);
            this.m_ActiveScan_ToggleButton.TabIndex = 4;
            this.m_ActiveScan_ToggleButton.Text = "ACTIVE SCAN";
            this.m_ActiveScan_ToggleButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            imageVariant13.Image = LorlaTo.Properties.Resources.SrvAs_On_38x24;
            imageVariant14.Image = LorlaTo.Properties.Resources.SrvAs_On_48x30;
            imageVariant14.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant15.Image = LorlaTo.Properties.Resources.SrvAs_On_57x36;
            imageVariant15.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant16.Image = LorlaTo.Properties.Resources.SrvAs_On_76x48;
            imageVariant16.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_ActiveScan_ToggleButton.ToggledImage.Variants.Add(imageVariant13);
            this.m_ActiveScan_ToggleButton.ToggledImage.Variants.Add(imageVariant14);
            this.m_ActiveScan_ToggleButton.ToggledImage.Variants.Add(imageVariant15);
            this.m_ActiveScan_ToggleButton.ToggledImage.Variants.Add(imageVariant16);
            this.m_ActiveScan_ToggleButton.UseMnemonic = false;
            this.m_ActiveScan_ToggleButton.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.ActiveScanBtn_ToggledChanging);
            // 
            // m_Export_ImageButton
            // 
            this.m_Export_ImageButton.AutoSize = true;
            this.m_Export_ImageButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_Export_ImageButton.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_Export_ImageButton.BackColor_Focused = System.Drawing.Color.Transparent;
            this.m_Export_ImageButton.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Export_ImageButton.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Export_ImageButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.m_Export_ImageButton.BorderColor_Disabled = System.Drawing.Color.Transparent;
            this.m_Export_ImageButton.BorderColor_Focused = System.Drawing.Color.Transparent;
            this.m_Export_ImageButton.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Export_ImageButton.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.m_Export_ImageButton.Enabled = false;
            this.m_Export_ImageButton.FocusCuesColor = System.Drawing.Color.Transparent;
            this.m_Export_ImageButton.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Export_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Export_ImageButton.ForeColor = System.Drawing.Color.Black;
            this.m_Export_ImageButton.ForeColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            imageVariant17.Image = LorlaTo.Properties.Resources.Btn_Back_24x24;
            imageVariant18.Image = LorlaTo.Properties.Resources.Btn_Back_30x30;
            imageVariant18.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant19.Image = LorlaTo.Properties.Resources.Btn_Back_36x36;
            imageVariant19.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant20.Image = LorlaTo.Properties.Resources.Btn_Back_48x48;
            imageVariant20.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Export_ImageButton.Image.Variants.Add(imageVariant17);
            this.m_Export_ImageButton.Image.Variants.Add(imageVariant18);
            this.m_Export_ImageButton.Image.Variants.Add(imageVariant19);
            this.m_Export_ImageButton.Image.Variants.Add(imageVariant20);
            this.m_Export_ImageButton.Location = new System.Drawing.Point(592, 0);
            this.m_Export_ImageButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_Export_ImageButton.MinimumSize = new System.Drawing.Size(100, 46);
            this.m_Export_ImageButton.Name = "m_Export_ImageButton";
            this.m_Export_ImageButton.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_Export_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_Export_ImageButton.Size = new System.Drawing.Size(100, 46);
            this.m_Export_ImageButton.TabIndex = 3;
            this.m_Export_ImageButton.Text = "EXPORT";
            this.m_Export_ImageButton.Click += new System.EventHandler(this.ExportBtn_Click);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.InnerLayout);
            this.DataBindings.Add(new System.Windows.Forms.Binding("FormState", global::LorlaTo.Properties.Settings.Default, "App_MainFormState", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DoubleBuffered = true;
            this.FormState = global::LorlaTo.Properties.Settings.Default.App_MainFormState;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(80, 80);
            this.MinimumSize = new System.Drawing.Size(916, 569);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LorlaTo";
            this.InnerLayout.ResumeLayout(false);
            this.InnerLayout.PerformLayout();
            this.LeftCommandPanel.ResumeLayout(false);
            this.LeftCommandPanel.PerformLayout();
            this.SurveyMenuStrip.ResumeLayout(false);
            this.ViewUnitsMenuStrip.ResumeLayout(false);
            this.AutosaveMenuStrip.ResumeLayout(false);
            this.WorkPanel.ResumeLayout(false);
            this.RightCommandPanel.ResumeLayout(false);
            this.RightCommandPanel.PerformLayout();
            this.AboutMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
