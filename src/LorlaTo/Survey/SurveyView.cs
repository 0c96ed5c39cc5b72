/*
 * Drives the survey screen as a small state machine over four modes: Empty, SurveySettings,
 * Calibration and Work. Each mode has its own set of visible panels, and AdjustControlsForViewMode
 * applies it from m_ViewMode. A project enters in one of three ways: created new, read from a
 * file, or built from sample data. Every one of these paths first calls TryCloseProject, which can
 * refuse or prompt to save. Loaded projects then pass through SetProject, which picks the first
 * zone and snapshot in App.Components.ProjectManagement and refreshes the inner work view. The
 * busy and mode events of that work view are re-exposed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using LorlaTo.Drawing;
using LorlaTo.Controls;
using LorlaTo.Localization;
using LorlaTo.Visual.Controls;
using LorlaTo.Visual.Printing;
using LorlaTo.Visual.Dialogs;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Rendering;
using LorlaTo.Core.Survey;
using LorlaTo.Core.Spot;
using LorlaTo.Core.Localization;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey
{
	/// <summary>
	/// Survey (Wi-Fi mapping) view.
	/// </summary>
	public partial class SurveyView : UserControl
	{
		#region Fields

		/// <summary>
		/// Current screen mode. Assigning it changes nothing on screen until
		/// AdjustControlsForViewMode runs, so every assignment below is followed by that call.
		/// </summary>
		private Mode m_ViewMode;
		/// <summary>
		/// Backing field for HasSurvey. TryCloseProject reads the field directly and does its
		/// prompting and clearing only while it is true.
		/// </summary>
		private bool m_HasSurvey;
		/// <summary>
		/// Backing field for CanExport. Assigning through the property raises CanExportChanged,
		/// while the constructor writes the field directly and raises nothing.
		/// </summary>
		private bool m_CanExport;
		private GroupingType m_GroupingType;

		private System.ComponentModel.IContainer components;
		private LorlaTo.Controls.CustomSplitContainer m_SplitContainer;
		private LorlaTo.Controls.ToggleButton m_StopResume_Button;
		private LorlaTo.Controls.LorlaToTreeView m_NetworksTreeView;
		/// <summary>
		/// Map and heatmap surface. IsWorkViewBusyChanged and WorkModeChanged hand their
		/// subscribers straight to its events.
		/// </summary>
		private SurveyWorkView m_SurveyWorkView;
		private LorlaTo.Controls.BorderedPanel m_FooterPanel;
		private LorlaTo.Visual.Controls.ImageBox m_Legend_ImageBox;
		private LorlaTo.Visual.Controls.ImageButton m_OpenProject_Button;
		private LorlaTo.Visual.Controls.ImageButton m_Undo_Button;
		private LorlaTo.Controls.BorderedPanel m_FooterPanelSurveySettings;
		private System.Windows.Forms.NumericUpDown m_CalibrationNumericUpDown;
		private LorlaTo.Controls.Label m_CalibrationLabel;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel1;
		private LorlaTo.Controls.BorderedPanel m_SidebarFooterPanel;
		private LorlaTo.Controls.BorderedPanel m_PanelSidebarBackground;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel2;
		private LorlaTo.Controls.BorderedPanel m_PanelFooterBackground;
		private LorlaTo.Controls.BorderedPanel m_PanelWorkSurveyBackground;
		private LorlaTo.Controls.ProgressView m_ProgressView;
		private LorlaTo.Controls.BorderedPanel m_SidebarFooterWorkView;
		private LorlaTo.Controls.Button m_ButtonViewSettings;
		private LorlaTo.Controls.Button m_ButtonSidebarSettings;
		private LorlaTo.Controls.Label m_RecentProjects_Label;
		private LorlaTo.Visual.Controls.ImageButton m_SurveySettingsContinue_Button;
		private LorlaTo.Visual.Controls.ImageButton m_SurveySettingsBack_Button;
		private LorlaTo.Controls.Label m_ClickToScan_Label;
		private LorlaTo.Controls.Label m_NoNetworks_Label;
		private System.Windows.Forms.TableLayoutPanel m_InnerLayout;
		private LorlaTo.Controls.Separator m_SurveySeparator;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel3;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel4;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel5;
		private LorlaTo.Visual.Controls.ImageButton m_CreateProject_Button;
		private LorlaTo.Controls.Button m_VisualizationType_Button;
		private System.Windows.Forms.ContextMenuStrip m_VisualizationType_ContextMenuStrip;
		private ZoneCreationPageControl m_ZoneCreationPage;
		private System.Windows.Forms.ContextMenuStrip m_ZoneListMenuStrip;
		private LorlaTo.Controls.Button m_ZoneListButton;
		private System.Windows.Forms.TableLayoutPanel m_SnapshotsWorkViewLayout;
		private LorlaTo.Controls.SnapshotListControl m_SnapshotListControl;
		private System.Windows.Forms.TableLayoutPanel m_RecentProjectsLayout_TableLayoutPanel;
		/// <summary>
		/// The two sample buttons carry a SampleProjectType in Tag, set in the constructor.
		/// </summary>
		private LorlaTo.Visual.Controls.ImageButton m_OpenSampleProject_0_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenSampleProject_1_Button;
		/// <summary>
		/// The ten recent-project buttons are filled in index order 0 to 9 by
		/// AdjustOpenRecentProjectButtons.
		/// </summary>
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_9_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_8_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_7_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_6_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_5_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_4_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_3_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_2_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_1_Button;
		private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_0_Button;
		/// <summary>
		/// Shows the full path of each recent-project button, while the button text holds only the
		/// file name.
		/// </summary>
		private System.Windows.Forms.ToolTip m_RecentProjects_ToolTip;
		/// <summary>
		/// Passive, Active and Troubleshootings get text but no Tag in the constructor; the other
		/// visualization items each get a VisualizationType Tag.
		/// </summary>
		private LorlaTo.Controls.MenuItem m_Passive_MenuItem;
		private LorlaTo.Controls.MenuItem m_Signal_MenuItem;
		private LorlaTo.Controls.MenuItem m_Sir_MenuItem;
		private LorlaTo.Controls.MenuItem m_AccessPointQuantity_MenuItem;
		private LorlaTo.Controls.MenuItem m_BandCoverage_MenuItem;
		private LorlaTo.Controls.MenuItem m_PhyModeCoverage_MenuItem;
		private LorlaTo.Controls.MenuItem m_Active_MenuItem;
		private LorlaTo.Controls.MenuItem m_DownloadSpeed_MenuItem;
		private LorlaTo.Controls.MenuItem m_UploadSpeed_MenuItem;
		private LorlaTo.Controls.MenuItem m_WirelessTransmitRate_MenuItem;
		private LorlaTo.Controls.MenuItem m_Troubleshootings_MenuItem;
		private LorlaTo.Controls.MenuItem m_LowSignal_MenuItem;
		private LorlaTo.Controls.MenuItem m_OverlappingChannels_MenuItem;
		private LorlaTo.Controls.MenuItem m_LowDownloadSpeed_MenuItem;
		private LorlaTo.Controls.MenuItem m_LowUploadSpeed_MenuItem;
		private LorlaTo.Controls.Button m_CalibrationUnits_Button;
		private System.Windows.Forms.ContextMenuStrip m_CalibrationUnits_ContextMenuStrip;
		private LorlaTo.Controls.MenuItem m_Meters_MenuItem;
		private LorlaTo.Controls.MenuItem m_Feet_MenuItem;
		private System.Windows.Forms.FlowLayoutPanel m_NoNetworks_FlowLayoutPanel;
		private LorlaTo.Visual.Controls.ImageBox m_LeftLegendIcon_ImageBox;
		private LorlaTo.Visual.Controls.ImageBox m_RightLegendIcon_ImageBox;
		private LorlaTo.Controls.MenuStrip m_SnapshotContext_MenuStrip;
		private LorlaTo.Controls.MenuItem m_RenameSnapshot_MenuItem;
		private LorlaTo.Controls.MenuItem m_ChangeSnapshotDescription_MenuItem;
		private LorlaTo.Controls.MenuSeparator m_SnapshotContext_0_MenuSeparator;
		private LorlaTo.Controls.MenuItem m_RemoveSnapshot_MenuItem;
		private LorlaTo.Controls.MenuStrip m_NewSnapshot_MenuStrip;
		private LorlaTo.Controls.MenuItem m_AddSnapshot_MenuItem;
		private LorlaTo.Controls.MenuItem m_MergeSnapshots_MenuItem;

		#endregion
		#region Properties

		/// <summary>
		/// Occurs when current survey availability has been changed.
		/// </summary>
		public event EventHandler HasSurveyChanged;

		/// <summary>
		/// Occurs when survey export availability has been changed.
		/// </summary>
		public event EventHandler CanExportChanged;

		/// <summary>
		/// Occurs when the availability of survey work has been changed.
		/// </summary>
		public event EventHandler IsWorkViewBusyChanged
		{
			// The handler is attached to m_SurveyWorkView itself, so this accessor dereferences
			// that field and needs the designer-created control to exist.
			add { m_SurveyWorkView.IsBusyChanged += value; }
			remove { m_SurveyWorkView.IsBusyChanged -= value; }
		}

		/// <summary>
		/// Occurs when the mode of survey work has been changed.
		/// </summary>
		public event EventHandler WorkModeChanged
		{
			add { m_SurveyWorkView.ModeChanged += value; }
			remove { m_SurveyWorkView.ModeChanged -= value; }
		}

		/// <summary>
		/// Whether the survey has been loaded or not.
		/// </summary>
		public bool HasSurvey
		{
			get { return m_HasSurvey; }
			private set
			{
				// Raises HasSurveyChanged only on a real change, so assigning the same value twice
				// fires nothing.
				if (m_HasSurvey != value)
				{
					m_HasSurvey = value;
					OnHasSurveyChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Whether the survey data can be exported.
		/// </summary>
		public bool CanExport
		{
			get { return m_CanExport; }
			private set
			{
				if (m_CanExport != value)
				{
					m_CanExport = value;
					OnCanExportChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Whether the work view is busy.
		/// </summary>
		public bool IsWorkViewBusy { get { return m_SurveyWorkView.IsBusy; } }

		/// <summary>
		/// Work mode.
		/// </summary>
		public SurveyWorkView.ViewMode WorkMode { get { return m_SurveyWorkView.Mode; } }

		#endregion
		#region Construction & disposing

		/// <summary>
		/// Constructs a survey view.
		/// </summary>
		public SurveyView()
		{
			#region Defaults

			// Property defaults
			m_ViewMode = Mode.Empty;
			// Fields are written directly here, so no change events fire during construction.
			m_HasSurvey = false;
			m_CanExport = false;
			m_GroupingType = GroupingType.Ssid;

			#endregion
			#region Componentware

			// UI components initialization
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// Creates the designer controls. Every statement below touches those controls and must
			// stay after this call.
			InitializeComponent();

			// Adjust DPI-dependent sizes
			using (var graphics = this.CreateGraphics())
			{
				// Scales from the 96 DPI baseline. At 144 DPI the item height becomes 18 × 144 /
				// 96 = 27 pixels and the indent becomes 24.
				m_NetworksTreeView.ItemHeight = (int)(graphics.DpiY * 18F / 96F);
				m_NetworksTreeView.Indent = (int)(graphics.DpiY * 16F / 96F);
				// Multiplies the designer minimum size, so it must run only once. At 144 DPI a
				// minimum of 200 becomes 300; a second run would give 450.
				m_SplitContainer.Panel1MinSize = (int)(graphics.DpiX * m_SplitContainer.Panel1MinSize / 96F);
				m_SplitContainer.Panel2MinSize = (int)(graphics.DpiX * m_SplitContainer.Panel2MinSize / 96F);
			}

			// UI localization
			AdjustLegendPictureBox();
			// m_ViewMode is Empty here, so this shows the start page with the recent projects and
			// hides the work controls.
			AdjustControlsForViewMode();
			m_ProgressView.Caption = Lang.SRV_SPIN_WORKING;
			m_ProgressView.Message = Lang.SRV_SPIN_REBUILDING_VISUALIZATION;
			m_CreateProject_Button.Text = Lang.SRV_BTN_CREATE_NEW_PROJECT;
			m_OpenProject_Button.Text = Lang.SRV_BTN_OPEN_SAVED_PROJECT;
			m_RecentProjects_Label.Text = Lang.SRV_RECENT_PROJECTS;
			m_OpenSampleProject_0_Button.Text = Lang.SRV_FIRST_SAMPLE_PROJECT_NAME;
			m_OpenSampleProject_1_Button.Text = Lang.SRV_SECOND_SAMPLE_PROJECT_NAME;
			m_SurveySettingsBack_Button.Text = Lang.SRV_BTN_BACK;
			m_SurveySettingsContinue_Button.Text = Lang.SRV_BTN_CONTINUE;
			// A ViewUnits setting of 0 means meters; any other value is shown as feet.
			m_CalibrationUnits_Button.Text = (Properties.Settings.Default.ViewUnits == 0) ? Lang.GLOB_METERS : Lang.GLOB_FEET;
			m_Meters_MenuItem.Text = Lang.GLOB_METERS;
			m_Feet_MenuItem.Text = Lang.GLOB_FEET;
			m_NoNetworks_Label.Text = Lang.SRV_NO_NETWORKS;
			m_ClickToScan_Label.Text = Lang.SRV_STARTING_HINT;
			m_StopResume_Button.Text = Lang.SRV_BTN_RESUME;
			m_Undo_Button.Text = Lang.SRV_BTN_UNDO;
			m_VisualizationType_Button.Text = Lang.SRV_CMB_RSSI;
			m_Passive_MenuItem.Text = Lang.SRV_CMB_PASSIVE_VISUALIZATIONS;
			m_Signal_MenuItem.Text = Lang.SRV_CMB_RSSI;
			m_Sir_MenuItem.Text = Lang.SRV_CMB_SIR;
			m_AccessPointQuantity_MenuItem.Text = Lang.SRV_CMB_ACCESS_POINTS_QUANTITY;
			m_BandCoverage_MenuItem.Text = Lang.SRV_CMB_BAND_COVERAGE;
			m_PhyModeCoverage_MenuItem.Text = Lang.SRV_CMB_PHY_MODE_COVERAGE;
			m_Active_MenuItem.Text = Lang.SRV_CMB_ACTIVE_VISUALIZATIONS;
			m_DownloadSpeed_MenuItem.Text = Lang.SRV_CMB_DOWNLOAD_SPEED;
			m_UploadSpeed_MenuItem.Text = Lang.SRV_CMB_UPLOAD_SPEED;
			m_WirelessTransmitRate_MenuItem.Text = Lang.SRV_CMB_WIRELESS_TRANSMIT_RATE;
			m_Troubleshootings_MenuItem.Text = Lang.SRV_CMB_TROUBLESHOOTING_VISUALIZATIONS;
			m_LowSignal_MenuItem.Text = Lang.SRV_CMB_LOW_RSSI;
			m_OverlappingChannels_MenuItem.Text = Lang.SRV_CMB_OVERLAPPING_CHANNELS;
			m_LowDownloadSpeed_MenuItem.Text = Lang.SRV_CMB_LOW_DOWNLOAD_SPEED;
			m_LowUploadSpeed_MenuItem.Text = Lang.SRV_CMB_LOW_UPLOAD_SPEED;
			m_RenameSnapshot_MenuItem.Text = Lang.SRV_MI_RENAME_SNAPSHOT;
			m_ChangeSnapshotDescription_MenuItem.Text = Lang.SRV_MI_DESCRIBE_SNAPSHOT;
			m_RemoveSnapshot_MenuItem.Text = Lang.SRV_MI_REMOVE_SNAPSHOT;
			m_AddSnapshot_MenuItem.Text = Lang.SRV_MI_ADD_SNAPSHOT;
			m_MergeSnapshots_MenuItem.Text = Lang.SRV_MI_MERGE_SNAPSHOTS;

			// Set button configuration after menu items are loaded
			m_OpenSampleProject_0_Button.Tag = SampleProjectType.HomeOfficeAndFamilySpace;
			m_OpenSampleProject_1_Button.Tag = SampleProjectType.SingleFamilyHouse;
			// Keeps the button's Tag in step with its text: Meters for 0 and Feet otherwise.
			m_CalibrationUnits_Button.Tag = (MapUnitType)
				((Properties.Settings.Default.ViewUnits == 0) ? (int)MapUnitType.Meters : (int)MapUnitType.Feet);
			m_Meters_MenuItem.Tag = MapUnitType.Meters;
			m_Feet_MenuItem.Tag = MapUnitType.Feet;

			// V2 defaults
			m_Signal_MenuItem.Tag = VisualizationType.Signal;
			m_Sir_MenuItem.Tag = VisualizationType.SignalToInterferenceRatio;
			m_AccessPointQuantity_MenuItem.Tag = VisualizationType.AccessPointCoverage;
			m_BandCoverage_MenuItem.Tag = VisualizationType.BandCoverage;
			m_PhyModeCoverage_MenuItem.Tag = VisualizationType.PhyModeCoverage;
			m_DownloadSpeed_MenuItem.Tag = VisualizationType.HttpsDownload;
			m_UploadSpeed_MenuItem.Tag = VisualizationType.HttpsUpload;
			m_WirelessTransmitRate_MenuItem.Tag = VisualizationType.WirelessTransmitRate;
			m_LowSignal_MenuItem.Tag = VisualizationType.LowSignal;
			m_OverlappingChannels_MenuItem.Tag = VisualizationType.OverlappingChannels;
			m_LowDownloadSpeed_MenuItem.Tag = VisualizationType.LowHttpsDownload;
			m_LowUploadSpeed_MenuItem.Tag = VisualizationType.LowHttpsUpload;

			// Settings events
			Properties.Settings.Default.PropertyChanged += Settings_PropertyChanged;

			// App events
			if (App.Components != null)
			{
				App.Components.ProjectManagement.CurrentProjectChanged += ProjectManagement_CurrentProjectChanged;
				App.Components.ProjectManagement.CurrentZoneChanging += ProjectManagement_CurrentZoneChanging;
				App.Components.ProjectManagement.CurrentZoneChanged += ProjectManagement_CurrentZoneChanged;
				App.Components.ProjectManagement.CurrentSnapshotChanged += ProjectManagement_CurrentSnapshotChanged;
			}

			// Built from the saved RecentFiles setting, after InitializeComponent has created the
			// ten buttons.
			AdjustOpenRecentProjectButtons();

			#endregion
		}

		#endregion
		#region Initialization & resource management

		/// <summary>
		/// Activates the view.
		/// </summary>
		/// <param name="state">Whether to activate the view.</param>
		public void Activate(bool state)
		{
			// Only activation does work; Activate(false) does nothing. Activation rebuilds the
			// tree from the current snapshot.
			if (state)
			{
				UpdateTreeView(App.Components.ProjectManagement.CurrentSnapshot, null);
			}
		}

		/// <summary>
		/// Tries to create a project.
		/// </summary>
		public void TryCreateProject()
		{
			// Nothing changes if the current project cannot be closed, for example while the work
			// view is busy or the user cancels the save prompt.
			if (TryCloseProject())
			{
				// The new empty project is set before the zone page appears, so the zone settings
				// are entered for it.
				App.Components.ProjectManagement.CurrentProject = new Project();
				m_ZoneCreationPage.Reset();
				// ForProject appearance hides the Back button in AdjustControlsForViewMode, since
				// there is no earlier screen to return to.
				m_ZoneCreationPage.Appearance = ZoneCreationPageControl.AppearanceType.ForProject;
				m_ZoneCreationPage.ZoneName = Lang.SRV_DEFAULT_ZONE_NAME;
				m_ViewMode = Mode.SurveySettings;
				AdjustControlsForViewMode();
			}
		}

		/// <summary>
		/// Tries to open a project.
		/// </summary>
		public void OpenProject()
		{
			// A null name means the user cancelled the dialog, and nothing is loaded.
			string fileName = GetOriginFileNameForProject();
			if (fileName != null)
				TryLoadProjectFromFile(fileName, true);
		}

		/// <summary>
		/// Tries to load a project from specified file.
		/// </summary>
		/// <param name="filepath">The path of file to read a project from.</param>
		/// <param name="addToRecent">Whether to add file to recent list or not.</param>
		public void TryLoadProjectFromFile(string filepath, bool addToRecent = true)
		{
			// Only null is rejected here; an empty or missing path reaches ReadProject.
			if (filepath == null)
				throw new ParameterException("filepath", filepath);
			// If the survey feature is still unresolved and the license check has not finished, a
			// modal wait dialog blocks until WaitLicense sees the check complete.
			if (!App.Components.KeyActivator.IsFeatureResolved(AppFeatureType.Survey) &&
				!App.Components.KeyActivator.IsLicenseChecked)
			{
				WaitForm.ShowDialogFor<bool>(this, Lang.SRV_SPIN_WAIT, Lang.SRV_SPIN_PROJECT_LOADING, new Func<bool>(WaitLicense));
			}
			// UsingFeature is evaluated first. When it returns false, TryCloseProject is not
			// called and the current project stays open.
			if (App.Components.KeyActivator.UsingFeature(AppFeatureType.Survey) && TryCloseProject())
			{
				// ReadProject runs under a wait dialog. A null result reaches SetProject, which
				// shows the unsupported-file message.
				var newProject = WaitForm.ShowDialogFor<Project>(
					ParentForm, Lang.SRV_SPIN_WAIT, Lang.SRV_SPIN_PROJECT_LOADING,
					new Func<string, Project>(App.Components.ProjectManagement.ReadProject), filepath);
				SetProject(newProject);
				// Only a successfully read project is added to the recent list.
				if (newProject != null && addToRecent)
					App.Components.ProjectManagement.AddRecentProjectFile(filepath);
			}
		}

		/// <summary>
		/// Sets IsStartDemoreminderLocked first, then polls IsLicenseChecked every 500 ms. It
		/// returns true only once that flag is set.
		/// </summary>
		private bool WaitLicense()
		{
			App.Current.IsStartDemoreminderLocked = true;
			while (!App.Components.KeyActivator.IsLicenseChecked)
				System.Threading.Thread.Sleep(500);
			return true;
		}

		/// <summary>
		/// Tries to load sample project.
		/// </summary>
		/// <param name="type">Sample project type.</param>
		public void TryLoadProjectFromData(SampleProjectType type)
		{
			// Enum.IsDefined rejects any integer cast to SampleProjectType that matches no
			// declared member, for example (SampleProjectType)99.
			if (!Enum.IsDefined(typeof(SampleProjectType), type))
				throw new ParameterException("type", type);
			// Sample projects follow the same close-then-read path as files but are never added to
			// the recent list.
			if (TryCloseProject())
			{
				var newProject = WaitForm.ShowDialogFor<Project>(
					ParentForm, Lang.SRV_SPIN_WAIT, Lang.SRV_SPIN_PROJECT_LOADING,
					new Func<SampleProjectType, Project>(App.Components.ProjectManagement.ReadProject),
					type);
				SetProject(newProject);
			}
		}

		/// <summary>
		/// Sets the project to the view.
		/// </summary>
		/// <param name="project">The project to be set.</param>
		private void SetProject(Project project)
		{
			// A null project comes from a failed read and leads only to the error message; the
			// current state is left as TryCloseProject left it.
			if (project != null)
			{
				App.Components.ProjectManagement.CurrentProject = project;
				// Requires at least one zone, and at least one snapshot in the first zone. The
				// assignments go project, then zone, then snapshot, so each one sees its parent
				// already set.
				App.Components.ProjectManagement.CurrentZone = App.Components.ProjectManagement.CurrentProject.Zones[0];
				App.Components.ProjectManagement.CurrentSnapshot = App.Components.ProjectManagement.CurrentZone.Snapshots[0];
				// Switches to Work mode before redrawing. ZoomFit comes last so that it fits the
				// newly built heatmap and overlays.
				m_ViewMode = Mode.Work;
				AdjustControlsForViewMode();
				AdjustVisualizationTypeButton(App.Components.ProjectManagement.CurrentProject.IsFromIOS);
				AdjustLegendPictureBox();
				m_NetworksTreeView.Invalidate();
				m_SurveyWorkView.UpdateHeatmap();
				m_SurveyWorkView.UpdateOverlayImages();
				m_SurveyWorkView.ZoomFit();
			}
			else
			{
				MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error,
					Lang.SRV_MB_CAPT_FILE_NOT_SUPPORTED, Lang.SRV_MB_FILE_NOT_SUPPORTED,
					MsgForm.ButtonsType.Ok, false);
			}
		}

		/// <summary>
		/// Tries to close the active project.
		/// </summary>
		/// <returns>True if the project could be closed, otherwise false.</returns>
		public bool TryCloseProject()
		{
			// Without the HasSurvey flag, this returns true at once and clears nothing.
			if (m_HasSurvey)
			{
				bool result = true;
				// A busy work view always blocks closing, with no prompt.
				if (m_SurveyWorkView.IsBusy)
				{
					result = false;
				}
				else if (App.Components.ProjectManagement.CurrentProject != null &&
					App.Components.ProjectManagement.CurrentProject.HasChanges &&
					App.Components.KeyActivator.UsingFeature(AppFeatureType.Edit))
				{
					// The save prompt appears only when the project has unsaved changes and the
					// Edit feature is in use.
					var dialogResult = MsgForm.ShowDialog(
						ParentForm, MsgForm.IconType.Question,
						Lang.SRV_MB_CAPT_PROJECT_HAS_CHANGES, Lang.SRV_MB_PROJECT_HAS_CHANGES,
						MsgForm.ButtonsType.YesNoCancel, false);
					// Yes saves and closes only if the save succeeds, No discards the changes and
					// closes, and Cancel keeps the project. For example, Yes followed by a
					// cancelled Save As dialog makes Save return false, so the project stays.
					if (dialogResult != DialogResult.Cancel)
					{
						if (dialogResult == DialogResult.Yes)
							result = Save();
					}
					else
						result = false;
				}
				// Clears the current project and returns to the start page only on success.
				if (result)
				{
					App.Components.ProjectManagement.CurrentProject = null;
					m_ViewMode = Mode.Empty;
					AdjustControlsForViewMode();
				}
				return result;
			}

			return true;
		}
		/// <summary>
		/// Saves the active survey project.
		/// </summary>
		/// <param name="saveAs">Whether to save as a new name.</param>
		/// <returns>True if the project has been saved, otherwise false.</returns>
		public bool Save(bool saveAs = false)
		{
			// With no current project there is nothing to save, and the call reports success.
			var result = true;
			if (App.Components.ProjectManagement.CurrentProject != null)
			{
				string fileName;
				// A file dialog is shown for Save As, for a project never saved, or for a legacy
				// project, so the last of these is written to a new file.
				if (saveAs ||
					App.Components.ProjectManagement.CurrentProject.FilePath == null ||
					App.Components.ProjectManagement.CurrentProject.IsLegacy)
				{
					fileName = GetTargetFileNameForProject(App.Components.ProjectManagement.CurrentProject);
				}
				else
				{
					fileName = App.Components.ProjectManagement.CurrentProject.FilePath;
				}

				// A null name means the dialog was cancelled. That counts as a failure, so
				// TryCloseProject keeps the project.
				if (fileName != null)
				{
					result = App.Components.ProjectManagement.WriteProject(
						fileName, App.Components.ProjectManagement.CurrentProject);
					if (result)
					{
						// After a successful write, the project remembers the path used, is marked
						// unchanged, and moves into the recent list.
						App.Components.ProjectManagement.CurrentProject.FilePath = fileName;
						App.Components.ProjectManagement.CurrentProject.HasChanges = false;
						App.Components.ProjectManagement.AddRecentProjectFile(App.Components.ProjectManagement.CurrentProject.FilePath);
					}
				}
				else
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Gets the path of file to read project from.
		/// </summary>
		/// <returns>Path of file to read project from, or NULL if user cancelled the action.</returns>
		private string GetOriginFileNameForProject()
		{
			var dlg = new OpenFileDialog();
			// The filter has the form description|*.netspw;*.netspu, so both extensions can be
			// opened.
			dlg.Filter = string.Format("{0}|*.netspw;*.netspu",
				string.Format(Lang.GLOB_SURVEY_PROJECT_FILE_FILTER, Lang.GLOB_PRODUCT_NAME));
			if (dlg.ShowDialog() == DialogResult.OK)
				return dlg.FileName;
			return null;
		}

		/// <summary>
		/// Gets the path of file to save project to.
		/// </summary>
		/// <param name="project">Project to suggest the file path for.</param>
		/// <returns>Path of file to save project to, or NULL if user cancelled the action.</returns>
		private string GetTargetFileNameForProject(Project project)
		{
			var dlg = new SaveFileDialog();
			// Saving offers only the .netspw extension, so a project opened from .netspu is
			// written as .netspw.
			dlg.Filter = string.Format("{0}|*.netspw",
				string.Format(Lang.GLOB_SURVEY_PROJECT_FILE_FILTER, Lang.GLOB_PRODUCT_NAME));
			dlg.DefaultExt = "netspw";
			// A saved project opens the dialog in its own folder with its base name prefilled; an
			// unsaved one suggests the project name.
			if (project.FilePath != null)
			{
				dlg.InitialDirectory = Path.GetDirectoryName(project.FilePath);
				dlg.FileName = Path.GetFileNameWithoutExtension(project.FilePath);
			}
			else
				dlg.FileName = project.Name;
			if (dlg.ShowDialog() == DialogResult.OK)
				return dlg.FileName;
			return null;
		}

		/// <summary>
		/// Creates a zone.
		/// </summary>
		public void CreateZone()
		{
			m_ZoneCreationPage.Reset();
			m_ZoneCreationPage.Appearance = ZoneCreationPageControl.AppearanceType.ForZone;
			// Requires a current project. The name comes from the project's GetRevisedName applied
			// to the default zone name.
			m_ZoneCreationPage.ZoneName = App.Components.ProjectManagement.CurrentProject.GetRevisedName(Lang.SRV_DEFAULT_ZONE_NAME);
			// ForZone appearance makes the Back button visible in SurveySettings mode.
			m_ViewMode = Mode.SurveySettings;
			AdjustControlsForViewMode();
		}

		/// <summary>
		/// Applies network aliases to all snapshots.
		/// </summary>
		public void ApplyAliases()
		{
			foreach (var zone in App.Components.ProjectManagement.CurrentProject.Zones)
			{
				foreach (var snapshot in zone.Snapshots)
				{
					// Inserts or overwrites every repository alias in every snapshot of every
					// zone, so repository values win over existing ones.
					foreach (var alias in App.Components.AliasRepository)
					{
						if (snapshot.AliasList.ContainsKey(alias.Key))
						{
							snapshot.AliasList[alias.Key] = alias.Value;
						}
						else
						{
							snapshot.AliasList.Add(alias.Key, alias.Value);
						}
						// Set inside the alias loop, so with an empty alias repository no snapshot
						// is marked as changed.
						snapshot.HasChanges = true;
					}
				}
			}
			// Refreshes the tree and the overlays so that the new aliases appear at once.
			UpdateTreeView(App.Components.ProjectManagement.CurrentSnapshot, null);
			m_SurveyWorkView.UpdateOverlayImages();
		}

		#endregion
		#region Actions

		/// <summary>
		/// Zooms in.
		/// </summary>
		public void ZoomIn()
		{
			m_SurveyWorkView.ZoomIn();
		}

		/// <summary>
		/// Zooms out.
		/// </summary>
		public void ZoomOut()
		{
			m_SurveyWorkView.ZoomOut();
		}

		/// <summary>
		/// Zooms to fit.
		/// </summary>
		public void ZoomFit()
		{
			m_SurveyWorkView.ZoomFit();
		}

		/// <summary>
		/// Undos the last operation.
		/// </summary>
		public void Undo()
		{
			m_SurveyWorkView.Undo();
		}

		/// <summary>
		/// Immidiataly updates both heatmap and overlay images.
		/// </summary>
		public void UpdateHeatmapAndOverlayImages()
		{
			// The heatmap is rebuilt before the overlays, and the legend is refreshed after both.
			m_SurveyWorkView.UpdateHeatmap();
			m_SurveyWorkView.UpdateOverlayImages();
			AdjustLegendPictureBox();
		}
		#endregion
		#region Functionality - UI controls

		/// <summary>
		/// Changes the state of specified controls according to current survey view mode.
		/// </summary>
		private void AdjustControlsForViewMode()
		{
			// Each case sets the full visibility of every panel it uses, so the result does not
			// depend on the previous mode. A value outside the four cases changes nothing.
			switch (m_ViewMode)
			{
				case Mode.Empty:
					// Mode.Empty
					m_FooterPanel.Hide();
					m_NetworksTreeView.Hide();
					m_RecentProjectsLayout_TableLayoutPanel.Show();
					m_SnapshotsWorkViewLayout.Hide();
					m_SnapshotListControl.Enabled = false;
					m_ZoneCreationPage.Hide();
					m_FooterPanelSurveySettings.Show();
					m_CalibrationLabel.Hide();
					m_CalibrationNumericUpDown.Hide();
					m_CalibrationUnits_Button.Hide();
					m_SurveySettingsBack_Button.Hide();
					m_SurveySettingsContinue_Button.Hide();
					m_SidebarFooterPanel.Show();
					m_SidebarFooterWorkView.Hide();
					return;

				case Mode.SurveySettings:
					// Mode.SurveySettings
					m_ZoneCreationPage.Show();
					// Back is shown only while creating an extra zone, not while setting up a new
					// project.
					m_SurveySettingsBack_Button.Visible = (m_ZoneCreationPage.Appearance == ZoneCreationPageControl.AppearanceType.ForZone);
					m_FooterPanel.Hide();
					m_NetworksTreeView.Hide();
					m_RecentProjectsLayout_TableLayoutPanel.Show();
					m_SnapshotsWorkViewLayout.Hide();
					m_SnapshotListControl.Enabled = false;
					m_FooterPanelSurveySettings.Show();
					m_CalibrationLabel.Hide();
					m_CalibrationNumericUpDown.Hide();
					m_CalibrationUnits_Button.Hide();
					m_SurveySettingsContinue_Button.Enabled = true;
					m_SurveySettingsContinue_Button.Show();
					m_SidebarFooterPanel.Show();
					m_SidebarFooterWorkView.Hide();
					return;

				case Mode.Calibration:
					// Mode.Calibration
					m_FooterPanel.Hide();
					m_NetworksTreeView.Hide();
					m_RecentProjectsLayout_TableLayoutPanel.Show();
					// Calibration is the only settings mode that shows the snapshot work layout,
					// together with the calibration label, value and units. Continue stays
					// disabled in this mode.
					m_SnapshotsWorkViewLayout.Show();
					m_SnapshotListControl.Enabled = false;
					m_ZoneCreationPage.Hide();
					m_CalibrationLabel.Show();
					m_CalibrationNumericUpDown.Show();
					m_CalibrationUnits_Button.Show();
					m_SurveySettingsContinue_Button.Enabled = false;
					m_SurveySettingsContinue_Button.Show();
					m_FooterPanelSurveySettings.Show();
					m_SidebarFooterPanel.Show();
					m_SidebarFooterWorkView.Hide();
					m_SurveySettingsBack_Button.Show();
					return;

				case Mode.Work:
					// Mode.Work
					m_FooterPanel.Show();
					m_NetworksTreeView.Show();
					// Work mode swaps the start page and the settings footer for the network tree,
					// the work footer and the enabled snapshot list.
					m_RecentProjectsLayout_TableLayoutPanel.Hide();
					m_SnapshotsWorkViewLayout.Show();
					m_SnapshotListControl.Enabled = true;
					m_ZoneCreationPage.Hide();
					m_FooterPanelSurveySettings.Hide();
					m_SidebarFooterPanel.Show();
					m_SidebarFooterWorkView.Show();
					m_SurveySettingsBack_Button.Hide();
					return;
			}
		}

		/// <summary>
		/// Adjusts the text of "open recent project" buttons.
		/// </summary>
		private void AdjustOpenRecentProjectButtons()
		{
			var recentFileList = Properties.Settings.Default.RecentFiles;
			// A null RecentFiles setting leaves all ten buttons as the designer made them.
			if (recentFileList != null)
			{
				var btns = new List<ImageButton>(10) {
						m_OpenRecentProject_0_Button,
						m_OpenRecentProject_1_Button,
						m_OpenRecentProject_2_Button,
						m_OpenRecentProject_3_Button,
						m_OpenRecentProject_4_Button,
						m_OpenRecentProject_5_Button,
						m_OpenRecentProject_6_Button,
						m_OpenRecentProject_7_Button,
						m_OpenRecentProject_8_Button,
						m_OpenRecentProject_9_Button,
					};

				for (int i = 0; i < btns.Count; i++)
				{
					var btn = btns[i];
					// Buttons past the end of the list get a null path, which hides them. For
					// example, with 3 recent files, buttons 0 to 2 are shown and buttons 3 to 9
					// are hidden.
					string path = i < recentFileList.Count ? recentFileList[i] : null;
					btn.Visible = path != null;
					btn.Text = Path.GetFileName(path);
					// The Tag holds the full path, while the text shows only the file name.
					btn.Tag = path;
					m_RecentProjects_ToolTip.SetToolTip(btn, path);
				}
			}
		}

		#endregion
	}
}
