using LorlaTo.Controls;
using LorlaTo.Localization;
using LorlaTo.Visual.Controls;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorlaTo.Visual.Dialogs
{
	internal partial class DemoremiderProjectsForm : DialogForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_ProjectLayouts_1_Separator = new Separator();
			this.m_ProjectLayouts_0_Separator = new Separator();
			this.m_ProjectLayout_2_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_Icon_2_ImageBox = new ImageBox();
			this.m_Top_2_Label = new LorlaTo.Controls.Label();
			this.m_Bottom_2_Label = new LorlaTo.Controls.Label();
			this.m_ProjectLayout_1_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_Icon_1_ImageBox = new ImageBox();
			this.m_Top_1_Label = new LorlaTo.Controls.Label();
			this.m_Bottom_1_Label = new LorlaTo.Controls.Label();
			this.m_TopLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_CaptionLayout_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.m_CloseCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_Caption_Label = new LorlaTo.Controls.Label();
			this.m_SubCaption_Label = new LorlaTo.Controls.Label();
			this.m_ProjectLayout_0_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_Icon_0_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
			this.m_Top_0_Label = new LorlaTo.Controls.Label();
			this.m_Bottom_0_Label = new LorlaTo.Controls.Label();
			this.m_BottomLayout_Separator = new Separator();
			this.m_BottomLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_UpgradeCmd_ImageButton = new ImageButton();
			this.m_ActivateCmd_ImageButton = new ImageButton();
			this.m_CancelCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
			this.m_ProjectLayout_2_TableLayoutPanel.SuspendLayout();
			this.m_ProjectLayout_1_TableLayoutPanel.SuspendLayout();
			this.m_TopLayout_TableLayoutPanel.SuspendLayout();
			this.m_CaptionLayout_FlowLayoutPanel.SuspendLayout();
			this.m_ProjectLayout_0_TableLayoutPanel.SuspendLayout();
			this.m_BottomLayout_TableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_InnerLayout_TableLayoutPanel
			// 
			this.m_InnerLayout_TableLayoutPanel.ColumnCount = 5;
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ProjectLayouts_1_Separator, 1, 7);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ProjectLayouts_0_Separator, 1, 3);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ProjectLayout_2_TableLayoutPanel, 2, 9);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ProjectLayout_1_TableLayoutPanel, 2, 5);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_TopLayout_TableLayoutPanel, 0, 0);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ProjectLayout_0_TableLayoutPanel, 2, 1);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_Separator, 0, 11);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_TableLayoutPanel, 0, 12);
			this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
			this.m_InnerLayout_TableLayoutPanel.RowCount = 13;
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 440);
			this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
			// 
			// m_ProjectLayouts_1_Separator
			// 
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_ProjectLayouts_1_Separator, 3);
			this.m_ProjectLayouts_1_Separator.DashPattern = new float[] { 3F, 1F };
			this.m_ProjectLayouts_1_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ProjectLayouts_1_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.m_ProjectLayouts_1_Separator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(215)))), ((int)(((byte)(230)))));
			this.m_ProjectLayouts_1_Separator.Location = new System.Drawing.Point(60, 298);
			this.m_ProjectLayouts_1_Separator.Margin = new System.Windows.Forms.Padding(0);
			this.m_ProjectLayouts_1_Separator.Name = "m_ProjectLayouts_1_Separator";
			this.m_ProjectLayouts_1_Separator.Size = new System.Drawing.Size(300, 2);
			this.m_ProjectLayouts_1_Separator.TabIndex = 8;
			// 
			// m_ProjectLayouts_0_Separator
			// 
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_ProjectLayouts_0_Separator, 3);
			this.m_ProjectLayouts_0_Separator.DashPattern = new float[] { 3F, 1F };
			this.m_ProjectLayouts_0_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ProjectLayouts_0_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.m_ProjectLayouts_0_Separator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(215)))), ((int)(((byte)(230)))));
			this.m_ProjectLayouts_0_Separator.Location = new System.Drawing.Point(60, 224);
			this.m_ProjectLayouts_0_Separator.Margin = new System.Windows.Forms.Padding(0);
			this.m_ProjectLayouts_0_Separator.Name = "m_ProjectLayouts_0_Separator";
			this.m_ProjectLayouts_0_Separator.Size = new System.Drawing.Size(300, 2);
			this.m_ProjectLayouts_0_Separator.TabIndex = 7;
			// 
			// m_ProjectLayout_2_TableLayoutPanel
			// 
			this.m_ProjectLayout_2_TableLayoutPanel.AutoSize = true;
			this.m_ProjectLayout_2_TableLayoutPanel.ColumnCount = 2;
			this.m_ProjectLayout_2_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_ProjectLayout_2_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_ProjectLayout_2_TableLayoutPanel.Controls.Add(this.m_Icon_2_ImageBox, 0, 0);
			this.m_ProjectLayout_2_TableLayoutPanel.Controls.Add(this.m_Top_2_Label, 1, 0);
			this.m_ProjectLayout_2_TableLayoutPanel.Controls.Add(this.m_Bottom_2_Label, 1, 1);
			this.m_ProjectLayout_2_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ProjectLayout_2_TableLayoutPanel.Location = new System.Drawing.Point(104, 310);
			this.m_ProjectLayout_2_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_ProjectLayout_2_TableLayoutPanel.MaximumSize = new System.Drawing.Size(300, 1000);
			this.m_ProjectLayout_2_TableLayoutPanel.Name = "m_ProjectLayout_2_TableLayoutPanel";
			this.m_ProjectLayout_2_TableLayoutPanel.RowCount = 3;
			this.m_ProjectLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_ProjectLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_ProjectLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_ProjectLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_ProjectLayout_2_TableLayoutPanel.Size = new System.Drawing.Size(211, 52);
			this.m_ProjectLayout_2_TableLayoutPanel.TabIndex = 3;
			// 
			// m_Icon_2_ImageBox
			// 
			this.m_Icon_2_ImageBox.Image.Variants.Add(new ImageVariant(Properties.Resources.Dm_ProjectTransparent_48x48, ImageScalePreset.ScaleBase, 1.0F));
			this.m_Icon_2_ImageBox.Image.Variants.Add(new ImageVariant(Properties.Resources.Dm_ProjectTransparent_96x96, ImageScalePreset.ScalePercentage200, 1.0F));
			this.m_Icon_2_ImageBox.Location = new System.Drawing.Point(0, 4);
			this.m_Icon_2_ImageBox.Margin = new System.Windows.Forms.Padding(0, 4, 10, 0);
			this.m_Icon_2_ImageBox.Name = "m_Icon_2_ImageBox";
			this.m_ProjectLayout_2_TableLayoutPanel.SetRowSpan(this.m_Icon_2_ImageBox, 2);
			this.m_Icon_2_ImageBox.Size = new System.Drawing.Size(48, 48);
			this.m_Icon_2_ImageBox.TabIndex = 0;
			// 
			// m_Top_2_Label
			// 
			this.m_Top_2_Label.AutoSize = true;
			this.m_Top_2_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Top_2_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.m_Top_2_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
			this.m_Top_2_Label.Location = new System.Drawing.Point(58, 8);
			this.m_Top_2_Label.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.m_Top_2_Label.Name = "m_Top_2_Label";
			this.m_Top_2_Label.Size = new System.Drawing.Size(153, 19);
			this.m_Top_2_Label.TabIndex = 1;
			this.m_Top_2_Label.Text = "_PROJECT_2_";
			this.m_Top_2_Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_Bottom_2_Label
			// 
			this.m_Bottom_2_Label.AutoSize = true;
			this.m_Bottom_2_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Bottom_2_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
			this.m_Bottom_2_Label.Location = new System.Drawing.Point(58, 27);
			this.m_Bottom_2_Label.Margin = new System.Windows.Forms.Padding(0);
			this.m_Bottom_2_Label.Name = "m_Bottom_2_Label";
			this.m_Bottom_2_Label.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this.m_ProjectLayout_2_TableLayoutPanel.SetRowSpan(this.m_Bottom_2_Label, 2);
			this.m_Bottom_2_Label.Size = new System.Drawing.Size(153, 25);
			this.m_Bottom_2_Label.TabIndex = 2;
			this.m_Bottom_2_Label.Text = "_PROJECT_DESCRIPTION_2_";
			// 
			// m_ProjectLayout_1_TableLayoutPanel
			// 
			this.m_ProjectLayout_1_TableLayoutPanel.AutoSize = true;
			this.m_ProjectLayout_1_TableLayoutPanel.ColumnCount = 2;
			this.m_ProjectLayout_1_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_ProjectLayout_1_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_ProjectLayout_1_TableLayoutPanel.Controls.Add(this.m_Icon_1_ImageBox, 0, 0);
			this.m_ProjectLayout_1_TableLayoutPanel.Controls.Add(this.m_Top_1_Label, 1, 0);
			this.m_ProjectLayout_1_TableLayoutPanel.Controls.Add(this.m_Bottom_1_Label, 1, 1);
			this.m_ProjectLayout_1_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ProjectLayout_1_TableLayoutPanel.Location = new System.Drawing.Point(104, 236);
			this.m_ProjectLayout_1_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_ProjectLayout_1_TableLayoutPanel.MaximumSize = new System.Drawing.Size(300, 1000);
			this.m_ProjectLayout_1_TableLayoutPanel.Name = "m_ProjectLayout_1_TableLayoutPanel";
			this.m_ProjectLayout_1_TableLayoutPanel.RowCount = 3;
			this.m_ProjectLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_ProjectLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_ProjectLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_ProjectLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_ProjectLayout_1_TableLayoutPanel.Size = new System.Drawing.Size(211, 52);
			this.m_ProjectLayout_1_TableLayoutPanel.TabIndex = 2;
			// 
			// m_Icon_1_ImageBox
			// 
			this.m_Icon_1_ImageBox.Image.Variants.Add(new ImageVariant(Properties.Resources.Dm_Project_48x48, ImageScalePreset.ScaleBase, 1.0F));
			this.m_Icon_1_ImageBox.Image.Variants.Add(new ImageVariant(Properties.Resources.Dm_Project_96x96, ImageScalePreset.ScalePercentage200, 1.0F));
			this.m_Icon_1_ImageBox.Location = new System.Drawing.Point(0, 4);
			this.m_Icon_1_ImageBox.Margin = new System.Windows.Forms.Padding(0, 4, 10, 0);
			this.m_Icon_1_ImageBox.Name = "m_Icon_1_ImageBox";
			this.m_ProjectLayout_1_TableLayoutPanel.SetRowSpan(this.m_Icon_1_ImageBox, 2);
			this.m_Icon_1_ImageBox.Size = new System.Drawing.Size(48, 48);
			this.m_Icon_1_ImageBox.TabIndex = 0;
			this.m_Icon_1_ImageBox.Click += new System.EventHandler(this.HotRegion_1_Click);
			this.m_Icon_1_ImageBox.MouseEnter += new System.EventHandler(this.HotRegion_1_MouseEnter);
			this.m_Icon_1_ImageBox.MouseLeave += new System.EventHandler(this.HotRegion_1_MouseLeave);
			// 
			// m_Top_1_Label
			// 
			this.m_Top_1_Label.AutoSize = true;
			this.m_Top_1_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Top_1_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.m_Top_1_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(60)))), ((int)(((byte)(120)))));
			this.m_Top_1_Label.Location = new System.Drawing.Point(58, 8);
			this.m_Top_1_Label.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.m_Top_1_Label.Name = "m_Top_1_Label";
			this.m_Top_1_Label.Size = new System.Drawing.Size(153, 19);
			this.m_Top_1_Label.TabIndex = 1;
			this.m_Top_1_Label.Text = "_PROJECT_1_";
			this.m_Top_1_Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.m_Top_1_Label.Click += new System.EventHandler(this.HotRegion_1_Click);
			this.m_Top_1_Label.MouseEnter += new System.EventHandler(this.HotRegion_1_MouseEnter);
			this.m_Top_1_Label.MouseLeave += new System.EventHandler(this.HotRegion_1_MouseLeave);
			// 
			// m_Bottom_1_Label
			// 
			this.m_Bottom_1_Label.AutoSize = true;
			this.m_Bottom_1_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Bottom_1_Label.Location = new System.Drawing.Point(58, 27);
			this.m_Bottom_1_Label.Margin = new System.Windows.Forms.Padding(0);
			this.m_Bottom_1_Label.Name = "m_Bottom_1_Label";
			this.m_Bottom_1_Label.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this.m_ProjectLayout_1_TableLayoutPanel.SetRowSpan(this.m_Bottom_1_Label, 2);
			this.m_Bottom_1_Label.Size = new System.Drawing.Size(153, 25);
			this.m_Bottom_1_Label.TabIndex = 2;
			this.m_Bottom_1_Label.Text = "_PROJECT_DESCRIPTION_1_";
			this.m_Bottom_1_Label.Click += new System.EventHandler(this.HotRegion_1_Click);
			this.m_Bottom_1_Label.MouseEnter += new System.EventHandler(this.HotRegion_1_MouseEnter);
			this.m_Bottom_1_Label.MouseLeave += new System.EventHandler(this.HotRegion_1_MouseLeave);
			// 
			// m_TopLayout_TableLayoutPanel
			// 
			this.m_TopLayout_TableLayoutPanel.BackgroundImage = global::LorlaTo.Properties.Resources.Pr_HeaderBackground_420x162;
			this.m_TopLayout_TableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_TopLayout_TableLayoutPanel.ColumnCount = 3;
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_TopLayout_TableLayoutPanel, 5);
			this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_CaptionLayout_FlowLayoutPanel, 0, 0);
			this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_Caption_Label, 1, 1);
			this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_SubCaption_Label, 1, 2);
			this.m_TopLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TopLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_TopLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_TopLayout_TableLayoutPanel.Name = "m_TopLayout_TableLayoutPanel";
			this.m_TopLayout_TableLayoutPanel.RowCount = 4;
			this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_TopLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 162);
			this.m_TopLayout_TableLayoutPanel.TabIndex = 0;
			// 
			// m_CaptionLayout_FlowLayoutPanel
			// 
			this.m_CaptionLayout_FlowLayoutPanel.AutoSize = true;
			this.m_CaptionLayout_FlowLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this.m_TopLayout_TableLayoutPanel.SetColumnSpan(this.m_CaptionLayout_FlowLayoutPanel, 3);
			this.m_CaptionLayout_FlowLayoutPanel.Controls.Add(this.m_CloseCmd_ImageButton);
			this.m_CaptionLayout_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_CaptionLayout_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.m_CaptionLayout_FlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_CaptionLayout_FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_CaptionLayout_FlowLayoutPanel.Name = "m_CaptionLayout_FlowLayoutPanel";
			this.m_CaptionLayout_FlowLayoutPanel.Size = new System.Drawing.Size(420, 30);
			this.m_CaptionLayout_FlowLayoutPanel.TabIndex = 0;
			this.m_CaptionLayout_FlowLayoutPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CaptionLayout_FlowLayoutPanel_MouseDown);
			// 
			// m_CloseCmd_ImageButton
			// 
			this.m_CloseCmd_ImageButton.AutoSize = true;
			this.m_CloseCmd_ImageButton.BackColor = System.Drawing.Color.Transparent;
			this.m_CloseCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.Transparent;
			this.m_CloseCmd_ImageButton.BackColor_Focused = System.Drawing.Color.Transparent;
			this.m_CloseCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.m_CloseCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.m_CloseCmd_ImageButton.Bordered = false;
			this.m_CloseCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CloseCmd_ImageButton.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.m_CloseCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_CloseCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.m_CloseCmd_ImageButton.ForeColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
			this.m_CloseCmd_ImageButton.Image.Variants.Add(new ImageVariant(Properties.Resources.Btn_CloseForm_24x24, ImageScalePreset.ScaleBase, 1.0F));
			this.m_CloseCmd_ImageButton.Image.Variants.Add(new ImageVariant(Properties.Resources.Btn_CloseForm_48x48, ImageScalePreset.ScalePercentage200, 1.0F));
			this.m_CloseCmd_ImageButton.Location = new System.Drawing.Point(390, 0);
			this.m_CloseCmd_ImageButton.Margin = new System.Windows.Forms.Padding(0);
			this.m_CloseCmd_ImageButton.Name = "m_CloseCmd_ImageButton";
			this.m_CloseCmd_ImageButton.Padding = new System.Windows.Forms.Padding(3);
			this.m_CloseCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_CloseCmd_ImageButton.Size = new System.Drawing.Size(30, 30);
			this.m_CloseCmd_ImageButton.TabIndex = 1;
			this.m_CloseCmd_ImageButton.Text = "";
			// 
			// m_Caption_Label
			// 
			this.m_Caption_Label.AutoSize = true;
			this.m_Caption_Label.BackColor = System.Drawing.Color.Transparent;
			this.m_Caption_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Caption_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 18F);
			this.m_Caption_Label.Location = new System.Drawing.Point(142, 30);
			this.m_Caption_Label.Margin = new System.Windows.Forms.Padding(2, 0, 2, 2);
			this.m_Caption_Label.Name = "m_Caption_Label";
			this.m_Caption_Label.Size = new System.Drawing.Size(136, 32);
			this.m_Caption_Label.TabIndex = 1;
			this.m_Caption_Label.Text = "_CAPTION_";
			this.m_Caption_Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_SubCaption_Label
			// 
			this.m_SubCaption_Label.AutoSize = true;
			this.m_SubCaption_Label.BackColor = System.Drawing.Color.Transparent;
			this.m_SubCaption_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SubCaption_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(85)))), ((int)(((byte)(120)))));
			this.m_SubCaption_Label.Location = new System.Drawing.Point(142, 66);
			this.m_SubCaption_Label.Margin = new System.Windows.Forms.Padding(2);
			this.m_SubCaption_Label.Name = "m_SubCaption_Label";
			this.m_SubCaption_Label.Size = new System.Drawing.Size(136, 15);
			this.m_SubCaption_Label.TabIndex = 2;
			this.m_SubCaption_Label.Text = "_SUBCAPTION_";
			this.m_SubCaption_Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_ProjectLayout_0_TableLayoutPanel
			// 
			this.m_ProjectLayout_0_TableLayoutPanel.AutoSize = true;
			this.m_ProjectLayout_0_TableLayoutPanel.ColumnCount = 2;
			this.m_ProjectLayout_0_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_ProjectLayout_0_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_ProjectLayout_0_TableLayoutPanel.Controls.Add(this.m_Icon_0_ImageBox, 0, 0);
			this.m_ProjectLayout_0_TableLayoutPanel.Controls.Add(this.m_Top_0_Label, 1, 0);
			this.m_ProjectLayout_0_TableLayoutPanel.Controls.Add(this.m_Bottom_0_Label, 1, 1);
			this.m_ProjectLayout_0_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ProjectLayout_0_TableLayoutPanel.Location = new System.Drawing.Point(104, 162);
			this.m_ProjectLayout_0_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_ProjectLayout_0_TableLayoutPanel.MaximumSize = new System.Drawing.Size(300, 1000);
			this.m_ProjectLayout_0_TableLayoutPanel.Name = "m_ProjectLayout_0_TableLayoutPanel";
			this.m_ProjectLayout_0_TableLayoutPanel.RowCount = 3;
			this.m_ProjectLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_ProjectLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_ProjectLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_ProjectLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_ProjectLayout_0_TableLayoutPanel.Size = new System.Drawing.Size(211, 52);
			this.m_ProjectLayout_0_TableLayoutPanel.TabIndex = 1;
			// 
			// m_Icon_0_ImageBox
			// 
			this.m_Icon_0_ImageBox.Image.Variants.Add(new ImageVariant(Properties.Resources.Dm_Project_48x48, ImageScalePreset.ScaleBase, 1.0F));
			this.m_Icon_0_ImageBox.Image.Variants.Add(new ImageVariant(Properties.Resources.Dm_Project_96x96, ImageScalePreset.ScalePercentage200, 1.0F));
			this.m_Icon_0_ImageBox.Location = new System.Drawing.Point(0, 4);
			this.m_Icon_0_ImageBox.Margin = new System.Windows.Forms.Padding(0, 4, 10, 0);
			this.m_Icon_0_ImageBox.Name = "m_Icon_0_ImageBox";
			this.m_ProjectLayout_0_TableLayoutPanel.SetRowSpan(this.m_Icon_0_ImageBox, 2);
			this.m_Icon_0_ImageBox.Size = new System.Drawing.Size(48, 48);
			this.m_Icon_0_ImageBox.TabIndex = 0;
			this.m_Icon_0_ImageBox.Click += new System.EventHandler(this.HotRegion_0_Click);
			this.m_Icon_0_ImageBox.MouseEnter += new System.EventHandler(this.HotRegion_0_MouseEnter);
			this.m_Icon_0_ImageBox.MouseLeave += new System.EventHandler(this.HotRegion_0_MouseLeave);
			// 
			// m_Top_0_Label
			// 
			this.m_Top_0_Label.AutoSize = true;
			this.m_Top_0_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Top_0_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
			this.m_Top_0_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(60)))), ((int)(((byte)(120)))));
			this.m_Top_0_Label.Location = new System.Drawing.Point(58, 8);
			this.m_Top_0_Label.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.m_Top_0_Label.Name = "m_Top_0_Label";
			this.m_Top_0_Label.Size = new System.Drawing.Size(153, 19);
			this.m_Top_0_Label.TabIndex = 1;
			this.m_Top_0_Label.Text = "_PROJECT_0_";
			this.m_Top_0_Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.m_Top_0_Label.Click += new System.EventHandler(this.HotRegion_0_Click);
			this.m_Top_0_Label.MouseEnter += new System.EventHandler(this.HotRegion_0_MouseEnter);
			this.m_Top_0_Label.MouseLeave += new System.EventHandler(this.HotRegion_0_MouseLeave);
			// 
			// m_Bottom_0_Label
			// 
			this.m_Bottom_0_Label.AutoSize = true;
			this.m_Bottom_0_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Bottom_0_Label.Location = new System.Drawing.Point(58, 27);
			this.m_Bottom_0_Label.Margin = new System.Windows.Forms.Padding(0);
			this.m_Bottom_0_Label.Name = "m_Bottom_0_Label";
			this.m_Bottom_0_Label.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this.m_ProjectLayout_0_TableLayoutPanel.SetRowSpan(this.m_Bottom_0_Label, 2);
			this.m_Bottom_0_Label.Size = new System.Drawing.Size(153, 25);
			this.m_Bottom_0_Label.TabIndex = 2;
			this.m_Bottom_0_Label.Text = "_PROJECT_DESCRIPTION_0_";
			this.m_Bottom_0_Label.Click += new System.EventHandler(this.HotRegion_0_Click);
			this.m_Bottom_0_Label.MouseEnter += new System.EventHandler(this.HotRegion_0_MouseEnter);
			this.m_Bottom_0_Label.MouseLeave += new System.EventHandler(this.HotRegion_0_MouseLeave);
			// 
			// m_BottomLayout_Separator
			// 
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_BottomLayout_Separator, 5);
			this.m_BottomLayout_Separator.DashPattern = new float[] { 3F, 1F };
			this.m_BottomLayout_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_BottomLayout_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.m_BottomLayout_Separator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(215)))), ((int)(((byte)(230)))));
			this.m_BottomLayout_Separator.Location = new System.Drawing.Point(0, 389);
			this.m_BottomLayout_Separator.Margin = new System.Windows.Forms.Padding(0);
			this.m_BottomLayout_Separator.Name = "m_BottomLayout_Separator";
			this.m_BottomLayout_Separator.Size = new System.Drawing.Size(420, 1);
			this.m_BottomLayout_Separator.TabIndex = 5;
			// 
			// m_BottomLayout_TableLayoutPanel
			// 
			this.m_BottomLayout_TableLayoutPanel.AutoSize = true;
			this.m_BottomLayout_TableLayoutPanel.ColumnCount = 4;
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_BottomLayout_TableLayoutPanel, 5);
			this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_UpgradeCmd_ImageButton, 3, 0);
			this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_ActivateCmd_ImageButton, 2, 0);
			this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_CancelCmd_ImageButton, 0, 0);
			this.m_BottomLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_BottomLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 390);
			this.m_BottomLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_BottomLayout_TableLayoutPanel.Name = "m_BottomLayout_TableLayoutPanel";
			this.m_BottomLayout_TableLayoutPanel.RowCount = 1;
			this.m_BottomLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_BottomLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 50);
			this.m_BottomLayout_TableLayoutPanel.TabIndex = 6;
			// 
			// m_UpgradeCmd_ImageButton
			// 
			this.m_UpgradeCmd_ImageButton.AutoSize = true;
			this.m_UpgradeCmd_ImageButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(160)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(185)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(160)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(170)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(185)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(150)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(150)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(160)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
			this.m_UpgradeCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_UpgradeCmd_ImageButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_UpgradeCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_UpgradeCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.m_UpgradeCmd_ImageButton.ForeColor = System.Drawing.Color.White;
			this.m_UpgradeCmd_ImageButton.ForeColor_Disabled = System.Drawing.Color.White;
			this.m_UpgradeCmd_ImageButton.Location = new System.Drawing.Point(290, 10);
			this.m_UpgradeCmd_ImageButton.Margin = new System.Windows.Forms.Padding(5, 10, 10, 10);
			this.m_UpgradeCmd_ImageButton.MinimumSize = new System.Drawing.Size(120, 0);
			this.m_UpgradeCmd_ImageButton.Name = "m_UpgradeCmd_ImageButton";
			this.m_UpgradeCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
			this.m_UpgradeCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_UpgradeCmd_ImageButton.Size = new System.Drawing.Size(120, 30);
			this.m_UpgradeCmd_ImageButton.TabIndex = 3;
			this.m_UpgradeCmd_ImageButton.Text = "_UPGRADE_";
			this.m_UpgradeCmd_ImageButton.Click += new System.EventHandler(this.UpgradeCmd_ImageButton_Click);
			// 
			// m_ActivateCmd_ImageButton
			// 
			this.m_ActivateCmd_ImageButton.AutoSize = true;
			this.m_ActivateCmd_ImageButton.BackColor = System.Drawing.Color.White;
			this.m_ActivateCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.White;
			this.m_ActivateCmd_ImageButton.BackColor_Focused = System.Drawing.Color.White;
			this.m_ActivateCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
			this.m_ActivateCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
			this.m_ActivateCmd_ImageButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.m_ActivateCmd_ImageButton.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.m_ActivateCmd_ImageButton.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(209)))), ((int)(((byte)(209)))));
			this.m_ActivateCmd_ImageButton.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
			this.m_ActivateCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_ActivateCmd_ImageButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ActivateCmd_ImageButton.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.m_ActivateCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_ActivateCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.m_ActivateCmd_ImageButton.Location = new System.Drawing.Point(190, 10);
			this.m_ActivateCmd_ImageButton.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
			this.m_ActivateCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 0);
			this.m_ActivateCmd_ImageButton.Name = "m_ActivateCmd_ImageButton";
			this.m_ActivateCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
			this.m_ActivateCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_ActivateCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
			this.m_ActivateCmd_ImageButton.TabIndex = 2;
			this.m_ActivateCmd_ImageButton.Text = "_ACTIVATE_";
			this.m_ActivateCmd_ImageButton.Click += new System.EventHandler(this.ActivateCmd_ImageButton_Click);
			// 
			// m_CancelCmd_ImageButton
			// 
			this.m_CancelCmd_ImageButton.AutoSize = true;
			this.m_CancelCmd_ImageButton.BackColor = System.Drawing.Color.White;
			this.m_CancelCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.White;
			this.m_CancelCmd_ImageButton.BackColor_Focused = System.Drawing.Color.White;
			this.m_CancelCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
			this.m_CancelCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
			this.m_CancelCmd_ImageButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.m_CancelCmd_ImageButton.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.m_CancelCmd_ImageButton.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(209)))), ((int)(((byte)(209)))));
			this.m_CancelCmd_ImageButton.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
			this.m_CancelCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CancelCmd_ImageButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_CancelCmd_ImageButton.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.m_CancelCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_CancelCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.m_CancelCmd_ImageButton.Location = new System.Drawing.Point(10, 10);
			this.m_CancelCmd_ImageButton.Margin = new System.Windows.Forms.Padding(10, 10, 5, 10);
			this.m_CancelCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 0);
			this.m_CancelCmd_ImageButton.Name = "m_CancelCmd_ImageButton";
			this.m_CancelCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
			this.m_CancelCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_CancelCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
			this.m_CancelCmd_ImageButton.TabIndex = 1;
			this.m_CancelCmd_ImageButton.Text = "_CANCEL_";
			// 
			// DemoremiderProjectsForm
			// 
			this.AcceptButton = this.m_UpgradeCmd_ImageButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
			this.CancelButton = this.m_CloseCmd_ImageButton;
			this.ClientSize = new System.Drawing.Size(420, 440);
			this.ControlBox = false;
			this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DemoremiderProjectsForm";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DemoremiderFeaturesForm";
			this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_InnerLayout_TableLayoutPanel.PerformLayout();
			this.m_ProjectLayout_2_TableLayoutPanel.ResumeLayout(false);
			this.m_ProjectLayout_2_TableLayoutPanel.PerformLayout();
			this.m_ProjectLayout_1_TableLayoutPanel.ResumeLayout(false);
			this.m_ProjectLayout_1_TableLayoutPanel.PerformLayout();
			this.m_TopLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_TopLayout_TableLayoutPanel.PerformLayout();
			this.m_CaptionLayout_FlowLayoutPanel.ResumeLayout(false);
			this.m_CaptionLayout_FlowLayoutPanel.PerformLayout();
			this.m_ProjectLayout_0_TableLayoutPanel.ResumeLayout(false);
			this.m_ProjectLayout_0_TableLayoutPanel.PerformLayout();
			this.m_BottomLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_BottomLayout_TableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
		private TableLayoutPanel m_TopLayout_TableLayoutPanel;
		private FlowLayoutPanel m_CaptionLayout_FlowLayoutPanel;
		private ImageButton m_CloseCmd_ImageButton;
		private LorlaTo.Controls.Label m_Caption_Label;
		private LorlaTo.Controls.Label m_SubCaption_Label;
		private TableLayoutPanel m_ProjectLayout_0_TableLayoutPanel;
		private ImageBox m_Icon_0_ImageBox;
		private LorlaTo.Controls.Label m_Top_0_Label;
		private LorlaTo.Controls.Label m_Bottom_0_Label;
		private Separator m_BottomLayout_Separator;
		private TableLayoutPanel m_BottomLayout_TableLayoutPanel;
		private ImageButton m_CancelCmd_ImageButton;
		private TableLayoutPanel m_ProjectLayout_2_TableLayoutPanel;
		private ImageBox m_Icon_2_ImageBox;
		private LorlaTo.Controls.Label m_Top_2_Label;
		private LorlaTo.Controls.Label m_Bottom_2_Label;
		private TableLayoutPanel m_ProjectLayout_1_TableLayoutPanel;
		private ImageBox m_Icon_1_ImageBox;
		private LorlaTo.Controls.Label m_Top_1_Label;
		private LorlaTo.Controls.Label m_Bottom_1_Label;
		private ImageButton m_ActivateCmd_ImageButton;
		private ImageButton m_UpgradeCmd_ImageButton;
		private Separator m_ProjectLayouts_0_Separator;
		private Separator m_ProjectLayouts_1_Separator;
	}
}
