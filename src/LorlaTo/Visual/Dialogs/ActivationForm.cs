/*
 * Runs a borderless dialog that collects a license key, shows a grey placeholder until the user
 * types, and turns button clicks into three public events. The constructor builds the header image
 * set, runs the designer setup, applies localized texts and then installs the placeholder; OnShown
 * later swaps the header background by screen DPI. Key hides the placeholder, and the Enter and
 * Leave handlers swap it with the real text and colour. TextChanged enables Activate only while
 * Key matches the key pattern. Each click handler calls a protected raiser, which checks its
 * argument and invokes the event; AcceptButton and CancelButton tie the Activate and close buttons
 * to the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Visual.Controls;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Dialogs
{
    /// <summary> Native Microsoft® .NET Framework Windows Forms dialog window used to display registration form.
    ///           Inherits <see cref="DialogForm"/> type. </summary>
    /// <remarks> Additional information available at http://msdn.microsoft.com/en-us/library/system.windows.forms.form.aspx. </remarks>
    public class ActivationForm : DialogForm
    {
        /// <summary> Background image set. </summary>
        private readonly ImageSet m_BackgroundImageSet;

        /// <summary> <see cref="m_Key_TextBox"/> foreground color. </summary>
        private readonly Color m_TextBoxOriginalForeColor;

        /// <summary> The color to use for <see cref="m_Key_TextBox"/> foreground in empty state. </summary>
        private readonly Color m_TextBoxPlaceholderForeColor;

        /// <summary> Variable for storing designer controls. </summary>
        private IContainer components;

        //
        // UI controls initialization
        //

        /// <summary> Panel type control contains all the controls inside the form. </summary>
        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;

        #region Top panel

        /// <summary> Panel type control contains caption buttons and logo. </summary>
        private TableLayoutPanel m_TopLayout_TableLayoutPanel;

        /// <summary> Panel type control contains caption buttons. </summary>
        private FlowLayoutPanel m_CaptionLayout_FlowLayoutPanel;

        /// <summary> Button type control used to close the window. </summary>
        private ImageButton m_CloseCmd_ImageButton;

        /// <summary> ImageBox type control used to Display an image in the correct proportions. </summary>
        private ImageBox m_Logo_ImageBox;

        #endregion
        #region Center panel

        /// <summary> TextBox type control used to input license key. </summary>
        private LorlaTo.Controls.TextBox m_Key_TextBox;

        /// <summary> Label type control used to display label for control above. </summary>
        private LorlaTo.Controls.Label m_KeyHeader_Label;

        #endregion
        #region Bottom panel

        /// <summary> Panel type control contains command buttons. </summary>
        private TableLayoutPanel m_BottomLayout_TableLayoutPanel;

        /// <summary> ImageButton type control used to activate the software. </summary>
        private ImageButton m_ActivateCmd_ImageButton;

        /// <summary> ImageButton type control used to upgrade the software to newer version. </summary>
        private ImageButton m_UpgradeCmd_ImageButton;

        /// <summary> ImageButton type control used to cancel activation. </summary>
        private ImageButton m_CancelCmd_ImageButton;

        /// <summary> Separator type control used to display a dashed line between panels. </summary>
        private LorlaTo.Controls.Separator m_Bottom_Separator;

        /// <summary> Panel type control contains recovery button. </summary>
        private TableLayoutPanel m_CenterLayout_TableLayoutPanel;

        /// <summary> Label type control used to display label for control above. </summary>
        private LorlaTo.Controls.Label m_RecoverCmdHeader_Label;

        /// <summary> ImageButton type control used to open key recovery page. </summary>
        private ImageButton m_RecoverCmd_ImageButton;
        #endregion

        /// <summary> Occurs when <see cref="m_RecoverCmd_ImageButton"/> has been clicked. </summary>
        public event EventHandler RecoverRequested;

        /// <summary> Occurs when <see cref="m_UpgradeCmd_ImageButton"/> has been clicked. </summary>
        public event EventHandler UpgradeRequested;

        /// <summary> Occurs when <see cref="m_ActivateCmd_ImageButton"/> has been clicked. </summary>
        public event EventHandler ActivateRequested;

        /// <summary> Gets/Sets the license activation key. </summary>
        /// <value> System.String type license activation key. </value>
        /// <remarks> Exposes <see cref="m_Key_TextBox"/> content. </remarks>
        public String Key
        {
            // The placeholder itself would pass the key pattern, since X is a letter, so it is
            // reported as empty. Otherwise the activate button would be enabled while only the
            // placeholder shows. A typed key identical to the placeholder also reads as empty.
            get { return m_Key_TextBox.Text.Equals("XXXXX-XXXXX-XXXXX-XXXXX-XXXXX") ? String.Empty : m_Key_TextBox.Text; }
            // The setter writes the text as given and leaves ForeColor unchanged. When the value
            // differs from the current text, TextChanged runs and recomputes whether Activate is
            // enabled, so assigning a valid key enables the button without user typing.
            set { m_Key_TextBox.Text = value; }
        }

        /// <summary> Create new instance of <see cref="ActivationForm"/> form class object. </summary>
        public ActivationForm()
        {
            // Add some background variants
            m_BackgroundImageSet = new ImageSet();
            // The base image matches the 420x162 top panel at 96 DPI. The 840x324 variant is twice
            // that size, for 200% scaling.
            ImageVariant variant = new ImageVariant(Properties.Resources.Pr_HeaderBackground_420x162, ImageScalePreset.ScaleBase);
            // This base variant is the same resource the designer assigns as the panel's initial
            // BackgroundImage, so the panel shows it until OnShown replaces it.
            m_BackgroundImageSet.Variants.Add(variant);
            // The variable is reused, and each Add receives the instance created just before it,
            // so the set ends up with one base entry and one 200% entry.
            variant = new ImageVariant(Properties.Resources.Pr_HeaderBackground_840x324, ImageScalePreset.ScalePercentage200);
            m_BackgroundImageSet.Variants.Add(variant);

            // TextBox foreground placeholder color
            m_TextBoxPlaceholderForeColor = Color.FromArgb(180, 180, 180);

            // Initialize form designer
            InitializeComponent();

            // Localize and initialize controls
            m_KeyHeader_Label.Text = Lang.ACT_KEY;
            // These localized texts replace the English texts set by the designer, so they must
            // run after InitializeComponent.
            m_RecoverCmdHeader_Label.Text = Lang.ACT_RECOVER_KEY;
            // The header label and this button sit side by side in the centre panel and read as
            // one sentence, as the designer texts show, so translations of the two strings must
            // still join up that way.
            m_RecoverCmd_ImageButton.Text = Lang.ACT_BTN_RECOVER_KEY;
            // Only the caption changes. The Cancel button has no Click handler in this form and
            // relies on the Cancel DialogResult set in the designer, just as the caption close
            // button does.
            m_CancelCmd_ImageButton.Text = Lang.ACT_BTN_CANCEL;
            m_UpgradeCmd_ImageButton.Text = Lang.ACT_BTN_UPGRADE;
            // Enabled stays false from the designer. The placeholder assigned later in the
            // constructor does not enable it either, because Key reports the placeholder as empty
            // and the pattern check fails.
            m_ActivateCmd_ImageButton.Text = Lang.ACT_BTN_ACTIVATE;

            //
            // License key text initialization
            //

            // Remember original text box foreground color
            m_TextBoxOriginalForeColor = m_Key_TextBox.ForeColor;

            // The placeholder is recognised only by exact text equality, so this string must match
            // the one used in Key, Enter and Leave.
            m_Key_TextBox.Text = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
            // The original colour is read just above, before this line overrides it. Swapping the
            // two steps would store the grey as the original, and the text would stay grey after
            // Enter.
            m_Key_TextBox.ForeColor = m_TextBoxPlaceholderForeColor;
        }
        #region Private functions

        /// <summary>
        /// The header image is picked when the form is shown, using the DPI that the form's own
        /// graphics report.
        /// </summary>
        protected override void OnShown(EventArgs args)
        {
            // Call base processor
            base.OnShown(args);

            // Select appropriate image
            using (var graphics = CreateGraphics())
            {
                // 96 DPI counts as scale 1.0. At 192 DPI the scale is 2.0, which lines up with the
                // 200% variant. The smaller axis is used when the horizontal and vertical DPI
                // differ.
                var scale = Math.Min(graphics.DpiX, graphics.DpiY) / 96F;
                // For example, 144 DPI gives 1.5 here. Which of the two variants ImageSet returns
                // for a scale between them is decided inside GetCompatibleImage, and the Stretch
                // layout from the designer fills the panel with whichever image comes back.
                m_TopLayout_TableLayoutPanel.BackgroundImage = m_BackgroundImageSet.GetCompatibleImage(scale);

                // Force repaint
                m_TopLayout_TableLayoutPanel.Invalidate();
            }
        }

        /// <summary> Method used to raise <see cref="RecoverRequested"/> event. </summary>
        protected virtual void OnRecoverRequested(EventArgs args)
        {
            #region Parameters validation

            // A null argument throws. The click handlers always pass EventArgs.Empty, so they
            // never trip this check.
            if (args == null)
                throw new ParameterException("args", args);

            #endregion

            // The null-conditional invoke makes raising the event with no subscribers a no-op.
            RecoverRequested?.Invoke(this, args);
        }

        /// <summary> Method used to raise <see cref="UpgradeRequested"/> event. </summary>
        protected virtual void OnUpgradeRequested(EventArgs args)
        {
            #region Parameters validation

            // A subclass that calls this with null gets a ParameterException before any subscriber
            // runs.
            if (args == null)
                throw new ParameterException("args", args);

            #endregion

            // Subscribers run synchronously inside the click handler's call, so the button click
            // does not return until every handler has finished.
            UpgradeRequested?.Invoke(this, args);
        }

        /// <summary> Method used to raise <see cref="ActivateRequested"/> event. </summary>
        protected virtual void OnActivateRequested(EventArgs args)
        {
            #region Parameters validation

            // Validation comes first so that no subscriber is ever handed a null argument.
            if (args == null)
                throw new ParameterException("args", args);

            #endregion

            // Handlers can read Key to get the entered text. When the call comes from the Activate
            // button, that text has already matched the pattern, but a subclass calling this
            // method directly bypasses that check.
            ActivateRequested?.Invoke(this, args);
        }
        #region Top panel events

        /// <summary> Drags form if left mouse button was pressed. </summary>
        private void CaptionLayout_FlowLayoutPanel_MouseDown(Object sender, MouseEventArgs args)
        {
            // Start drag if mouse leftbutton was pressed
            if (args.Button == MouseButtons.Left) FormHelper.DragMove(this);
        }
        #endregion
        #region Center panel events

        /// <summary> Adjusts some specific behaviors when the user places the mouse pointer inside the <see cref="m_Key_TextBox"/>. </summary>
        private void Key_TextBox_Enter(Object sender, EventArgs args)
        {
            // A sender that is not a System.Windows.Forms.TextBox is ignored.
            if (sender is System.Windows.Forms.TextBox key_textbox)
                if (key_textbox.Text.Equals("XXXXX-XXXXX-XXXXX-XXXXX-XXXXX"))
                {
                    // Change color and remove text
                    key_textbox.Text = String.Empty;
                    // Restores the colour captured in the constructor, so typed text is not drawn
                    // in placeholder grey.
                    key_textbox.ForeColor = m_TextBoxOriginalForeColor;
                }
        }

        /// <summary> Places placeholder in <see cref="m_Key_TextBox"/>. </summary>
        private void Key_TextBox_Leave(Object sender, EventArgs args)
        {
            // The placeholder comes back only when the box is left completely empty. Whitespace or
            // a partial key is kept as typed.
            if (sender is System.Windows.Forms.TextBox key_textbox)
                if (key_textbox.Text.Equals(String.Empty))
                {
                    // Change color and add text
                    key_textbox.Text = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
                    // Assigning the placeholder from an empty box raises TextChanged. Key then
                    // returns empty, the pattern fails and Activate is disabled again, which
                    // matches the state set up in the constructor.
                    key_textbox.ForeColor = m_TextBoxPlaceholderForeColor;
                }
        }

        /// <summary> Adjusts some specific behaviors when the text changed in <see cref="m_Key_TextBox"/>. </summary>
        private void Key_TextBox_TextChanged(Object sender, EventArgs args)
        {
            // Five groups of five letters or digits joined by four hyphens make 5*5+4 = 29
            // characters, the same as the text box MaxLength. \A and \z anchor the whole string,
            // so leading or trailing characters fail. Because the placeholder reads as an empty
            // Key, the button stays disabled until a full key is entered.
            m_ActivateCmd_ImageButton.Enabled = Regex.IsMatch(Key, @"\A([A-Z0-9]{5}\-){4}[A-Z0-9]{5}\z", RegexOptions.IgnoreCase);
        }
        #endregion
        #region Bottom panel events

        /// <summary> Raises <see cref="RecoverRequested"/> event. </summary>
        private void RecoverCmd_ImageButton_Click(Object sender, EventArgs args)
        {
            // The click's own sender and arguments are dropped, and subscribers receive this form
            // as the sender.
            OnRecoverRequested(EventArgs.Empty);
        }

        /// <summary> Raises <see cref="UpgradeRequested"/> event. </summary>
        private void UpgradeCmd_ImageButton_Click(Object sender, EventArgs args)
        {
            // No DialogResult is set on the Upgrade button in the designer, unlike Activate and
            // Cancel, so raising this event is the only effect of the click within this form.
            OnUpgradeRequested(EventArgs.Empty);
        }

        /// <summary> Raises <see cref="ActivateRequested"/> event. </summary>
        private void ActivateCmd_ImageButton_Click(Object sender, EventArgs args)
        {
            // The activate button is enabled only when the key matches the pattern, so this event
            // is raised only for a well-formed Key.
            OnActivateRequested(EventArgs.Empty);
        }
        #endregion
        #endregion

        /// <summary> Clean up any resources being used. </summary>
        /// <param name="disposing"> Value indicating whether managed resources should be disposed. </param>
        protected override void Dispose(Boolean disposing)
        {
            // Clean up components
            if (disposing && components != null) components.Dispose();

            // Call base processor
            base.Dispose(disposing);
        }

        //
        // Form designer generated code
        //

        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {

            ImageVariant imageVariant1 = new ImageVariant();
            ImageVariant imageVariant2 = new ImageVariant();
            ImageVariant imageVariant3 = new ImageVariant();
            ImageVariant imageVariant4 = new ImageVariant();
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_TopLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_CaptionLayout_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_CloseCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Logo_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_Key_TextBox = new LorlaTo.Controls.TextBox();
            this.m_KeyHeader_Label = new LorlaTo.Controls.Label();
            this.m_BottomLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ActivateCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_UpgradeCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_CancelCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Bottom_Separator = new LorlaTo.Controls.Separator();
            this.m_CenterLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_RecoverCmdHeader_Label = new LorlaTo.Controls.Label();
            this.m_RecoverCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_TopLayout_TableLayoutPanel.SuspendLayout();
            this.m_CaptionLayout_FlowLayoutPanel.SuspendLayout();
            this.m_BottomLayout_TableLayoutPanel.SuspendLayout();
            this.m_CenterLayout_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 3;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_TopLayout_TableLayoutPanel, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Key_TextBox, 1, 3);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_KeyHeader_Label, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_TableLayoutPanel, 0, 8);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Bottom_Separator, 0, 7);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_CenterLayout_TableLayoutPanel, 0, 5);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 9;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 360);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_TopLayout_TableLayoutPanel
            // 
            this.m_TopLayout_TableLayoutPanel.BackgroundImage = global::LorlaTo.Properties.Resources.Pr_HeaderBackground_420x162;
            this.m_TopLayout_TableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_TopLayout_TableLayoutPanel.ColumnCount = 3;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_TopLayout_TableLayoutPanel, 3);
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_CaptionLayout_FlowLayoutPanel, 0, 0);
            this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_Logo_ImageBox, 1, 2);
            this.m_TopLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TopLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_TopLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_TopLayout_TableLayoutPanel.Name = "m_TopLayout_TableLayoutPanel";
            this.m_TopLayout_TableLayoutPanel.RowCount = 3;
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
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
            imageVariant1.Image = global::LorlaTo.Properties.Resources.Btn_CloseForm_24x24;
            imageVariant2.Image = global::LorlaTo.Properties.Resources.Btn_CloseForm_48x48;
            imageVariant2.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_CloseCmd_ImageButton.Image.Variants.Add(imageVariant1);
            this.m_CloseCmd_ImageButton.Image.Variants.Add(imageVariant2);
            this.m_CloseCmd_ImageButton.Location = new System.Drawing.Point(390, 0);
            this.m_CloseCmd_ImageButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_CloseCmd_ImageButton.Name = "m_CloseCmd_ImageButton";
            this.m_CloseCmd_ImageButton.Padding = new System.Windows.Forms.Padding(3);
            this.m_CloseCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_CloseCmd_ImageButton.Size = new System.Drawing.Size(30, 30);
            this.m_CloseCmd_ImageButton.TabIndex = 0;
            this.m_CloseCmd_ImageButton.Text = "";
            // 
            // m_Logo_ImageBox
            // 
            this.m_Logo_ImageBox.BackColor = System.Drawing.Color.Transparent;
            imageVariant3.Image = global::LorlaTo.Properties.Resources.App_Logo_128x128;
            imageVariant4.Image = global::LorlaTo.Properties.Resources.App_Logo_256x256;
            imageVariant4.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Logo_ImageBox.Image.Variants.Add(imageVariant3);
            this.m_Logo_ImageBox.Image.Variants.Add(imageVariant4);
            this.m_Logo_ImageBox.Location = new System.Drawing.Point(146, 34);
            this.m_Logo_ImageBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_Logo_ImageBox.Name = "m_Logo_ImageBox";
            this.m_Logo_ImageBox.Size = new System.Drawing.Size(128, 128);
            this.m_Logo_ImageBox.TabIndex = 1;
            this.m_Logo_ImageBox.TabStop = false;
            // 
            // m_Key_TextBox
            // 
            this.m_Key_TextBox.BackColor = System.Drawing.Color.White;
            this.m_Key_TextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.m_Key_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Key_TextBox.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_Key_TextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_Key_TextBox.Location = new System.Drawing.Point(40, 211);
            this.m_Key_TextBox.Margin = new System.Windows.Forms.Padding(5);
            this.m_Key_TextBox.MaxLength = 29;
            this.m_Key_TextBox.Name = "m_Key_TextBox";
            this.m_Key_TextBox.Size = new System.Drawing.Size(340, 29);
            this.m_Key_TextBox.TabIndex = 1;
            this.m_Key_TextBox.Text = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
            this.m_Key_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_Key_TextBox.WordWrap = false;
            this.m_Key_TextBox.TextChanged += new System.EventHandler(this.Key_TextBox_TextChanged);
            this.m_Key_TextBox.Enter += new System.EventHandler(this.Key_TextBox_Enter);
            this.m_Key_TextBox.Leave += new System.EventHandler(this.Key_TextBox_Leave);
            // 
            // m_KeyHeader_Label
            // 
            this.m_KeyHeader_Label.AutoSize = true;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_KeyHeader_Label, 3);
            this.m_KeyHeader_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_KeyHeader_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_KeyHeader_Label.Location = new System.Drawing.Point(5, 182);
            this.m_KeyHeader_Label.Margin = new System.Windows.Forms.Padding(5);
            this.m_KeyHeader_Label.Name = "m_KeyHeader_Label";
            this.m_KeyHeader_Label.Size = new System.Drawing.Size(410, 19);
            this.m_KeyHeader_Label.TabIndex = 0;
            this.m_KeyHeader_Label.Text = "Please enter the Activation Code";
            this.m_KeyHeader_Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_BottomLayout_TableLayoutPanel
            // 
            this.m_BottomLayout_TableLayoutPanel.AutoSize = true;
            this.m_BottomLayout_TableLayoutPanel.ColumnCount = 4;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_BottomLayout_TableLayoutPanel, 3);
            this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_BottomLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_ActivateCmd_ImageButton, 3, 0);
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_UpgradeCmd_ImageButton, 2, 0);
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_CancelCmd_ImageButton, 0, 0);
            this.m_BottomLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_BottomLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 309);
            this.m_BottomLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_BottomLayout_TableLayoutPanel.Name = "m_BottomLayout_TableLayoutPanel";
            this.m_BottomLayout_TableLayoutPanel.RowCount = 1;
            this.m_BottomLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_BottomLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 51F));
            this.m_BottomLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 51);
            this.m_BottomLayout_TableLayoutPanel.TabIndex = 3;
            // 
            // m_ActivateCmd_ImageButton
            // 
            this.m_ActivateCmd_ImageButton.AutoSize = true;
            this.m_ActivateCmd_ImageButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(160)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(185)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(160)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(170)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(185)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(150)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(150)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(160)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
            this.m_ActivateCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_ActivateCmd_ImageButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ActivateCmd_ImageButton.Enabled = false;
            this.m_ActivateCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_ActivateCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_ActivateCmd_ImageButton.ForeColor = System.Drawing.Color.White;
            this.m_ActivateCmd_ImageButton.ForeColor_Disabled = System.Drawing.Color.White;
            this.m_ActivateCmd_ImageButton.Location = new System.Drawing.Point(320, 10);
            this.m_ActivateCmd_ImageButton.Margin = new System.Windows.Forms.Padding(5, 10, 10, 10);
            this.m_ActivateCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 0);
            this.m_ActivateCmd_ImageButton.Name = "m_ActivateCmd_ImageButton";
            this.m_ActivateCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
            this.m_ActivateCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_ActivateCmd_ImageButton.Size = new System.Drawing.Size(90, 31);
            this.m_ActivateCmd_ImageButton.TabIndex = 2;
            this.m_ActivateCmd_ImageButton.Text = "Activate";
            this.m_ActivateCmd_ImageButton.Click += new System.EventHandler(this.ActivateCmd_ImageButton_Click);
            // 
            // m_UpgradeCmd_ImageButton
            // 
            this.m_UpgradeCmd_ImageButton.AutoSize = true;
            this.m_UpgradeCmd_ImageButton.BackColor = System.Drawing.Color.White;
            this.m_UpgradeCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.White;
            this.m_UpgradeCmd_ImageButton.BackColor_Focused = System.Drawing.Color.White;
            this.m_UpgradeCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.m_UpgradeCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.m_UpgradeCmd_ImageButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.m_UpgradeCmd_ImageButton.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.m_UpgradeCmd_ImageButton.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(209)))), ((int)(((byte)(209)))));
            this.m_UpgradeCmd_ImageButton.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_UpgradeCmd_ImageButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_UpgradeCmd_ImageButton.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.m_UpgradeCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_UpgradeCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_UpgradeCmd_ImageButton.Location = new System.Drawing.Point(190, 10);
            this.m_UpgradeCmd_ImageButton.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
            this.m_UpgradeCmd_ImageButton.MinimumSize = new System.Drawing.Size(120, 0);
            this.m_UpgradeCmd_ImageButton.Name = "m_UpgradeCmd_ImageButton";
            this.m_UpgradeCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
            this.m_UpgradeCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_UpgradeCmd_ImageButton.Size = new System.Drawing.Size(120, 31);
            this.m_UpgradeCmd_ImageButton.TabIndex = 1;
            this.m_UpgradeCmd_ImageButton.Text = "Upgrade Now";
            this.m_UpgradeCmd_ImageButton.Click += new System.EventHandler(this.UpgradeCmd_ImageButton_Click);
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
            this.m_CancelCmd_ImageButton.Size = new System.Drawing.Size(90, 31);
            this.m_CancelCmd_ImageButton.TabIndex = 0;
            this.m_CancelCmd_ImageButton.Text = "Cancel";
            // 
            // m_Bottom_Separator
            // 
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_Bottom_Separator, 3);
            this.m_Bottom_Separator.DashPattern = new float[] {
        3F,
        1F};
            this.m_Bottom_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Bottom_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_Bottom_Separator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(213)))), ((int)(((byte)(231)))));
            this.m_Bottom_Separator.Location = new System.Drawing.Point(0, 308);
            this.m_Bottom_Separator.Margin = new System.Windows.Forms.Padding(0);
            this.m_Bottom_Separator.Name = "m_Bottom_Separator";
            this.m_Bottom_Separator.Size = new System.Drawing.Size(420, 1);
            this.m_Bottom_Separator.TabIndex = 4;
            // 
            // m_CenterLayout_TableLayoutPanel
            // 
            this.m_CenterLayout_TableLayoutPanel.AutoSize = true;
            this.m_CenterLayout_TableLayoutPanel.ColumnCount = 4;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_CenterLayout_TableLayoutPanel, 3);
            this.m_CenterLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_CenterLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_CenterLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_CenterLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_CenterLayout_TableLayoutPanel.Controls.Add(this.m_RecoverCmdHeader_Label, 1, 0);
            this.m_CenterLayout_TableLayoutPanel.Controls.Add(this.m_RecoverCmd_ImageButton, 2, 0);
            this.m_CenterLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CenterLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 266);
            this.m_CenterLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_CenterLayout_TableLayoutPanel.Name = "m_CenterLayout_TableLayoutPanel";
            this.m_CenterLayout_TableLayoutPanel.RowCount = 1;
            this.m_CenterLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_CenterLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.m_CenterLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 27);
            this.m_CenterLayout_TableLayoutPanel.TabIndex = 2;
            // 
            // m_RecoverCmdHeader_Label
            // 
            this.m_RecoverCmdHeader_Label.AutoSize = true;
            this.m_RecoverCmdHeader_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RecoverCmdHeader_Label.Location = new System.Drawing.Point(63, 5);
            this.m_RecoverCmdHeader_Label.Margin = new System.Windows.Forms.Padding(2, 5, 0, 5);
            this.m_RecoverCmdHeader_Label.Name = "m_RecoverCmdHeader_Label";
            this.m_RecoverCmdHeader_Label.Size = new System.Drawing.Size(211, 17);
            this.m_RecoverCmdHeader_Label.TabIndex = 0;
            this.m_RecoverCmdHeader_Label.Text = "If you lost you activation code you can";
            this.m_RecoverCmdHeader_Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_RecoverCmd_ImageButton
            // 
            this.m_RecoverCmd_ImageButton.AutoSize = true;
            this.m_RecoverCmd_ImageButton.BackColor = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BackColor_Focused = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BorderColor = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BorderColor_Disabled = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BorderColor_Focused = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BorderColor_Hovered = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.BorderColor_Pressed = System.Drawing.Color.Transparent;
            this.m_RecoverCmd_ImageButton.Bordered = false;
            this.m_RecoverCmd_ImageButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RecoverCmd_ImageButton.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(140)))), ((int)(((byte)(255)))));
            this.m_RecoverCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_RecoverCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_RecoverCmd_ImageButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(140)))), ((int)(((byte)(255)))));
            this.m_RecoverCmd_ImageButton.ForeColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_RecoverCmd_ImageButton.Location = new System.Drawing.Point(274, 5);
            this.m_RecoverCmd_ImageButton.Margin = new System.Windows.Forms.Padding(0, 5, 2, 5);
            this.m_RecoverCmd_ImageButton.Name = "m_RecoverCmd_ImageButton";
            this.m_RecoverCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_RecoverCmd_ImageButton.Size = new System.Drawing.Size(83, 17);
            this.m_RecoverCmd_ImageButton.TabIndex = 1;
            this.m_RecoverCmd_ImageButton.Text = "recover it here";
            this.m_RecoverCmd_ImageButton.Click += new System.EventHandler(this.RecoverCmd_ImageButton_Click);
            // 
            // ActivationForm
            // 
            this.AcceptButton = this.m_ActivateCmd_ImageButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.m_CloseCmd_ImageButton;
            this.ClientSize = new System.Drawing.Size(420, 360);
            this.ControlBox = false;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 360);
            this.Name = "ActivationForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_TopLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_TopLayout_TableLayoutPanel.PerformLayout();
            this.m_CaptionLayout_FlowLayoutPanel.ResumeLayout(false);
            this.m_CaptionLayout_FlowLayoutPanel.PerformLayout();
            this.m_BottomLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_BottomLayout_TableLayoutPanel.PerformLayout();
            this.m_CenterLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_CenterLayout_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
