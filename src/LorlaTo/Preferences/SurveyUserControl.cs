/*
 * A preferences panel for three survey settings: the autosave interval, the scan count and the
 * scan point marker style. It reads them from Settings.Default and saves each change as soon as it
 * is made. The constructor builds the controls, replaces the designer's placeholder Tags and texts
 * with setting values and localized strings, then calls Reload to show the stored values. Each
 * option button opens a context menu whose ItemClicked handler casts the clicked item's Tag back
 * to a setting value. The track bar updates its value label while it moves and saves only in its
 * ValueFixed handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Core.Survey;
using LorlaTo.Localization;
using LorlaTo.Properties;


namespace LorlaTo.Preferences
{

	public class SurveyUserControl : UserControl
	{

		#region Fields

		/// <summary>
		/// Owns both context menu strips, which are created with it in InitializeComponent and
		/// disposed with it in Dispose.
		/// </summary>
		private IContainer components;
		private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
		private LorlaTo.Controls.Label m_AutosaveTimeSpan_Label;
		private LorlaTo.Controls.Label m_ScanCount_Label;
		private LorlaTo.Controls.TrackBar m_ScanCount_TrackBar;
		private LorlaTo.Controls.Label m_ScanCountValue_Label;
		private LorlaTo.Controls.Label m_ScanPointMarkerStyleType_Label;
		private GroupBox m_Common_GroupBox;
		private TableLayoutPanel m_Common_TableLayoutPanel;
		private LorlaTo.Controls.Button m_AutosaveTimeSpan_Button;
		private ContextMenuStrip m_AutosaveTimeSpan_ContextMenuStrip;
		private LorlaTo.Controls.MenuItem m_AutosaveDisable_MenuItem;
		private LorlaTo.Controls.MenuItem m_AutosaveShortTimeInterval_MenuItem;
		private LorlaTo.Controls.MenuItem m_AutosaveRegularTimeInterval_MenuItem;
		private LorlaTo.Controls.MenuItem m_AutosaveLongTimeInterval_MenuItem;
		private LorlaTo.Controls.Button m_ScanPointMarkerStyleType_Button;
		private ContextMenuStrip m_ScanPointMarkerStyleType_ContextMenuStrip;
		private LorlaTo.Controls.MenuItem m_ScanPointMarkerNone_MenuItem;
		private LorlaTo.Controls.MenuItem m_ScanPointMarkerSimple_MenuItem;
		private LorlaTo.Controls.MenuItem m_ScanPointMarkerDetailed_MenuItem;

		#endregion

		#region Constructors

		public SurveyUserControl()
		{
			InitializeComponent();

			// Update MenuItems tags
			m_AutosaveDisable_MenuItem.Tag = AutoSaveIntervalType.Disable;
			// The designer sets every Tag to an empty string, so these assignments must run before
			// any menu click, or the cast in the ItemClicked handlers fails.
			m_AutosaveShortTimeInterval_MenuItem.Tag = AutoSaveIntervalType.ShortTimeInterval;
			m_AutosaveRegularTimeInterval_MenuItem.Tag = AutoSaveIntervalType.RegularTimeInterval;
			m_AutosaveLongTimeInterval_MenuItem.Tag = AutoSaveIntervalType.LongTimeInterval;
			// Marker styles are plain ints 0, 1 and 2, and they must match the cases in
			// GetScanPointMarkerOptionName.
			m_ScanPointMarkerNone_MenuItem.Tag = 0;
			m_ScanPointMarkerSimple_MenuItem.Tag = 1;
			m_ScanPointMarkerDetailed_MenuItem.Tag = 2;
			
			// Localize strings
			m_Common_GroupBox.Text = Lang.PREF_HM_COMMON_SETTINGS;
			m_AutosaveTimeSpan_Label.Text = Lang.PREF_SRV_AUTOSAVE_INTERVAL;
			m_AutosaveTimeSpan_Button.Text = string.Empty; // will be set in Reload() method
			m_AutosaveDisable_MenuItem.Text = GetAutoSaveOptionName(AutoSaveIntervalType.Disable);
			m_AutosaveShortTimeInterval_MenuItem.Text = GetAutoSaveOptionName(AutoSaveIntervalType.ShortTimeInterval);
			m_AutosaveRegularTimeInterval_MenuItem.Text = GetAutoSaveOptionName(AutoSaveIntervalType.RegularTimeInterval);
			m_AutosaveLongTimeInterval_MenuItem.Text = GetAutoSaveOptionName(AutoSaveIntervalType.LongTimeInterval);
			m_ScanCount_Label.Text = Lang.PREF_SRV_NUMBER_OF_MEASUREMENTS;
			m_ScanPointMarkerStyleType_Label.Text = Lang.PREF_SRV_MARKER_TYPE;
			m_ScanPointMarkerStyleType_Button.Text = string.Empty; // will be set in Reload() method
			m_ScanPointMarkerNone_MenuItem.Text = GetScanPointMarkerOptionName(0);
			m_ScanPointMarkerSimple_MenuItem.Text = GetScanPointMarkerOptionName(1);
			m_ScanPointMarkerDetailed_MenuItem.Text = GetScanPointMarkerOptionName(2);
			
			// Load settings
			Reload();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Public so a host can refresh the panel from Settings.Default. A stored interval or
		/// marker value outside the handled cases makes the name lookups throw ParameterException.
		/// </summary>
		public void Reload()
		{
			m_AutosaveTimeSpan_Button.Text = GetAutoSaveOptionName(Settings.Default.SurveyAutoSaveIntervalType);
			
			m_ScanCount_TrackBar.Value = Settings.Default.SurveyScanCount;
			// The label is also set directly rather than left only to the track bar's ValueChanged
			// handler.
			m_ScanCountValue_Label.Text = Settings.Default.SurveyScanCount.ToString();

			m_ScanPointMarkerStyleType_Button.Text = GetScanPointMarkerOptionName(Settings.Default.ScanPointMarkerType);
		}

		#region Private methods

		#region Get localized options

		/// <summary>
		/// The minute counts are display text only. For example, RegularTimeInterval formats
		/// PREF_SRV_CMB_AUTOSAVE_INTERVAL with 5 and GLOB_MIN. Any other value throws.
		/// </summary>
		private string GetAutoSaveOptionName(AutoSaveIntervalType value)
		{
			switch (value)
			{
				case AutoSaveIntervalType.Disable:
					return Lang.PREF_SRV_CMB_DISABLE_AUTOSAVE;

				case AutoSaveIntervalType.ShortTimeInterval:
					return string.Format(Lang.PREF_SRV_CMB_AUTOSAVE_INTERVAL, 1, Lang.GLOB_MIN);

				case AutoSaveIntervalType.RegularTimeInterval:
					return string.Format(Lang.PREF_SRV_CMB_AUTOSAVE_INTERVAL, 5, Lang.GLOB_MIN);

				case AutoSaveIntervalType.LongTimeInterval:
					return string.Format(Lang.PREF_SRV_CMB_AUTOSAVE_INTERVAL, 30, Lang.GLOB_MIN);

				default:
					throw new ParameterException("value", value, null);
			}
		}

		/// <summary>
		/// Maps 0, 1 and 2 to the localized "without", "simple" and "detailed" marker labels, and
		/// throws for any other int.
		/// </summary>
		private string GetScanPointMarkerOptionName(int value)
		{
			switch (value)
			{
				case 0:
					return Lang.PREF_SRV_CMB_WITHOUT_MARKERS;

				case 1:
					return Lang.PREF_SRV_CMB_SIMPLE_MARKERS;

				case 2:
					return Lang.PREF_SRV_CMB_DETAILED_MARKERS;

				default:
					throw new ParameterException("value", value, null);
			}
		}

		#endregion

		#endregion

		#endregion

		#region Event handlers

		/// <summary>
		/// Only refreshes the displayed number and does not touch the settings.
		/// </summary>
		private void ScanCount_TrackBar_ValueChanged(object sender, EventArgs args)
		{
			TrackBar trackBar = sender as TrackBar;
			if (trackBar != null)
			{
				m_ScanCountValue_Label.Text = trackBar.Value.ToString();
			}
		}

		/// <summary>
		/// Stores and saves the value the slider came to rest on.
		/// </summary>
		private void ScanCount_TrackBar_ValueFixed(object sender, EventArgs args)
		{
			TrackBar trackBar = sender as TrackBar;
			if (trackBar != null)
			{
				Settings.Default.SurveyScanCount = trackBar.Value;
				Settings.Default.Save();
			}
		}

		private void AutosaveTimeSpan_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
		{
			AutoSaveIntervalType value = (AutoSaveIntervalType)args.ClickedItem.Tag;
			// An unchanged choice does nothing. Disable is always accepted, but any other interval
			// is applied only when KeyActivator.UsingFeature returns true; otherwise the button
			// text and the setting stay as they were.
			if (Settings.Default.SurveyAutoSaveIntervalType != value)
			{
				// Check is user allowed to set autosave
				if (value == AutoSaveIntervalType.Disable || App.Components.KeyActivator.UsingFeature(AppFeatureType.SurveySaveAutoSave, new object[0]))
				{
					// Set the setting
					m_AutosaveTimeSpan_Button.Text = GetAutoSaveOptionName(value);
					Settings.Default.SurveyAutoSaveIntervalType = value;
					Settings.Default.Save();
				}
			}
		}

		private void ScanPointMarkerStyleType_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
		{
			// Unlike autosave, a marker style change needs no feature check.
			int value = (int)args.ClickedItem.Tag;
			if (Settings.Default.ScanPointMarkerType != value)
			{
				m_ScanPointMarkerStyleType_Button.Text = GetScanPointMarkerOptionName(value);
				Settings.Default.ScanPointMarkerType = value;
				Settings.Default.Save();
			}
		}

		#endregion

		#region Release resources

		/// <summary>
		/// Disposing components also disposes the context menus added to it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Lays out a two-column table: the labels and buttons span both columns, and row 3 holds
		/// the track bar (range 1 to 5) beside its value label. Event wiring also happens here, and
		/// the designer texts are replaced in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.m_InnerLayout_TableLayoutPanel = new TableLayoutPanel();
			this.m_Common_GroupBox = new GroupBox();
			this.m_Common_TableLayoutPanel = new TableLayoutPanel();
			this.m_ScanPointMarkerStyleType_Button = new LorlaTo.Controls.Button();
			this.m_ScanPointMarkerStyleType_ContextMenuStrip = new ContextMenuStrip(this.components);
			this.m_ScanPointMarkerNone_MenuItem = new LorlaTo.Controls.MenuItem();
			this.m_ScanPointMarkerSimple_MenuItem = new LorlaTo.Controls.MenuItem();
			this.m_ScanPointMarkerDetailed_MenuItem = new LorlaTo.Controls.MenuItem();
			this.m_AutosaveTimeSpan_Button = new LorlaTo.Controls.Button();
			this.m_AutosaveTimeSpan_ContextMenuStrip = new ContextMenuStrip(this.components);
			this.m_AutosaveDisable_MenuItem = new LorlaTo.Controls.MenuItem();
			this.m_AutosaveShortTimeInterval_MenuItem = new LorlaTo.Controls.MenuItem();
			this.m_AutosaveRegularTimeInterval_MenuItem = new LorlaTo.Controls.MenuItem();
			this.m_AutosaveLongTimeInterval_MenuItem = new LorlaTo.Controls.MenuItem();
			this.m_ScanPointMarkerStyleType_Label = new LorlaTo.Controls.Label();
			this.m_ScanCountValue_Label = new LorlaTo.Controls.Label();
			this.m_ScanCount_TrackBar = new LorlaTo.Controls.TrackBar();
			this.m_ScanCount_Label = new LorlaTo.Controls.Label();
			this.m_AutosaveTimeSpan_Label = new LorlaTo.Controls.Label();
			this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
			this.m_Common_GroupBox.SuspendLayout();
			this.m_Common_TableLayoutPanel.SuspendLayout();
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.SuspendLayout();
			this.m_AutosaveTimeSpan_ContextMenuStrip.SuspendLayout();
			((ISupportInitialize)(this.m_ScanCount_TrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// m_InnerLayout_TableLayoutPanel
			// 
			this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Common_GroupBox, 0, 0);
			this.m_InnerLayout_TableLayoutPanel.Dock = DockStyle.Fill;
			this.m_InnerLayout_TableLayoutPanel.Location = new Point(5, 5);
			this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
			this.m_InnerLayout_TableLayoutPanel.RowCount = 1;
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.Size = new Size(770, 470);
			this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
			// 
			// m_Common_GroupBox
			// 
			this.m_Common_GroupBox.Controls.Add(this.m_Common_TableLayoutPanel);
			this.m_Common_GroupBox.Dock = DockStyle.Fill;
			this.m_Common_GroupBox.Location = new Point(0, 0);
			this.m_Common_GroupBox.Margin = new Padding(0);
			this.m_Common_GroupBox.Name = "m_Common_GroupBox";
			this.m_Common_GroupBox.Padding = new Padding(5);
			this.m_Common_GroupBox.Size = new Size(770, 470);
			this.m_Common_GroupBox.TabIndex = 7;
			this.m_Common_GroupBox.TabStop = false;
			this.m_Common_GroupBox.Text = "Common settings";
			// 
			// m_Common_TableLayoutPanel
			// 
			this.m_Common_TableLayoutPanel.ColumnCount = 2;
			this.m_Common_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			this.m_Common_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_ScanPointMarkerStyleType_Button, 0, 5);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_AutosaveTimeSpan_Button, 0, 1);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_ScanPointMarkerStyleType_Label, 0, 4);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_ScanCountValue_Label, 1, 3);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_ScanCount_TrackBar, 0, 3);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_ScanCount_Label, 0, 2);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_AutosaveTimeSpan_Label, 0, 0);
			this.m_Common_TableLayoutPanel.Dock = DockStyle.Fill;
			this.m_Common_TableLayoutPanel.Location = new Point(5, 21);
			this.m_Common_TableLayoutPanel.Margin = new Padding(0);
			this.m_Common_TableLayoutPanel.Name = "m_Common_TableLayoutPanel";
			this.m_Common_TableLayoutPanel.RowCount = 7;
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle());
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle());
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle());
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle());
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle());
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle());
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.m_Common_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.m_Common_TableLayoutPanel.Size = new Size(760, 444);
			this.m_Common_TableLayoutPanel.TabIndex = 0;
			// 
			// m_ScanPointMarkerStyleType_Button
			// 
			this.m_ScanPointMarkerStyleType_Button.AutoEllipsis = true;
			this.m_ScanPointMarkerStyleType_Button.BackColor = Color.FromArgb(235, 235, 235);
			this.m_ScanPointMarkerStyleType_Button.BackColorOnDisabled = Color.FromArgb(250, 250, 250);
			this.m_ScanPointMarkerStyleType_Button.BackColorOnFocus = Color.FromArgb(235, 235, 235);
			this.m_ScanPointMarkerStyleType_Button.BackColorOnMouseDown = Color.FromArgb(225, 225, 225);
			this.m_ScanPointMarkerStyleType_Button.BackColorOnMouseHover = Color.FromArgb(230, 230, 230);
			this.m_ScanPointMarkerStyleType_Button.BorderColor = Color.FromArgb(205, 205, 205);
			this.m_ScanPointMarkerStyleType_Button.BorderColorOnDisabled = Color.FromArgb(250, 250, 250);
			this.m_ScanPointMarkerStyleType_Button.BorderColorOnFocus = Color.FromArgb(205, 205, 205);
			this.m_ScanPointMarkerStyleType_Button.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
			this.m_ScanPointMarkerStyleType_Button.BorderColorOnMouseDown = Color.FromArgb(205, 205, 205);
			this.m_ScanPointMarkerStyleType_Button.BorderColorOnMouseHover = Color.FromArgb(205, 205, 205);
			this.m_Common_TableLayoutPanel.SetColumnSpan(this.m_ScanPointMarkerStyleType_Button, 2);
			this.m_ScanPointMarkerStyleType_Button.Dock = DockStyle.Left;
			this.m_ScanPointMarkerStyleType_Button.ForeColorOnDisabled = Color.FromArgb(60, 60, 60);
			this.m_ScanPointMarkerStyleType_Button.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
			this.m_ScanPointMarkerStyleType_Button.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
			this.m_ScanPointMarkerStyleType_Button.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
			this.m_ScanPointMarkerStyleType_Button.IsMenuShowingOnClick = true;
			this.m_ScanPointMarkerStyleType_Button.Location = new Point(10, 200);
			this.m_ScanPointMarkerStyleType_Button.Margin = new Padding(10, 5, 10, 10);
			this.m_ScanPointMarkerStyleType_Button.Menu = this.m_ScanPointMarkerStyleType_ContextMenuStrip;
			this.m_ScanPointMarkerStyleType_Button.Name = "m_ScanPointMarkerStyleType_Button";
			this.m_ScanPointMarkerStyleType_Button.Padding = new Padding(5, 0, 5, 0);
			this.m_ScanPointMarkerStyleType_Button.PictureTextSpace = 2;
			this.m_ScanPointMarkerStyleType_Button.Size = new Size(200, 35);
			this.m_ScanPointMarkerStyleType_Button.TabIndex = 8;
			this.m_ScanPointMarkerStyleType_Button.Text = "None";
			this.m_ScanPointMarkerStyleType_Button.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// m_ScanPointMarkerStyleType_ContextMenuStrip
			// 
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.BackColor = Color.White;
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
			this.m_ScanPointMarkerNone_MenuItem,
			this.m_ScanPointMarkerSimple_MenuItem,
			this.m_ScanPointMarkerDetailed_MenuItem});
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.MinimumSize = new Size(200, 0);
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.Name = "IntervalMenuStrip";
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.ShowImageMargin = false;
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.Size = new Size(200, 94);
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.ScanPointMarkerStyleType_ContextMenuStrip_ItemClicked);
			// 
			// m_ScanPointMarkerNone_MenuItem
			// 
			this.m_ScanPointMarkerNone_MenuItem.ForeColor = Color.FromArgb(60, 60, 60);
			this.m_ScanPointMarkerNone_MenuItem.Name = "m_ScanPointMarkerNone_MenuItem";
			this.m_ScanPointMarkerNone_MenuItem.Padding = new Padding(10, 6, 10, 6);
			this.m_ScanPointMarkerNone_MenuItem.Size = new Size(200, 30);
			this.m_ScanPointMarkerNone_MenuItem.Tag = "";
			this.m_ScanPointMarkerNone_MenuItem.Text = "None";
			// 
			// m_ScanPointMarkerSimple_MenuItem
			// 
			this.m_ScanPointMarkerSimple_MenuItem.ForeColor = Color.FromArgb(60, 60, 60);
			this.m_ScanPointMarkerSimple_MenuItem.Name = "m_ScanPointMarkerSimple_MenuItem";
			this.m_ScanPointMarkerSimple_MenuItem.Padding = new Padding(10, 6, 10, 6);
			this.m_ScanPointMarkerSimple_MenuItem.Size = new Size(200, 30);
			this.m_ScanPointMarkerSimple_MenuItem.Tag = "";
			this.m_ScanPointMarkerSimple_MenuItem.Text = "Simple";
			// 
			// m_ScanPointMarkerDetailed_MenuItem
			// 
			this.m_ScanPointMarkerDetailed_MenuItem.ForeColor = Color.FromArgb(60, 60, 60);
			this.m_ScanPointMarkerDetailed_MenuItem.Name = "m_ScanPointMarkerDetailed_MenuItem";
			this.m_ScanPointMarkerDetailed_MenuItem.Padding = new Padding(10, 6, 10, 6);
			this.m_ScanPointMarkerDetailed_MenuItem.Size = new Size(200, 30);
			this.m_ScanPointMarkerDetailed_MenuItem.Tag = "";
			this.m_ScanPointMarkerDetailed_MenuItem.Text = "Detailed";
			// 
			// m_AutosaveTimeSpan_Button
			// 
			this.m_AutosaveTimeSpan_Button.AutoEllipsis = true;
			this.m_AutosaveTimeSpan_Button.BackColor = Color.FromArgb(235, 235, 235);
			this.m_AutosaveTimeSpan_Button.BackColorOnDisabled = Color.FromArgb(250, 250, 250);
			this.m_AutosaveTimeSpan_Button.BackColorOnFocus = Color.FromArgb(235, 235, 235);
			this.m_AutosaveTimeSpan_Button.BackColorOnMouseDown = Color.FromArgb(225, 225, 225);
			this.m_AutosaveTimeSpan_Button.BackColorOnMouseHover = Color.FromArgb(230, 230, 230);
			this.m_AutosaveTimeSpan_Button.BorderColor = Color.FromArgb(205, 205, 205);
			this.m_AutosaveTimeSpan_Button.BorderColorOnDisabled = Color.FromArgb(250, 250, 250);
			this.m_AutosaveTimeSpan_Button.BorderColorOnFocus = Color.FromArgb(205, 205, 205);
			this.m_AutosaveTimeSpan_Button.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
			this.m_AutosaveTimeSpan_Button.BorderColorOnMouseDown = Color.FromArgb(205, 205, 205);
			this.m_AutosaveTimeSpan_Button.BorderColorOnMouseHover = Color.FromArgb(205, 205, 205);
			this.m_Common_TableLayoutPanel.SetColumnSpan(this.m_AutosaveTimeSpan_Button, 2);
			this.m_AutosaveTimeSpan_Button.Dock = DockStyle.Left;
			this.m_AutosaveTimeSpan_Button.ForeColorOnDisabled = Color.FromArgb(60, 60, 60);
			this.m_AutosaveTimeSpan_Button.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
			this.m_AutosaveTimeSpan_Button.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
			this.m_AutosaveTimeSpan_Button.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
			this.m_AutosaveTimeSpan_Button.IsMenuShowingOnClick = true;
			this.m_AutosaveTimeSpan_Button.Location = new Point(10, 35);
			this.m_AutosaveTimeSpan_Button.Margin = new Padding(10, 5, 10, 10);
			this.m_AutosaveTimeSpan_Button.Menu = this.m_AutosaveTimeSpan_ContextMenuStrip;
			this.m_AutosaveTimeSpan_Button.Name = "m_AutosaveTimeSpan_Button";
			this.m_AutosaveTimeSpan_Button.Padding = new Padding(5, 0, 5, 0);
			this.m_AutosaveTimeSpan_Button.PictureTextSpace = 2;
			this.m_AutosaveTimeSpan_Button.Size = new Size(200, 35);
			this.m_AutosaveTimeSpan_Button.TabIndex = 7;
			this.m_AutosaveTimeSpan_Button.Text = "No";
			this.m_AutosaveTimeSpan_Button.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// m_AutosaveTimeSpan_ContextMenuStrip
			// 
			this.m_AutosaveTimeSpan_ContextMenuStrip.BackColor = Color.White;
			this.m_AutosaveTimeSpan_ContextMenuStrip.Items.AddRange(new ToolStripItem[] {
			this.m_AutosaveDisable_MenuItem,
			this.m_AutosaveShortTimeInterval_MenuItem,
			this.m_AutosaveRegularTimeInterval_MenuItem,
			this.m_AutosaveLongTimeInterval_MenuItem});
			this.m_AutosaveTimeSpan_ContextMenuStrip.MinimumSize = new Size(200, 0);
			this.m_AutosaveTimeSpan_ContextMenuStrip.Name = "IntervalMenuStrip";
			this.m_AutosaveTimeSpan_ContextMenuStrip.ShowImageMargin = false;
			this.m_AutosaveTimeSpan_ContextMenuStrip.Size = new Size(200, 124);
			this.m_AutosaveTimeSpan_ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.AutosaveTimeSpan_ContextMenuStrip_ItemClicked);
			// 
			// m_AutosaveDisable_MenuItem
			// 
			this.m_AutosaveDisable_MenuItem.ForeColor = Color.FromArgb(60, 60, 60);
			this.m_AutosaveDisable_MenuItem.Name = "m_AutosaveDisable_MenuItem";
			this.m_AutosaveDisable_MenuItem.Padding = new Padding(10, 6, 10, 6);
			this.m_AutosaveDisable_MenuItem.Size = new Size(200, 30);
			this.m_AutosaveDisable_MenuItem.Tag = "";
			this.m_AutosaveDisable_MenuItem.Text = "No";
			// 
			// m_AutosaveShortTimeInterval_MenuItem
			// 
			this.m_AutosaveShortTimeInterval_MenuItem.ForeColor = Color.FromArgb(60, 60, 60);
			this.m_AutosaveShortTimeInterval_MenuItem.Name = "m_AutosaveShortTimeInterval_MenuItem";
			this.m_AutosaveShortTimeInterval_MenuItem.Padding = new Padding(10, 6, 10, 6);
			this.m_AutosaveShortTimeInterval_MenuItem.Size = new Size(200, 30);
			this.m_AutosaveShortTimeInterval_MenuItem.Tag = "";
			this.m_AutosaveShortTimeInterval_MenuItem.Text = "1 min";
			// 
			// m_AutosaveRegularTimeInterval_MenuItem
			// 
			this.m_AutosaveRegularTimeInterval_MenuItem.ForeColor = Color.FromArgb(60, 60, 60);
			this.m_AutosaveRegularTimeInterval_MenuItem.Name = "m_AutosaveRegularTimeInterval_MenuItem";
			this.m_AutosaveRegularTimeInterval_MenuItem.Padding = new Padding(10, 6, 10, 6);
			this.m_AutosaveRegularTimeInterval_MenuItem.Size = new Size(200, 30);
			this.m_AutosaveRegularTimeInterval_MenuItem.Tag = "";
			this.m_AutosaveRegularTimeInterval_MenuItem.Text = "5 min";
			// 
			// m_AutosaveLongTimeInterval_MenuItem
			// 
			this.m_AutosaveLongTimeInterval_MenuItem.ForeColor = Color.FromArgb(60, 60, 60);
			this.m_AutosaveLongTimeInterval_MenuItem.Name = "m_AutosaveLongTimeInterval_MenuItem";
			this.m_AutosaveLongTimeInterval_MenuItem.Padding = new Padding(10, 6, 10, 6);
			this.m_AutosaveLongTimeInterval_MenuItem.Size = new Size(200, 30);
			this.m_AutosaveLongTimeInterval_MenuItem.Tag = "";
			this.m_AutosaveLongTimeInterval_MenuItem.Text = "30 min";
			// 
			// m_ScanPointMarkerStyleType_Label
			// 
			this.m_ScanPointMarkerStyleType_Label.AutoSize = true;
			this.m_Common_TableLayoutPanel.SetColumnSpan(this.m_ScanPointMarkerStyleType_Label, 2);
			this.m_ScanPointMarkerStyleType_Label.Dock = DockStyle.Fill;
			this.m_ScanPointMarkerStyleType_Label.Location = new Point(10, 175);
			this.m_ScanPointMarkerStyleType_Label.Margin = new Padding(10, 10, 10, 5);
			this.m_ScanPointMarkerStyleType_Label.Name = "m_ScanPointMarkerStyleType_Label";
			this.m_ScanPointMarkerStyleType_Label.Size = new Size(740, 15);
			this.m_ScanPointMarkerStyleType_Label.TabIndex = 5;
			this.m_ScanPointMarkerStyleType_Label.Text = "Sample point marker:";
			// 
			// m_ScanCountValue_Label
			// 
			this.m_ScanCountValue_Label.AutoSize = true;
			this.m_ScanCountValue_Label.Dock = DockStyle.Fill;
			this.m_ScanCountValue_Label.Location = new Point(165, 115);
			this.m_ScanCountValue_Label.Margin = new Padding(5);
			this.m_ScanCountValue_Label.Name = "m_ScanCountValue_Label";
			this.m_ScanCountValue_Label.Size = new Size(590, 45);
			this.m_ScanCountValue_Label.TabIndex = 4;
			this.m_ScanCountValue_Label.Text = "3";
			this.m_ScanCountValue_Label.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// m_ScanCount_TrackBar
			// 
			this.m_ScanCount_TrackBar.Dock = DockStyle.Fill;
			this.m_ScanCount_TrackBar.LargeChange = 1;
			this.m_ScanCount_TrackBar.Location = new Point(5, 115);
			this.m_ScanCount_TrackBar.Margin = new Padding(5);
			this.m_ScanCount_TrackBar.Maximum = 5;
			this.m_ScanCount_TrackBar.Minimum = 1;
			this.m_ScanCount_TrackBar.Name = "m_ScanCount_TrackBar";
			this.m_ScanCount_TrackBar.Size = new Size(150, 45);
			this.m_ScanCount_TrackBar.TabIndex = 3;
			this.m_ScanCount_TrackBar.TickStyle = TickStyle.Both;
			this.m_ScanCount_TrackBar.Value = 3;
			this.m_ScanCount_TrackBar.ValueFixed += new EventHandler(this.ScanCount_TrackBar_ValueFixed);
			this.m_ScanCount_TrackBar.ValueChanged += new EventHandler(this.ScanCount_TrackBar_ValueChanged);
			// 
			// m_ScanCount_Label
			// 
			this.m_ScanCount_Label.AutoSize = true;
			this.m_Common_TableLayoutPanel.SetColumnSpan(this.m_ScanCount_Label, 2);
			this.m_ScanCount_Label.Dock = DockStyle.Fill;
			this.m_ScanCount_Label.Location = new Point(10, 90);
			this.m_ScanCount_Label.Margin = new Padding(10, 10, 10, 5);
			this.m_ScanCount_Label.Name = "m_ScanCount_Label";
			this.m_ScanCount_Label.Size = new Size(740, 15);
			this.m_ScanCount_Label.TabIndex = 2;
			this.m_ScanCount_Label.Text = "# of scan count:";
			// 
			// m_AutosaveTimeSpan_Label
			// 
			this.m_AutosaveTimeSpan_Label.AutoSize = true;
			this.m_Common_TableLayoutPanel.SetColumnSpan(this.m_AutosaveTimeSpan_Label, 2);
			this.m_AutosaveTimeSpan_Label.Dock = DockStyle.Fill;
			this.m_AutosaveTimeSpan_Label.Location = new Point(10, 10);
			this.m_AutosaveTimeSpan_Label.Margin = new Padding(10, 10, 10, 5);
			this.m_AutosaveTimeSpan_Label.Name = "m_AutosaveTimeSpan_Label";
			this.m_AutosaveTimeSpan_Label.Size = new Size(740, 15);
			this.m_AutosaveTimeSpan_Label.TabIndex = 0;
			this.m_AutosaveTimeSpan_Label.Text = "Autosave the survey project:";
			// 
			// SurveyUserControl
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
			this.DoubleBuffered = true;
			this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.ForeColor = Color.FromArgb(60, 60, 60);
			this.Margin = new Padding(0);
			this.Name = "SurveyUserControl";
			this.Padding = new Padding(5);
			this.Size = new Size(780, 480);
			this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_Common_GroupBox.ResumeLayout(false);
			this.m_Common_TableLayoutPanel.ResumeLayout(false);
			this.m_Common_TableLayoutPanel.PerformLayout();
			this.m_ScanPointMarkerStyleType_ContextMenuStrip.ResumeLayout(false);
			this.m_AutosaveTimeSpan_ContextMenuStrip.ResumeLayout(false);
			((ISupportInitialize)(this.m_ScanCount_TrackBar)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

	}

}
