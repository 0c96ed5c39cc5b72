/*
 * A four-tab details window for the network picked on the shared dashboard. Four custom radio
 * buttons lead, through their handlers, into the TabCurrent setter. That setter is the one place
 * that swaps the visible view, re-enables the old tab's button and disables the new one. The
 * caption is rebuilt from the dashboard's current selection whenever that selection changes. The
 * constructor subscribes to that event and Dispose unsubscribes. InitializeComponent has to run
 * before anything else touches the controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core.Exceptions;
using LorlaTo.Discover;
using LorlaTo.Localization;

namespace LorlaTo.Visual.Forms
{
  /// <summary>
  /// The class represents "Details form".
  /// </summary>
  public class DetailsForm : Form
  {
    /// <summary>
    /// The list of predefined tabs.
    /// </summary>
    public enum TabType
    {
      /// <summary>
      /// The "Signal" tab.
      /// </summary>
      Signal,

      /// <summary>
      /// The "Tabular Data" tab.
      /// </summary>
      TabularData,

      /// <summary>
      /// The "2.4 GHz" tab.
      /// </summary>
      Channels24,

      /// <summary>
      /// The "5 GHz" tab.
      /// </summary>
      Channels5
    }

    // Current tab type
    private TabType m_TabCurrent = TabType.Signal;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The selected tab. Exactly one view is visible, and only its button is disabled so it cannot
    /// be clicked off. The initial value must match the designer state, where only the Signal view
    /// is visible and its button is toggled and disabled.
    /// </summary>
    public TabType TabCurrent
    {
      get => m_TabCurrent;
      set
      {
        // Rejects cast integers outside the enum, such as (TabType)7.
        if (!Enum.IsDefined(typeof(TabType), value))
        {
          // Thrown before any field or control is changed, so the tab that was showing stays shown
          // and its button stays disabled.
          throw new PropertyAssignmentException(value, nameof(TabCurrent));
        }

        // Assigning the current tab again does nothing. This also ends re-entry if setting
        // IsToggled below raises IsToggledChanged and the handler assigns the same tab.
        if (m_TabCurrent != value)
        {
          // Hide the old view and re-enable its button so it can be chosen again.
          switch (m_TabCurrent)
          {
            // m_TabCurrent starts as Signal and is only ever assigned a value that passed the
            // IsDefined check, so one of these four cases always matches.
            case TabType.Signal:
              m_Signal_SignalsView.Visible = false;
              m_Signal_RadioButton.Enabled = true;
              break;
            case TabType.TabularData:
              m_TabularData_TabularDataView.Visible = false;
              m_TabularData_RadioButton.Enabled = true;
              break;
            case TabType.Channels24:
              m_Channels24_Channel2TabControl.Visible = false;
              m_Channels24_RadioButton.Enabled = true;
              break;
            case TabType.Channels5:
              m_Channels5_Channel5TabControl.Visible = false;
              m_Channels5_RadioButton.Enabled = true;
              break;
          }

          // Stored before IsToggled is set, so a re-entrant call sees an equal value.
          m_TabCurrent = value;

          // Each case does the same steps for its own button and view: toggle the button on,
          // disable it, then show, raise and focus the view. For example, going from Signal to
          // TabularData hides the graphs, re-enables the Signal button and then shows the table.
          switch (m_TabCurrent)
          {
            case TabType.Signal:
              m_Signal_RadioButton.IsToggled = true;
              m_Signal_RadioButton.Enabled = false;
              m_Signal_SignalsView.Visible = true;
              // All four views fill the same panel, so the shown one is also brought to the top.
              m_Signal_SignalsView.BringToFront();
              // Focus returns false instead of throwing when the view cannot take focus yet, for
              // example while the form is hidden, so the tab switch still completes.
              m_Signal_SignalsView.Focus();
              break;
            case TabType.TabularData:
              m_TabularData_RadioButton.IsToggled = true;
              m_TabularData_RadioButton.Enabled = false;
              m_TabularData_TabularDataView.Visible = true;
              m_TabularData_TabularDataView.BringToFront();
              m_TabularData_TabularDataView.Focus();
              break;
            case TabType.Channels24:
              m_Channels24_RadioButton.IsToggled = true;
              m_Channels24_RadioButton.Enabled = false;
              m_Channels24_Channel2TabControl.Visible = true;
              m_Channels24_Channel2TabControl.BringToFront();
              m_Channels24_Channel2TabControl.Focus();
              break;
            case TabType.Channels5:
              m_Channels5_RadioButton.IsToggled = true;
              m_Channels5_RadioButton.Enabled = false;
              m_Channels5_Channel5TabControl.Visible = true;
              m_Channels5_Channel5TabControl.BringToFront();
              m_Channels5_Channel5TabControl.Focus();
              break;
          }
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of <seealso cref="DetailsForm"/> class.
    /// </summary>
    public DetailsForm()
    {
      // Must come first because it creates every control that the lines below assign text to.
      InitializeComponent();

      // Replaces the English text set by the designer with localized strings from Lang.
      Text = Lang.DSCV_DTS_CAPT_NORMAL;
      m_Signal_RadioButton.Text = Lang.DSCV_DTS_TAB_RSSI_HISTORY;
      m_TabularData_RadioButton.Text = Lang.DSCV_DTS_TAB_TABULAR_DATA;
      // Formatted with the current culture, so 2.4 appears as "2,4" where the comma is the decimal
      // separator.
      m_Channels24_RadioButton.Text = string.Format(Lang.DSCV_DTS_TAB_CHANNELS, 2.4, Localization.Lang.GLOB_GHZ);
      // The integer 5 is formatted with no decimal part, so this label reads with "5" where the
      // other reads with "2.4".
      m_Channels5_RadioButton.Text = string.Format(Lang.DSCV_DTS_TAB_CHANNELS, 5, Localization.Lang.GLOB_GHZ);

      // The form is hidden rather than closed, so one instance keeps following the dashboard
      // selection.
      Dashboard.Default.CurrentChanged += Dashboard_CurrentChanged;
    }

    /// <summary>
    /// Called from the CurrentChanged handler, so it runs each time the dashboard selection
    /// changes, including while the form is hidden. The SSID passes through GetRevisedSsid before
    /// it is shown.
    /// </summary>
    private void AdjustCaption()
    {
      // With no network selected, the caption falls back to the generic text.
      if (Dashboard.Default.Current is null)
      {
        Text = Lang.DSCV_DTS_CAPT_NORMAL;
        return;
      }

      // The caption reads "SSID - BSSID".
      Text = string.Format("{0} - {1}", Localization.Utils.GetRevisedSsid(Dashboard.Default.Current.Network.Ssid), Dashboard.Default.Current.Network.Bssid);
    }

    #region Handlers

    /// <summary>
    /// The Shown event is raised only the first time a form is displayed, so centring happens once
    /// per instance. Later Show calls after a Hide keep the last position.
    /// </summary>
    protected override void OnShown(EventArgs args)
    {
      base.OnShown(args);

      // Centres on the owner only when the start position is manual, as the designer sets it.
      // Halves use integer division: an owner at Left 100 and Width 1000 with a form Width of 820
      // gives 100 + 500 - 410 = 190.
      if (Owner != null && StartPosition == FormStartPosition.Manual)
        Location = new Point(Owner.Left + Owner.Width / 2 - Width / 2, Owner.Top + Owner.Height / 2 - Height / 2);
    }

    /// <summary>
    /// Because the close is cancelled, the form is not disposed when the user closes it. Its
    /// dashboard subscription stays active and its views keep their state.
    /// </summary>
    protected override void OnClosing(CancelEventArgs args)
    {
      // Closing only hides the form. The instance, its tab and its views are kept for the next
      // Show.
      Hide();

      args.Cancel = true;
    }

    /// <summary>
    /// The sender check ignores anything that is not the custom RadioButton. The other three
    /// handlers follow the same pattern for their own tab.
    /// </summary>
    private void Signal_RadioButton_ToggledChanged(object sender, EventArgs args)
    {
      if (!(sender is LorlaTo.Controls.RadioButton radio))
        return;

      // Only the button being turned on selects a tab. The one turned off by the switch is
      // ignored.
      if (radio.IsToggled)
        TabCurrent = TabType.Signal;
    }

    private void TabularData_RadioButton_ToggledChanged(object sender, EventArgs args)
    {
      if (!(sender is LorlaTo.Controls.RadioButton radio))
        return;

      if (radio.IsToggled)
        TabCurrent = TabType.TabularData;
    }

    private void Channels24_RadioButton_ToggledChanged(object sender, EventArgs args)
    {
      if (!(sender is LorlaTo.Controls.RadioButton radio))
        return;

      if (radio.IsToggled)
        TabCurrent = TabType.Channels24;
    }

    private void Channels5_RadioButton_ToggledChanged(object sender, EventArgs args)
    {
      if (!(sender is LorlaTo.Controls.RadioButton radio))
        return;

      if (radio.IsToggled)
        TabCurrent = TabType.Channels5;
    }

    /// <summary>
    /// Runs for every selection change on the shared dashboard, whether or not this form is
    /// visible.
    /// </summary>
    private void Dashboard_CurrentChanged(object sender, EventArgs args)
    {
      AdjustCaption();
    }

    #endregion

    #region Protected handlers

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">Whether or not we are disposing.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      // Dashboard.Default keeps a reference to this form through the handler. Removing it here
      // lets a disposed form be collected and stops caption updates on a disposed window.
      if (disposing)
        Dashboard.Default.CurrentChanged -= Dashboard_CurrentChanged;

      base.Dispose(disposing);
    }

    #endregion

    #region Controls initialization

    /// <summary>
    /// Builds a four-column grid. Row 0 holds the four tab buttons at 25 percent width each. Row 1
    /// holds a panel spanning all four columns, in which the four views are stacked and each docked
    /// to fill it. Only the Signal view starts visible, and only its button starts toggled and
    /// disabled, which matches the initial value of m_TabCurrent.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailsForm));
      m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      m_Signal_RadioButton = new LorlaTo.Controls.RadioButton();
      m_TabularData_RadioButton = new LorlaTo.Controls.RadioButton();
      m_Channels24_RadioButton = new LorlaTo.Controls.RadioButton();
      m_Channels5_RadioButton = new LorlaTo.Controls.RadioButton();
      m_Tabs_Panel = new System.Windows.Forms.Panel();
      m_Signal_SignalsView = new LorlaTo.Discover.Details.RssiGraphsUserControl();
      m_TabularData_TabularDataView = new LorlaTo.Discover.Details.TabularDataUserControl();
      m_Channels24_Channel2TabControl = new LorlaTo.Discover.Details.Channels24UserControl();
      m_Channels5_Channel5TabControl = new LorlaTo.Discover.Details.Channels5UserControl();
      m_InnerLayout_TableLayoutPanel.SuspendLayout();
      m_Tabs_Panel.SuspendLayout();
      SuspendLayout();
      // 
      // m_InnerLayout_TableLayoutPanel
      // 
      m_InnerLayout_TableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(205, 205, 205);
      m_InnerLayout_TableLayoutPanel.ColumnCount = 4;
      m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      m_InnerLayout_TableLayoutPanel.Controls.Add(m_Signal_RadioButton, 0, 0);
      m_InnerLayout_TableLayoutPanel.Controls.Add(m_TabularData_RadioButton, 1, 0);
      m_InnerLayout_TableLayoutPanel.Controls.Add(m_Channels24_RadioButton, 2, 0);
      m_InnerLayout_TableLayoutPanel.Controls.Add(m_Channels5_RadioButton, 3, 0);
      m_InnerLayout_TableLayoutPanel.Controls.Add(m_Tabs_Panel, 0, 1);
      m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
      m_InnerLayout_TableLayoutPanel.RowCount = 2;
      m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(804, 421);
      m_InnerLayout_TableLayoutPanel.TabIndex = 4;
      // 
      // m_Signal_RadioButton
      // 
      m_Signal_RadioButton.AutoSize = true;
      m_Signal_RadioButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      m_Signal_RadioButton.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
      m_Signal_RadioButton.BackColorOnDisabled = System.Drawing.Color.Transparent;
      m_Signal_RadioButton.BackColorOnFocus = System.Drawing.Color.Transparent;
      m_Signal_RadioButton.BackColorOnMouseDown = System.Drawing.Color.White;
      m_Signal_RadioButton.BackColorOnMouseHover = System.Drawing.Color.WhiteSmoke;
      m_Signal_RadioButton.BackColorOnToggled = System.Drawing.Color.White;
      m_Signal_RadioButton.BorderColor = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Signal_RadioButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
      m_Signal_RadioButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
      m_Signal_RadioButton.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
      m_Signal_RadioButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Signal_RadioButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Signal_RadioButton.BorderColorOnToggled = System.Drawing.Color.White;
      m_Signal_RadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
      m_Signal_RadioButton.Enabled = false;
      m_Signal_RadioButton.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
      m_Signal_RadioButton.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Signal_RadioButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Signal_RadioButton.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Signal_RadioButton.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Signal_RadioButton.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Signal_RadioButton.ForeColorOnToggled = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Signal_RadioButton.IsToggled = true;
      m_Signal_RadioButton.Location = new System.Drawing.Point(8, 4);
      m_Signal_RadioButton.Margin = new System.Windows.Forms.Padding(8, 4, 1, 0);
      m_Signal_RadioButton.Menu = null;
      m_Signal_RadioButton.MinimumSize = new System.Drawing.Size(0, 40);
      m_Signal_RadioButton.Name = "m_Signal_RadioButton";
      m_Signal_RadioButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 2);
      m_Signal_RadioButton.PictureTextSpace = 2;
      m_Signal_RadioButton.Size = new System.Drawing.Size(192, 40);
      m_Signal_RadioButton.TabIndex = 0;
      m_Signal_RadioButton.Text = "Signal";
      m_Signal_RadioButton.IsToggledChanged += Signal_RadioButton_ToggledChanged;
      // 
      // m_TabularData_RadioButton
      // 
      m_TabularData_RadioButton.AutoSize = true;
      m_TabularData_RadioButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      m_TabularData_RadioButton.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
      m_TabularData_RadioButton.BackColorOnDisabled = System.Drawing.Color.Transparent;
      m_TabularData_RadioButton.BackColorOnFocus = System.Drawing.Color.Transparent;
      m_TabularData_RadioButton.BackColorOnMouseDown = System.Drawing.Color.White;
      m_TabularData_RadioButton.BackColorOnMouseHover = System.Drawing.Color.WhiteSmoke;
      m_TabularData_RadioButton.BackColorOnToggled = System.Drawing.Color.White;
      m_TabularData_RadioButton.BorderColor = System.Drawing.Color.FromArgb(205, 205, 205);
      m_TabularData_RadioButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
      m_TabularData_RadioButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
      m_TabularData_RadioButton.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
      m_TabularData_RadioButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(205, 205, 205);
      m_TabularData_RadioButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(205, 205, 205);
      m_TabularData_RadioButton.BorderColorOnToggled = System.Drawing.Color.White;
      m_TabularData_RadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
      m_TabularData_RadioButton.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
      m_TabularData_RadioButton.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      m_TabularData_RadioButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(60, 60, 60);
      m_TabularData_RadioButton.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
      m_TabularData_RadioButton.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
      m_TabularData_RadioButton.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
      m_TabularData_RadioButton.ForeColorOnToggled = System.Drawing.Color.FromArgb(0, 0, 0);
      m_TabularData_RadioButton.IsToggled = false;
      m_TabularData_RadioButton.Location = new System.Drawing.Point(202, 4);
      m_TabularData_RadioButton.Margin = new System.Windows.Forms.Padding(1, 4, 1, 0);
      m_TabularData_RadioButton.Menu = null;
      m_TabularData_RadioButton.MinimumSize = new System.Drawing.Size(0, 40);
      m_TabularData_RadioButton.Name = "m_TabularData_RadioButton";
      m_TabularData_RadioButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 2);
      m_TabularData_RadioButton.PictureTextSpace = 2;
      m_TabularData_RadioButton.Size = new System.Drawing.Size(199, 40);
      m_TabularData_RadioButton.TabIndex = 1;
      m_TabularData_RadioButton.Text = "Tabular data";
      m_TabularData_RadioButton.IsToggledChanged += TabularData_RadioButton_ToggledChanged;
      // 
      // m_Channels24_RadioButton
      // 
      m_Channels24_RadioButton.AutoSize = true;
      m_Channels24_RadioButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      m_Channels24_RadioButton.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
      m_Channels24_RadioButton.BackColorOnDisabled = System.Drawing.Color.Transparent;
      m_Channels24_RadioButton.BackColorOnFocus = System.Drawing.Color.Transparent;
      m_Channels24_RadioButton.BackColorOnMouseDown = System.Drawing.Color.White;
      m_Channels24_RadioButton.BackColorOnMouseHover = System.Drawing.Color.WhiteSmoke;
      m_Channels24_RadioButton.BackColorOnToggled = System.Drawing.Color.White;
      m_Channels24_RadioButton.BorderColor = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Channels24_RadioButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
      m_Channels24_RadioButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
      m_Channels24_RadioButton.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
      m_Channels24_RadioButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Channels24_RadioButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Channels24_RadioButton.BorderColorOnToggled = System.Drawing.Color.White;
      m_Channels24_RadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
      m_Channels24_RadioButton.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
      m_Channels24_RadioButton.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Channels24_RadioButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Channels24_RadioButton.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels24_RadioButton.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels24_RadioButton.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels24_RadioButton.ForeColorOnToggled = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels24_RadioButton.IsToggled = false;
      m_Channels24_RadioButton.Location = new System.Drawing.Point(403, 4);
      m_Channels24_RadioButton.Margin = new System.Windows.Forms.Padding(1, 4, 1, 0);
      m_Channels24_RadioButton.Menu = null;
      m_Channels24_RadioButton.MinimumSize = new System.Drawing.Size(0, 40);
      m_Channels24_RadioButton.Name = "m_Channels24_RadioButton";
      m_Channels24_RadioButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 2);
      m_Channels24_RadioButton.PictureTextSpace = 2;
      m_Channels24_RadioButton.Size = new System.Drawing.Size(199, 40);
      m_Channels24_RadioButton.TabIndex = 2;
      m_Channels24_RadioButton.Text = "Channels 2.4 GHz";
      m_Channels24_RadioButton.IsToggledChanged += Channels24_RadioButton_ToggledChanged;
      // 
      // m_Channels5_RadioButton
      // 
      m_Channels5_RadioButton.AutoSize = true;
      m_Channels5_RadioButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      m_Channels5_RadioButton.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
      m_Channels5_RadioButton.BackColorOnDisabled = System.Drawing.Color.Transparent;
      m_Channels5_RadioButton.BackColorOnFocus = System.Drawing.Color.Transparent;
      m_Channels5_RadioButton.BackColorOnMouseDown = System.Drawing.Color.White;
      m_Channels5_RadioButton.BackColorOnMouseHover = System.Drawing.Color.WhiteSmoke;
      m_Channels5_RadioButton.BackColorOnToggled = System.Drawing.Color.White;
      m_Channels5_RadioButton.BorderColor = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Channels5_RadioButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
      m_Channels5_RadioButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
      m_Channels5_RadioButton.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
      m_Channels5_RadioButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Channels5_RadioButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(205, 205, 205);
      m_Channels5_RadioButton.BorderColorOnToggled = System.Drawing.Color.White;
      m_Channels5_RadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
      m_Channels5_RadioButton.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
      m_Channels5_RadioButton.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Channels5_RadioButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Channels5_RadioButton.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels5_RadioButton.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels5_RadioButton.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels5_RadioButton.ForeColorOnToggled = System.Drawing.Color.FromArgb(0, 0, 0);
      m_Channels5_RadioButton.IsToggled = false;
      m_Channels5_RadioButton.Location = new System.Drawing.Point(604, 4);
      m_Channels5_RadioButton.Margin = new System.Windows.Forms.Padding(1, 4, 8, 0);
      m_Channels5_RadioButton.Menu = null;
      m_Channels5_RadioButton.MinimumSize = new System.Drawing.Size(0, 40);
      m_Channels5_RadioButton.Name = "m_Channels5_RadioButton";
      m_Channels5_RadioButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 2);
      m_Channels5_RadioButton.PictureTextSpace = 2;
      m_Channels5_RadioButton.Size = new System.Drawing.Size(192, 40);
      m_Channels5_RadioButton.TabIndex = 3;
      m_Channels5_RadioButton.Text = "Channels 5 GHz";
      m_Channels5_RadioButton.IsToggledChanged += Channels5_RadioButton_ToggledChanged;
      // 
      // m_Tabs_Panel
      // 
      m_Tabs_Panel.BackColor = System.Drawing.Color.White;
      m_InnerLayout_TableLayoutPanel.SetColumnSpan(m_Tabs_Panel, 4);
      m_Tabs_Panel.Controls.Add(m_Signal_SignalsView);
      m_Tabs_Panel.Controls.Add(m_TabularData_TabularDataView);
      m_Tabs_Panel.Controls.Add(m_Channels24_Channel2TabControl);
      m_Tabs_Panel.Controls.Add(m_Channels5_Channel5TabControl);
      m_Tabs_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
      m_Tabs_Panel.Location = new System.Drawing.Point(0, 44);
      m_Tabs_Panel.Margin = new System.Windows.Forms.Padding(0);
      m_Tabs_Panel.Name = "m_Tabs_Panel";
      m_Tabs_Panel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      m_Tabs_Panel.Size = new System.Drawing.Size(804, 377);
      m_Tabs_Panel.TabIndex = 4;
      // 
      // m_Signal_SignalsView
      // 
      m_Signal_SignalsView.BackColor = System.Drawing.Color.White;
      m_Signal_SignalsView.Dock = System.Windows.Forms.DockStyle.Fill;
      m_Signal_SignalsView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      m_Signal_SignalsView.Location = new System.Drawing.Point(0, 10);
      m_Signal_SignalsView.Margin = new System.Windows.Forms.Padding(0);
      m_Signal_SignalsView.Name = "m_Signal_SignalsView";
      m_Signal_SignalsView.Size = new System.Drawing.Size(804, 367);
      m_Signal_SignalsView.TabIndex = 3;
      // 
      // m_TabularData_TabularDataView
      // 
      m_TabularData_TabularDataView.BackColor = System.Drawing.SystemColors.Window;
      m_TabularData_TabularDataView.Dock = System.Windows.Forms.DockStyle.Fill;
      m_TabularData_TabularDataView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      m_TabularData_TabularDataView.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      m_TabularData_TabularDataView.Location = new System.Drawing.Point(0, 10);
      m_TabularData_TabularDataView.Margin = new System.Windows.Forms.Padding(0);
      m_TabularData_TabularDataView.Name = "m_TabularData_TabularDataView";
      m_TabularData_TabularDataView.Size = new System.Drawing.Size(804, 367);
      m_TabularData_TabularDataView.TabIndex = 2;
      m_TabularData_TabularDataView.Visible = false;
      // 
      // m_Channels24_Channel2TabControl
      // 
      m_Channels24_Channel2TabControl.BackColor = System.Drawing.SystemColors.Window;
      m_Channels24_Channel2TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      m_Channels24_Channel2TabControl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      m_Channels24_Channel2TabControl.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Channels24_Channel2TabControl.Location = new System.Drawing.Point(0, 10);
      m_Channels24_Channel2TabControl.Margin = new System.Windows.Forms.Padding(0);
      m_Channels24_Channel2TabControl.Name = "m_Channels24_Channel2TabControl";
      m_Channels24_Channel2TabControl.Size = new System.Drawing.Size(804, 367);
      m_Channels24_Channel2TabControl.TabIndex = 1;
      m_Channels24_Channel2TabControl.Visible = false;
      // 
      // m_Channels5_Channel5TabControl
      // 
      m_Channels5_Channel5TabControl.BackColor = System.Drawing.SystemColors.Window;
      m_Channels5_Channel5TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      m_Channels5_Channel5TabControl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      m_Channels5_Channel5TabControl.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      m_Channels5_Channel5TabControl.Location = new System.Drawing.Point(0, 10);
      m_Channels5_Channel5TabControl.Margin = new System.Windows.Forms.Padding(0);
      m_Channels5_Channel5TabControl.Name = "m_Channels5_Channel5TabControl";
      m_Channels5_Channel5TabControl.Size = new System.Drawing.Size(804, 367);
      m_Channels5_Channel5TabControl.TabIndex = 0;
      m_Channels5_Channel5TabControl.Visible = false;
      // 
      // DetailsForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      BackColor = System.Drawing.Color.White;
      ClientSize = new System.Drawing.Size(804, 421);
      Controls.Add(m_InnerLayout_TableLayoutPanel);
      DoubleBuffered = true;
      Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
      Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      MinimumSize = new System.Drawing.Size(820, 460);
      Name = "DetailsForm";
      StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      Text = "Details";
      m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
      m_InnerLayout_TableLayoutPanel.PerformLayout();
      m_Tabs_Panel.ResumeLayout(false);
      ResumeLayout(false);

    }

    /// <summary>
    /// The layout panel and the four buttons are private. The four views declared below are public
    /// fields, so code outside the form can reach them directly.
    /// </summary>
    private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
    private LorlaTo.Controls.RadioButton m_Signal_RadioButton;
    private LorlaTo.Controls.RadioButton m_TabularData_RadioButton;
    private LorlaTo.Controls.RadioButton m_Channels24_RadioButton;
    private LorlaTo.Controls.RadioButton m_Channels5_RadioButton;
    private System.Windows.Forms.Panel m_Tabs_Panel;
    #region Tab pages controls
    /// <summary>
    /// The 5 GHz tab.
    /// </summary>
    public LorlaTo.Discover.Details.Channels5UserControl m_Channels5_Channel5TabControl;
    /// <summary>
    /// The 2.4 GHz tab.
    /// </summary>
    public LorlaTo.Discover.Details.Channels24UserControl m_Channels24_Channel2TabControl;
    /// <summary>
    /// The tabular data tab.
    /// </summary>
    public LorlaTo.Discover.Details.TabularDataUserControl m_TabularData_TabularDataView;
    /// <summary>
    /// The RSSI graphs tab.
    /// </summary>
    public LorlaTo.Discover.Details.RssiGraphsUserControl m_Signal_SignalsView;
    #endregion

    #endregion
  }
}
