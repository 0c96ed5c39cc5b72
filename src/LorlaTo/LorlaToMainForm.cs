/*
 * Hosts the main window, which switches between a Discover view and a Survey view and routes menu,
 * keyboard and drag commands to them. The two mode buttons drive the switch: each ToggledChanging
 * handler deactivates the outgoing view, and leaving Survey can be refused there. Each
 * ToggledChanged handler then shows the incoming view, stores the mode in the StartMode setting
 * and updates the caption and the right-hand buttons. Most survey commands click SurveyBtn first
 * and then re-read CurrentMode, because that click may not take effect. Startup runs in a fixed
 * order: the constructor localizes texts and subscribes to SurveyView and project events, OnLoad
 * restores the saved mode and starts an update check, and OnShown offers the autosave, opens a
 * command-line file and subscribes to system events. A message filter sends mouse-wheel messages
 * to the window under the cursor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using LorlaTo.Controls;
using LorlaTo.Core.Activation;
using LorlaTo.Discover;
using LorlaTo.Localization;
using LorlaTo.Preferences;
using LorlaTo.Properties;
using LorlaTo.Reporter;
using LorlaTo.Survey;
using LorlaTo.Survey.Active;
using LorlaTo.Visual.Dialogs;
using Settings = LorlaTo.Properties.Settings;
using MenuItem = LorlaTo.Controls.MenuItem;
using RadioButton = LorlaTo.Controls.RadioButton;

namespace LorlaTo
{
    /// <summary>
    /// The FormState property is bound to the MainFormState setting in InitializeComponent with
    /// OnPropertyChanged, so the window state is read from settings when the form is built and
    /// pushed back as soon as it changes.
    /// </summary>
    public class LorlaToMainForm : RestorableForm, IMessageFilter
    {
        /// <summary>
        /// StartMode stores these as integers (Discover = 0, Survey = 1). Reordering them changes
        /// which mode a saved setting restores.
        /// </summary>
        public enum Mode
        {
            Discover,
            Survey
        }

        /// <summary>
        /// Win32 message number 0x020A.
        /// </summary>
        private const int WM_MOUSEWHEEL = 522;
        /// <summary>
        /// Assigned once in the constructor and never replaced; ActiveScanBtn_ToggledChanging hands
        /// this same instance to each ActiveScanForm it opens.
        /// </summary>
        private readonly NetworkListProvider m_ActiveScanNetworkListProvider;

        /// <summary>
        /// Reopening Preferences starts on the tab last shown.
        /// </summary>
        private PreferencesForm.Tab m_LastPreferencesTab = PreferencesForm.Tab.Discover;
        /// <summary>
        /// True only while a project change sets the button from code.
        /// </summary>
        private bool m_IsActiveScanFormSuppressed = false;

        /// <summary>
        /// Container that owns the context menu strips created with it and the update checker;
        /// disposing it in Dispose disposes those as well.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Docked to fill the same WorkPanel as SurveyView; the mode toggle handlers hide one view
        /// and show the other.
        /// </summary>
        private LorlaTo.Discover.DiscoverView DiscoverView;
        /// <summary>
        /// Public, unlike DiscoverView, and created hidden; SurveyBtn_ToggledChanged is what makes
        /// it visible.
        /// </summary>
        public SurveyView SurveyView;
        /// <summary>
        /// Its IsBusyChanged event, wired in InitializeComponent, stops Discover scanning while a
        /// check is running and restarts it afterwards.
        /// </summary>
        public LorlaTo.Update.Checker ApplicationUpdater;
        private System.Windows.Forms.TableLayoutPanel InnerLayout;
        private System.Windows.Forms.Panel WorkPanel;
        private System.Windows.Forms.FlowLayoutPanel RightCommandPanel;
        /// <summary>
        /// Opened by TopMenuBtn on click, laid out right to left; it has no Opening handler, so its
        /// items keep their designer enabled state.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip AboutMenuStrip;
        private LorlaTo.Controls.MenuItem Msc_AboutMenuItem;
        private LorlaTo.Controls.MenuItem Msc_CheckForUpdatesMenuItem;
        private System.Windows.Forms.FlowLayoutPanel LeftCommandPanel;
        private LorlaTo.Controls.RadioButton DiscoverBtn;
        private LorlaTo.Controls.RadioButton SurveyBtn;
        /// <summary>
        /// Set as SurveyBtn.Menu, so it opens from the survey button; its Opening handler
        /// recomputes every enabled and checked state before it appears.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip SurveyMenuStrip;
        private LorlaTo.Controls.MenuItem Srv_New_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_Open_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_Save_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_SaveAs_MenuItem;
        private LorlaTo.Controls.MenuSeparator Srv_0_MenuSeparator;
        /// <summary>
        /// Its dropdown starts with just Srv_2_MenuSeparator and Srv_ClearRecent_MenuItem;
        /// AdjustOpenRecentMenuItem inserts recent-file items above the separator and uses it to
        /// find where they end.
        /// </summary>
        private LorlaTo.Controls.MenuItem Srv_OpenRecent_MenuItem;
        private LorlaTo.Controls.MenuSeparator Srv_2_MenuSeparator;
        private LorlaTo.Controls.MenuItem Srv_ClearRecent_MenuItem;
        private LorlaTo.Controls.MenuItem Msc_ActivateMenuItem;
        private LorlaTo.Controls.Button ExportBtn;
        /// <summary>
        /// One dialog instance is reused for every Discover export, so SelectedPath from the last
        /// export is where the next folder picker starts.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog DiscoverExportFolderBrowserDialog;
        /// <summary>
        /// Only ToggledChanging is handled for this button; Toggled is set both by the user and
        /// from code on project changes, and the handler decides whether a user toggle goes
        /// through.
        /// </summary>
        private LorlaTo.Controls.ToggleButton ActiveScanBtn;
        private LorlaTo.Controls.Button TopMenuBtn;
        private LorlaTo.Controls.MenuItem Msc_FeedbackMenuItem;
        private LorlaTo.Controls.MenuItem Msc_UserGuideMenuItem;
        private LorlaTo.Controls.MenuItem Srv_Project_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_Zone_MenuItem;
        private LorlaTo.Controls.MenuSeparator Srv_1_MenuSeparator;
        private LorlaTo.Controls.MenuItem Srv_RenameProject_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_ChangeProjectDescription_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_RenameZone_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_ChangeZoneDescription_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_RemoveZone_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_Autosave_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_AutosaveDisable_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_AutosaveShortInterval_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_AutosaveRegularInterval_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_AutosaveLongInterval_MenuItem;
        /// <summary>
        /// Dropdown of Srv_Autosave_MenuItem with its own click handler per item; its check marks
        /// are refreshed by SurveyMenuStrip_Opening, not when this dropdown itself opens.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip AutosaveMenuStrip;
        private LorlaTo.Controls.MenuItem Srv_OpenSample_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_FirstSample_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_SecondSample_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_AddZone_MenuItem;
        private LorlaTo.Controls.MenuItem Msc_PreferencesMenuItem;
        private LorlaTo.Controls.MenuItem Srv_View_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_ZoomIn_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_ZoomOut_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_FitToView_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_ZoomToMeasurementArea_MenuItem;
        private LorlaTo.Controls.MenuSeparator Srv_3_Separator;
        private LorlaTo.Controls.MenuItem Srv_ViewUnits_MenuItem;
        /// <summary>
        /// Dropdown of Srv_ViewUnits_MenuItem; each item's Tag holds its ViewUnits value as a
        /// string, read by both SurveyMenuStrip_Opening and ViewUnitsMenuStrip_ItemClicked.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ViewUnitsMenuStrip;
        private LorlaTo.Controls.MenuItem Srv_Meters_MenuItem;
        private LorlaTo.Controls.MenuItem Srv_Feet_MenuItem;

        /// <summary>
        /// Hidden from the designer's property grid. The getter casts the stored int with no range
        /// check, so a bad stored value comes back as an undefined Mode, while the setter rejects
        /// such values.
        /// </summary>
        [Browsable(false)]
        public Mode CurrentMode
        {
            // The mode lives only in the StartMode setting, so it carries over to the next start.
            // The setter saves only on a real change.
            get { return (Mode) Settings.Default.StartMode; }
            set
            {
                // For example (Mode)2 fails IsDefined and throws, so only 0 or 1 reach StartMode
                // through this setter.
                if (false == System.Enum.IsDefined(typeof (Mode), value))
                {
                    throw new ArgumentOutOfRangeException("value", value, "The parameter value is out of range.");
                }
                int revisedValue = (int) value;

                if (Settings.Default.StartMode != revisedValue)
                {
                    Settings.Default.StartMode = revisedValue;
                    // Save writes every changed user setting at once, not only StartMode, so any
                    // other pending setting changes are persisted here too.
                    Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// The provider is created before InitializeComponent and shared by every active-scan
        /// dialog.
        /// </summary>
        public LorlaToMainForm()
        {
            m_ActiveScanNetworkListProvider = new NetworkListProvider();

            // Creates every control and wires the designer event handlers; the assignments below
            // dereference those controls, so they must come after this call.
            InitializeComponent();

            // The filter sees every message in this thread's loop, not only this form's.
            Application.AddMessageFilter(this);

            // Texts set in InitializeComponent are replaced here with Lang strings, so what the
            // user sees comes from the localization resources at run time.
            SurveyBtn.Text = Lang.APP_BTN_SURVEY;

            Srv_New_MenuItem.Text = Lang.APP_SRV_MI_CREATE_PROJECT;
            Srv_Open_MenuItem.Text = Lang.APP_SRV_MI_OPEN_PROJECT;
            Srv_OpenRecent_MenuItem.Text = Lang.APP_SRV_MI_OPEN_RECENT_PROJECT;
            Srv_ClearRecent_MenuItem.Text = Lang.APP_SRV_MI_RESET_RECENT_PROJECTS;
            Srv_OpenSample_MenuItem.Text = Lang.APP_SRV_MI_OPEN_SAMPLE_PROJECT;
            // Both sample items fill the same APP_SRV_MI_SAMPLE_PROJECT format, each with its own
            // sample name.
            Srv_FirstSample_MenuItem.Text = string.Format(Lang.APP_SRV_MI_SAMPLE_PROJECT,
                Lang.SRV_FIRST_SAMPLE_PROJECT_NAME);
            Srv_SecondSample_MenuItem.Text = string.Format(Lang.APP_SRV_MI_SAMPLE_PROJECT,
                Lang.SRV_SECOND_SAMPLE_PROJECT_NAME);
            Srv_Save_MenuItem.Text = Lang.APP_SRV_MI_SAVE_PROJECT;
            Srv_SaveAs_MenuItem.Text = Lang.APP_SRV_MI_SAVE_PROJECT_AS;
            Srv_Project_MenuItem.Text = Lang.APP_SRV_MI_PROJECT;
            Srv_RenameProject_MenuItem.Text = Lang.APP_SRV_MI_RENAME_PROJECT;
            Srv_ChangeProjectDescription_MenuItem.Text = Lang.APP_SRV_MI_DESCRIBE_PROJECT;
            Srv_Zone_MenuItem.Text = Lang.APP_SRV_MI_ZONE;
            Srv_AddZone_MenuItem.Text = Lang.APP_SRV_MI_ADD_ZONE;
            Srv_RenameZone_MenuItem.Text = Lang.APP_SRV_MI_RENAME_ZONE;
            Srv_ChangeZoneDescription_MenuItem.Text = Lang.APP_SRV_MI_DESCRIBE_ZONE;
            Srv_RemoveZone_MenuItem.Text = Lang.APP_SRV_MI_REMOVE_ZONE;
            Srv_View_MenuItem.Text = Lang.APP_SRV_MI_VIEW;
            Srv_ZoomIn_MenuItem.Text = Lang.APP_SRV_MI_ZOOM_IN;
            Srv_ZoomOut_MenuItem.Text = Lang.APP_SRV_MI_ZOOM_OUT;
            Srv_FitToView_MenuItem.Text = Lang.APP_SRV_MI_FIT_TO_VIEW;
            Srv_ZoomToMeasurementArea_MenuItem.Text = Lang.APP_SRV_MI_ZOOM_TO_MEASUREMENT_AREA;
            Srv_ViewUnits_MenuItem.Text = Lang.APP_SRV_MI_UNITS_TYPE;
            Srv_Meters_MenuItem.Text = string.Format(Lang.APP_SRV_MI_UNITS, Lang.GLOB_METERS);
            Srv_Feet_MenuItem.Text = string.Format(Lang.APP_SRV_MI_UNITS, Lang.GLOB_FEET);
            Srv_Autosave_MenuItem.Text = Lang.APP_SRV_MI_AUTOSAVE;
            Srv_AutosaveDisable_MenuItem.Text = Lang.APP_SRV_MI_DISABLE_AUTOSAVE;
            // The minute counts 1, 5 and 30 are literals written into the item texts; they are not
            // read from AutoSaveIntervalType or from the item Tags.
            Srv_AutosaveShortInterval_MenuItem.Text = string.Format(Lang.APP_SRV_MI_AUTOSAVE_INTERVAL, 1, Lang.GLOB_MIN);
            Srv_AutosaveRegularInterval_MenuItem.Text = string.Format(Lang.APP_SRV_MI_AUTOSAVE_INTERVAL, 5,
                Lang.GLOB_MIN);
            Srv_AutosaveLongInterval_MenuItem.Text = string.Format(Lang.APP_SRV_MI_AUTOSAVE_INTERVAL, 30, Lang.GLOB_MIN);

            DiscoverBtn.Text = Lang.APP_BTN_DISCOVER;
            ExportBtn.Text = Lang.APP_BTN_EXPORT;
            ActiveScanBtn.Text = Lang.APP_BTN_ACTIVE_SCAN;

            Msc_PreferencesMenuItem.Text = Lang.APP_MI_PREFERENCES;
            Msc_ActivateMenuItem.Text = string.Format(Lang.APP_MI_ACTIVATION, Lang.GLOB_PRODUCT_NAME);
            Msc_CheckForUpdatesMenuItem.Text = Lang.APP_MI_UPDATE;
            Msc_FeedbackMenuItem.Text = Lang.APP_MI_REPORT;
            Msc_UserGuideMenuItem.Text = Lang.APP_MI_USER_GUIDE;
            Msc_AboutMenuItem.Text = Lang.APP_MI_ABOUT;

            // SurveyView events drive the right-hand buttons: HasSurveyChanged and
            // IsWorkViewBusyChanged update ActiveScanBtn, CanExportChanged updates ExportBtn, and
            // WorkModeChanged shows one of the two and hides the other in scan, calibration and
            // visualization modes.
            SurveyView.HasSurveyChanged += SurveyView_HasSurveyChanged;
            SurveyView.CanExportChanged += SurveyView_CanExportChanged;
            SurveyView.IsWorkViewBusyChanged += SurveyView_IsWorkViewBusyChanged;
            SurveyView.WorkModeChanged += SurveyView_WorkModeChanged;
            
            // These keep the caption following the current project, including its name and
            // file-path changes, across each project switch.
            SurveyView.ProjectManagement.CurrentProjectChanging += ProjectManagement_CurrentProjectChanging;
            SurveyView.ProjectManagement.CurrentProjectChanged += ProjectManagement_CurrentProjectChanged;
        }

        /// <summary>
        /// Survey caption: project name plus file name, for example "Office (office.netspw)"; the
        /// name alone while unsaved; the survey label when there is no project. It falls back to
        /// the product name only when the mode is neither value.
        /// </summary>
        private void AdjustCaption()
        {
            // Text must be set on the UI thread, and this method is also reached from project
            // event handlers; Invoke re-runs it there and blocks until it finishes.
            if (InvokeRequired)
            {
                Action action = AdjustCaption;
                Invoke(action);
                return;
            }

            if (CurrentMode == Mode.Survey)
            {
                Project project = SurveyView.ProjectManagement.CurrentProject;
                string title;
                if (project != null)
                {
                    if (null != project.FilePath)
                    {
                        // Only the file name goes into the caption; the folder part of FilePath is
                        // dropped.
                        string fileName = Path.GetFileName(project.FilePath);
                        title = project.Name + " (" + fileName + ")";
                    }
                    else
                    {
                        title = project.Name;
                    }
                }
                else
                {
                    title = Lang.GLOB_SURVEY;
                }
                // The product name goes in as argument 0 and the title as argument 1; how they
                // combine is decided by the APP_CAPT_NORMAL format string.
                title = string.Format(Lang.APP_CAPT_NORMAL, Lang.GLOB_PRODUCT_NAME, title);

                Text = title;
                return;
            }

            if (Mode.Discover == CurrentMode)
            {
                string title = string.Format(Lang.APP_CAPT_NORMAL, Lang.GLOB_PRODUCT_NAME, Lang.GLOB_DISCOVER);

                Text = title;
                return;
            }
            Text = Lang.GLOB_PRODUCT_NAME;
        }

        /// <summary>
        /// base.OnLoad raises the Load event before the saved mode is restored below.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // PerformClick runs the toggle handlers, which show the view and set CurrentMode. A
            // stored value outside the enum toggles neither button.
            switch ((Mode) Properties.Settings.Default.StartMode)
            {
                case Mode.Discover:
                    DiscoverBtn.PerformClick();
                    break;
                case Mode.Survey:
                    SurveyBtn.PerformClick();
                    break;
            }

            // CurrentDeployment throws unless the app was deployed by ClickOnce, so
            // IsNetworkDeployed must be tested first.
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed
                && System.Deployment.Application.ApplicationDeployment.CurrentDeployment.IsFirstRun)
            {
                // Records the current time in SysEventsLastSent on the first run after a ClickOnce
                // install or update, and saves straight away.
                Settings.Default.SysEventsLastSent = DateTime.Now;
                Settings.Default.Save();
            }

            if (Program.Base.IsPreviousInstanceCrashed)
            {
                // Cleared before the dialog, so the crash report is offered only once.
                Program.Base.IsPreviousInstanceCrashed = false;

                // Reporter.View.Instance is one shared window, also opened in Feedback mode by
                // Msc_FeedbackMenuItem_Click.
                Reporter.View.Instance.ShowDialog(Reporter.View.Mode.LastClosing, this);
            }

            // The startup check passes true and a three-second delay. The menu command passes
            // false and no delay.
            ApplicationUpdater.CheckForUpdates(true, TimeSpan.FromSeconds(3));
        }

        /// <summary>
        /// The autosave prompt runs before command-line handling. If the autosave is restored, the
        /// activation argument is ignored. "No" erases the autosave file, and any other result
        /// leaves it in place.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // base.OnShown raises Shown first; by then the window is on screen, so the prompts
            // below appear over a visible main form.
            base.OnShown(e);

            bool isProjectRestored = false;
            // Only the presence of the autosave file triggers the prompt; its content is not
            // checked before asking.
            if (File.Exists(SurveyView.ProjectManagement.AutoSave.FilePath))
            {
                DialogResult dr = MsgBox.Show(this, MsgBox.IconType.Question,
                    Lang.SRV_MB_CAPT_RESTORE_PROJECT,
                    Lang.SRV_MB_RESTORE_PROJECT, MsgBox.Buttons.YesNo);

                switch (dr)
                {
                    case DialogResult.Yes:
                        isProjectRestored = true;
                        SurveyView.TryLoadProjectFromFile(SurveyView.ProjectManagement.AutoSave.FilePath, false);
                        break;
                    case DialogResult.No:
                        SurveyView.ProjectManagement.AutoSave.EraseFile();
                        break;
                }
            }

            if (!isProjectRestored)
            {
                // ActivationArguments is null when the app was not started through activation.
                // Only the first argument is opened.
                string[] args = AppDomain.CurrentDomain.SetupInformation.ActivationArguments?.ActivationData;
                if (args != null)
                {
                    if (0 < args.Length)
                    {
                        // OpenFile switches to survey mode and loads; a path that does not exist
                        // is ignored, leaving the mode restored in OnLoad.
                        OpenFile(args[0]);
                    }
                }
            }

            // AutoImport's bool result picks between an information and an error message box;
            // nothing is shown when the setting is off.
            if (Settings.Default.IsAutoimportSettingsEnabled)
            {
                if (AppConfigComponent.AutoImport())
                {
                    MsgBox.Show(this, MsgBox.IconType.Information, Lang.APP_MB_CAPT_SETTINGS_AUTOIMPORT,
                        Lang.APP_MB_SETTINGS_IMPORTED, MsgBox.Buttons.Ok);
                }
                else
                {
                    MsgBox.Show(this, MsgBox.IconType.Error, Lang.APP_MB_CAPT_SETTINGS_AUTOIMPORT,
                        Lang.APP_MB_SETTINGS_IMPORT_FAILED, MsgBox.Buttons.Ok);
                }
            }

            // SystemEvents events are static and keep the form referenced. They are removed in
            // OnFormClosing once closing goes ahead.
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // An Application.Exit call closes without asking about the project. Any other reason
            // lets TryCloseProject refuse, and that cancels the close. The system-event handlers
            // stay attached in that case.
            if (CloseReason.ApplicationExitCall != e.CloseReason)
            {
                if (SurveyView.TryCloseProject())
                {
                    // Discover is deactivated once the project has closed, before the form goes
                    // away.
                    DiscoverView.Activate(false);

                    SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
                    SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;
                }
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// KeyPreview is set, so these shortcuts reach the form before child controls. Zoom and
        /// undo apply only while the survey view is visible.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);

            // Every shortcut handled here needs Ctrl; Shift is read only in the Ctrl+S case.
            if (args.Control)
            {
                // Zoom and undo require the visible survey view, but the N, O and S cases in the
                // next switch run whatever view is visible.
                if (SurveyView.Visible)
                {
                    switch (args.KeyCode)
                    {
                        // Keypad and main-row keys map to the same action: Add with Oemplus,
                        // Subtract with OemMinus, NumPad0 with D0.
                        case Keys.Add:
                        case Keys.Oemplus:
                            SurveyView.SurveyWorkView.ZoomIn();
                            break;
                        case Keys.Subtract:
                        case Keys.OemMinus:
                            SurveyView.SurveyWorkView.ZoomOut();
                            break;
                        case Keys.D0:
                        case Keys.NumPad0:
                            SurveyView.SurveyWorkView.ZoomFit();
                            break;
                        // None of the cases in this switch sets SuppressKeyPress or Handled, so
                        // the focused control still receives the key.
                        case Keys.Z:
                            SurveyView.SurveyWorkView.Undo();
                            break;
                    }
                }

                switch (args.KeyCode)
                {
                    case Keys.N:
                        // A mode switch can be refused, so CurrentMode is checked again after the
                        // click before acting.
                        SurveyBtn.PerformClick();
                        if (CurrentMode == Mode.Survey && Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectCreationPossibility))
                        {
                            SurveyView.TryCreateProject();
                        }
                        // SuppressKeyPress also sets Handled, so the key is not passed on to the
                        // focused control, even when the mode switch was refused.
                        args.SuppressKeyPress = true;
                        break;
                    case Keys.O:
                        SurveyBtn.PerformClick();
                        if (CurrentMode == Mode.Survey)
                        {
                            SurveyView.OpenProject();
                        }
                        args.SuppressKeyPress = true;
                        break;
                    // Needs only the change feature; unlike N and O, it neither clicks SurveyBtn
                    // nor checks CurrentMode first.
                    case Keys.S:
                        if (Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
                        {
                            if (args.Shift)
                            {
                                // true selects Save As, matching Srv_SaveAs_MenuItem_Click; false
                                // matches Srv_Save_MenuItem_Click.
                                SurveyView.Save(true);
                            }
                            else
                            {
                                SurveyView.Save(false);
                            }
                        }
                        args.SuppressKeyPress = true;
                        break;
                }
            }
        }

        protected override void OnDragEnter(DragEventArgs args)
        {
            base.OnDragEnter(args);

            // Rejects by default. Only a single dropped file with a .netspw or .netspu extension
            // is accepted.
            args.Effect = DragDropEffects.None;

            string[] files = args.Data.GetData(DataFormats.FileDrop) as string[];
            // GetData gives null when the drag holds no file list, and the as cast gives null for
            // any other data type; both leave the effect at None.
            if (files != null)
            {
                if (1 == files.Length)
                {
                    // GetExtension keeps the leading dot, hence ".netspw"; a path without an
                    // extension returns an empty string and is rejected.
                    string extension = Path.GetExtension(files[0]);
                    if (extension.Equals(".netspw", StringComparison.InvariantCultureIgnoreCase)
                        || extension.Equals(".netspu", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Copy is reported to the drag source, so the source is not told to move
                        // or delete its file.
                        args.Effect = DragDropEffects.Copy;
                    }
                }
            }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            // Drop follows a DragEnter that accepted exactly one file, so index 0 is present.
            string[] fileDrop = e.Data.GetData(DataFormats.FileDrop) as string[];

            // A refused switch leaves CurrentMode at Discover, and the dropped file is not loaded.
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey)
            {
                SurveyView.TryLoadProjectFromFile(fileDrop[0]);
            }
        }

        /// <summary>
        /// Public entry also used for the first activation argument in OnShown; it follows the same
        /// switch-then-load steps as a drag and drop.
        /// </summary>
        public void OpenFile(string name)
        {
            // A path that does not exist is ignored without a message.
            if (File.Exists(name))
            {
                SurveyBtn.PerformClick();
                if (CurrentMode == Mode.Survey)
                {
                    SurveyView.TryLoadProjectFromFile(name);
                }
            }
        }

        /// <summary>
        /// Both dialogs must return OK before anything is written: first the export selector, then
        /// the folder picker.
        /// </summary>
        private void ExportDiscoverTable()
        {
            ExportSelectorForm form = new ExportSelectorForm();
            // The exporter gets a copy of the current network list, taken when the dialog opens.
            Exporter exporter = new Exporter(DiscoverView.Networks.Values.ToList());

            // ReSharper disable once ObjectCreationAsStatement
            new ExportSelectorPresenter(form, exporter);

            if (DialogResult.OK == form.ShowDialog())
            {
                if (DialogResult.OK == DiscoverExportFolderBrowserDialog.ShowDialog())
                {
                    // Export failures are logged as warnings and reported. Cancelling either
                    // dialog does nothing.
                    try
                    {
                        exporter.ExportTo(DiscoverExportFolderBrowserDialog.SelectedPath);

                        MsgBox.Show(this, MsgBox.IconType.Information, "Success", "Successfully exported.",
                            MsgBox.Buttons.Ok);
                    }
                    catch (Exception ex)
                    {
                        // The exception goes to the log, while the user only gets a fixed message
                        // without details.
                        Program.Debugger.Log(Core.Diagnostics.ImportanceType.Warning, ex, "Discover export error.");

                        MsgBox.Show(this, MsgBox.IconType.Error, "Fail", "An error has occured while exporting.",
                            MsgBox.Buttons.Ok);
                    }
                }
            }
        }

        /// <summary>
        /// Called from SurveyMenuStrip_Opening, so the Open recent dropdown is rebuilt from the
        /// RecentFiles setting each time the survey menu opens.
        /// </summary>
        private void AdjustOpenRecentMenuItem()
        {
            MenuItem item = Srv_OpenRecent_MenuItem;
            StringCollection recentFiles;
            // A settings value that cannot be read counts as an empty list.
            try
            {
                recentFiles = Settings.Default.RecentFiles;
            }
            catch (Exception)
            {
                recentFiles = null;
            }
            // A null list covers both a failed read and a setting with no value; either disables
            // the item.
            if (recentFiles == null || recentFiles.Count == 0)
            {
                // Items built on an earlier opening stay in the dropdown on this path; they are
                // removed only when the list is not empty.
                item.Enabled = false;
            }
            else
            {
                item.Enabled = true;

                // Earlier recent-file entries were inserted at the top. This removes MenuItems
                // from the front until it meets the separator, which is not a MenuItem. The
                // separator and "Clear list" are kept. The loop depends on that separator staying
                // in the dropdown.
                while (item.DropDownItems[0] is MenuItem)
                {
                    // The click handler is detached before removal, so the discarded item no
                    // longer refers to this form.
                    item.DropDownItems[0].Click -= Srv_RecentFile_MenuItem_Click;
                    item.DropDownItems.RemoveAt(0);
                }

                MenuItem subitem;

                List<string> fileNames = new List<string>(recentFiles.Count);
                // Walks the stored list backwards and drops paths that no longer exist, so
                // numbering stays contiguous. Each entry is then inserted at index 0, which
                // reverses it again. Stored [A, B, C] shows as "1. A", "2. B", "3. C".
                for (int i = recentFiles.Count - 1; i >= 0; i--)
                {
                    // File.Exists also returns false for a path it cannot check, such as one with
                    // invalid characters, so such entries are hidden as well.
                    if (File.Exists(recentFiles[i]))
                    {
                        fileNames.Add(recentFiles[i]);
                    }
                }
                // Paths longer than 50 characters become root + "…" + tail. The tail is cut back
                // to start at a directory separator. For a 70-character path on "C:\", the last 50
                // − 3 − 1 = 46 characters are kept. The result is at most 50 characters.
                int maxFilePathLen = 50;
                // Example: stored [A, B, C] gives fileNames [C, B, A]; i = 0 puts "3. C" at the
                // top, then "2. B" and "1. A" are each inserted above it.
                for (var i = 0; i < fileNames.Count; i++)
                {
                    string name = fileNames[i];
                    // A path of exactly 50 characters is shown in full; one of 51 or more is
                    // shortened.
                    if (maxFilePathLen < name.Length)
                    {
                        string drive = Path.GetPathRoot(name);

                        string nameTail = name.Substring(name.Length - (maxFilePathLen - drive.Length - 1));
                        // The first separator in the tail is searched for, so only the partial
                        // leading folder name is cut: "ects\net\a.netspw" becomes "\net\a.netspw",
                        // and the item reads "C:\…\net\a.netspw".
                        int nameTailSlashNdx = nameTail.IndexOf(Path.DirectorySeparatorChar);
                        // Without a separator in the tail, the cut falls inside the final name and
                        // the tail is kept as it is.
                        if (nameTailSlashNdx != -1)
                        {
                            nameTail = nameTail.Substring(nameTailSlashNdx);
                        }
                        // A longer root, such as a network share, leaves fewer characters for the
                        // tail under the same 50 limit.
                        name = drive + "…" + nameTail;
                    }

                    subitem = new MenuItem();
                    // Tag keeps the full path, because the text may be shortened.
                    subitem.Text = string.Format("{0}. {1}", fileNames.Count - i, name);
                    subitem.Tag = fileNames[i];
                    // Same padding as the designer-built items, so recent files line up with Clear
                    // list.
                    subitem.Padding = new Padding(10, 2, 0, 2);
                    subitem.Click += Srv_RecentFile_MenuItem_Click;

                    item.DropDownItems.Insert(0, subitem);
                }
            }
        }

        /// <summary>
        /// Leaving survey mode is refused when the survey view will not deactivate, and the survey
        /// button stays toggled.
        /// </summary>
        private void DiscoverBtn_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (false == SurveyView.Activate(false))
            {
                args.Cancel = true;
            }
        }

        private void DiscoverBtn_ToggledChanged(object sender, EventArgs e)
        {
            // ToggledChanged also fires for the button being released, so only the one turning on
            // acts.
            if ((sender as RadioButton).Toggled)
            {
                SurveyView.Visible = false;

                DiscoverView.Visible = true;
                DiscoverView.Activate(true);

                // Setting CurrentMode saves StartMode, so the next start opens in Discover.
                CurrentMode = Mode.Discover;

                AdjustCaption();

                // Export is shown and enabled without a condition in Discover; the licence feature
                // is checked only when it is clicked.
                ExportBtn.Visible = true;
                ExportBtn.Enabled = true;

                // ActiveScanBtn is shown again only by SurveyBtn_ToggledChanged or
                // SurveyView_WorkModeChanged.
                ActiveScanBtn.Visible = false;
            }
        }

        /// <summary>
        /// This handler never cancels, so entering survey mode is not refused here; only leaving it
        /// can be.
        /// </summary>
        private void SurveyBtn_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            DiscoverView.Activate(false);
        }

        private void SurveyBtn_ToggledChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Toggled)
            {
                DiscoverView.Visible = false;

                SurveyView.Visible = true;
                SurveyView.Activate(true);

                // Stores Survey in StartMode, so the next start opens in this mode.
                CurrentMode = Mode.Survey;

                AdjustCaption();

                // Export shows only in visualization, and active scan in the other work modes.
                ActiveScanBtn.Visible = SurveyView.WorkMode != SurveyWorkView.ViewMode.Visualization;
                ExportBtn.Visible = SurveyView.WorkMode == SurveyWorkView.ViewMode.Visualization;
                // CanExport is read now; later changes arrive through SurveyView_CanExportChanged.
                ExportBtn.Enabled = SurveyView.CanExport;
            }
        }

        /// <summary>
        /// Recomputed on every opening, so the enabled and checked states reflect mode, project and
        /// settings at that moment rather than being tracked through events.
        /// </summary>
        private void SurveyMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool isSurveyMode = (Mode.Survey == CurrentMode);
            bool hasSurvey = SurveyView.HasSurvey;

            // Save, Save As, Project and Zone need a loaded survey in survey mode; View and
            // Autosave need only survey mode.
            Srv_Save_MenuItem.Enabled = isSurveyMode && hasSurvey;
            Srv_SaveAs_MenuItem.Enabled = isSurveyMode && hasSurvey;
            Srv_Project_MenuItem.Enabled = isSurveyMode && hasSurvey;
            Srv_Zone_MenuItem.Enabled = isSurveyMode && hasSurvey;
            Srv_View_MenuItem.Enabled = isSurveyMode;
            Srv_Autosave_MenuItem.Enabled = isSurveyMode;

            // Zoom items depend only on hasSurvey, because their parent View item is already
            // disabled outside survey mode.
            Srv_ZoomIn_MenuItem.Enabled = hasSurvey;
            Srv_ZoomOut_MenuItem.Enabled = hasSurvey;
            Srv_FitToView_MenuItem.Enabled = hasSurvey;
            Srv_ZoomToMeasurementArea_MenuItem.Enabled = hasSurvey;

            // The && stops CurrentProject being read when there is no survey. At least two zones
            // are required so one remains after removal.
            Srv_RemoveZone_MenuItem.Enabled = hasSurvey
                                              && 2 <= SurveyView.ProjectManagement.CurrentProject.Zones.Count;

            foreach (MenuItem unitsItem in Srv_ViewUnits_MenuItem.DropDown.Items)
            {
                // Unit items carry their numeric setting value as a string Tag ("0" meters, "1"
                // feet). Any item here without a numeric Tag makes Parse throw.
                unitsItem.Checked = Settings.Default.ViewUnits == Int32.Parse((string) unitsItem.Tag);
            }

            // With one of the four values stored, exactly one autosave item ends up checked.
            Srv_AutosaveDisable_MenuItem.Checked = Settings.Default.SurveyAutoSaveIntervalType ==
                                                      AutoSaveIntervalType.Disable;
            Srv_AutosaveShortInterval_MenuItem.Checked = Settings.Default.SurveyAutoSaveIntervalType ==
                                                        AutoSaveIntervalType.ShortInterval;
            Srv_AutosaveRegularInterval_MenuItem.Checked = Settings.Default.SurveyAutoSaveIntervalType ==
                                                          AutoSaveIntervalType.RegularInterval;
            Srv_AutosaveLongInterval_MenuItem.Checked = Settings.Default.SurveyAutoSaveIntervalType ==
                                                       AutoSaveIntervalType.LongInterval;

            AdjustOpenRecentMenuItem();
        }

        /// <summary>
        /// Same steps as Ctrl+N in OnKeyDown: switch to survey mode, re-check the mode, then check
        /// the creation feature.
        /// </summary>
        private void Srv_New_MenuItem_Click(object sender, EventArgs e)
        {
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey && Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectCreationPossibility))
            {
                SurveyView.TryCreateProject();
            }
        }

        /// <summary>
        /// Same steps as Ctrl+O; no licence feature is checked for opening.
        /// </summary>
        private void Srv_Open_MenuItem_Click(object sender, EventArgs e)
        {
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey)
            {
                SurveyView.OpenProject();
            }
        }

        /// <summary>
        /// The file may have gone since the menu was built; the path is passed on as it is.
        /// </summary>
        private void Srv_RecentFile_MenuItem_Click(object sender, EventArgs e)
        {
            string name = (string)((MenuItem)sender).Tag;
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey)
            {
                SurveyView.TryLoadProjectFromFile(name);
            }
        }

        /// <summary>
        /// Clears and saves the stored list, then has SurveyView refresh its own recent-project
        /// buttons; this dropdown is rebuilt the next time the menu opens.
        /// </summary>
        private void Srv_ClearRecent_MenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.RecentFiles.Clear();
            Settings.Default.Save();

            SurveyView.AdjustOpenRecentProjectButtons();
        }

        /// <summary>
        /// Loads built-in sample data rather than a file, and no feature is checked.
        /// </summary>
        private void Srv_FirstSample_MenuItem_Click(object sender, EventArgs e)
        {
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey)
            {
                SurveyView.TryLoadProjectFromData(SampleProject.HomeOfficeAndFamilySpace);
            }
        }

        private void Srv_SecondSample_MenuItem_Click(object sender, EventArgs e)
        {
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey)
            {
                SurveyView.TryLoadProjectFromData(SampleProject.SingleFamilyHouse);
            }
        }

        /// <summary>
        /// Unlike Ctrl+S, the menu command first switches to survey mode and checks CurrentMode.
        /// </summary>
        private void Srv_Save_MenuItem_Click(object sender, EventArgs e)
        {
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey && Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                SurveyView.Save(false);
            }
        }

        private void Srv_SaveAs_MenuItem_Click(object sender, EventArgs e)
        {
            SurveyBtn.PerformClick();
            if (CurrentMode == Mode.Survey && Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                SurveyView.Save(true);
            }
        }

        /// <summary>
        /// The feature is checked before the mode switch here, whereas New and Open switch first
        /// and check afterwards.
        /// </summary>
        private void Srv_RenameProject_MenuItem_Click(object sender, EventArgs args)
        {
            if (Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                SurveyBtn.PerformClick();
                if (CurrentMode == Mode.Survey && SurveyView.ProjectManagement.CurrentProject != null)
                {
                    InlineStringForm stringForm = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_PROJECT,
                        Lang.SRV_TB_PROJECT_NAME);
                    stringForm.Value = SurveyView.ProjectManagement.CurrentProject.Name;
                    stringForm.CanBeEmpty = false;
                    // The name is assigned only on OK; the form is disposed whatever the result.
                    if (stringForm.ShowDialog(this) == DialogResult.OK)
                    {
                        SurveyView.ProjectManagement.CurrentProject.Name = stringForm.Value;
                    }
                    stringForm.Dispose();
                }
            }
        }

        private void Srv_ChangeProjectDescription_MenuItem_Click(object sender, EventArgs args)
        {
            if (Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                SurveyBtn.PerformClick();
                if (CurrentMode == Mode.Survey && SurveyView.ProjectManagement.CurrentProject != null)
                {
                    MultilineStringForm msForm = new MultilineStringForm(Lang.SRV_TB_CAPT_DESCRIBE_PROJECT,
                        Lang.SRV_TB_PROJECT_DESCRIPTION);
                    msForm.Value = SurveyView.ProjectManagement.CurrentProject.Description;
                    // Unlike the project name, an empty description is accepted.
                    msForm.CanBeEmpty = true;
                    if (msForm.ShowDialog(this) == DialogResult.OK)
                    {
                        SurveyView.ProjectManagement.CurrentProject.Description = msForm.Value;
                    }
                    msForm.Dispose();
                }
            }
        }

        /// <summary>
        /// Zone creation is checked against the count after adding, so a project with 2 zones asks
        /// for 3; both checks run before the mode switch.
        /// </summary>
        private void Srv_AddZone_MenuItem_Click(object sender, EventArgs e)
        {
            if (Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility)
                && Program.Base.Activator.UsingFeature(AppFeature.SurveyZoneCreationPossibility, SurveyView.ProjectManagement.CurrentProject.Zones.Count + 1))
            {
                SurveyBtn.PerformClick();
                if (CurrentMode == Mode.Survey)
                {
                    SurveyView.CreateZone();
                }
            }
        }

        private void Srv_RenameZone_MenuItem_Click(object sender, EventArgs args)
        {
            if (Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                SurveyBtn.PerformClick();
                if (CurrentMode == Mode.Survey && SurveyView.ProjectManagement.CurrentZone != null)
                {
                    InlineStringForm stringForm = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_ZONE, Lang.SRV_TB_ZONE_NAME);
                    stringForm.Value = SurveyView.ProjectManagement.CurrentZone.Name;
                    stringForm.CanBeEmpty = false;
                    string revisedValue;
                    bool needAnotherTry;
                    // Repeats while the name is taken and the user declines the suggested
                    // alternative. The same form is reused, so the typed text is kept. A cancel,
                    // or an unchanged name (case-sensitive), leaves revisedValue null and nothing
                    // is renamed.
                    do
                    {
                        needAnotherTry = false;
                        revisedValue = null;
                        if (stringForm.ShowDialog(this) == DialogResult.OK
                            && false == SurveyView.ProjectManagement.CurrentZone.Name.Equals(stringForm.Value))
                        {
                            // Returns a name unique within the project. A result different from
                            // the input means the typed name was taken.
                            revisedValue = ProjectManagement.GetRevisedName(SurveyView.ProjectManagement.CurrentProject, stringForm.Value);
                            if (false == stringForm.Value.Equals(revisedValue))
                            {
                                // SRV_MB_ZONE_NAME_EXISTS receives the typed name and the
                                // suggestion; any answer other than No keeps revisedValue, and the
                                // zone is renamed to the suggestion.
                                string message = string.Format(Lang.SRV_MB_ZONE_NAME_EXISTS, stringForm.Value,
                                    revisedValue);
                                if (DialogResult.No ==
                                    MsgBox.Show(this, MsgBox.IconType.Question, Lang.SRV_MB_CAPT_ZONE_NAME_EXISTS,
                                        message, MsgBox.Buttons.YesNo))
                                {
                                    needAnotherTry = true;
                                }
                            }
                        }
                    } while (needAnotherTry);
                    if (revisedValue != null)
                    {
                        SurveyView.ProjectManagement.CurrentZone.Name = revisedValue;
                    }
                    stringForm.Dispose();
                }
            }
        }

        private void Srv_ChangeZoneDescription_MenuItem_Click(object sender, EventArgs args)
        {
            if (Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                SurveyBtn.PerformClick();
                if (CurrentMode == Mode.Survey && SurveyView.ProjectManagement.CurrentZone != null)
                {
                    MultilineStringForm msForm = new MultilineStringForm(Lang.SRV_TB_CAPT_DESCRIBE_ZONE,
                        string.Format(Lang.SRV_TB_ZONE_DESCRIPTION, 120));
                    msForm.Value = SurveyView.ProjectManagement.CurrentZone.Description;
                    msForm.CanBeEmpty = true;
                    msForm.MaxLength = 120;
                    // The description is written only when it differs from the current one, so an
                    // OK with no edits changes nothing.
                    if (msForm.ShowDialog(this) == DialogResult.OK
                        && false == SurveyView.ProjectManagement.CurrentZone.Description.Equals(msForm.Value))
                    {
                        SurveyView.ProjectManagement.CurrentZone.Description = msForm.Value;
                    }
                    msForm.Dispose();
                }
            }
        }

        private void Srv_RemoveZone_MenuItem_Click(object sender, EventArgs e)
        {
            if (Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectChangePossibility))
            {
                SurveyBtn.PerformClick();
                // The same two-zone rule as SurveyMenuStrip_Opening, checked again at click time
                // together with a current zone being set.
                if (CurrentMode == Mode.Survey && SurveyView.ProjectManagement.CurrentZone != null
                    && 2 <= SurveyView.ProjectManagement.CurrentProject.Zones.Count)
                {
                    DialogResult dr = MsgBox.Show(this, MsgBox.IconType.Question,
                        Lang.SRV_MB_CAPT_REMOVE_ZONE,
                        Lang.SRV_MB_REMOVE_ZONE,
                        MsgBox.Buttons.YesNo);
                    if (dr == DialogResult.Yes)
                    {
                        // Removal happens before the new current zone is picked, so Zones[0] is
                        // never the removed zone. HasChanges is set so it counts as unsaved.
                        SurveyView.ProjectManagement.CurrentProject.Zones.Remove(SurveyView.ProjectManagement.CurrentZone);
                        SurveyView.ProjectManagement.CurrentProject.HasChanges = true;
                        SurveyView.ProjectManagement.CurrentZone = SurveyView.ProjectManagement.CurrentProject.Zones[0];
                    }
                }
            }
        }

        /// <summary>
        /// Menu zoom commands build the matching key event, so they share OnKeyDown's visibility
        /// check and key mapping.
        /// </summary>
        private void Srv_ZoomIn_MenuItem_Click(object sender, EventArgs e)
        {
            KeyEventArgs args = new KeyEventArgs(Keys.Oemplus | Keys.Control);
            OnKeyDown(args);
        }

        private void Srv_ZoomOut_MenuItem_Click(object sender, EventArgs e)
        {
            KeyEventArgs args = new KeyEventArgs(Keys.OemMinus | Keys.Control);
            OnKeyDown(args);
        }

        private void Srv_FitToView_MenuItem_Click(object sender, EventArgs e)
        {
            // NumPad0 is mapped to ZoomFit in OnKeyDown, the same as D0.
            KeyEventArgs args = new KeyEventArgs(Keys.NumPad0 | Keys.Control);
            OnKeyDown(args);
        }

        private void Srv_ZoomToMeasurementArea_MenuItem_Click(object sender, EventArgs e)
        {
            KeyEventArgs args = new KeyEventArgs(Keys.NumPad1 | Keys.Control);
            OnKeyDown(args);
        }

        /// <summary>
        /// The handler is on the units strip, so sender is that strip and the loop covers only its
        /// meter and feet items.
        /// </summary>
        private void ViewUnitsMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Checks work like radio buttons: only the clicked item stays checked.
            if (sender is ContextMenuStrip menu)
            {
                // The loop casts every item to MenuItem, so each item in this strip has to be a
                // MenuItem.
                foreach (MenuItem item in menu.Items)
                {
                    item.Checked = item == e.ClickedItem;
                }
            }
            Settings.Default.ViewUnits = Int32.Parse((string) e.ClickedItem.Tag);
        }

        private void Srv_AutosaveDisable_MenuItem_Click(object sender, EventArgs args)
        {
            // Turning autosave off needs no licence feature, while each interval does. The setting
            // is written only on a real change.
            if (AutoSaveIntervalType.Disable != Settings.Default.SurveyAutoSaveIntervalType)
            {
                Settings.Default.SurveyAutoSaveIntervalType = AutoSaveIntervalType.Disable;
            }
        }

        /// <summary>
        /// A refused feature check leaves the setting as it was; the check marks are corrected the
        /// next time the survey menu opens.
        /// </summary>
        private void Srv_AutosaveShortInterval_MenuItem_Click(object sender, EventArgs args)
        {
            if (AutoSaveIntervalType.ShortInterval != Settings.Default.SurveyAutoSaveIntervalType
                && Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectAutoSavePossibility))
            {
                Settings.Default.SurveyAutoSaveIntervalType = AutoSaveIntervalType.ShortInterval;
            }
        }

        private void Srv_AutosaveRegularInterval_MenuItem_Click(object sender, EventArgs args)
        {
            if (AutoSaveIntervalType.RegularInterval != Settings.Default.SurveyAutoSaveIntervalType
                && Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectAutoSavePossibility))
            {
                Settings.Default.SurveyAutoSaveIntervalType = AutoSaveIntervalType.RegularInterval;
            }
        }

        private void Srv_AutosaveLongInterval_MenuItem_Click(object sender, EventArgs args)
        {
            if (AutoSaveIntervalType.LongInterval != Settings.Default.SurveyAutoSaveIntervalType
                && Program.Base.Activator.UsingFeature(AppFeature.SurveyProjectAutoSavePossibility))
            {
                Settings.Default.SurveyAutoSaveIntervalType = AutoSaveIntervalType.LongInterval;
            }
        }

        /// <summary>
        /// The button does different things by mode: Discover exports the network table, Survey
        /// opens the export form for the current project.
        /// </summary>
        private void ExportBtn_Click(object sender, EventArgs e)
        {
            // A StartMode outside Mode matches neither case, and the click does nothing.
            switch (CurrentMode)
            {
                case Mode.Discover:
                    if (Program.Base.Activator.UsingFeature(AppFeature.DiscoverExportPossibility))
                    {
                        ExportDiscoverTable();
                    }
                    break;
                case Mode.Survey:
                    // With no project open, Export in survey mode does nothing.
                    if (SurveyView.ProjectManagement.CurrentProject != null)
                    {
                        // Sample projects can be exported without the export feature.
                        if (SurveyView.ProjectManagement.CurrentProject.IsSampleProject
                            || Program.Base.Activator.UsingFeature(AppFeature.SurveyExportPossibility))
                        {
                            // The whole ProjectManagement is passed rather than the project alone.
                            Program.Base.ShowSurveyExportForm(SurveyView.ProjectManagement);
                        }
                    }
                    break;
            }
        }

        private void Msc_PreferencesMenuItem_Click(object sender, EventArgs e)
        {
            PreferencesForm form = new PreferencesForm();
            // The last tab is remembered only while this form lives.
            form.CurrentTab = m_LastPreferencesTab;
            form.ShowDialog(this);
            // CurrentTab is read back before Dispose, whatever the dialog result.
            m_LastPreferencesTab = form.CurrentTab;
            form.Dispose();

            // Both views are told to reload settings whatever the dialog result.
            DiscoverView.PerformSettingsChanged();
            SurveyView.PerformSettingsChanged();
        }

        private void Msc_ActivateMenuItem_Click(object sender, EventArgs args)
        {
            Program.Base.ShowActivationForm();
        }

        private void Msc_CheckForUpdatesMenuItem_Click(object sender, EventArgs e)
        {
            ApplicationUpdater.CheckForUpdates(false, TimeSpan.Zero);
        }

        private void Msc_FeedbackMenuItem_Click(object sender, EventArgs e)
        {
            // A single shared report window is used. ShowDialog on a form that is already visible
            // throws, so a visible one is only restored from minimised.
            if (!Reporter.View.Instance.Visible)
            {
                Reporter.View.Instance.ShowDialog(Reporter.View.Mode.Feedback, this);
            }
            else if (Reporter.View.Instance.WindowState == FormWindowState.Minimized)
            {
                Reporter.View.Instance.WindowState = FormWindowState.Normal;
            }
        }

        private void Msc_UserGuideMenuItem_Click(object sender, EventArgs e)
        {
            Browser.Browse(UriList.UT_USER_GUIDE);
        }

        private void Msc_AboutMenuItem_Click(object sender, EventArgs args)
        {
            Program.Base.ShowAboutForm();
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs args)
        {
            // Discover scanning stops on suspend or lock and restarts on resume, logon or unlock.
            // Survey mode ignores these events.
            if (CurrentMode == Mode.Discover)
            {
                // PowerModes.StatusChange and any other value leave the view as it is.
                switch (args.Mode)
                {
                    case PowerModes.Resume:
                        DiscoverView.Activate(true);
                        break;
                    case PowerModes.Suspend:
                        DiscoverView.Activate(false);
                        break;
                }
            }
        }

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs args)
        {
            if (CurrentMode == Mode.Discover)
            {
                // Other reasons, such as remote connects and disconnects, leave Discover as it is.
                switch (args.Reason)
                {
                    case SessionSwitchReason.SessionLogon:
                    case SessionSwitchReason.SessionUnlock:
                        DiscoverView.Activate(true);
                        break;
                    case SessionSwitchReason.SessionLogoff:
                    case SessionSwitchReason.SessionLock:
                        DiscoverView.Activate(false);
                        break;
                }
            }
        }

        private void AdjustActiveScanBtn()
        {
            // Active scan needs a survey and an idle work view.
            ActiveScanBtn.Enabled = SurveyView.HasSurvey && !SurveyView.IsWorkViewBusy;
        }

        private void SurveyView_HasSurveyChanged(object sender, EventArgs e)
        {
            // These events may arrive off the UI thread, so each handler re-enters itself through
            // Invoke.
            if (ActiveScanBtn.InvokeRequired)
            {
                // The array carries sender and e, so the call on the UI thread receives the same
                // arguments.
                ActiveScanBtn.Invoke(new EventHandler(SurveyView_HasSurveyChanged), new[] {sender, e});
                return;
            }

            AdjustActiveScanBtn();

            // Setting Toggled from code still raises ToggledChanging. The flag makes that handler
            // skip both the dialog and the clearing of profiles, so a project change only mirrors
            // the snapshot state.
            m_IsActiveScanFormSuppressed = true;
            // A snapshot with two profiles toggles the button on; no snapshot, or one with zero
            // profiles, turns it off.
            ActiveScanBtn.Toggled = SurveyView.ProjectManagement.CurrentSnapshot != null
                                    && 0 != SurveyView.ProjectManagement.CurrentSnapshot.ActiveScanProfiles.Count;
            // Reset straight after, so the next user toggle runs the dialog path again.
            m_IsActiveScanFormSuppressed = false;
        }

        private void SurveyView_CanExportChanged(object sender, EventArgs e)
        {
            if (ExportBtn.InvokeRequired)
            {
                ExportBtn.Invoke(new EventHandler(SurveyView_CanExportChanged), new[] {sender, e});
                return;
            }

            ExportBtn.Enabled = SurveyView.CanExport;
        }

        private void SurveyView_IsWorkViewBusyChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(SurveyView_IsWorkViewBusyChanged), new[] {sender, e});
                return;
            }

            AdjustActiveScanBtn();
        }

        /// <summary>
        /// Reroutes mouse-wheel messages to the window under the cursor rather than the focused
        /// one. Returning true swallows the original message. That only happens when the target is
        /// a different window that belongs to a control in this process. If the cursor is over the
        /// window that already gets the message, it passes through unchanged, so the message is not
        /// sent back to itself.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_MOUSEWHEEL)
            {
                // LParam carries screen coordinates: x in the low 16 bits, y in the high 16 bits.
                // For example, 0x00C80064 gives x = 100, y = 200.
                Point position = new Point(unchecked((short) m.LParam.ToInt64()), unchecked((short) (m.LParam.ToInt64() >> 16)));

                // WindowFromPoint returns the handle of the window at that screen point, or
                // IntPtr.Zero when there is none.
                IntPtr targetHandle = WindowFromPoint(position);
                if (targetHandle != IntPtr.Zero && targetHandle != m.HWnd && Control.FromHandle(targetHandle) != null)
                {
                    // SendMessage runs the target's window procedure before returning, with the
                    // same WParam and LParam, so wheel delta, key state and position are
                    // unchanged.
                    SendMessage(targetHandle, m.Msg, m.WParam, m.LParam);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs before Toggled flips, so Toggled still holds the old state. Turning off clears the
        /// snapshot's profiles. Turning on needs the feature and a confirmed dialog, and otherwise
        /// the change is cancelled. CurrentSnapshot must be non-null on both paths.
        /// </summary>
        private void ActiveScanBtn_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (false == m_IsActiveScanFormSuppressed)
            {
                if (ActiveScanBtn.Toggled)
                {
                    // A new empty list replaces the stored one instead of clearing it in place.
                    SurveyView.ProjectManagement.CurrentSnapshot.ActiveScanProfiles =
                        new List<string>();
                }
                else if (Program.Base.Activator.UsingFeature(AppFeature.SurveyActiveScanPossibility))
                {
                    ActiveScanForm asForm = new ActiveScanForm(m_ActiveScanNetworkListProvider);
                    // Any result other than Cancel counts as confirmation and stores the SSIDs
                    // checked in the dialog.
                    if (asForm.ShowDialog(this) == DialogResult.Cancel)
                    {
                        args.Cancel = true;
                    }
                    else
                    {
                        SurveyView.ProjectManagement.CurrentSnapshot.ActiveScanProfiles =
                            asForm.CheckedNetworkSsids;
                    }
                    asForm.Dispose();
                }
                else
                {
                    args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The mode is not checked, so StartScan also runs in survey mode when the checker goes
        /// idle.
        /// </summary>
        private void ApplicationUpdater_IsBusyChanged(object sender, EventArgs e)
        {
            if (ApplicationUpdater.IsBusy)
            {
                // Discover scanning is paused while the update checker is busy.
                DiscoverView.StopScan();
            }
            else
            {
                DiscoverView.StartScan();
            }
        }

        private void SurveyView_WorkModeChanged(object sender, EventArgs e)
        {
            // Other work modes leave both buttons as they are.
            switch (SurveyView.WorkMode)
            {
                case SurveyWorkView.ViewMode.Scan:
                case SurveyWorkView.ViewMode.Calibration:
                    ActiveScanBtn.Show();
                    ExportBtn.Hide();
                    break;
                case SurveyWorkView.ViewMode.Visualization:
                    ActiveScanBtn.Hide();
                    ExportBtn.Show();
                    break;
            }
        }

        /// <summary>
        /// Handlers are detached from the outgoing project before the change and attached to the
        /// incoming one after. The caption then tracks only the current project.
        /// </summary>
        private void ProjectManagement_CurrentProjectChanging(object sender, EventArgs args)
        {
            // Null when no project was open before the change.
            if (SurveyView.ProjectManagement.CurrentProject != null)
            {
                SurveyView.ProjectManagement.CurrentProject.NameChanged -= CurrentProject_NameChanged;
                SurveyView.ProjectManagement.CurrentProject.FilePathChanged -= CurrentProject_FilePathChanged;
            }
        }

        private void ProjectManagement_CurrentProjectChanged(object sender, EventArgs args)
        {
            if (SurveyView.ProjectManagement.CurrentProject != null)
            {
                SurveyView.ProjectManagement.CurrentProject.NameChanged += CurrentProject_NameChanged;
                SurveyView.ProjectManagement.CurrentProject.FilePathChanged += CurrentProject_FilePathChanged;
            }
            // Runs even when the new project is null, so the caption falls back to the survey
            // label.
            AdjustCaption();
        }

        private void CurrentProject_NameChanged(object sender, EventArgs args)
        {
            AdjustCaption();
        }

        private void CurrentProject_FilePathChanged(object sender, EventArgs args)
        {
            AdjustCaption();
        }

        /// <summary>
        /// Controls in the Controls tree are disposed by base.Dispose; components covers parts
        /// outside that tree, such as the menu strips and the checker.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a table with the mode buttons top left, the command buttons top right
        /// and WorkPanel spanning both columns below, holding both views.
        /// </summary>
        private void InitializeComponent()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LorlaToMainForm));
            this.InnerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.LeftCommandPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.DiscoverBtn = new LorlaTo.Controls.RadioButton();
            this.SurveyBtn = new LorlaTo.Controls.RadioButton();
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
            this.SurveyView = new LorlaTo.SurveyView();
            this.DiscoverView = new LorlaTo.Discover.DiscoverView();
            this.RightCommandPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.TopMenuBtn = new LorlaTo.Controls.Button();
            this.AboutMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Msc_PreferencesMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_ActivateMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_CheckForUpdatesMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_FeedbackMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_UserGuideMenuItem = new LorlaTo.Controls.MenuItem();
            this.Msc_AboutMenuItem = new LorlaTo.Controls.MenuItem();
            this.ActiveScanBtn = new LorlaTo.Controls.ToggleButton();
            this.ExportBtn = new LorlaTo.Controls.Button();
            this.DiscoverExportFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.ApplicationUpdater = new LorlaTo.Update.Checker(this.components);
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
            this.LeftCommandPanel.Controls.Add(this.DiscoverBtn);
            this.LeftCommandPanel.Controls.Add(this.SurveyBtn);
            this.LeftCommandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LeftCommandPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftCommandPanel.Margin = new System.Windows.Forms.Padding(0);
            this.LeftCommandPanel.Name = "LeftCommandPanel";
            this.LeftCommandPanel.Size = new System.Drawing.Size(254, 46);
            this.LeftCommandPanel.TabIndex = 7;
            this.LeftCommandPanel.WrapContents = false;
            // 
            // DiscoverBtn
            // 
            this.DiscoverBtn.AutoSize = true;
            this.DiscoverBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.DiscoverBtn.BackColorOnDisabled = System.Drawing.Color.Transparent;
            this.DiscoverBtn.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.DiscoverBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.DiscoverBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.DiscoverBtn.BackColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.DiscoverBtn.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.DiscoverBtn.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.DiscoverBtn.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.DiscoverBtn.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.DiscoverBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.DiscoverBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.DiscoverBtn.BorderColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.DiscoverBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.DiscoverBtn.ForeColor = System.Drawing.Color.Black;
            this.DiscoverBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.DiscoverBtn.ForeColorOnFocus = System.Drawing.Color.Black;
            this.DiscoverBtn.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.DiscoverBtn.ForeColorOnMouseHover = System.Drawing.Color.Black;
            this.DiscoverBtn.ForeColorOnToggled = System.Drawing.Color.Black;
            imageVariant1.Image = global::LorlaTo.Properties.Resources.Btn_Discover_32x32;
            imageVariant2.Image = global::LorlaTo.Properties.Resources.Btn_Discover_64x64;
            imageVariant2.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.DiscoverBtn.Image.Variants.Add(imageVariant1);
            this.DiscoverBtn.Image.Variants.Add(imageVariant2);
            this.DiscoverBtn.Location = new System.Drawing.Point(0, 0);
            this.DiscoverBtn.Margin = new System.Windows.Forms.Padding(0);
            this.DiscoverBtn.Menu = null;
            this.DiscoverBtn.MinimumSize = new System.Drawing.Size(125, 44);
            this.DiscoverBtn.Name = "DiscoverBtn";
            this.DiscoverBtn.Padding = new System.Windows.Forms.Padding(10, 3, 2, 2);
            this.DiscoverBtn.PictureTextSpace = 4;
            this.DiscoverBtn.Size = new System.Drawing.Size(129, 46);
            this.DiscoverBtn.TabIndex = 1;
            this.DiscoverBtn.Text = "DISCOVER";
            this.DiscoverBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DiscoverBtn.Toggled = false;
            this.DiscoverBtn.ToggledChanging += new System.ComponentModel.CancelEventHandler(this.DiscoverBtn_ToggledChanging);
            this.DiscoverBtn.ToggledChanged += new System.EventHandler(this.DiscoverBtn_ToggledChanged);
            // 
            // SurveyBtn
            // 
            this.SurveyBtn.AutoSize = true;
            this.SurveyBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.SurveyBtn.BackColorOnDisabled = System.Drawing.Color.Transparent;
            this.SurveyBtn.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.SurveyBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.SurveyBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.SurveyBtn.BackColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.SurveyBtn.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.SurveyBtn.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.SurveyBtn.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.SurveyBtn.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.SurveyBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.SurveyBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.SurveyBtn.BorderColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.SurveyBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.SurveyBtn.ForeColor = System.Drawing.Color.Black;
            this.SurveyBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.SurveyBtn.ForeColorOnFocus = System.Drawing.Color.Black;
            this.SurveyBtn.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.SurveyBtn.ForeColorOnMouseHover = System.Drawing.Color.Black;
            this.SurveyBtn.ForeColorOnToggled = System.Drawing.Color.Black;
            imageVariant3.Image = global::LorlaTo.Properties.Resources.Btn_Survey_32x32;
            imageVariant4.Image = global::LorlaTo.Properties.Resources.Btn_Survey_64x64;
            imageVariant4.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.SurveyBtn.Image.Variants.Add(imageVariant3);
            this.SurveyBtn.Image.Variants.Add(imageVariant4);
            this.SurveyBtn.Location = new System.Drawing.Point(129, 0);
            this.SurveyBtn.Margin = new System.Windows.Forms.Padding(0);
            this.SurveyBtn.Menu = this.SurveyMenuStrip;
            this.SurveyBtn.MinimumSize = new System.Drawing.Size(125, 44);
            this.SurveyBtn.Name = "SurveyBtn";
            this.SurveyBtn.Padding = new System.Windows.Forms.Padding(10, 3, 2, 2);
            this.SurveyBtn.PictureTextSpace = 4;
            this.SurveyBtn.Size = new System.Drawing.Size(125, 46);
            this.SurveyBtn.TabIndex = 2;
            this.SurveyBtn.Text = "SURVEY";
            this.SurveyBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SurveyBtn.Toggled = false;
            this.SurveyBtn.ToggledChanging += new System.ComponentModel.CancelEventHandler(this.SurveyBtn_ToggledChanging);
            this.SurveyBtn.ToggledChanged += new System.EventHandler(this.SurveyBtn_ToggledChanged);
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
            this.Srv_ChangeProjectDescription_MenuItem});
            this.Srv_Project_MenuItem.Name = "Srv_Project_MenuItem";
            this.Srv_Project_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_Project_MenuItem.Size = new System.Drawing.Size(169, 22);
            this.Srv_Project_MenuItem.Text = "Project";
            // 
            // Srv_RenameProject_MenuItem
            // 
            this.Srv_RenameProject_MenuItem.Name = "Srv_RenameProject_MenuItem";
            this.Srv_RenameProject_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_RenameProject_MenuItem.Size = new System.Drawing.Size(187, 22);
            this.Srv_RenameProject_MenuItem.Text = "Rename...";
            this.Srv_RenameProject_MenuItem.Click += new System.EventHandler(this.Srv_RenameProject_MenuItem_Click);
            // 
            // Srv_ChangeProjectDescription_MenuItem
            // 
            this.Srv_ChangeProjectDescription_MenuItem.Name = "Srv_ChangeProjectDescription_MenuItem";
            this.Srv_ChangeProjectDescription_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ChangeProjectDescription_MenuItem.Size = new System.Drawing.Size(187, 22);
            this.Srv_ChangeProjectDescription_MenuItem.Text = "Change description...";
            this.Srv_ChangeProjectDescription_MenuItem.Click += new System.EventHandler(this.Srv_ChangeProjectDescription_MenuItem_Click);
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
            this.Srv_ZoomIn_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Oemplus)));
            this.Srv_ZoomIn_MenuItem.Size = new System.Drawing.Size(222, 22);
            this.Srv_ZoomIn_MenuItem.Text = "Zoom in";
            this.Srv_ZoomIn_MenuItem.Click += new System.EventHandler(this.Srv_ZoomIn_MenuItem_Click);
            // 
            // Srv_ZoomOut_MenuItem
            // 
            this.Srv_ZoomOut_MenuItem.Name = "Srv_ZoomOut_MenuItem";
            this.Srv_ZoomOut_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_ZoomOut_MenuItem.ShortcutKeyDisplayString = "Ctrl+-";
            this.Srv_ZoomOut_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.OemMinus)));
            this.Srv_ZoomOut_MenuItem.Size = new System.Drawing.Size(222, 22);
            this.Srv_ZoomOut_MenuItem.Text = "Zoom out";
            this.Srv_ZoomOut_MenuItem.Click += new System.EventHandler(this.Srv_ZoomOut_MenuItem_Click);
            // 
            // Srv_FitToView_MenuItem
            // 
            this.Srv_FitToView_MenuItem.Name = "Srv_FitToView_MenuItem";
            this.Srv_FitToView_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.Srv_FitToView_MenuItem.ShortcutKeyDisplayString = "Ctrl+0";
            this.Srv_FitToView_MenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.NumPad0)));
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
            this.WorkPanel.Controls.Add(this.SurveyView);
            this.WorkPanel.Controls.Add(this.DiscoverView);
            this.WorkPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WorkPanel.Location = new System.Drawing.Point(0, 46);
            this.WorkPanel.Margin = new System.Windows.Forms.Padding(0);
            this.WorkPanel.Name = "WorkPanel";
            this.WorkPanel.Size = new System.Drawing.Size(1280, 674);
            this.WorkPanel.TabIndex = 5;
            // 
            // SurveyView
            // 
            this.SurveyView.CanExport = false;
            this.SurveyView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SurveyView.Location = new System.Drawing.Point(0, 0);
            this.SurveyView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SurveyView.Name = "SurveyView";
            this.SurveyView.Size = new System.Drawing.Size(1280, 674);
            this.SurveyView.TabIndex = 3;
            this.SurveyView.Visible = false;
            // 
            // DiscoverView
            // 
            this.DiscoverView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DiscoverView.BackColor = System.Drawing.SystemColors.Window;
            this.DiscoverView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DiscoverView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DiscoverView.Location = new System.Drawing.Point(0, 0);
            this.DiscoverView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.DiscoverView.Name = "DiscoverView";
            this.DiscoverView.Size = new System.Drawing.Size(1280, 674);
            this.DiscoverView.TabIndex = 2;
            // 
            // RightCommandPanel
            // 
            this.RightCommandPanel.AutoSize = true;
            this.RightCommandPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.RightCommandPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.RightCommandPanel.Controls.Add(this.TopMenuBtn);
            this.RightCommandPanel.Controls.Add(this.ActiveScanBtn);
            this.RightCommandPanel.Controls.Add(this.ExportBtn);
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
            imageVariant5.Image = global::LorlaTo.Properties.Resources.Btn_TopOptions_24x24;
            imageVariant6.Image = global::LorlaTo.Properties.Resources.Btn_TopOptions_30x30;
            imageVariant6.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant7.Image = global::LorlaTo.Properties.Resources.Btn_TopOptions_36x36;
            imageVariant7.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant8.Image = global::LorlaTo.Properties.Resources.Btn_TopOptions_48x48;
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
            this.TopMenuBtn.TabIndex = 5;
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
            // ActiveScanBtn
            // 
            this.ActiveScanBtn.AutoSize = true;
            this.ActiveScanBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.ActiveScanBtn.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.ActiveScanBtn.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.ActiveScanBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ActiveScanBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ActiveScanBtn.BackColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.ActiveScanBtn.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.ActiveScanBtn.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.ActiveScanBtn.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.ActiveScanBtn.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.ActiveScanBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ActiveScanBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ActiveScanBtn.BorderColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(195)))), ((int)(((byte)(217)))));
            this.ActiveScanBtn.CausesValidation = false;
            this.ActiveScanBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ActiveScanBtn.Enabled = false;
            this.ActiveScanBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.ActiveScanBtn.ForeColor = System.Drawing.Color.Black;
            this.ActiveScanBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.ActiveScanBtn.ForeColorOnFocus = System.Drawing.Color.Black;
            this.ActiveScanBtn.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.ActiveScanBtn.ForeColorOnMouseHover = System.Drawing.Color.Black;
            this.ActiveScanBtn.ForeColorOnToggled = System.Drawing.Color.Black;
            imageVariant9.Image = global::LorlaTo.Properties.Resources.SrvAs_Off_38x24;
            imageVariant10.Image = global::LorlaTo.Properties.Resources.SrvAs_Off_48x30;
            imageVariant10.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant11.Image = global::LorlaTo.Properties.Resources.SrvAs_Off_57x36;
            imageVariant11.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant12.Image = global::LorlaTo.Properties.Resources.SrvAs_Off_76x48;
            imageVariant12.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.ActiveScanBtn.Image.Variants.Add(imageVariant9);
            this.ActiveScanBtn.Image.Variants.Add(imageVariant10);
            this.ActiveScanBtn.Image.Variants.Add(imageVariant11);
            this.ActiveScanBtn.Image.Variants.Add(imageVariant12);
            this.ActiveScanBtn.Location = new System.Drawing.Point(842, 0);
            this.ActiveScanBtn.Margin = new System.Windows.Forms.Padding(0);
            this.ActiveScanBtn.Menu = null;
            this.ActiveScanBtn.Name = "ActiveScanBtn";
            this.ActiveScanBtn.Padding = new System.Windows.Forms.Padding(6, 3, 10, 2);
            this.ActiveScanBtn.PictureTextSpace = 2;
            this.ActiveScanBtn.Size = new System.Drawing.Size(148, 46);
            this.ActiveScanBtn.TabIndex = 4;
            this.ActiveScanBtn.Text = "ACTIVE SCAN";
            this.ActiveScanBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ActiveScanBtn.Toggled = false;
            imageVariant13.Image = global::LorlaTo.Properties.Resources.SrvAs_On_38x24;
            imageVariant14.Image = global::LorlaTo.Properties.Resources.SrvAs_On_48x30;
            imageVariant14.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant15.Image = global::LorlaTo.Properties.Resources.SrvAs_On_57x36;
            imageVariant15.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant16.Image = global::LorlaTo.Properties.Resources.SrvAs_On_76x48;
            imageVariant16.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.ActiveScanBtn.ToggledImage.Variants.Add(imageVariant13);
            this.ActiveScanBtn.ToggledImage.Variants.Add(imageVariant14);
            this.ActiveScanBtn.ToggledImage.Variants.Add(imageVariant15);
            this.ActiveScanBtn.ToggledImage.Variants.Add(imageVariant16);
            this.ActiveScanBtn.UseMnemonic = false;
            this.ActiveScanBtn.ToggledChanging += new System.ComponentModel.CancelEventHandler(this.ActiveScanBtn_ToggledChanging);
            // 
            // ExportBtn
            // 
            this.ExportBtn.AutoSize = true;
            this.ExportBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.ExportBtn.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.ExportBtn.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.ExportBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ExportBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ExportBtn.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.ExportBtn.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.ExportBtn.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.ExportBtn.BorderColorOnFocusCues = System.Drawing.Color.Transparent;
            this.ExportBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ExportBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(225)))), ((int)(((byte)(236)))));
            this.ExportBtn.Enabled = false;
            this.ExportBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.ExportBtn.ForeColor = System.Drawing.Color.Black;
            this.ExportBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.ExportBtn.ForeColorOnFocus = System.Drawing.Color.Black;
            this.ExportBtn.ForeColorOnMouseDown = System.Drawing.Color.Black;
            this.ExportBtn.ForeColorOnMouseHover = System.Drawing.Color.Black;
            imageVariant17.Image = global::LorlaTo.Properties.Resources.Btn_Back_24x24;
            imageVariant18.Image = global::LorlaTo.Properties.Resources.Btn_Back_30x30;
            imageVariant18.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant19.Image = global::LorlaTo.Properties.Resources.Btn_Back_36x36;
            imageVariant19.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant20.Image = global::LorlaTo.Properties.Resources.Btn_Back_48x48;
            imageVariant20.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.ExportBtn.Image.Variants.Add(imageVariant17);
            this.ExportBtn.Image.Variants.Add(imageVariant18);
            this.ExportBtn.Image.Variants.Add(imageVariant19);
            this.ExportBtn.Image.Variants.Add(imageVariant20);
            this.ExportBtn.Location = new System.Drawing.Point(743, 0);
            this.ExportBtn.Margin = new System.Windows.Forms.Padding(0);
            this.ExportBtn.Menu = null;
            this.ExportBtn.MinimumSize = new System.Drawing.Size(0, 44);
            this.ExportBtn.Name = "ExportBtn";
            this.ExportBtn.Padding = new System.Windows.Forms.Padding(6, 3, 10, 2);
            this.ExportBtn.PictureTextSpace = 2;
            this.ExportBtn.Size = new System.Drawing.Size(99, 46);
            this.ExportBtn.TabIndex = 3;
            this.ExportBtn.Text = "EXPORT";
            this.ExportBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ExportBtn.Click += new System.EventHandler(this.ExportBtn_Click);
            // 
            // ApplicationUpdater
            // 
            this.ApplicationUpdater.ParentForm = this;
            this.ApplicationUpdater.IsBusyChanged += new System.EventHandler(this.ApplicationUpdater_IsBusyChanged);
            // 
            // LorlaToMainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.InnerLayout);
            this.DataBindings.Add(new System.Windows.Forms.Binding("FormState", global::LorlaTo.Properties.Settings.Default, "MainFormState", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DoubleBuffered = true;
            this.FormState = global::LorlaTo.Properties.Settings.Default.MainFormState;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(80, 80);
            this.MinimumSize = new System.Drawing.Size(916, 569);
            this.Name = "LorlaToMainForm";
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

        /// <summary>
        /// System.Drawing.Point has the same layout as Win32 POINT (two ints), so it is passed by
        /// value.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
        private static extern IntPtr WindowFromPoint(Point pt);

        /// <summary>
        /// Parameters are IntPtr, so message values pass at pointer size in both 32-bit and 64-bit
        /// processes.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
    }
}
