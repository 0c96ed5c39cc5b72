/*
 * Shows a borderless reminder with a header that names the user's licence edition, a sub-header
 * that gives the reason a feature is limited or locked, and four icon-and-text rows that list
 * features of other editions. The constructor checks both enum arguments and builds a two-size
 * header background set. It then runs InitializeComponent and replaces every placeholder text with
 * localized strings chosen by licence, feature and the startup flag. OnShown later swaps the
 * header image for one that suits the screen DPI. The Close and Cancel buttons carry
 * DialogResult.Cancel, while Activate and Upgrade carry OK and also raise their own events.
 */
using System;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Visual.Controls;

namespace LorlaTo.Visual.Dialogs
{
    /// <summary>
    /// Reminder dialog that names the current edition, states why the requested feature is limited
    /// or locked, and lists four features of higher editions.
    /// </summary>
    internal class DemoremiderFeaturesForm : DialogForm
    {
        #region Constructors

        /// <summary>
        /// Fills the header, reason line and four feature rows for the given licence. When startup
        /// is true, feature does not affect the reason line.
        /// </summary>
        public DemoremiderFeaturesForm(LicenseType license, AppFeatureType feature, bool startup = false)
        {
            //  Verify parameters
            if (!Enum.IsDefined(typeof(LicenseType), license))
            {
                // A value cast from a number that matches no named LicenseType member fails
                // IsDefined and throws here, before any control exists.
                throw new ParameterException(nameof(license), license);
            }

            // The feature is checked even when startup is true and the feature is ignored, so
            // callers must still pass a defined value.
            if (!Enum.IsDefined(typeof(AppFeatureType), feature))
            {
                throw new ParameterException(nameof(feature), feature);
            }

            //  Create image sets
            m_BackgroundImageSet = new ImageSet();
            // The base variant has the same 420x162 size the designer gives the header panel. The
            // second variant is exactly twice that size and is tagged for 200% scale.
            m_BackgroundImageSet.Variants.Add(new ImageVariant(Properties.Resources.Pr_HeaderBackground_420x162, ImageScalePreset.ScaleBase));
            m_BackgroundImageSet.Variants.Add(new ImageVariant(Properties.Resources.Pr_HeaderBackground_840x324, ImageScalePreset.ScalePercentage200));

            //  Init component
            InitializeComponent();

            //  Setup UI
            string licenseName;
            // Any licence without its own case, including Open, is named as the free edition in
            // the header.
            switch (license)
            {
                // This name is used only in the header caption. The reason line and the feature
                // rows come from the second switch, which groups licences differently.
                case LicenseType.Home: { licenseName = Lang.GLOB_HOME; break; }
                case LicenseType.Pro: { licenseName = Lang.GLOB_PRO; break; }
                case LicenseType.ProTechnician: { licenseName = Lang.GLOB_TECHNICIAN_PRO; break; }
                case LicenseType.Enterprise: { licenseName = Lang.GLOB_ENTERPRISE; break; }
                case LicenseType.EnterpriseTechnician: { licenseName = Lang.GLOB_TECHNICIAN_ENTERPRISE; break; }
                case LicenseType.Unlimited: { licenseName = Lang.GLOB_UNLIMITED; break; }
                default: { licenseName = Lang.GLOB_FREE; break; }
            }

            // subTitle has no initial value, so C# definite assignment makes every path of the
            // switch below set it. A new branch that leaves it unset will not compile.
            string subTitle;
            // Only Home, Professional and TechnicianProfessional have their own texts. Every other
            // value takes the last branch. Each branch sets subTitle and all eight feature labels.
            switch (license)
            {
                case LicenseType.Home:
                {
                    // At startup, Home shows no reason line, whatever feature was passed.
                    if (startup)
                    {
                        subTitle = string.Empty;
                    }
                    else
                    {
                        switch (feature)
                        {
                            // These features produce an empty reason line for Home. Any feature
                            // not listed falls to the generic locked text.
                            case AppFeatureType.Empty:
                            case AppFeatureType.DiscoverExportPossibility:
                            case AppFeatureType.SurveyProjectChangePossibility:
                            case AppFeatureType.SurveyProjectOpeningPosibility: { subTitle = string.Empty; break; }
                            case AppFeatureType.SurveyZoneCreationPossibility: { subTitle = Lang.DMR_HOME_ZONE_COUNT_LIMITED; break; }
                            case AppFeatureType.SurveySnapshotCreationPossibility: { subTitle = Lang.DMR_HOME_SNAPSHOT_COUNT_LIMITED; break; }
                            case AppFeatureType.SurveyScanPointCreationPossibility: { subTitle = Lang.DMR_HOME_SCAN_POINT_COUNT_LIMITED; break; }
                            case AppFeatureType.SurveyActiveScanPossibility: { subTitle = Lang.DMR_HOME_ACTIVE_SCAN_LOCKED; break; }
                            // Unlike the plain count texts, the two locked formats take {0} as the
                            // product name and {1} as the Home edition name.
                            case AppFeatureType.SurveyVisualizationsSwitchingPossibility: { subTitle = string.Format(Lang.DMR_HOME_VISUALIZATION_LOCKED, Lang.GLOB_PRODUCT_NAME, Lang.GLOB_HOME); break; }
                            case AppFeatureType.SurveyProjectImportPossibility: { subTitle = Lang.DMR_HOME_SURVEY_IMPORT_LOCKED; break; }
                            case AppFeatureType.SurveyExportPossibility: { subTitle = Lang.DMR_HOME_SURVEY_EXPORT_LOCKED; break; }
                            default: { subTitle = string.Format(Lang.DMR_HOME_FAETURE_LOCKED, Lang.GLOB_PRODUCT_NAME, Lang.GLOB_HOME); break; }
                        }
                    }
                    // The row icons are set only in InitializeComponent and are the same for every
                    // licence, so only these eight texts vary between branches.
                    m_Top_0_Label.Text = Lang.DMR_HOME_FEATURE_0;
                    m_Bottom_0_Label.Text = Lang.DMR_HOME_FEATURE_DESCRIPTION_0;
                    m_Top_1_Label.Text = Lang.DMR_HOME_FEATURE_1;
                    m_Bottom_1_Label.Text = Lang.DMR_HOME_FEATURE_DESCRIPTION_1;
                    m_Top_2_Label.Text = Lang.DMR_HOME_FEATURE_2;
                    m_Bottom_2_Label.Text = Lang.DMR_HOME_FEATURE_DESCRIPTION_2;
                    m_Top_3_Label.Text = Lang.DMR_HOME_FEATURE_3;
                    m_Bottom_3_Label.Text = Lang.DMR_HOME_FEATURE_DESCRIPTION_3;
                    break;
                }
                // Pro and ProTechnician share this branch's texts. The header still tells them
                // apart because the first switch gives each its own name.
                case LicenseType.Pro:
                case LicenseType.ProTechnician:
                {
                    if (startup)
                    {
                        subTitle = string.Empty;
                    }
                    else
                    {
                        switch (feature)
                        {
                            case AppFeatureType.SurveyZoneCreationPossibility: { subTitle = Lang.DMR_PRO_ZONE_COUNT_LIMITED; break; }
                            case AppFeatureType.SurveySnapshotCreationPossibility: { subTitle = Lang.DMR_PRO_SNAPSHOT_COUNT_LIMITED; break; }
                            case AppFeatureType.SurveyScanPointCreationPossibility: { subTitle = Lang.DMR_PRO_SCAN_POINT_COUNT_LIMITED; break; }
                            // For the Pro editions, only the three count limits give a reason
                            // line. Every other feature leaves it empty.
                            default: { subTitle = string.Empty; break; }
                        }
                    }
                    m_Top_0_Label.Text = Lang.DMR_PRO_FEATURE_0;
                    m_Bottom_0_Label.Text = Lang.DMR_PRO_FEATURE_DESCRIPTION_0;
                    m_Top_1_Label.Text = Lang.DMR_PRO_FEATURE_1;
                    m_Bottom_1_Label.Text = Lang.DMR_PRO_FEATURE_DESCRIPTION_1;
                    m_Top_2_Label.Text = Lang.DMR_PRO_FEATURE_2;
                    m_Bottom_2_Label.Text = Lang.DMR_PRO_FEATURE_DESCRIPTION_2;
                    m_Top_3_Label.Text = Lang.DMR_PRO_FEATURE_3;
                    m_Bottom_3_Label.Text = Lang.DMR_PRO_FEATURE_DESCRIPTION_3;
                    break;
                }
                // For example, Enterprise passes validation and gets its own header name from the
                // first switch, but it has no case here. It therefore shows the free-edition
                // reason line and rows.
                case LicenseType.Free:
                default:
                {
                    // Only this branch has its own startup text. The Home and Pro branches leave
                    // it empty at startup.
                    if (startup)
                    {
                        // {0} is the product name and {1} is the free edition name. This is the
                        // only non-empty reason line a startup call can produce.
                        subTitle = string.Format(Lang.DMR_FREE_STARTUP, Lang.GLOB_PRODUCT_NAME, Lang.GLOB_FREE);
                    }
                    else
                    {
                        switch (feature)
                        {
                            // None is the only feature that gives the free branch an empty reason
                            // line.
                            case AppFeatureType.Empty: { subTitle = string.Empty; break; }
                            // This text takes only the free edition name as {0}, not the product
                            // name.
                            case AppFeatureType.DiscoverExportPossibility: { subTitle = string.Format(Lang.DMR_FREE_DISCOVER_EXPORT_LOCKED, Lang.GLOB_FREE); break; }
                            case AppFeatureType.SurveyZoneCreationPossibility:
                            case AppFeatureType.SurveyVisualizationsSwitchingPossibility:
                            case AppFeatureType.SurveySnapshotCreationPossibility:
                            case AppFeatureType.SurveyScanPointCreationPossibility:
                            case AppFeatureType.SurveyProjectChangePossibility:
                            case AppFeatureType.SurveyProjectOpeningPosibility:
                            case AppFeatureType.SurveyProjectImportPossibility:
                            case AppFeatureType.SurveyExportPossibility:
                            // All nine survey features share one locked text, so a new survey
                            // feature must be added to this list or it falls to the generic text
                            // below.
                            case AppFeatureType.SurveyActiveScanPossibility: { subTitle = string.Format(Lang.DMR_FREE_SURVEY_LOCKED, Lang.GLOB_FREE); break; }
                            default: { subTitle = string.Format(Lang.DMR_FREE_FEATURE_LOCKED, Lang.GLOB_FREE); break; }
                        }
                    }
                    // These rows also appear for every licence that reached the default label
                    // above.
                    m_Top_0_Label.Text = Lang.DMR_FREE_FEATURE_0;
                    m_Bottom_0_Label.Text = Lang.DMR_FREE_FEATURE_DESCRIPTION_0;
                    m_Top_1_Label.Text = Lang.DMR_FREE_FEATURE_1;
                    m_Bottom_1_Label.Text = Lang.DMR_FREE_FEATURE_DESCRIPTION_1;
                    m_Top_2_Label.Text = Lang.DMR_FREE_FEATURE_2;
                    m_Bottom_2_Label.Text = Lang.DMR_FREE_FEATURE_DESCRIPTION_2;
                    m_Top_3_Label.Text = Lang.DMR_FREE_FEATURE_3;
                    m_Bottom_3_Label.Text = Lang.DMR_FREE_FEATURE_DESCRIPTION_3;
                    break;
                }
            }

            // {0} is the product name and {1} is the licence name chosen above.
            m_Caption_Label.Text = string.Format(Lang.DMR_HEADER, Lang.GLOB_PRODUCT_NAME, licenseName);
            // The sub-header is always formatted, even when subTitle is empty. With an empty
            // subTitle, only the fixed text of DMR_SUBHEADER remains.
            m_SubCaption_Label.Text = string.Format(Lang.DMR_SUBHEADER, subTitle);
            // These assignments replace the designer's underscore placeholder texts. The Close
            // button keeps its empty text and shows only its image.
            m_CancelCmd_ImageButton.Text = Lang.DMR_BTN_CANCEL;
            m_UpgradeCmd_ImageButton.Text = Lang.DMR_BTN_UPGRADE;
            m_ActivateCmd_ImageButton.Text = Lang.DMR_BTN_ACTIVATE;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when Activate is clicked. The dialog itself performs no activation.
        /// </summary>
        public event EventHandler ActivateRequested;

        /// <summary>
        /// Raised when Upgrade is clicked. The dialog itself performs no upgrade.
        /// </summary>
        public event EventHandler UpgradeRequested;

        #endregion

        #region Events handling

        /// <summary>
        /// The header image is swapped here rather than in the constructor because CreateGraphics
        /// needs the window handle. Until then the designer's 420x162 image is shown.
        /// </summary>
        protected override void OnShown(EventArgs args)
        {
            // Calling the base first raises the Shown event, so Shown handlers run before the
            // header image is swapped.
            base.OnShown(args);
            float dpiScale;
            // The using block disposes the Graphics object right after the DPI is read and the
            // image is set.
            using (var g = CreateGraphics())
            {
                // Scale is the smaller DPI axis over the 96 DPI base. For example, 144 DPI gives
                // 1.5 and 192 DPI gives 2.0. The set holds a base image and a 200% image.
                dpiScale = Math.Min(g.DpiX, g.DpiY) / 96f;
                // The panel's BackgroundImageLayout is Stretch, so the chosen variant is stretched
                // to the panel's current size.
                m_TopLayout_TableLayoutPanel.BackgroundImage = m_BackgroundImageSet.GetCompatibleImage(dpiScale);
                // Repaints the panel so the newly chosen background appears at once.
                m_TopLayout_TableLayoutPanel.Invalidate();
            }
        }

        /// <summary>
        /// A null argument throws. The button handlers always pass EventArgs.Empty, so that path
        /// never throws from a click.
        /// </summary>
        protected virtual void OnActivateRequested(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            // The null-conditional call reads the delegate once, so no handler attached means
            // nothing is raised and no exception occurs.
            ActivateRequested?.Invoke(this, args);
        }

        /// <summary>
        /// Same null rule as OnActivateRequested. A derived form can override either method to act
        /// before the event is raised, or instead of it.
        /// </summary>
        protected virtual void OnUpgradeRequested(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            UpgradeRequested?.Invoke(this, args);
        }

        /// <summary>
        /// The form has no border or control box, so a left-button drag on the caption strip is the
        /// only way to move it.
        /// </summary>
        private void CaptionLayout_FlowLayoutPanel_MouseDown(object sender, MouseEventArgs args)
        {
            // Only a left-button press starts a drag. Right and middle presses on the caption
            // strip are ignored.
            if (args.Button == MouseButtons.Left)
            {
                FormHelper.DragMove(this);
            }
        }

        /// <summary>
        /// Activate and Upgrade both carry DialogResult.OK from the designer, so a caller can tell
        /// them apart only through these events, not through the dialog result.
        /// </summary>
        private void ActivateCmd_ImageButton_Click(object sender, EventArgs args)
        {
            OnActivateRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Upgrade is also the form's AcceptButton. The Close button, not Cancel, is the form's
        /// CancelButton, and both carry DialogResult.Cancel.
        /// </summary>
        private void UpgradeCmd_ImageButton_Click(object sender, EventArgs args)
        {
            OnUpgradeRequested(EventArgs.Empty);
        }

        #endregion

        #region Disposing

        /// <summary>
        /// The base Form disposes the child controls created in InitializeComponent, so it is
        /// called last, after the container check.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// The inner table has three columns sized 50%, auto and 50%, which centers the feature
        /// rows in the middle column. Feature rows sit in rows 1, 3, 5 and 7, with 25% spacer rows
        /// between them. The header spans row 0, the separator row 9 and the buttons row 10. Every
        /// visible text here is a placeholder, so the constructor must call this before it sets the
        /// localized texts.
        /// </summary>
        private void InitializeComponent()
        {
            var imageVariant1 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant2 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant3 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant4 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant5 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant6 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant7 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant8 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant9 = new LorlaTo.Visual.Controls.ImageVariant();
            var imageVariant10 = new LorlaTo.Visual.Controls.ImageVariant();
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_FeatureLayout_3_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Icon_3_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_Top_3_Label = new LorlaTo.Controls.Label();
            this.m_Bottom_3_Label = new LorlaTo.Controls.Label();
            this.m_FeatureLayout_2_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Icon_2_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_Top_2_Label = new LorlaTo.Controls.Label();
            this.m_Bottom_2_Label = new LorlaTo.Controls.Label();
            this.m_FeatureLayout_1_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Icon_1_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_Top_1_Label = new LorlaTo.Controls.Label();
            this.m_Bottom_1_Label = new LorlaTo.Controls.Label();
            this.m_TopLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_CaptionLayout_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_CloseCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Caption_Label = new LorlaTo.Controls.Label();
            this.m_SubCaption_Label = new LorlaTo.Controls.Label();
            this.m_FeatureLayout_0_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Icon_0_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_Top_0_Label = new LorlaTo.Controls.Label();
            this.m_Bottom_0_Label = new LorlaTo.Controls.Label();
            this.m_BottomLayout_Separator = new LorlaTo.Controls.Separator();
            this.m_BottomLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_UpgradeCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_ActivateCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_CancelCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_FeatureLayout_3_TableLayoutPanel.SuspendLayout();
            this.m_FeatureLayout_2_TableLayoutPanel.SuspendLayout();
            this.m_FeatureLayout_1_TableLayoutPanel.SuspendLayout();
            this.m_TopLayout_TableLayoutPanel.SuspendLayout();
            this.m_CaptionLayout_FlowLayoutPanel.SuspendLayout();
            this.m_FeatureLayout_0_TableLayoutPanel.SuspendLayout();
            this.m_BottomLayout_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 3;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_FeatureLayout_3_TableLayoutPanel, 1, 7);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_FeatureLayout_2_TableLayoutPanel, 1, 5);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_FeatureLayout_1_TableLayoutPanel, 1, 3);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_TopLayout_TableLayoutPanel, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_FeatureLayout_0_TableLayoutPanel, 1, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_Separator, 0, 9);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_TableLayoutPanel, 0, 10);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 11;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 440);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_FeatureLayout_3_TableLayoutPanel
            // 
            this.m_FeatureLayout_3_TableLayoutPanel.AutoSize = true;
            this.m_FeatureLayout_3_TableLayoutPanel.ColumnCount = 2;
            this.m_FeatureLayout_3_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_FeatureLayout_3_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_3_TableLayoutPanel.Controls.Add(this.m_Icon_3_ImageBox, 0, 0);
            this.m_FeatureLayout_3_TableLayoutPanel.Controls.Add(this.m_Top_3_Label, 1, 0);
            this.m_FeatureLayout_3_TableLayoutPanel.Controls.Add(this.m_Bottom_3_Label, 1, 1);
            this.m_FeatureLayout_3_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FeatureLayout_3_TableLayoutPanel.Location = new System.Drawing.Point(113, 333);
            this.m_FeatureLayout_3_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_FeatureLayout_3_TableLayoutPanel.MaximumSize = new System.Drawing.Size(300, 1000);
            this.m_FeatureLayout_3_TableLayoutPanel.Name = "m_FeatureLayout_3_TableLayoutPanel";
            this.m_FeatureLayout_3_TableLayoutPanel.RowCount = 3;
            this.m_FeatureLayout_3_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_3_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_3_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_3_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_FeatureLayout_3_TableLayoutPanel.Size = new System.Drawing.Size(194, 36);
            this.m_FeatureLayout_3_TableLayoutPanel.TabIndex = 4;
            // 
            // m_Icon_3_ImageBox
            // 
            imageVariant1.Image = global::LorlaTo.Properties.Resources.Dm_SmartManagement_32x32;
            imageVariant2.Image = global::LorlaTo.Properties.Resources.Dm_SmartManagement_64x64;
            imageVariant2.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Icon_3_ImageBox.Image.Variants.Add(imageVariant1);
            this.m_Icon_3_ImageBox.Image.Variants.Add(imageVariant2);
            this.m_Icon_3_ImageBox.Location = new System.Drawing.Point(0, 4);
            this.m_Icon_3_ImageBox.Margin = new System.Windows.Forms.Padding(0, 4, 10, 0);
            this.m_Icon_3_ImageBox.Name = "m_Icon_3_ImageBox";
            this.m_FeatureLayout_3_TableLayoutPanel.SetRowSpan(this.m_Icon_3_ImageBox, 2);
            this.m_Icon_3_ImageBox.Size = new System.Drawing.Size(32, 32);
            this.m_Icon_3_ImageBox.TabIndex = 0;
            // 
            // m_Top_3_Label
            // 
            this.m_Top_3_Label.AutoSize = true;
            this.m_Top_3_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Top_3_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Top_3_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(60)))), ((int)(((byte)(120)))));
            this.m_Top_3_Label.Location = new System.Drawing.Point(42, 0);
            this.m_Top_3_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Top_3_Label.Name = "m_Top_3_Label";
            this.m_Top_3_Label.Size = new System.Drawing.Size(152, 19);
            this.m_Top_3_Label.TabIndex = 1;
            this.m_Top_3_Label.Text = "_FEATURE_3_";
            this.m_Top_3_Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_Bottom_3_Label
            // 
            this.m_Bottom_3_Label.AutoSize = true;
            this.m_Bottom_3_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Bottom_3_Label.Location = new System.Drawing.Point(42, 19);
            this.m_Bottom_3_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Bottom_3_Label.Name = "m_Bottom_3_Label";
            this.m_Bottom_3_Label.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.m_FeatureLayout_3_TableLayoutPanel.SetRowSpan(this.m_Bottom_3_Label, 2);
            this.m_Bottom_3_Label.Size = new System.Drawing.Size(152, 17);
            this.m_Bottom_3_Label.TabIndex = 2;
            this.m_Bottom_3_Label.Text = "_FEATURE_DESCRIPTION_3_";
            // 
            // m_FeatureLayout_2_TableLayoutPanel
            // 
            this.m_FeatureLayout_2_TableLayoutPanel.AutoSize = true;
            this.m_FeatureLayout_2_TableLayoutPanel.ColumnCount = 2;
            this.m_FeatureLayout_2_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_FeatureLayout_2_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_2_TableLayoutPanel.Controls.Add(this.m_Icon_2_ImageBox, 0, 0);
            this.m_FeatureLayout_2_TableLayoutPanel.Controls.Add(this.m_Top_2_Label, 1, 0);
            this.m_FeatureLayout_2_TableLayoutPanel.Controls.Add(this.m_Bottom_2_Label, 1, 1);
            this.m_FeatureLayout_2_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FeatureLayout_2_TableLayoutPanel.Location = new System.Drawing.Point(113, 276);
            this.m_FeatureLayout_2_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_FeatureLayout_2_TableLayoutPanel.MaximumSize = new System.Drawing.Size(300, 1000);
            this.m_FeatureLayout_2_TableLayoutPanel.Name = "m_FeatureLayout_2_TableLayoutPanel";
            this.m_FeatureLayout_2_TableLayoutPanel.RowCount = 3;
            this.m_FeatureLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_2_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_FeatureLayout_2_TableLayoutPanel.Size = new System.Drawing.Size(194, 36);
            this.m_FeatureLayout_2_TableLayoutPanel.TabIndex = 3;
            // 
            // m_Icon_2_ImageBox
            // 
            imageVariant3.Image = global::LorlaTo.Properties.Resources.Dm_SurveyPoints_32x32;
            imageVariant4.Image = global::LorlaTo.Properties.Resources.Dm_SurveyPoints_64x64;
            imageVariant4.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Icon_2_ImageBox.Image.Variants.Add(imageVariant3);
            this.m_Icon_2_ImageBox.Image.Variants.Add(imageVariant4);
            this.m_Icon_2_ImageBox.Location = new System.Drawing.Point(0, 4);
            this.m_Icon_2_ImageBox.Margin = new System.Windows.Forms.Padding(0, 4, 10, 0);
            this.m_Icon_2_ImageBox.Name = "m_Icon_2_ImageBox";
            this.m_FeatureLayout_2_TableLayoutPanel.SetRowSpan(this.m_Icon_2_ImageBox, 2);
            this.m_Icon_2_ImageBox.Size = new System.Drawing.Size(32, 32);
            this.m_Icon_2_ImageBox.TabIndex = 0;
            // 
            // m_Top_2_Label
            // 
            this.m_Top_2_Label.AutoSize = true;
            this.m_Top_2_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Top_2_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Top_2_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(60)))), ((int)(((byte)(120)))));
            this.m_Top_2_Label.Location = new System.Drawing.Point(42, 0);
            this.m_Top_2_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Top_2_Label.Name = "m_Top_2_Label";
            this.m_Top_2_Label.Size = new System.Drawing.Size(152, 19);
            this.m_Top_2_Label.TabIndex = 1;
            this.m_Top_2_Label.Text = "_FEATURE_2_";
            this.m_Top_2_Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_Bottom_2_Label
            // 
            this.m_Bottom_2_Label.AutoSize = true;
            this.m_Bottom_2_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Bottom_2_Label.Location = new System.Drawing.Point(42, 19);
            this.m_Bottom_2_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Bottom_2_Label.Name = "m_Bottom_2_Label";
            this.m_Bottom_2_Label.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.m_FeatureLayout_2_TableLayoutPanel.SetRowSpan(this.m_Bottom_2_Label, 2);
            this.m_Bottom_2_Label.Size = new System.Drawing.Size(152, 17);
            this.m_Bottom_2_Label.TabIndex = 2;
            this.m_Bottom_2_Label.Text = "_FEATURE_DESCRIPTION_2_";
            // 
            // m_FeatureLayout_1_TableLayoutPanel
            // 
            this.m_FeatureLayout_1_TableLayoutPanel.AutoSize = true;
            this.m_FeatureLayout_1_TableLayoutPanel.ColumnCount = 2;
            this.m_FeatureLayout_1_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_FeatureLayout_1_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_1_TableLayoutPanel.Controls.Add(this.m_Icon_1_ImageBox, 0, 0);
            this.m_FeatureLayout_1_TableLayoutPanel.Controls.Add(this.m_Top_1_Label, 1, 0);
            this.m_FeatureLayout_1_TableLayoutPanel.Controls.Add(this.m_Bottom_1_Label, 1, 1);
            this.m_FeatureLayout_1_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FeatureLayout_1_TableLayoutPanel.Location = new System.Drawing.Point(113, 219);
            this.m_FeatureLayout_1_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_FeatureLayout_1_TableLayoutPanel.MaximumSize = new System.Drawing.Size(300, 1000);
            this.m_FeatureLayout_1_TableLayoutPanel.Name = "m_FeatureLayout_1_TableLayoutPanel";
            this.m_FeatureLayout_1_TableLayoutPanel.RowCount = 3;
            this.m_FeatureLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_1_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_FeatureLayout_1_TableLayoutPanel.Size = new System.Drawing.Size(194, 36);
            this.m_FeatureLayout_1_TableLayoutPanel.TabIndex = 2;
            // 
            // m_Icon_1_ImageBox
            // 
            imageVariant5.Image = global::LorlaTo.Properties.Resources.Dm_DiscoverExport_32x32;
            imageVariant6.Image = global::LorlaTo.Properties.Resources.Dm_DiscoverExport_64x64;
            imageVariant6.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Icon_1_ImageBox.Image.Variants.Add(imageVariant5);
            this.m_Icon_1_ImageBox.Image.Variants.Add(imageVariant6);
            this.m_Icon_1_ImageBox.Location = new System.Drawing.Point(0, 4);
            this.m_Icon_1_ImageBox.Margin = new System.Windows.Forms.Padding(0, 4, 10, 0);
            this.m_Icon_1_ImageBox.Name = "m_Icon_1_ImageBox";
            this.m_FeatureLayout_1_TableLayoutPanel.SetRowSpan(this.m_Icon_1_ImageBox, 2);
            this.m_Icon_1_ImageBox.Size = new System.Drawing.Size(32, 32);
            this.m_Icon_1_ImageBox.TabIndex = 0;
            // 
            // m_Top_1_Label
            // 
            this.m_Top_1_Label.AutoSize = true;
            this.m_Top_1_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Top_1_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Top_1_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(60)))), ((int)(((byte)(120)))));
            this.m_Top_1_Label.Location = new System.Drawing.Point(42, 0);
            this.m_Top_1_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Top_1_Label.Name = "m_Top_1_Label";
            this.m_Top_1_Label.Size = new System.Drawing.Size(152, 19);
            this.m_Top_1_Label.TabIndex = 1;
            this.m_Top_1_Label.Text = "_FEATURE_1_";
            this.m_Top_1_Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_Bottom_1_Label
            // 
            this.m_Bottom_1_Label.AutoSize = true;
            this.m_Bottom_1_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Bottom_1_Label.Location = new System.Drawing.Point(42, 19);
            this.m_Bottom_1_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Bottom_1_Label.Name = "m_Bottom_1_Label";
            this.m_Bottom_1_Label.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.m_FeatureLayout_1_TableLayoutPanel.SetRowSpan(this.m_Bottom_1_Label, 2);
            this.m_Bottom_1_Label.Size = new System.Drawing.Size(152, 17);
            this.m_Bottom_1_Label.TabIndex = 2;
            this.m_Bottom_1_Label.Text = "_FEATURE_DESCRIPTION_1_";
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
            imageVariant7.Image = global::LorlaTo.Properties.Resources.Btn_CloseForm_24x24;
            imageVariant8.Image = global::LorlaTo.Properties.Resources.Btn_CloseForm_48x48;
            imageVariant8.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_CloseCmd_ImageButton.Image.Variants.Add(imageVariant7);
            this.m_CloseCmd_ImageButton.Image.Variants.Add(imageVariant8);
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
            // m_FeatureLayout_0_TableLayoutPanel
            // 
            this.m_FeatureLayout_0_TableLayoutPanel.AutoSize = true;
            this.m_FeatureLayout_0_TableLayoutPanel.ColumnCount = 2;
            this.m_FeatureLayout_0_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_FeatureLayout_0_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_0_TableLayoutPanel.Controls.Add(this.m_Icon_0_ImageBox, 0, 0);
            this.m_FeatureLayout_0_TableLayoutPanel.Controls.Add(this.m_Top_0_Label, 1, 0);
            this.m_FeatureLayout_0_TableLayoutPanel.Controls.Add(this.m_Bottom_0_Label, 1, 1);
            this.m_FeatureLayout_0_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FeatureLayout_0_TableLayoutPanel.Location = new System.Drawing.Point(113, 162);
            this.m_FeatureLayout_0_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_FeatureLayout_0_TableLayoutPanel.MaximumSize = new System.Drawing.Size(300, 1000);
            this.m_FeatureLayout_0_TableLayoutPanel.Name = "m_FeatureLayout_0_TableLayoutPanel";
            this.m_FeatureLayout_0_TableLayoutPanel.RowCount = 3;
            this.m_FeatureLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_FeatureLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_FeatureLayout_0_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_FeatureLayout_0_TableLayoutPanel.Size = new System.Drawing.Size(194, 36);
            this.m_FeatureLayout_0_TableLayoutPanel.TabIndex = 1;
            // 
            // m_Icon_0_ImageBox
            // 
            imageVariant9.Image = global::LorlaTo.Properties.Resources.Dm_SurveyMode_32x32;
            imageVariant10.Image = global::LorlaTo.Properties.Resources.Dm_SurveyMode_64x64;
            imageVariant10.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Icon_0_ImageBox.Image.Variants.Add(imageVariant9);
            this.m_Icon_0_ImageBox.Image.Variants.Add(imageVariant10);
            this.m_Icon_0_ImageBox.Location = new System.Drawing.Point(0, 4);
            this.m_Icon_0_ImageBox.Margin = new System.Windows.Forms.Padding(0, 4, 10, 0);
            this.m_Icon_0_ImageBox.Name = "m_Icon_0_ImageBox";
            this.m_FeatureLayout_0_TableLayoutPanel.SetRowSpan(this.m_Icon_0_ImageBox, 2);
            this.m_Icon_0_ImageBox.Size = new System.Drawing.Size(32, 32);
            this.m_Icon_0_ImageBox.TabIndex = 0;
            // 
            // m_Top_0_Label
            // 
            this.m_Top_0_Label.AutoSize = true;
            this.m_Top_0_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Top_0_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_Top_0_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(60)))), ((int)(((byte)(120)))));
            this.m_Top_0_Label.Location = new System.Drawing.Point(42, 0);
            this.m_Top_0_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Top_0_Label.Name = "m_Top_0_Label";
            this.m_Top_0_Label.Size = new System.Drawing.Size(152, 19);
            this.m_Top_0_Label.TabIndex = 1;
            this.m_Top_0_Label.Text = "_FEATURE_0_";
            this.m_Top_0_Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_Bottom_0_Label
            // 
            this.m_Bottom_0_Label.AutoSize = true;
            this.m_Bottom_0_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Bottom_0_Label.Location = new System.Drawing.Point(42, 19);
            this.m_Bottom_0_Label.Margin = new System.Windows.Forms.Padding(0);
            this.m_Bottom_0_Label.Name = "m_Bottom_0_Label";
            this.m_Bottom_0_Label.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.m_FeatureLayout_0_TableLayoutPanel.SetRowSpan(this.m_Bottom_0_Label, 2);
            this.m_Bottom_0_Label.Size = new System.Drawing.Size(152, 17);
            this.m_Bottom_0_Label.TabIndex = 2;
            this.m_Bottom_0_Label.Text = "_FEATURE_DESCRIPTION_0_";
            // 
            // m_BottomLayout_Separator
            // 
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_BottomLayout_Separator, 3);
            this.m_BottomLayout_Separator.DashPattern = new float[] {
        3F,
        1F};
            this.m_BottomLayout_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_BottomLayout_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_BottomLayout_Separator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(215)))), ((int)(((byte)(230)))));
            this.m_BottomLayout_Separator.Location = new System.Drawing.Point(0, 390);
            this.m_BottomLayout_Separator.Margin = new System.Windows.Forms.Padding(0);
            this.m_BottomLayout_Separator.Name = "m_BottomLayout_Separator";
            this.m_BottomLayout_Separator.Size = new System.Drawing.Size(420, 1);
            this.m_BottomLayout_Separator.TabIndex = 5;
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
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_UpgradeCmd_ImageButton, 3, 0);
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_ActivateCmd_ImageButton, 2, 0);
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_CancelCmd_ImageButton, 0, 0);
            this.m_BottomLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_BottomLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 391);
            this.m_BottomLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_BottomLayout_TableLayoutPanel.Name = "m_BottomLayout_TableLayoutPanel";
            this.m_BottomLayout_TableLayoutPanel.RowCount = 1;
            this.m_BottomLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_BottomLayout_TableLayoutPanel.Size = new System.Drawing.Size(420, 49);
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
            this.m_UpgradeCmd_ImageButton.Size = new System.Drawing.Size(120, 29);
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
            this.m_ActivateCmd_ImageButton.Size = new System.Drawing.Size(90, 29);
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
            this.m_CancelCmd_ImageButton.Size = new System.Drawing.Size(90, 29);
            this.m_CancelCmd_ImageButton.TabIndex = 1;
            this.m_CancelCmd_ImageButton.Text = "_CANCEL_";
            // 
            // DemoremiderFeaturesForm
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
            this.Name = "DemoremiderFeaturesForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DemoremiderFeaturesForm";
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_FeatureLayout_3_TableLayoutPanel.ResumeLayout(false);
            this.m_FeatureLayout_3_TableLayoutPanel.PerformLayout();
            this.m_FeatureLayout_2_TableLayoutPanel.ResumeLayout(false);
            this.m_FeatureLayout_2_TableLayoutPanel.PerformLayout();
            this.m_FeatureLayout_1_TableLayoutPanel.ResumeLayout(false);
            this.m_FeatureLayout_1_TableLayoutPanel.PerformLayout();
            this.m_TopLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_TopLayout_TableLayoutPanel.PerformLayout();
            this.m_CaptionLayout_FlowLayoutPanel.ResumeLayout(false);
            this.m_CaptionLayout_FlowLayoutPanel.PerformLayout();
            this.m_FeatureLayout_0_TableLayoutPanel.ResumeLayout(false);
            this.m_FeatureLayout_0_TableLayoutPanel.PerformLayout();
            this.m_BottomLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_BottomLayout_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Attributes

        /// <summary>
        /// Dispose checks this container for null before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private TableLayoutPanel m_TopLayout_TableLayoutPanel;
        private FlowLayoutPanel m_CaptionLayout_FlowLayoutPanel;
        /// <summary>
        /// Carries DialogResult.Cancel and sits alone in the right-to-left caption strip, so it
        /// stays at the strip's right edge.
        /// </summary>
        private ImageButton m_CloseCmd_ImageButton;
        private LorlaTo.Controls.Label m_Caption_Label;
        /// <summary>
        /// Holds DMR_SUBHEADER formatted with the reason text, or with an empty string when no
        /// reason applies.
        /// </summary>
        private LorlaTo.Controls.Label m_SubCaption_Label;
        private TableLayoutPanel m_FeatureLayout_0_TableLayoutPanel;
        /// <summary>
        /// Owned by this form. OnShown reads it to pick the header background for the current DPI.
        /// </summary>
        private readonly ImageSet m_BackgroundImageSet;
        private TableLayoutPanel m_FeatureLayout_3_TableLayoutPanel;
        private TableLayoutPanel m_FeatureLayout_2_TableLayoutPanel;
        private TableLayoutPanel m_FeatureLayout_1_TableLayoutPanel;
        /// <summary>
        /// Each icon box holds a 32x32 base image and a 64x64 variant tagged for 200% scale, both
        /// added in InitializeComponent.
        /// </summary>
        private ImageBox m_Icon_0_ImageBox;
        private LorlaTo.Controls.Label m_Top_0_Label;
        private LorlaTo.Controls.Label m_Bottom_0_Label;
        private ImageBox m_Icon_3_ImageBox;
        private LorlaTo.Controls.Label m_Top_3_Label;
        private LorlaTo.Controls.Label m_Bottom_3_Label;
        private ImageBox m_Icon_2_ImageBox;
        private LorlaTo.Controls.Label m_Top_2_Label;
        private LorlaTo.Controls.Label m_Bottom_2_Label;
        private ImageBox m_Icon_1_ImageBox;
        private LorlaTo.Controls.Label m_Top_1_Label;
        private LorlaTo.Controls.Label m_Bottom_1_Label;
        private LorlaTo.Controls.Separator m_BottomLayout_Separator;
        private TableLayoutPanel m_BottomLayout_TableLayoutPanel;
        private ImageButton m_CancelCmd_ImageButton;
        private ImageButton m_ActivateCmd_ImageButton;
        /// <summary>
        /// Set as the AcceptButton and given a larger minimum width (120) than Activate and Cancel
        /// (90).
        /// </summary>
        private ImageButton m_UpgradeCmd_ImageButton;

        #endregion
    }
}
