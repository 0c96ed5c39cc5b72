namespace LorlaTo.Survey
{
	partial class ZoneCreationPageControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel InnerLayout;
		private LorlaTo.Controls.Label ProjectNameLabel;
		private LorlaTo.Controls.Label ZoneNameLabel;
		private LorlaTo.Controls.Separator TopSeparator;
		private LorlaTo.Controls.Label MapSourceTypeLabel;
		private LorlaTo.Controls.Label BluePrintPresetLabel;
		private LorlaTo.Controls.TextBox ProjectNameTextBox;
		private LorlaTo.Controls.TextBox ZoneNameTextBox;
		private System.Windows.Forms.ComboBox MapSourceTypeComboBox;
		private System.Windows.Forms.ComboBox BluePrintPresetComboBox;
		private System.Windows.Forms.TableLayoutPanel LocalFileMapParamsLayout;
		private LorlaTo.Visual.Controls.ImageButton BrowseMapFileButton;
		private LorlaTo.Controls.Label MapFilePathLabel;
		private System.Windows.Forms.TableLayoutPanel BlankMapParamsLayout;
		private LorlaTo.Controls.Label MapWidthLabel;
		private LorlaTo.Controls.Label MapHeightLabel;
		private LorlaTo.Controls.NumericUpDown MapWidthNumericUpDown;
		private LorlaTo.Controls.NumericUpDown MapHeightNumericUpDown;
		private System.Windows.Forms.ComboBox MapUnitsComboBox;
		private System.Windows.Forms.TableLayoutPanel SampleMapParamsLayout;
		private LorlaTo.Controls.Label SampleMapLabel;
		private System.Windows.Forms.OpenFileDialog OpenMapFileDialog;
		private System.Windows.Forms.Panel LayoutsPanel;
		private System.Windows.Forms.TableLayoutPanel OuterLayout;
		private System.Windows.Forms.Panel BorderPanel;
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.InnerLayout = new System.Windows.Forms.TableLayoutPanel();
			this.ProjectNameLabel = new LorlaTo.Controls.Label();
			this.ZoneNameLabel = new LorlaTo.Controls.Label();
			this.TopSeparator = new LorlaTo.Controls.Separator();
			this.MapSourceTypeLabel = new LorlaTo.Controls.Label();
			this.BluePrintPresetLabel = new LorlaTo.Controls.Label();
			this.ProjectNameTextBox = new LorlaTo.Controls.TextBox();
			this.ZoneNameTextBox = new LorlaTo.Controls.TextBox();
			this.MapSourceTypeComboBox = new System.Windows.Forms.ComboBox();
			this.BluePrintPresetComboBox = new System.Windows.Forms.ComboBox();
			this.LayoutsPanel = new System.Windows.Forms.Panel();
			this.BlankMapParamsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.MapWidthLabel = new LorlaTo.Controls.Label();
			this.MapHeightLabel = new LorlaTo.Controls.Label();
			this.MapWidthNumericUpDown = new LorlaTo.Controls.NumericUpDown();
			this.MapHeightNumericUpDown = new LorlaTo.Controls.NumericUpDown();
			this.MapUnitsComboBox = new System.Windows.Forms.ComboBox();
			this.SampleMapParamsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.SampleMapLabel = new LorlaTo.Controls.Label();
			this.LocalFileMapParamsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.BrowseMapFileButton = new LorlaTo.Visual.Controls.ImageButton();
			this.MapFilePathLabel = new LorlaTo.Controls.Label();
			this.OpenMapFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.OuterLayout = new System.Windows.Forms.TableLayoutPanel();
			this.BorderPanel = new System.Windows.Forms.Panel();
			this.InnerLayout.SuspendLayout();
			this.LayoutsPanel.SuspendLayout();
			this.BlankMapParamsLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MapWidthNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MapHeightNumericUpDown)).BeginInit();
			this.SampleMapParamsLayout.SuspendLayout();
			this.LocalFileMapParamsLayout.SuspendLayout();
			this.OuterLayout.SuspendLayout();
			this.BorderPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// InnerLayout
			// 
			this.InnerLayout.BackColor = System.Drawing.Color.White;
			this.InnerLayout.ColumnCount = 6;
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.Controls.Add(this.ProjectNameLabel, 2, 1);
			this.InnerLayout.Controls.Add(this.ZoneNameLabel, 2, 2);
			this.InnerLayout.Controls.Add(this.TopSeparator, 1, 3);
			this.InnerLayout.Controls.Add(this.MapSourceTypeLabel, 2, 4);
			this.InnerLayout.Controls.Add(this.BluePrintPresetLabel, 2, 9);
			this.InnerLayout.Controls.Add(this.ProjectNameTextBox, 3, 1);
			this.InnerLayout.Controls.Add(this.ZoneNameTextBox, 3, 2);
			this.InnerLayout.Controls.Add(this.MapSourceTypeComboBox, 3, 4);
			this.InnerLayout.Controls.Add(this.BluePrintPresetComboBox, 3, 9);
			this.InnerLayout.Controls.Add(this.LayoutsPanel, 3, 5);
			this.InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.InnerLayout.Location = new System.Drawing.Point(1, 1);
			this.InnerLayout.Margin = new System.Windows.Forms.Padding(0);
			this.InnerLayout.Name = "InnerLayout";
			this.InnerLayout.RowCount = 11;
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.Size = new System.Drawing.Size(578, 378);
			this.InnerLayout.TabIndex = 0;
			// 
			// ProjectNameLabel
			// 
			this.ProjectNameLabel.AutoSize = true;
			this.ProjectNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ProjectNameLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.ProjectNameLabel.Location = new System.Drawing.Point(61, 43);
			this.ProjectNameLabel.Margin = new System.Windows.Forms.Padding(5);
			this.ProjectNameLabel.Name = "ProjectNameLabel";
			this.ProjectNameLabel.Size = new System.Drawing.Size(95, 35);
			this.ProjectNameLabel.TabIndex = 0;
			this.ProjectNameLabel.Text = "Project name:";
			this.ProjectNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ZoneNameLabel
			// 
			this.ZoneNameLabel.AutoSize = true;
			this.ZoneNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ZoneNameLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.ZoneNameLabel.Location = new System.Drawing.Point(61, 88);
			this.ZoneNameLabel.Margin = new System.Windows.Forms.Padding(5);
			this.ZoneNameLabel.Name = "ZoneNameLabel";
			this.ZoneNameLabel.Size = new System.Drawing.Size(95, 35);
			this.ZoneNameLabel.TabIndex = 1;
			this.ZoneNameLabel.Text = "Zone name:";
			this.ZoneNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TopSeparator
			// 
			this.InnerLayout.SetColumnSpan(this.TopSeparator, 4);
			this.TopSeparator.DashPattern = new float[] {
		3F,
		1F};
			this.TopSeparator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.TopSeparator.ForeColor = System.Drawing.Color.FromArgb(230, 230, 230);
			this.TopSeparator.Location = new System.Drawing.Point(39, 143);
			this.TopSeparator.Margin = new System.Windows.Forms.Padding(15);
			this.TopSeparator.Name = "TopSeparator";
			this.TopSeparator.Size = new System.Drawing.Size(500, 1);
			this.TopSeparator.TabIndex = 2;
			// 
			// MapSourceTypeLabel
			// 
			this.MapSourceTypeLabel.AutoSize = true;
			this.MapSourceTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapSourceTypeLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.MapSourceTypeLabel.Location = new System.Drawing.Point(61, 164);
			this.MapSourceTypeLabel.Margin = new System.Windows.Forms.Padding(5);
			this.MapSourceTypeLabel.Name = "MapSourceTypeLabel";
			this.MapSourceTypeLabel.Size = new System.Drawing.Size(95, 35);
			this.MapSourceTypeLabel.TabIndex = 3;
			this.MapSourceTypeLabel.Text = "Map location:";
			this.MapSourceTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BluePrintPresetLabel
			// 
			this.BluePrintPresetLabel.AutoSize = true;
			this.BluePrintPresetLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BluePrintPresetLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.BluePrintPresetLabel.Location = new System.Drawing.Point(61, 299);
			this.BluePrintPresetLabel.Margin = new System.Windows.Forms.Padding(5);
			this.BluePrintPresetLabel.Name = "BluePrintPresetLabel";
			this.BluePrintPresetLabel.Size = new System.Drawing.Size(95, 35);
			this.BluePrintPresetLabel.TabIndex = 4;
			this.BluePrintPresetLabel.Text = "Zone size:";
			this.BluePrintPresetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ProjectNameTextBox
			// 
			this.ProjectNameTextBox.BackColor = System.Drawing.Color.White;
			this.ProjectNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ProjectNameTextBox.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.ProjectNameTextBox.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.ProjectNameTextBox.Location = new System.Drawing.Point(166, 48);
			this.ProjectNameTextBox.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
			this.ProjectNameTextBox.MaxLength = 255;
			this.ProjectNameTextBox.Name = "ProjectNameTextBox";
			this.ProjectNameTextBox.Size = new System.Drawing.Size(350, 25);
			this.ProjectNameTextBox.TabIndex = 5;
			this.ProjectNameTextBox.Text = "My first survey";
			this.ProjectNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ProjectNameTextBox_Validating);
			// 
			// ZoneNameTextBox
			// 
			this.ZoneNameTextBox.BackColor = System.Drawing.Color.White;
			this.ZoneNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ZoneNameTextBox.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.ZoneNameTextBox.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.ZoneNameTextBox.Location = new System.Drawing.Point(166, 93);
			this.ZoneNameTextBox.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
			this.ZoneNameTextBox.Name = "ZoneNameTextBox";
			this.ZoneNameTextBox.Size = new System.Drawing.Size(350, 25);
			this.ZoneNameTextBox.TabIndex = 6;
			this.ZoneNameTextBox.Text = "Zone # 1";
			this.ZoneNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ZoneNameTextBox_Validating);
			// 
			// MapSourceTypeComboBox
			// 
			this.MapSourceTypeComboBox.BackColor = System.Drawing.Color.White;
			this.MapSourceTypeComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapSourceTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MapSourceTypeComboBox.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.MapSourceTypeComboBox.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.MapSourceTypeComboBox.FormattingEnabled = true;
			this.MapSourceTypeComboBox.Items.AddRange(new object[] {
		"Use blank map",
		"Use sample area map",
		"Load a file with map"});
			this.MapSourceTypeComboBox.Location = new System.Drawing.Point(166, 169);
			this.MapSourceTypeComboBox.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
			this.MapSourceTypeComboBox.Name = "MapSourceTypeComboBox";
			this.MapSourceTypeComboBox.Size = new System.Drawing.Size(350, 25);
			this.MapSourceTypeComboBox.TabIndex = 7;
			this.MapSourceTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.MapSourceTypeComboBox_SelectedIndexChanged);
			// 
			// BluePrintPresetComboBox
			// 
			this.BluePrintPresetComboBox.BackColor = System.Drawing.Color.White;
			this.BluePrintPresetComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BluePrintPresetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.BluePrintPresetComboBox.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.BluePrintPresetComboBox.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.BluePrintPresetComboBox.FormattingEnabled = true;
			this.BluePrintPresetComboBox.Items.AddRange(new object[] {
		"Small appartaments or office (~200 m²)"});
			this.BluePrintPresetComboBox.Location = new System.Drawing.Point(166, 304);
			this.BluePrintPresetComboBox.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
			this.BluePrintPresetComboBox.Name = "BluePrintPresetComboBox";
			this.BluePrintPresetComboBox.Size = new System.Drawing.Size(350, 25);
			this.BluePrintPresetComboBox.TabIndex = 8;
			this.BluePrintPresetComboBox.SelectedIndexChanged += new System.EventHandler(this.BluePrintPresetComboBox_SelectedIndexChanged);
			// 
			// LayoutsPanel
			// 
			this.LayoutsPanel.Controls.Add(this.BlankMapParamsLayout);
			this.LayoutsPanel.Controls.Add(this.SampleMapParamsLayout);
			this.LayoutsPanel.Controls.Add(this.LocalFileMapParamsLayout);
			this.LayoutsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LayoutsPanel.Location = new System.Drawing.Point(166, 209);
			this.LayoutsPanel.Margin = new System.Windows.Forms.Padding(5);
			this.LayoutsPanel.Name = "LayoutsPanel";
			this.LayoutsPanel.Size = new System.Drawing.Size(350, 80);
			this.LayoutsPanel.TabIndex = 12;
			// 
			// BlankMapParamsLayout
			// 
			this.BlankMapParamsLayout.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.BlankMapParamsLayout.ColumnCount = 7;
			this.BlankMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.BlankMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.BlankMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.BlankMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.BlankMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.BlankMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.BlankMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.BlankMapParamsLayout.Controls.Add(this.MapWidthLabel, 0, 1);
			this.BlankMapParamsLayout.Controls.Add(this.MapHeightLabel, 2, 1);
			this.BlankMapParamsLayout.Controls.Add(this.MapWidthNumericUpDown, 1, 1);
			this.BlankMapParamsLayout.Controls.Add(this.MapHeightNumericUpDown, 3, 1);
			this.BlankMapParamsLayout.Controls.Add(this.MapUnitsComboBox, 5, 1);
			this.BlankMapParamsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BlankMapParamsLayout.Location = new System.Drawing.Point(0, 0);
			this.BlankMapParamsLayout.Margin = new System.Windows.Forms.Padding(0);
			this.BlankMapParamsLayout.Name = "BlankMapParamsLayout";
			this.BlankMapParamsLayout.RowCount = 3;
			this.BlankMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.BlankMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.BlankMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.BlankMapParamsLayout.Size = new System.Drawing.Size(350, 80);
			this.BlankMapParamsLayout.TabIndex = 10;
			this.BlankMapParamsLayout.Visible = false;
			// 
			// MapWidthLabel
			// 
			this.MapWidthLabel.AutoSize = true;
			this.MapWidthLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapWidthLabel.Location = new System.Drawing.Point(8, 27);
			this.MapWidthLabel.Margin = new System.Windows.Forms.Padding(8, 5, 1, 5);
			this.MapWidthLabel.Name = "MapWidthLabel";
			this.MapWidthLabel.Size = new System.Drawing.Size(22, 25);
			this.MapWidthLabel.TabIndex = 0;
			this.MapWidthLabel.Text = "W:";
			this.MapWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// MapHeightLabel
			// 
			this.MapHeightLabel.AutoSize = true;
			this.MapHeightLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapHeightLabel.Location = new System.Drawing.Point(111, 27);
			this.MapHeightLabel.Margin = new System.Windows.Forms.Padding(8, 5, 1, 5);
			this.MapHeightLabel.Name = "MapHeightLabel";
			this.MapHeightLabel.Size = new System.Drawing.Size(19, 25);
			this.MapHeightLabel.TabIndex = 1;
			this.MapHeightLabel.Text = "H:";
			this.MapHeightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// MapWidthNumericUpDown
			// 
			this.MapWidthNumericUpDown.BackColor = System.Drawing.Color.White;
			this.MapWidthNumericUpDown.DecimalPlaces = 2;
			this.MapWidthNumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapWidthNumericUpDown.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.MapWidthNumericUpDown.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.MapWidthNumericUpDown.Location = new System.Drawing.Point(32, 27);
			this.MapWidthNumericUpDown.Margin = new System.Windows.Forms.Padding(1, 5, 1, 5);
			this.MapWidthNumericUpDown.Maximum = new decimal(new int[] {
		100000,
		0,
		0,
		0});
			this.MapWidthNumericUpDown.Minimum = new decimal(new int[] {
		1,
		0,
		0,
		131072});
			this.MapWidthNumericUpDown.Name = "MapWidthNumericUpDown";
			this.MapWidthNumericUpDown.Size = new System.Drawing.Size(70, 25);
			this.MapWidthNumericUpDown.TabIndex = 2;
			this.MapWidthNumericUpDown.Value = new decimal(new int[] {
		10,
		0,
		0,
		0});
			this.MapWidthNumericUpDown.ValueChanged += new System.EventHandler(this.MapWidthNumericUpDown_ValueChanged);
			// 
			// MapHeightNumericUpDown
			// 
			this.MapHeightNumericUpDown.BackColor = System.Drawing.Color.White;
			this.MapHeightNumericUpDown.DecimalPlaces = 2;
			this.MapHeightNumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapHeightNumericUpDown.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.MapHeightNumericUpDown.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.MapHeightNumericUpDown.Location = new System.Drawing.Point(132, 27);
			this.MapHeightNumericUpDown.Margin = new System.Windows.Forms.Padding(1, 5, 1, 5);
			this.MapHeightNumericUpDown.Maximum = new decimal(new int[] {
		100000,
		0,
		0,
		0});
			this.MapHeightNumericUpDown.Minimum = new decimal(new int[] {
		1,
		0,
		0,
		131072});
			this.MapHeightNumericUpDown.Name = "MapHeightNumericUpDown";
			this.MapHeightNumericUpDown.Size = new System.Drawing.Size(70, 25);
			this.MapHeightNumericUpDown.TabIndex = 3;
			this.MapHeightNumericUpDown.Value = new decimal(new int[] {
		6,
		0,
		0,
		0});
			this.MapHeightNumericUpDown.ValueChanged += new System.EventHandler(this.MapHeightNumericUpDown_ValueChanged);
			// 
			// MapUnitsComboBox
			// 
			this.MapUnitsComboBox.BackColor = System.Drawing.Color.White;
			this.MapUnitsComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapUnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MapUnitsComboBox.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.MapUnitsComboBox.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.MapUnitsComboBox.FormattingEnabled = true;
			this.MapUnitsComboBox.Items.AddRange(new object[] {
		"meters",
		"feet"});
			this.MapUnitsComboBox.Location = new System.Drawing.Point(230, 27);
			this.MapUnitsComboBox.Margin = new System.Windows.Forms.Padding(1, 5, 1, 5);
			this.MapUnitsComboBox.Name = "MapUnitsComboBox";
			this.MapUnitsComboBox.Size = new System.Drawing.Size(92, 25);
			this.MapUnitsComboBox.TabIndex = 4;
			this.MapUnitsComboBox.SelectedIndexChanged += new System.EventHandler(this.MapUnitsComboBox_SelectedIndexChanged);
			// 
			// SampleMapParamsLayout
			// 
			this.SampleMapParamsLayout.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.SampleMapParamsLayout.ColumnCount = 1;
			this.SampleMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.SampleMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.SampleMapParamsLayout.Controls.Add(this.SampleMapLabel, 0, 0);
			this.SampleMapParamsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SampleMapParamsLayout.Location = new System.Drawing.Point(0, 0);
			this.SampleMapParamsLayout.Margin = new System.Windows.Forms.Padding(0);
			this.SampleMapParamsLayout.Name = "SampleMapParamsLayout";
			this.SampleMapParamsLayout.RowCount = 1;
			this.SampleMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.SampleMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.SampleMapParamsLayout.Size = new System.Drawing.Size(350, 80);
			this.SampleMapParamsLayout.TabIndex = 11;
			this.SampleMapParamsLayout.Visible = false;
			// 
			// SampleMapLabel
			// 
			this.SampleMapLabel.AutoSize = true;
			this.SampleMapLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SampleMapLabel.Location = new System.Drawing.Point(10, 10);
			this.SampleMapLabel.Margin = new System.Windows.Forms.Padding(10);
			this.SampleMapLabel.Name = "SampleMapLabel";
			this.SampleMapLabel.Size = new System.Drawing.Size(330, 60);
			this.SampleMapLabel.TabIndex = 0;
			this.SampleMapLabel.Text = "Use beautiful sample map designed by LorlaTo Team";
			this.SampleMapLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LocalFileMapParamsLayout
			// 
			this.LocalFileMapParamsLayout.AllowDrop = true;
			this.LocalFileMapParamsLayout.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.LocalFileMapParamsLayout.ColumnCount = 2;
			this.LocalFileMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.LocalFileMapParamsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.LocalFileMapParamsLayout.Controls.Add(this.BrowseMapFileButton, 0, 1);
			this.LocalFileMapParamsLayout.Controls.Add(this.MapFilePathLabel, 1, 0);
			this.LocalFileMapParamsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LocalFileMapParamsLayout.Location = new System.Drawing.Point(0, 0);
			this.LocalFileMapParamsLayout.Margin = new System.Windows.Forms.Padding(0);
			this.LocalFileMapParamsLayout.Name = "LocalFileMapParamsLayout";
			this.LocalFileMapParamsLayout.RowCount = 3;
			this.LocalFileMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.LocalFileMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.LocalFileMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.LocalFileMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.LocalFileMapParamsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.LocalFileMapParamsLayout.Size = new System.Drawing.Size(350, 80);
			this.LocalFileMapParamsLayout.TabIndex = 9;
			this.LocalFileMapParamsLayout.DragDrop += new System.Windows.Forms.DragEventHandler(this.LocalFileMapParamsLayout_DragDrop);
			this.LocalFileMapParamsLayout.DragEnter += new System.Windows.Forms.DragEventHandler(this.LocalFileMapParamsLayout_DragEnter);
			// 
			// BrowseMapFileButton
			// 
			this.BrowseMapFileButton.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.BrowseMapFileButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.BrowseMapFileButton.Location = new System.Drawing.Point(15, 25);
			this.BrowseMapFileButton.Margin = new System.Windows.Forms.Padding(15, 5, 5, 5);
			this.BrowseMapFileButton.Name = "BrowseMapFileButton";
			this.BrowseMapFileButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.BrowseMapFileButton.Size = new System.Drawing.Size(80, 30);
			this.BrowseMapFileButton.TabIndex = 0;
			this.BrowseMapFileButton.Text = "Browse";
			this.BrowseMapFileButton.Click += new System.EventHandler(this.BrowseMapFileButton_Click);
			// 
			// MapFilePathLabel
			// 
			this.MapFilePathLabel.AutoSize = true;
			this.MapFilePathLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MapFilePathLabel.Location = new System.Drawing.Point(110, 10);
			this.MapFilePathLabel.Margin = new System.Windows.Forms.Padding(10);
			this.MapFilePathLabel.Name = "MapFilePathLabel";
			this.LocalFileMapParamsLayout.SetRowSpan(this.MapFilePathLabel, 3);
			this.MapFilePathLabel.Size = new System.Drawing.Size(230, 60);
			this.MapFilePathLabel.TabIndex = 1;
			this.MapFilePathLabel.Text = "Locate a file with a map on your\r\ncomputer.";
			this.MapFilePathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OpenMapFileDialog
			// 
			this.OpenMapFileDialog.AutoUpgradeEnabled = false;
			this.OpenMapFileDialog.Filter = "All files|*.*";
			// 
			// OuterLayout
			// 
			this.OuterLayout.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.OuterLayout.ColumnCount = 3;
			this.OuterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.OuterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.OuterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.OuterLayout.Controls.Add(this.BorderPanel, 1, 1);
			this.OuterLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OuterLayout.Location = new System.Drawing.Point(0, 0);
			this.OuterLayout.Margin = new System.Windows.Forms.Padding(0);
			this.OuterLayout.Name = "OuterLayout";
			this.OuterLayout.RowCount = 3;
			this.OuterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.OuterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.OuterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.OuterLayout.Size = new System.Drawing.Size(680, 480);
			this.OuterLayout.TabIndex = 1;
			// 
			// BorderPanel
			// 
			this.BorderPanel.BackColor = System.Drawing.Color.FromArgb(205, 205, 205);
			this.BorderPanel.Controls.Add(this.InnerLayout);
			this.BorderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BorderPanel.Location = new System.Drawing.Point(50, 50);
			this.BorderPanel.Margin = new System.Windows.Forms.Padding(5);
			this.BorderPanel.Name = "BorderPanel";
			this.BorderPanel.Padding = new System.Windows.Forms.Padding(1);
			this.BorderPanel.Size = new System.Drawing.Size(580, 380);
			this.BorderPanel.TabIndex = 1;
			// 
			// ZoneCreationPageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.OuterLayout);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "ZoneCreationPageControl";
			this.Size = new System.Drawing.Size(680, 480);
			this.InnerLayout.ResumeLayout(false);
			this.InnerLayout.PerformLayout();
			this.LayoutsPanel.ResumeLayout(false);
			this.BlankMapParamsLayout.ResumeLayout(false);
			this.BlankMapParamsLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MapWidthNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MapHeightNumericUpDown)).EndInit();
			this.SampleMapParamsLayout.ResumeLayout(false);
			this.SampleMapParamsLayout.PerformLayout();
			this.LocalFileMapParamsLayout.ResumeLayout(false);
			this.LocalFileMapParamsLayout.PerformLayout();
			this.OuterLayout.ResumeLayout(false);
			this.BorderPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
