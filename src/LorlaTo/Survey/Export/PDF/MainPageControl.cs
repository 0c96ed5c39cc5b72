/*
 * Provides the opening page of an export dialog: localized option checkboxes, four export choices
 * and a cancel button. No export runs here. Each export button raises ExportModeSelected with one
 * ExportType value, and the cancel button raises Canceled; the subscriber acts on that choice. The
 * three checkbox states travel through an ExportParameters object, filled by GetParameters and
 * loaded by SetParameters. InitializeComponent has to build the controls before the constructor
 * can set their localized text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LorlaTo.Localization;

namespace LorlaTo.Survey.Export.PDF
{
    public class MainPageControl : UserControl
    {
        public MainPageControl()
        {
            // Every child control is created inside InitializeComponent, so it must run first; the
            // assignments below would otherwise dereference null fields. They replace the
            // placeholder texts set by the designer code, such as "_NOTICE_".
            this.InitializeComponent();

            this.NoticeLabel.Text = Lang.SRV_EXP_SELECTION_HINT;
            this.MapPartCheckBox.Text = Lang.SRV_EXP_CB_ONLY_SURVEYED_PART_OF_MAP;
            this.OpenOnSuccessCheckBox.Text = Lang.SRV_EXP_CB_OPEN_AFTER_COMPLETION;

            this.AdvancedExportHeaderLabel.Text = Lang.SRV_EXP_ADVANCED_EXPORT_HEADER;
            this.AdvancedExportDescriptionLabel.Text = Lang.SRV_EXP_ADVANCED_EXPORT_SUBHEADER;
            this.AdvancedExportButton.Text = Lang.SRV_EXP_BTN_ADVANCED_EXPORT;

            this.QuickExportHeaderLabel.Text = Lang.SRV_EXP_QUICK_EXPORT_HEADER;
            this.QuickExportDescriptionLabel.Text = Lang.SRV_EXP_QUICK_EXPORT_SUBHEADER;
            this.QuickExportButton.Text = Lang.SRV_EXP_BTN_QUICK_EXPORT;

            this.OnlyHeatmapExportHeaderLabel.Text = Lang.SRV_EXP_HEATMAP_EXPORT_HEADER;
            this.OnlyHeatmapExportDescriptionLabel.Text = Lang.SRV_EXP_HEATMAP_EXPORT_SUBHEADER;
            this.OnlyHeatmapExportButton.Text = Lang.SRV_EXP_BTN_HEATMAP_EXPORT;

            // This checkbox sits under the heatmap button and starts checked unless SetParameters
            // changes it.
            this.IncludeLegendCheckBox.Text = Lang.SRV_EXP_CB_INCLUDE_LEGEND;

            this.CsvExportHeaderLabel.Text = Lang.SRV_EXP_CSV_EXPORT_HEADER;
            this.CsvExportDescriptionLabel.Text = Lang.SRV_EXP_CSV_EXPORT_SUBHEADER;
            this.CsvExportButton.Text = Lang.SRV_EXP_BTN_CSV_EXPORT;

            this.CancelButton.Text = Lang.SRV_EXP_BTN_CANCEL;
        }

        #region Public Methods

        /// <summary>
        /// Copies the three checkbox states into the caller's object and leaves its other members
        /// untouched. ps must not be null, since it is dereferenced at once.
        /// </summary>
        public void GetParameters(ExportParameters ps)
        {
            ps.IsCropRequested = this.MapPartCheckBox.Checked;
            ps.IsShowResultRequested = this.OpenOnSuccessCheckBox.Checked;
            ps.IsLegendEnabled = this.IncludeLegendCheckBox.Checked;
        }

        /// <summary>
        /// Mirrors GetParameters and overrides the designer defaults. For example, the legend box
        /// starts checked, but it ends up unchecked when ps.IsLegendEnabled is false.
        /// </summary>
        public void SetParameters(ExportParameters ps)
        {
            this.MapPartCheckBox.Checked = ps.IsCropRequested;
            this.OpenOnSuccessCheckBox.Checked = ps.IsShowResultRequested;
            this.IncludeLegendCheckBox.Checked = ps.IsLegendEnabled;
        }

        #endregion Public Methods

        #region Event Delegates

        /// <summary>
        /// Browsable(false) keeps the event out of the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public event EventHandler Canceled;
        protected virtual void OnCanceled(EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing, so a click on Cancel is
            // then simply ignored.
            Canceled?.Invoke(this, e);
        }

        [Browsable(false)]
        public event ExportTypeEventHandler ExportModeSelected;
        protected virtual void OnExportModeSelected(ExportTypeEventArgs e)
        {
            ExportModeSelected?.Invoke(this, e);
        }

        #endregion Event Delegates

        #region Event Handlers

        /// <summary>
        /// Wired to the button's Click event inside InitializeComponent, as are the four export
        /// handlers below.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.OnCanceled(EventArgs.Empty);
        }

        private void AdvancedExportButton_Click(object sender, EventArgs e)
        {
            // The handler only reports the chosen mode; the checkbox options are not included and
            // have to be read separately through GetParameters.
            ExportTypeEventArgs eventArgs = new ExportTypeEventArgs(ExportType.Advanced);
            this.OnExportModeSelected(eventArgs);
        }

        private void QuickExportButton_Click(object sender, EventArgs e)
        {
            ExportTypeEventArgs eventArgs = new ExportTypeEventArgs(ExportType.Quick);
            this.OnExportModeSelected(eventArgs);
        }

        private void OnlyHeatmapExportButton_Click(object sender, EventArgs e)
        {
            ExportTypeEventArgs eventArgs = new ExportTypeEventArgs(ExportType.HeatmapOnly);
            this.OnExportModeSelected(eventArgs);
        }

        private void CsvExportButton_Click(object sender, EventArgs e)
        {
            ExportTypeEventArgs eventArgs = new ExportTypeEventArgs(ExportType.CsvData);
            this.OnExportModeSelected(eventArgs);
        }

        #endregion Event Handlers

        #region Designer Staff

        /// <summary>
        /// Container for designer components; it is disposed only when Dispose runs with disposing
        /// set to true.
        /// </summary>
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column table. Row 0, spanning both columns, holds the hint and the option
        /// checkboxes. Rows 1 to 4 each hold one export choice: the text on the left in the 100%
        /// percent column and the button on the right in the autosized column. Row 5 takes the
        /// leftover height, and row 6 holds Cancel. Layout is suspended while everything is added
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.InnerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.CsvExportRightLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.CsvExportButton = new LorlaTo.Visual.Controls.ImageButton();
            this.CsvExportLeftLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.CsvExportHeaderLabel = new System.Windows.Forms.Label();
            this.CsvExportDescriptionLabel = new System.Windows.Forms.Label();
            this.TopLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.NoticeLabel = new System.Windows.Forms.Label();
            this.MapPartCheckBox = new System.Windows.Forms.CheckBox();
            this.OpenOnSuccessCheckBox = new System.Windows.Forms.CheckBox();
            this.AdvancedExportLeftLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.AdvancedExportHeaderLabel = new System.Windows.Forms.Label();
            this.AdvancedExportDescriptionLabel = new System.Windows.Forms.Label();
            this.QuickExportLeftLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.QuickExportHeaderLabel = new System.Windows.Forms.Label();
            this.QuickExportDescriptionLabel = new System.Windows.Forms.Label();
            this.OnlyHeatmapExportLeftLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.OnlyHeatmapExportHeaderLabel = new System.Windows.Forms.Label();
            this.OnlyHeatmapExportDescriptionLabel = new System.Windows.Forms.Label();
            this.OnlyHeatmapExportRightLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.OnlyHeatmapExportButton = new LorlaTo.Visual.Controls.ImageButton();
            this.IncludeLegendCheckBox = new System.Windows.Forms.CheckBox();
            this.AdvancedExportRightLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.AdvancedExportButton = new LorlaTo.Visual.Controls.ImageButton();
            this.QuickExportRightLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.QuickExportButton = new LorlaTo.Visual.Controls.ImageButton();
            this.BottomLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.CancelButton = new LorlaTo.Visual.Controls.ImageButton();
            this.InnerLayout.SuspendLayout();
            this.CsvExportRightLayout.SuspendLayout();
            this.CsvExportLeftLayout.SuspendLayout();
            this.TopLayout.SuspendLayout();
            this.AdvancedExportLeftLayout.SuspendLayout();
            this.QuickExportLeftLayout.SuspendLayout();
            this.OnlyHeatmapExportLeftLayout.SuspendLayout();
            this.OnlyHeatmapExportRightLayout.SuspendLayout();
            this.AdvancedExportRightLayout.SuspendLayout();
            this.QuickExportRightLayout.SuspendLayout();
            this.BottomLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // InnerLayout
            // 
            this.InnerLayout.CausesValidation = false;
            this.InnerLayout.ColumnCount = 2;
            this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.InnerLayout.Controls.Add(this.CsvExportRightLayout, 1, 4);
            this.InnerLayout.Controls.Add(this.CsvExportLeftLayout, 0, 4);
            this.InnerLayout.Controls.Add(this.TopLayout, 0, 0);
            this.InnerLayout.Controls.Add(this.AdvancedExportLeftLayout, 0, 1);
            this.InnerLayout.Controls.Add(this.QuickExportLeftLayout, 0, 2);
            this.InnerLayout.Controls.Add(this.OnlyHeatmapExportLeftLayout, 0, 3);
            this.InnerLayout.Controls.Add(this.OnlyHeatmapExportRightLayout, 1, 3);
            this.InnerLayout.Controls.Add(this.AdvancedExportRightLayout, 1, 1);
            this.InnerLayout.Controls.Add(this.QuickExportRightLayout, 1, 2);
            this.InnerLayout.Controls.Add(this.BottomLayout, 0, 6);
            this.InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InnerLayout.Location = new System.Drawing.Point(0, 0);
            this.InnerLayout.Margin = new System.Windows.Forms.Padding(0);
            this.InnerLayout.Name = "InnerLayout";
            this.InnerLayout.RowCount = 7;
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.InnerLayout.Size = new System.Drawing.Size(680, 430);
            this.InnerLayout.TabIndex = 0;
            // 
            // CsvExportRightLayout
            // 
            this.CsvExportRightLayout.AutoSize = true;
            this.CsvExportRightLayout.CausesValidation = false;
            this.CsvExportRightLayout.Controls.Add(this.CsvExportButton);
            this.CsvExportRightLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CsvExportRightLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.CsvExportRightLayout.Location = new System.Drawing.Point(525, 316);
            this.CsvExportRightLayout.Margin = new System.Windows.Forms.Padding(5);
            this.CsvExportRightLayout.Name = "CsvExportRightLayout";
            this.CsvExportRightLayout.Size = new System.Drawing.Size(150, 44);
            this.CsvExportRightLayout.TabIndex = 9;
            this.CsvExportRightLayout.WrapContents = false;
            // 
            // CsvExportButton
            // 
            this.CsvExportButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.CsvExportButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.CsvExportButton.Location = new System.Drawing.Point(5, 5);
            this.CsvExportButton.Margin = new System.Windows.Forms.Padding(5);
            this.CsvExportButton.Name = "CsvExportButton";
            this.CsvExportButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.CsvExportButton.Size = new System.Drawing.Size(140, 30);
            this.CsvExportButton.TabIndex = 0;
            this.CsvExportButton.Text = "_CSV_EXPORT_";
            this.CsvExportButton.Click += new System.EventHandler(this.CsvExportButton_Click);
            // 
            // CsvExportLeftLayout
            // 
            this.CsvExportLeftLayout.AutoSize = true;
            this.CsvExportLeftLayout.CausesValidation = false;
            this.CsvExportLeftLayout.Controls.Add(this.CsvExportHeaderLabel);
            this.CsvExportLeftLayout.Controls.Add(this.CsvExportDescriptionLabel);
            this.CsvExportLeftLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CsvExportLeftLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.CsvExportLeftLayout.Location = new System.Drawing.Point(5, 316);
            this.CsvExportLeftLayout.Margin = new System.Windows.Forms.Padding(5);
            this.CsvExportLeftLayout.Name = "CsvExportLeftLayout";
            this.CsvExportLeftLayout.Padding = new System.Windows.Forms.Padding(2);
            this.CsvExportLeftLayout.Size = new System.Drawing.Size(510, 44);
            this.CsvExportLeftLayout.TabIndex = 8;
            this.CsvExportLeftLayout.WrapContents = false;
            // 
            // CsvExportHeaderLabel
            // 
            this.CsvExportHeaderLabel.AutoSize = true;
            this.CsvExportHeaderLabel.CausesValidation = false;
            this.CsvExportHeaderLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.CsvExportHeaderLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CsvExportHeaderLabel.Location = new System.Drawing.Point(2, 2);
            this.CsvExportHeaderLabel.Margin = new System.Windows.Forms.Padding(0);
            this.CsvExportHeaderLabel.Name = "CsvExportHeaderLabel";
            this.CsvExportHeaderLabel.Size = new System.Drawing.Size(180, 21);
            this.CsvExportHeaderLabel.TabIndex = 0;
            this.CsvExportHeaderLabel.Text = "_CSV_EXPORT_HEADER_";
            // 
            // CsvExportDescriptionLabel
            // 
            this.CsvExportDescriptionLabel.AutoSize = true;
            this.CsvExportDescriptionLabel.CausesValidation = false;
            this.CsvExportDescriptionLabel.ForeColor = System.Drawing.Color.Gray;
            this.CsvExportDescriptionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CsvExportDescriptionLabel.Location = new System.Drawing.Point(3, 25);
            this.CsvExportDescriptionLabel.Margin = new System.Windows.Forms.Padding(1, 2, 2, 2);
            this.CsvExportDescriptionLabel.Name = "CsvExportDescriptionLabel";
            this.CsvExportDescriptionLabel.Size = new System.Drawing.Size(161, 15);
            this.CsvExportDescriptionLabel.TabIndex = 1;
            this.CsvExportDescriptionLabel.Text = "_CSV_EXPORT_DESCRIPTION_";
            // 
            // TopLayout
            // 
            this.TopLayout.AutoSize = true;
            this.TopLayout.BackColor = System.Drawing.Color.WhiteSmoke;
            this.TopLayout.CausesValidation = false;
            this.InnerLayout.SetColumnSpan(this.TopLayout, 2);
            this.TopLayout.Controls.Add(this.NoticeLabel);
            this.TopLayout.Controls.Add(this.MapPartCheckBox);
            this.TopLayout.Controls.Add(this.OpenOnSuccessCheckBox);
            this.TopLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TopLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.TopLayout.Location = new System.Drawing.Point(5, 5);
            this.TopLayout.Margin = new System.Windows.Forms.Padding(5);
            this.TopLayout.Name = "TopLayout";
            this.TopLayout.Padding = new System.Windows.Forms.Padding(10);
            this.TopLayout.Size = new System.Drawing.Size(670, 89);
            this.TopLayout.TabIndex = 3;
            this.TopLayout.WrapContents = false;
            // 
            // NoticeLabel
            // 
            this.NoticeLabel.AutoSize = true;
            this.NoticeLabel.CausesValidation = false;
            this.NoticeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NoticeLabel.Location = new System.Drawing.Point(10, 10);
            this.NoticeLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.NoticeLabel.Name = "NoticeLabel";
            this.NoticeLabel.Size = new System.Drawing.Size(57, 15);
            this.NoticeLabel.TabIndex = 2;
            this.NoticeLabel.Text = "_NOTICE_";
            // 
            // MapPartCheckBox
            // 
            this.MapPartCheckBox.AutoSize = true;
            this.MapPartCheckBox.CausesValidation = false;
            this.MapPartCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MapPartCheckBox.Location = new System.Drawing.Point(20, 35);
            this.MapPartCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.MapPartCheckBox.Name = "MapPartCheckBox";
            this.MapPartCheckBox.Size = new System.Drawing.Size(93, 19);
            this.MapPartCheckBox.TabIndex = 0;
            this.MapPartCheckBox.Text = "_MAP_PART_";
            this.MapPartCheckBox.UseVisualStyleBackColor = true;
            // 
            // OpenOnSuccessCheckBox
            // 
            this.OpenOnSuccessCheckBox.AutoSize = true;
            this.OpenOnSuccessCheckBox.CausesValidation = false;
            this.OpenOnSuccessCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OpenOnSuccessCheckBox.Location = new System.Drawing.Point(20, 58);
            this.OpenOnSuccessCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.OpenOnSuccessCheckBox.Name = "OpenOnSuccessCheckBox";
            this.OpenOnSuccessCheckBox.Size = new System.Drawing.Size(143, 19);
            this.OpenOnSuccessCheckBox.TabIndex = 1;
            this.OpenOnSuccessCheckBox.Text = "_OPEN_ON_SUCCESS_";
            this.OpenOnSuccessCheckBox.UseVisualStyleBackColor = true;
            // 
            // AdvancedExportLeftLayout
            // 
            this.AdvancedExportLeftLayout.AutoSize = true;
            this.AdvancedExportLeftLayout.CausesValidation = false;
            this.AdvancedExportLeftLayout.Controls.Add(this.AdvancedExportHeaderLabel);
            this.AdvancedExportLeftLayout.Controls.Add(this.AdvancedExportDescriptionLabel);
            this.AdvancedExportLeftLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdvancedExportLeftLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.AdvancedExportLeftLayout.Location = new System.Drawing.Point(5, 114);
            this.AdvancedExportLeftLayout.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
            this.AdvancedExportLeftLayout.Name = "AdvancedExportLeftLayout";
            this.AdvancedExportLeftLayout.Padding = new System.Windows.Forms.Padding(2);
            this.AdvancedExportLeftLayout.Size = new System.Drawing.Size(510, 44);
            this.AdvancedExportLeftLayout.TabIndex = 5;
            this.AdvancedExportLeftLayout.WrapContents = false;
            // 
            // AdvancedExportHeaderLabel
            // 
            this.AdvancedExportHeaderLabel.AutoSize = true;
            this.AdvancedExportHeaderLabel.CausesValidation = false;
            this.AdvancedExportHeaderLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.AdvancedExportHeaderLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.AdvancedExportHeaderLabel.Location = new System.Drawing.Point(2, 2);
            this.AdvancedExportHeaderLabel.Margin = new System.Windows.Forms.Padding(0);
            this.AdvancedExportHeaderLabel.Name = "AdvancedExportHeaderLabel";
            this.AdvancedExportHeaderLabel.Size = new System.Drawing.Size(232, 21);
            this.AdvancedExportHeaderLabel.TabIndex = 0;
            this.AdvancedExportHeaderLabel.Text = "_ADVANCED_EXPORT_HEADER_";
            // 
            // AdvancedExportDescriptionLabel
            // 
            this.AdvancedExportDescriptionLabel.AutoSize = true;
            this.AdvancedExportDescriptionLabel.CausesValidation = false;
            this.AdvancedExportDescriptionLabel.ForeColor = System.Drawing.Color.Gray;
            this.AdvancedExportDescriptionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.AdvancedExportDescriptionLabel.Location = new System.Drawing.Point(3, 25);
            this.AdvancedExportDescriptionLabel.Margin = new System.Windows.Forms.Padding(1, 2, 2, 2);
            this.AdvancedExportDescriptionLabel.Name = "AdvancedExportDescriptionLabel";
            this.AdvancedExportDescriptionLabel.Size = new System.Drawing.Size(201, 15);
            this.AdvancedExportDescriptionLabel.TabIndex = 1;
            this.AdvancedExportDescriptionLabel.Text = "_ADVANCED_EXPORT_DESCRIPTION_";
            // 
            // QuickExportLeftLayout
            // 
            this.QuickExportLeftLayout.AutoSize = true;
            this.QuickExportLeftLayout.CausesValidation = false;
            this.QuickExportLeftLayout.Controls.Add(this.QuickExportHeaderLabel);
            this.QuickExportLeftLayout.Controls.Add(this.QuickExportDescriptionLabel);
            this.QuickExportLeftLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QuickExportLeftLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.QuickExportLeftLayout.Location = new System.Drawing.Point(5, 178);
            this.QuickExportLeftLayout.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
            this.QuickExportLeftLayout.Name = "QuickExportLeftLayout";
            this.QuickExportLeftLayout.Padding = new System.Windows.Forms.Padding(2);
            this.QuickExportLeftLayout.Size = new System.Drawing.Size(510, 44);
            this.QuickExportLeftLayout.TabIndex = 6;
            this.QuickExportLeftLayout.WrapContents = false;
            // 
            // QuickExportHeaderLabel
            // 
            this.QuickExportHeaderLabel.AutoSize = true;
            this.QuickExportHeaderLabel.CausesValidation = false;
            this.QuickExportHeaderLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.QuickExportHeaderLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.QuickExportHeaderLabel.Location = new System.Drawing.Point(2, 2);
            this.QuickExportHeaderLabel.Margin = new System.Windows.Forms.Padding(0);
            this.QuickExportHeaderLabel.Name = "QuickExportHeaderLabel";
            this.QuickExportHeaderLabel.Size = new System.Drawing.Size(197, 21);
            this.QuickExportHeaderLabel.TabIndex = 1;
            this.QuickExportHeaderLabel.Text = "_QUICK_EXPORT_HEADER_";
            // 
            // QuickExportDescriptionLabel
            // 
            this.QuickExportDescriptionLabel.AutoSize = true;
            this.QuickExportDescriptionLabel.CausesValidation = false;
            this.QuickExportDescriptionLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.QuickExportDescriptionLabel.ForeColor = System.Drawing.Color.Gray;
            this.QuickExportDescriptionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.QuickExportDescriptionLabel.Location = new System.Drawing.Point(3, 25);
            this.QuickExportDescriptionLabel.Margin = new System.Windows.Forms.Padding(1, 2, 2, 2);
            this.QuickExportDescriptionLabel.Name = "QuickExportDescriptionLabel";
            this.QuickExportDescriptionLabel.Size = new System.Drawing.Size(175, 15);
            this.QuickExportDescriptionLabel.TabIndex = 0;
            this.QuickExportDescriptionLabel.Text = "_QUICK_EXPORT_DESCRIPTION_";
            // 
            // OnlyHeatmapExportLeftLayout
            // 
            this.OnlyHeatmapExportLeftLayout.AutoSize = true;
            this.OnlyHeatmapExportLeftLayout.CausesValidation = false;
            this.OnlyHeatmapExportLeftLayout.Controls.Add(this.OnlyHeatmapExportHeaderLabel);
            this.OnlyHeatmapExportLeftLayout.Controls.Add(this.OnlyHeatmapExportDescriptionLabel);
            this.OnlyHeatmapExportLeftLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OnlyHeatmapExportLeftLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.OnlyHeatmapExportLeftLayout.Location = new System.Drawing.Point(5, 242);
            this.OnlyHeatmapExportLeftLayout.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
            this.OnlyHeatmapExportLeftLayout.Name = "OnlyHeatmapExportLeftLayout";
            this.OnlyHeatmapExportLeftLayout.Padding = new System.Windows.Forms.Padding(2);
            this.OnlyHeatmapExportLeftLayout.Size = new System.Drawing.Size(510, 64);
            this.OnlyHeatmapExportLeftLayout.TabIndex = 7;
            this.OnlyHeatmapExportLeftLayout.WrapContents = false;
            // 
            // OnlyHeatmapExportHeaderLabel
            // 
            this.OnlyHeatmapExportHeaderLabel.AutoSize = true;
            this.OnlyHeatmapExportHeaderLabel.CausesValidation = false;
            this.OnlyHeatmapExportHeaderLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.OnlyHeatmapExportHeaderLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OnlyHeatmapExportHeaderLabel.Location = new System.Drawing.Point(2, 2);
            this.OnlyHeatmapExportHeaderLabel.Margin = new System.Windows.Forms.Padding(0);
            this.OnlyHeatmapExportHeaderLabel.Name = "OnlyHeatmapExportHeaderLabel";
            this.OnlyHeatmapExportHeaderLabel.Size = new System.Drawing.Size(267, 21);
            this.OnlyHeatmapExportHeaderLabel.TabIndex = 0;
            this.OnlyHeatmapExportHeaderLabel.Text = "_ONLY_HEATMAP_EXPORT_HEADER_";
            // 
            // OnlyHeatmapExportDescriptionLabel
            // 
            this.OnlyHeatmapExportDescriptionLabel.AutoSize = true;
            this.OnlyHeatmapExportDescriptionLabel.CausesValidation = false;
            this.OnlyHeatmapExportDescriptionLabel.ForeColor = System.Drawing.Color.Gray;
            this.OnlyHeatmapExportDescriptionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OnlyHeatmapExportDescriptionLabel.Location = new System.Drawing.Point(3, 25);
            this.OnlyHeatmapExportDescriptionLabel.Margin = new System.Windows.Forms.Padding(1, 2, 2, 2);
            this.OnlyHeatmapExportDescriptionLabel.Name = "OnlyHeatmapExportDescriptionLabel";
            this.OnlyHeatmapExportDescriptionLabel.Size = new System.Drawing.Size(229, 15);
            this.OnlyHeatmapExportDescriptionLabel.TabIndex = 1;
            this.OnlyHeatmapExportDescriptionLabel.Text = "_ONLY_HEATMAP_EXPORT_DESCRIPTION_";
            // 
            // OnlyHeatmapExportRightLayout
            // 
            this.OnlyHeatmapExportRightLayout.AutoSize = true;
            this.OnlyHeatmapExportRightLayout.CausesValidation = false;
            this.OnlyHeatmapExportRightLayout.Controls.Add(this.OnlyHeatmapExportButton);
            this.OnlyHeatmapExportRightLayout.Controls.Add(this.IncludeLegendCheckBox);
            this.OnlyHeatmapExportRightLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OnlyHeatmapExportRightLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.OnlyHeatmapExportRightLayout.Location = new System.Drawing.Point(525, 242);
            this.OnlyHeatmapExportRightLayout.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
            this.OnlyHeatmapExportRightLayout.Name = "OnlyHeatmapExportRightLayout";
            this.OnlyHeatmapExportRightLayout.Size = new System.Drawing.Size(150, 64);
            this.OnlyHeatmapExportRightLayout.TabIndex = 2;
            this.OnlyHeatmapExportRightLayout.WrapContents = false;
            // 
            // OnlyHeatmapExportButton
            // 
            this.OnlyHeatmapExportButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.OnlyHeatmapExportButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.OnlyHeatmapExportButton.Location = new System.Drawing.Point(5, 5);
            this.OnlyHeatmapExportButton.Margin = new System.Windows.Forms.Padding(5);
            this.OnlyHeatmapExportButton.Name = "OnlyHeatmapExportButton";
            this.OnlyHeatmapExportButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.OnlyHeatmapExportButton.Size = new System.Drawing.Size(140, 30);
            this.OnlyHeatmapExportButton.TabIndex = 0;
            this.OnlyHeatmapExportButton.Text = "_HEATMAP_EXPORT_";
            this.OnlyHeatmapExportButton.Click += new System.EventHandler(this.OnlyHeatmapExportButton_Click);
            // 
            // IncludeLegendCheckBox
            // 
            this.IncludeLegendCheckBox.AutoSize = true;
            this.IncludeLegendCheckBox.CausesValidation = false;
            this.IncludeLegendCheckBox.Checked = true;
            this.IncludeLegendCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.IncludeLegendCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.IncludeLegendCheckBox.Location = new System.Drawing.Point(10, 40);
            this.IncludeLegendCheckBox.Margin = new System.Windows.Forms.Padding(10, 0, 5, 5);
            this.IncludeLegendCheckBox.Name = "IncludeLegendCheckBox";
            this.IncludeLegendCheckBox.Size = new System.Drawing.Size(132, 19);
            this.IncludeLegendCheckBox.TabIndex = 1;
            this.IncludeLegendCheckBox.Text = "_INCLUDE_LEGEND_";
            this.IncludeLegendCheckBox.UseVisualStyleBackColor = true;
            // 
            // AdvancedExportRightLayout
            // 
            this.AdvancedExportRightLayout.AutoSize = true;
            this.AdvancedExportRightLayout.CausesValidation = false;
            this.AdvancedExportRightLayout.Controls.Add(this.AdvancedExportButton);
            this.AdvancedExportRightLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdvancedExportRightLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.AdvancedExportRightLayout.Location = new System.Drawing.Point(525, 114);
            this.AdvancedExportRightLayout.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
            this.AdvancedExportRightLayout.Name = "AdvancedExportRightLayout";
            this.AdvancedExportRightLayout.Size = new System.Drawing.Size(150, 44);
            this.AdvancedExportRightLayout.TabIndex = 0;
            this.AdvancedExportRightLayout.WrapContents = false;
            // 
            // AdvancedExportButton
            // 
            this.AdvancedExportButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.AdvancedExportButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.AdvancedExportButton.Location = new System.Drawing.Point(5, 5);
            this.AdvancedExportButton.Margin = new System.Windows.Forms.Padding(5);
            this.AdvancedExportButton.Name = "AdvancedExportButton";
            this.AdvancedExportButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.AdvancedExportButton.Size = new System.Drawing.Size(140, 30);
            this.AdvancedExportButton.TabIndex = 0;
            this.AdvancedExportButton.Text = "_ADVANCED_EXPORT_";
            this.AdvancedExportButton.Click += new System.EventHandler(this.AdvancedExportButton_Click);
            // 
            // QuickExportRightLayout
            // 
            this.QuickExportRightLayout.AutoSize = true;
            this.QuickExportRightLayout.CausesValidation = false;
            this.QuickExportRightLayout.Controls.Add(this.QuickExportButton);
            this.QuickExportRightLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QuickExportRightLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.QuickExportRightLayout.Location = new System.Drawing.Point(525, 178);
            this.QuickExportRightLayout.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
            this.QuickExportRightLayout.Name = "QuickExportRightLayout";
            this.QuickExportRightLayout.Size = new System.Drawing.Size(150, 44);
            this.QuickExportRightLayout.TabIndex = 1;
            this.QuickExportRightLayout.WrapContents = false;
            // 
            // QuickExportButton
            // 
            this.QuickExportButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.QuickExportButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.QuickExportButton.Location = new System.Drawing.Point(5, 5);
            this.QuickExportButton.Margin = new System.Windows.Forms.Padding(5);
            this.QuickExportButton.Name = "QuickExportButton";
            this.QuickExportButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.QuickExportButton.Size = new System.Drawing.Size(140, 30);
            this.QuickExportButton.TabIndex = 0;
            this.QuickExportButton.Text = "_QUICK_EXPORT_";
            this.QuickExportButton.Click += new System.EventHandler(this.QuickExportButton_Click);
            // 
            // BottomLayout
            // 
            this.BottomLayout.AutoSize = true;
            this.BottomLayout.CausesValidation = false;
            this.InnerLayout.SetColumnSpan(this.BottomLayout, 2);
            this.BottomLayout.Controls.Add(this.CancelButton);
            this.BottomLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BottomLayout.Location = new System.Drawing.Point(5, 385);
            this.BottomLayout.Margin = new System.Windows.Forms.Padding(5);
            this.BottomLayout.Name = "BottomLayout";
            this.BottomLayout.Size = new System.Drawing.Size(670, 40);
            this.BottomLayout.TabIndex = 4;
            this.BottomLayout.WrapContents = false;
            // 
            // CancelButton
            // 
            this.CancelButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.CancelButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.CancelButton.Location = new System.Drawing.Point(5, 5);
            this.CancelButton.Margin = new System.Windows.Forms.Padding(5);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.CancelButton.Size = new System.Drawing.Size(90, 30);
            this.CancelButton.TabIndex = 0;
            this.CancelButton.Text = "_CANCEL_";
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // MainPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.InnerLayout);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MainPageControl";
            this.Size = new System.Drawing.Size(680, 430);
            this.InnerLayout.ResumeLayout(false);
            this.InnerLayout.PerformLayout();
            this.CsvExportRightLayout.ResumeLayout(false);
            this.CsvExportLeftLayout.ResumeLayout(false);
            this.CsvExportLeftLayout.PerformLayout();
            this.TopLayout.ResumeLayout(false);
            this.TopLayout.PerformLayout();
            this.AdvancedExportLeftLayout.ResumeLayout(false);
            this.AdvancedExportLeftLayout.PerformLayout();
            this.QuickExportLeftLayout.ResumeLayout(false);
            this.QuickExportLeftLayout.PerformLayout();
            this.OnlyHeatmapExportLeftLayout.ResumeLayout(false);
            this.OnlyHeatmapExportLeftLayout.PerformLayout();
            this.OnlyHeatmapExportRightLayout.ResumeLayout(false);
            this.OnlyHeatmapExportRightLayout.PerformLayout();
            this.AdvancedExportRightLayout.ResumeLayout(false);
            this.QuickExportRightLayout.ResumeLayout(false);
            this.BottomLayout.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private TableLayoutPanel InnerLayout;
        private Label NoticeLabel;

        private FlowLayoutPanel QuickExportLeftLayout;
        private Label QuickExportHeaderLabel;
        private Label QuickExportDescriptionLabel;
        private FlowLayoutPanel AdvancedExportLeftLayout;
        private Label AdvancedExportHeaderLabel;
        private Label AdvancedExportDescriptionLabel;
        private Label OnlyHeatmapExportHeaderLabel;
        private Label OnlyHeatmapExportDescriptionLabel;
        private FlowLayoutPanel OnlyHeatmapExportLeftLayout;
        private FlowLayoutPanel OnlyHeatmapExportRightLayout;
        private FlowLayoutPanel AdvancedExportRightLayout;
        private FlowLayoutPanel QuickExportRightLayout;
        private FlowLayoutPanel TopLayout;
        /// <summary>
        /// Mapped to ExportParameters.IsCropRequested.
        /// </summary>
        private CheckBox MapPartCheckBox;
        /// <summary>
        /// Mapped to ExportParameters.IsShowResultRequested.
        /// </summary>
        private CheckBox OpenOnSuccessCheckBox;
        private LorlaTo.Visual.Controls.ImageButton AdvancedExportButton;
        private LorlaTo.Visual.Controls.ImageButton QuickExportButton;
        private CheckBox IncludeLegendCheckBox;
        private LorlaTo.Visual.Controls.ImageButton OnlyHeatmapExportButton;
        private LorlaTo.Visual.Controls.ImageButton CancelButton;
        private FlowLayoutPanel BottomLayout;

        private FlowLayoutPanel CsvExportRightLayout;
        private LorlaTo.Visual.Controls.ImageButton CsvExportButton;
        private FlowLayoutPanel CsvExportLeftLayout;
        private Label CsvExportHeaderLabel;
        private Label CsvExportDescriptionLabel;

        #endregion Designer Staff
    }
}
