using System;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Localization;
using LorlaTo.Visual.Controls;
using Label = LorlaTo.Controls.Label;

namespace LorlaTo.Visual.Dialogs {
    internal class AboutForm : DialogForm {
        /// <summary>
        /// Holds the base and 200 percent header backgrounds. OnShown reads it to pick the image
        /// for the current DPI.
        /// </summary>
        private readonly ImageSet m_BackgroundImageSet;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private TableLayoutPanel m_TopLayout_TableLayoutPanel;
        private FlowLayoutPanel m_CaptionLayout_FlowLayoutPanel;
        private ImageBox m_Logo_ImageBox;
        private Label m_AppName_Label;
        private Label m_AppVersion_Label;
        private Label m_Copyrights_Label;
        private Label m_LicenseType_Label;
        private ImageButton m_CloseCmd_ImageButton;
        private ImageButton m_UpgradeCmd_ImageButton;
        private TableLayoutPanel m_TrialLayout_TableLayoutPanel;
        private ImageBox m_WhiteFieldLeft_ImageBox;
        private ImageBox m_WhiteFieldRight_ImageBox;
        private Label m_Trial_Label;

		/// <summary>
		/// Raised only through OnUpgradeRequested, with this form as the sender.
		/// </summary>
		public event EventHandler UpgradeRequested;

        /// <summary>
        /// Both checks throw ParameterException before any control exists, so a rejected call
        /// builds no UI.
        /// </summary>
        public AboutForm(Version version, LicenseType license, int daysLimit) {
            if (version == null) {
                throw new ParameterException("version", version, null);
            }
            // A cast integer outside the enum is rejected here, so only defined values reach the
            // default branch below, which shows the free edition name.
            if (!Enum.IsDefined(typeof(LicenseType), license)) {
                throw new ParameterException("license", (object) license, (Exception) null);
            }

            m_BackgroundImageSet = new ImageSet();
            // The 840x324 image is exactly twice the 420x162 base, matching the 200 percent
            // preset.
            m_BackgroundImageSet.Variants.Add(new ImageVariant(Properties.Resources.Pr_HeaderBackground_420x162, ImageScalePreset.ScaleBase, 1f));
            m_BackgroundImageSet.Variants.Add(new ImageVariant(Properties.Resources.Pr_HeaderBackground_840x324, ImageScalePreset.ScalePercentage200, 1f));

            // Must run before the label texts below are set, since the controls are created there.
            InitializeComponent();

            string licenseName;
            switch (license) {
                case LicenseType.Home:
                    licenseName = Lang.GLOB_HOME;
                    break;
                case LicenseType.Pro:
                    licenseName = Lang.GLOB_PRO;
                    break;
                case LicenseType.ProTechnician:
                    licenseName = Lang.GLOB_TECHNICIAN_PRO;
                    break;
                case LicenseType.Enterprise:
                    licenseName = Lang.GLOB_ENTERPRISE;
                    break;
                case LicenseType.EnterpriseTechnician:
                    licenseName = Lang.GLOB_TECHNICIAN_ENTERPRISE;
                    break;
                case LicenseType.Unlimited:
                    licenseName = Lang.GLOB_UNLIMITED;
                    break;
                default:
                    licenseName = Lang.GLOB_FREE;
                    break;
            }

            // Computed even when daysLimit is negative; it is only shown when daysLimit is above
            // 1, e.g. 14 gives a date 14 days from now.
            DateTime expiration = DateTime.Now + TimeSpan.FromDays(daysLimit);

            m_AppName_Label.Text = string.Format(Lang.ABT_PRODUCT, Lang.GLOB_PRODUCT_NAME);
            m_AppVersion_Label.Text = string.Format(Lang.ABT_VERSION_FORMAT, version);
            m_LicenseType_Label.Text = string.Format(Lang.ABT_LICENCE, licenseName);
            // A negative daysLimit hides the trial row; 0 and 1 both show the one-day text.
            m_TrialLayout_TableLayoutPanel.Visible = daysLimit >= 0;
            m_Trial_Label.Text = daysLimit <= 1
                ? Lang.ABT_TRIAL_ONE_DAY
                : string.Format(Lang.ABT_TRIAL_FORMAT, daysLimit, expiration.ToLongDateString());
            // Enterprise, TechnicianEnterprise and Unlimited never show the upgrade button.
            m_UpgradeCmd_ImageButton.Visible = license == LicenseType.Free
                || license == LicenseType.Home
                || license == LicenseType.Pro
                || license == LicenseType.ProTechnician;
            m_UpgradeCmd_ImageButton.Text = Lang.ABT_BTN_UPGRADE;
            // The year comes from the clock at construction and replaces the placeholder text set
            // in InitializeComponent.
            m_Copyrights_Label.Text = string.Format(Lang.ABT_COPYRIGHT_FORMAT, Lang.GLOB_PRODUCT_NAME, DateTime.Now.Year);
		}

		protected override void OnShown(EventArgs args) {
            base.OnShown(args);

            float scale;
            // The Graphics is needed only to read DPI and is disposed when the block ends.
            using (Graphics graphics = this.CreateGraphics()) {
                // Uses the smaller axis DPI against the 96 DPI base, e.g. 144 DPI gives 1.5. This
                // replaces the base-size header image set in InitializeComponent.
                scale = Math.Min(graphics.DpiX, graphics.DpiY) / 96f;
                m_TopLayout_TableLayoutPanel.BackgroundImage = m_BackgroundImageSet.GetCompatibleImage(scale);
                // Invalidate makes the panel repaint with the newly chosen background.
                m_TopLayout_TableLayoutPanel.Invalidate();
            }
        }
        #region Events
        /// <summary>
        /// Overrides can intercept the event. A null args is rejected, and the event is invoked
        /// only when it has subscribers.
        /// </summary>
        protected virtual void OnUpgradeRequested(EventArgs args) {
            if (args == null) {
                throw new ParameterException("args", args, null);
            }
            // The click handler always passes EventArgs.Empty, so the null check above only guards
            // overrides and other callers.
            UpgradeRequested?.Invoke(this, args);
        }
        private void CaptionLayout_FlowLayoutPanel_MouseDown(object sender, MouseEventArgs args) {
            // Only the left button starts a drag; other buttons are ignored.
            if (args.Button == MouseButtons.Left) {
                // The form has no border or control box, so this strip is how the user moves it.
                FormHelper.DragMove(this);
            }
        }
        private void UpgradeCmd_ImageButton_Click(object sender, EventArgs args) {
            OnUpgradeRequested(EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Disposes the container only on an explicit dispose, then lets the base class release the
        /// form itself.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ImageVariant closeVariant24 = new ImageVariant();
            ImageVariant closeVariant48 = new ImageVariant();
            ImageVariant logoVariant128 = new ImageVariant();
            ImageVariant logoVariant256 = new ImageVariant();
            ImageVariant whiteLeftVariant = new ImageVariant();
            ImageVariant whiteLeftVariant2x = new ImageVariant();
            ImageVariant whiteRightVariant = new ImageVariant();
            ImageVariant whiteRightVariant2x = new ImageVariant();
            this.m_InnerLayout_TableLayoutPanel = new TableLayoutPanel();
            this.m_TopLayout_TableLayoutPanel = new TableLayoutPanel();
            this.m_CaptionLayout_FlowLayoutPanel = new FlowLayoutPanel();
            this.m_CloseCmd_ImageButton = new ImageButton();
            this.m_Logo_ImageBox = new ImageBox();
            this.m_AppName_Label = new Label();
            this.m_AppVersion_Label = new Label();
            this.m_Copyrights_Label = new Label();
            this.m_LicenseType_Label = new Label();
            this.m_UpgradeCmd_ImageButton = new ImageButton();
            this.m_TrialLayout_TableLayoutPanel = new TableLayoutPanel();
            this.m_WhiteFieldLeft_ImageBox = new ImageBox();
            this.m_WhiteFieldRight_ImageBox = new ImageBox();
            this.m_Trial_Label = new Label();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_TopLayout_TableLayoutPanel.SuspendLayout();
            this.m_CaptionLayout_FlowLayoutPanel.SuspendLayout();
            this.m_TrialLayout_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // m_InnerLayout_TableLayoutPanel
            //
            this.m_InnerLayout_TableLayoutPanel.BackColor = Color.FromArgb(234, 237, 245);
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 3;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_TopLayout_TableLayoutPanel, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_AppName_Label, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_AppVersion_Label, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Copyrights_Label, 0, 8);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_LicenseType_Label, 0, 4);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_UpgradeCmd_ImageButton, 1, 6);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_TrialLayout_TableLayoutPanel, 0, 5);
            this.m_InnerLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new Point(0, 0);
            this.m_InnerLayout_TableLayoutPanel.Margin = new Padding(0);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 9;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new Size(420, 430);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            //
            // m_TopLayout_TableLayoutPanel
            //
            this.m_TopLayout_TableLayoutPanel.BackgroundImage = Properties.Resources.Pr_HeaderBackground_420x162;
            this.m_TopLayout_TableLayoutPanel.BackgroundImageLayout = ImageLayout.Stretch;
            this.m_TopLayout_TableLayoutPanel.ColumnCount = 3;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_TopLayout_TableLayoutPanel, 3);
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_CaptionLayout_FlowLayoutPanel, 0, 0);
            this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_Logo_ImageBox, 1, 2);
            this.m_TopLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_TopLayout_TableLayoutPanel.Location = new Point(0, 0);
            this.m_TopLayout_TableLayoutPanel.Margin = new Padding(0);
            this.m_TopLayout_TableLayoutPanel.Name = "m_TopLayout_TableLayoutPanel";
            this.m_TopLayout_TableLayoutPanel.RowCount = 3;
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_TopLayout_TableLayoutPanel.Size = new Size(420, 162);
            this.m_TopLayout_TableLayoutPanel.TabIndex = 0;
            //
            // m_CaptionLayout_FlowLayoutPanel
            //
            this.m_CaptionLayout_FlowLayoutPanel.AutoSize = true;
            this.m_CaptionLayout_FlowLayoutPanel.BackColor = Color.Transparent;
            this.m_TopLayout_TableLayoutPanel.SetColumnSpan(this.m_CaptionLayout_FlowLayoutPanel, 3);
            this.m_CaptionLayout_FlowLayoutPanel.Controls.Add(this.m_CloseCmd_ImageButton);
            this.m_CaptionLayout_FlowLayoutPanel.Dock = DockStyle.Fill;
            this.m_CaptionLayout_FlowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            this.m_CaptionLayout_FlowLayoutPanel.Location = new Point(0, 0);
            this.m_CaptionLayout_FlowLayoutPanel.Margin = new Padding(0);
            this.m_CaptionLayout_FlowLayoutPanel.Name = "m_CaptionLayout_FlowLayoutPanel";
            this.m_CaptionLayout_FlowLayoutPanel.Size = new Size(420, 30);
            this.m_CaptionLayout_FlowLayoutPanel.TabIndex = 1;
            this.m_CaptionLayout_FlowLayoutPanel.MouseDown += new MouseEventHandler(this.CaptionLayout_FlowLayoutPanel_MouseDown);
            //
            // m_CloseCmd_ImageButton
            //
            this.m_CloseCmd_ImageButton.AutoSize = true;
            this.m_CloseCmd_ImageButton.BackColor = Color.Transparent;
            this.m_CloseCmd_ImageButton.BackColor_Disabled = Color.Transparent;
            this.m_CloseCmd_ImageButton.BackColor_Focused = Color.Transparent;
            this.m_CloseCmd_ImageButton.BackColor_Hovered = Color.FromArgb(40, 255, 255, 255);
            this.m_CloseCmd_ImageButton.BackColor_Pressed = Color.FromArgb(80, 255, 255, 255);
            this.m_CloseCmd_ImageButton.Bordered = false;
            this.m_CloseCmd_ImageButton.DialogResult = DialogResult.Cancel;
            this.m_CloseCmd_ImageButton.Font = new Font("Segoe UI", 9F);
            this.m_CloseCmd_ImageButton.Font_Hovered = new Font("Segoe UI", 9F);
            this.m_CloseCmd_ImageButton.ForeColor_Disabled = Color.FromArgb(120, 120, 120);
            closeVariant24.Image = Properties.Resources.Btn_CloseForm_24x24;
            closeVariant48.Image = Properties.Resources.Btn_CloseForm_48x48;
            closeVariant48.ScalePreset = ImageScalePreset.ScalePercentage200;
            this.m_CloseCmd_ImageButton.Image.Variants.Add(closeVariant24);
            this.m_CloseCmd_ImageButton.Image.Variants.Add(closeVariant48);
            this.m_CloseCmd_ImageButton.Location = new Point(390, 0);
            this.m_CloseCmd_ImageButton.Margin = new Padding(0);
            this.m_CloseCmd_ImageButton.Name = "m_CloseCmd_ImageButton";
            this.m_CloseCmd_ImageButton.Padding = new Padding(3);
            this.m_CloseCmd_ImageButton.PrimaryAlignment = ContentAlignment.MiddleLeft;
            this.m_CloseCmd_ImageButton.Size = new Size(30, 30);
            this.m_CloseCmd_ImageButton.TabIndex = 1;
            this.m_CloseCmd_ImageButton.Text = "";
            //
            // m_Logo_ImageBox
            //
            this.m_Logo_ImageBox.BackColor = Color.Transparent;
            logoVariant128.Image = Properties.Resources.App_Logo_128x128;
            logoVariant256.Image = Properties.Resources.App_Logo_256x256;
            logoVariant256.ScalePreset = ImageScalePreset.ScalePercentage200;
            this.m_Logo_ImageBox.Image.Variants.Add(logoVariant128);
            this.m_Logo_ImageBox.Image.Variants.Add(logoVariant256);
            this.m_Logo_ImageBox.Location = new Point(146, 34);
            this.m_Logo_ImageBox.Margin = new Padding(0);
            this.m_Logo_ImageBox.Name = "m_Logo_ImageBox";
            this.m_Logo_ImageBox.Size = new Size(128, 128);
            this.m_Logo_ImageBox.TabIndex = 2;
            //
            // m_AppName_Label
            //
            this.m_AppName_Label.AutoSize = true;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_AppName_Label, 3);
            this.m_AppName_Label.Dock = DockStyle.Fill;
            this.m_AppName_Label.Font = new Font("Segoe UI", 36F, FontStyle.Bold);
            this.m_AppName_Label.Location = new Point(10, 167);
            this.m_AppName_Label.Margin = new Padding(10, 5, 10, 0);
            this.m_AppName_Label.Name = "m_AppName_Label";
            this.m_AppName_Label.Size = new Size(400, 65);
            this.m_AppName_Label.TabIndex = 1;
            this.m_AppName_Label.Text = "AppName";
            this.m_AppName_Label.TextAlign = ContentAlignment.MiddleCenter;
            //
            // m_AppVersion_Label
            //
            this.m_AppVersion_Label.AutoSize = true;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_AppVersion_Label, 3);
            this.m_AppVersion_Label.Dock = DockStyle.Fill;
            this.m_AppVersion_Label.Font = new Font("Segoe UI Semibold", 9F);
            this.m_AppVersion_Label.ForeColor = Color.FromArgb(140, 150, 180);
            this.m_AppVersion_Label.Location = new Point(10, 232);
            this.m_AppVersion_Label.Margin = new Padding(10, 0, 10, 5);
            this.m_AppVersion_Label.Name = "m_AppVersion_Label";
            this.m_AppVersion_Label.Size = new Size(400, 15);
            this.m_AppVersion_Label.TabIndex = 2;
            this.m_AppVersion_Label.Text = "AppVersion";
            this.m_AppVersion_Label.TextAlign = ContentAlignment.MiddleCenter;
            //
            // m_Copyrights_Label
            //
            this.m_Copyrights_Label.AutoSize = true;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_Copyrights_Label, 3);
            this.m_Copyrights_Label.Dock = DockStyle.Fill;
            this.m_Copyrights_Label.Font = new Font("Segoe UI Semibold", 9F);
            this.m_Copyrights_Label.ForeColor = Color.FromArgb(140, 150, 180);
            this.m_Copyrights_Label.Location = new Point(10, 405);
            this.m_Copyrights_Label.Margin = new Padding(10);
            this.m_Copyrights_Label.Name = "m_Copyrights_Label";
            this.m_Copyrights_Label.Size = new Size(400, 15);
            this.m_Copyrights_Label.TabIndex = 3;
            this.m_Copyrights_Label.Text = "Copyrights © 2018";
            this.m_Copyrights_Label.TextAlign = ContentAlignment.MiddleCenter;
            //
            // m_LicenseType_Label
            //
            this.m_LicenseType_Label.AutoSize = true;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_LicenseType_Label, 3);
            this.m_LicenseType_Label.Dock = DockStyle.Fill;
            this.m_LicenseType_Label.Font = new Font("Segoe UI", 16F);
            this.m_LicenseType_Label.Location = new Point(10, 266);
            this.m_LicenseType_Label.Margin = new Padding(10, 5, 10, 5);
            this.m_LicenseType_Label.Name = "m_LicenseType_Label";
            this.m_LicenseType_Label.Size = new Size(400, 30);
            this.m_LicenseType_Label.TabIndex = 5;
            this.m_LicenseType_Label.Text = "Licence";
            this.m_LicenseType_Label.TextAlign = ContentAlignment.MiddleCenter;
            //
            // m_UpgradeCmd_ImageButton
            //
            this.m_UpgradeCmd_ImageButton.AutoSize = true;
            this.m_UpgradeCmd_ImageButton.BackColor = Color.FromArgb(60, 160, 255);
            this.m_UpgradeCmd_ImageButton.BackColor_Disabled = Color.FromArgb(110, 185, 255);
            this.m_UpgradeCmd_ImageButton.BackColor_Focused = Color.FromArgb(60, 160, 255);
            this.m_UpgradeCmd_ImageButton.BackColor_Hovered = Color.FromArgb(80, 170, 255);
            this.m_UpgradeCmd_ImageButton.BackColor_Pressed = Color.FromArgb(110, 185, 255);
            this.m_UpgradeCmd_ImageButton.BorderColor = Color.FromArgb(40, 150, 255);
            this.m_UpgradeCmd_ImageButton.BorderColor_Disabled = Color.FromArgb(90, 175, 255);
            this.m_UpgradeCmd_ImageButton.BorderColor_Focused = Color.FromArgb(40, 150, 255);
            this.m_UpgradeCmd_ImageButton.BorderColor_Hovered = Color.FromArgb(60, 160, 255);
            this.m_UpgradeCmd_ImageButton.BorderColor_Pressed = Color.FromArgb(90, 175, 255);
            this.m_UpgradeCmd_ImageButton.Dock = DockStyle.Fill;
            this.m_UpgradeCmd_ImageButton.Font = new Font("Segoe UI", 9F);
            this.m_UpgradeCmd_ImageButton.Font_Hovered = new Font("Segoe UI", 9F);
            this.m_UpgradeCmd_ImageButton.ForeColor = Color.White;
            this.m_UpgradeCmd_ImageButton.ForeColor_Disabled = Color.White;
            this.m_UpgradeCmd_ImageButton.Location = new Point(150, 352);
            this.m_UpgradeCmd_ImageButton.Margin = new Padding(5, 15, 5, 5);
            this.m_UpgradeCmd_ImageButton.MinimumSize = new Size(120, 0);
            this.m_UpgradeCmd_ImageButton.Name = "m_UpgradeCmd_ImageButton";
            this.m_UpgradeCmd_ImageButton.Padding = new Padding(5);
            this.m_UpgradeCmd_ImageButton.PrimaryAlignment = ContentAlignment.MiddleCenter;
            this.m_UpgradeCmd_ImageButton.Size = new Size(120, 29);
            this.m_UpgradeCmd_ImageButton.TabIndex = 6;
            this.m_UpgradeCmd_ImageButton.Text = "Upgrade Now";
            this.m_UpgradeCmd_ImageButton.Visible = false;
            this.m_UpgradeCmd_ImageButton.Click += new EventHandler(this.UpgradeCmd_ImageButton_Click);
            //
            // m_TrialLayout_TableLayoutPanel
            //
            this.m_TrialLayout_TableLayoutPanel.ColumnCount = 3;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_TrialLayout_TableLayoutPanel, 3);
            this.m_TrialLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_TrialLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_TrialLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_TrialLayout_TableLayoutPanel.Controls.Add(this.m_WhiteFieldLeft_ImageBox, 0, 0);
            this.m_TrialLayout_TableLayoutPanel.Controls.Add(this.m_WhiteFieldRight_ImageBox, 2, 0);
            this.m_TrialLayout_TableLayoutPanel.Controls.Add(this.m_Trial_Label, 1, 0);
            this.m_TrialLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_TrialLayout_TableLayoutPanel.Location = new Point(30, 306);
            this.m_TrialLayout_TableLayoutPanel.Margin = new Padding(30, 5, 30, 5);
            this.m_TrialLayout_TableLayoutPanel.Name = "m_TrialLayout_TableLayoutPanel";
            this.m_TrialLayout_TableLayoutPanel.RowCount = 1;
            this.m_TrialLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.m_TrialLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.m_TrialLayout_TableLayoutPanel.Size = new Size(360, 26);
            this.m_TrialLayout_TableLayoutPanel.TabIndex = 7;
            //
            // m_WhiteFieldLeft_ImageBox
            //
            whiteLeftVariant.Image = Properties.Resources.Pr_WhiteFieldLeft_5x26;
            whiteLeftVariant2x.Image = Properties.Resources.Pr_WhiteFieldLeft_10x52;
            whiteLeftVariant2x.ScalePreset = ImageScalePreset.ScalePercentage200;
            this.m_WhiteFieldLeft_ImageBox.Image.Variants.Add(whiteLeftVariant);
            this.m_WhiteFieldLeft_ImageBox.Image.Variants.Add(whiteLeftVariant2x);
            this.m_WhiteFieldLeft_ImageBox.Location = new Point(0, 0);
            this.m_WhiteFieldLeft_ImageBox.Margin = new Padding(0);
            this.m_WhiteFieldLeft_ImageBox.Name = "m_WhiteFieldLeft_ImageBox";
            this.m_WhiteFieldLeft_ImageBox.Size = new Size(5, 26);
            this.m_WhiteFieldLeft_ImageBox.TabIndex = 0;
            //
            // m_WhiteFieldRight_ImageBox
            //
            whiteRightVariant.Image = Properties.Resources.Pr_WhiteFieldRight_5x26;
            whiteRightVariant2x.Image = Properties.Resources.Pr_WhiteFieldRight_10x52;
            whiteRightVariant2x.ScalePreset = ImageScalePreset.ScalePercentage200;
            this.m_WhiteFieldRight_ImageBox.Image.Variants.Add(whiteRightVariant);
            this.m_WhiteFieldRight_ImageBox.Image.Variants.Add(whiteRightVariant2x);
            this.m_WhiteFieldRight_ImageBox.Location = new Point(355, 0);
            this.m_WhiteFieldRight_ImageBox.Margin = new Padding(0);
            this.m_WhiteFieldRight_ImageBox.Name = "m_WhiteFieldRight_ImageBox";
            this.m_WhiteFieldRight_ImageBox.Size = new Size(5, 26);
            this.m_WhiteFieldRight_ImageBox.TabIndex = 1;
            //
            // m_Trial_Label
            //
            this.m_Trial_Label.AutoSize = true;
            this.m_Trial_Label.BackColor = Color.FromArgb(249, 251, 253);
            this.m_Trial_Label.Dock = DockStyle.Fill;
            this.m_Trial_Label.Font = new Font("Segoe UI Semibold", 9F);
            this.m_Trial_Label.Location = new Point(5, 0);
            this.m_Trial_Label.Margin = new Padding(0);
            this.m_Trial_Label.Name = "m_Trial_Label";
            this.m_Trial_Label.Padding = new Padding(0, 0, 0, 2);
            this.m_Trial_Label.Size = new Size(350, 26);
            this.m_Trial_Label.TabIndex = 2;
            this.m_Trial_Label.Text = "Trial";
            this.m_Trial_Label.TextAlign = ContentAlignment.MiddleCenter;
            //
            // AboutForm
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.CancelButton = this.m_CloseCmd_ImageButton;
            this.ClientSize = new Size(420, 430);
            this.ControlBox = false;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = Color.FromArgb(60, 60, 60);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(420, 400);
            this.Name = "AboutForm";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_TopLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_TopLayout_TableLayoutPanel.PerformLayout();
            this.m_CaptionLayout_FlowLayoutPanel.ResumeLayout(false);
            this.m_CaptionLayout_FlowLayoutPanel.PerformLayout();
            this.m_TrialLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_TrialLayout_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
