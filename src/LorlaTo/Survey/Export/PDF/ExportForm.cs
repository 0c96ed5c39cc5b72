/*
 * Runs a wizard-style PDF export dialog whose four page controls all fill the same client area,
 * with one page shown at a time. Setting CurrentPage raises and shows the new page, hides the old
 * one, then sets the caption from localized strings. The constructor first builds the controls
 * through InitializeComponent, then replaces the designer texts on the dialogs and caption. The
 * pages and dialogs are exposed read-only so other code can drive them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Localization;
using LorlaTo.Visual.Dialogs;
using LorlaTo.Survey.Export;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.Export.PDF
{
    public class ExportForm : DialogForm
    {
        #region Variables

        /// <summary>
        /// Backs CurrentPage. The constructor sets it to Main before InitializeComponent, so the
        /// first page change compares against Main.
        /// </summary>
        private PageType m_CurrentPage;

        private IContainer components;
        private MainPageControl MainPage;
        private AdvancedExportPageControl AdvancedExportPage;
        private AdvancedExportOptionsPageControl AdvancedExportOptionsPage;
        private ProgressPageControl ProgressPage;
        private FolderBrowserDialog m_DirDialog;
        private SaveFileDialog m_PdfFileDialog;
        private SaveFileDialog m_PngFileDialog;

        #endregion

        #region Properties

        #region Public Properties

        [Category("Appearance"), DefaultValue(PageType.Main)]
        public PageType CurrentPage
        {
            get
            {
                return m_CurrentPage;
            }
            set
            {
                // Rejects any value outside the enum, such as a cast integer, before any control
                // is touched.
                if (!Enum.IsDefined(typeof(PageType), value))
                    throw new PropertyAssignmentException(value, nameof(this.CurrentPage));

                // Assigning the page that is already current does nothing, so the caption is not
                // reset.
                if (m_CurrentPage != value)
                {
                    var oldPage = this.GetPageControl(m_CurrentPage);
                    var newPage = this.GetPageControl(value);

                    // All pages dock Fill in the same area, so the new page is raised and shown
                    // before the old one is hidden.
                    newPage.BringToFront();
                    newPage.Show();
                    oldPage.Hide();

                    // The field changes only after the swap, because GetPageControl needed the
                    // previous value to find oldPage.
                    m_CurrentPage = value;

                    // The caption follows the page. Main, and any value not listed, fall back to
                    // the normal caption.
                    switch (value)
                    {
                        case PageType.AdvancedExport:
                            this.Text = Lang.SRV_EXP_CAPT_ADVANCED_EXPORT;
                            break;
                        case PageType.AdvancedExportOptions:
                            this.Text = Lang.SRV_EXP_CAPT_OPTIONS;
                            break;
                        case PageType.Progess:
                            this.Text = Lang.SRV_EXP_CAPT_PROGRESS;
                            break;
                        case PageType.Main:
                        default:
                            this.Text = Lang.SRV_EXP_CAPT_NORMAL;
                            break;
                    }
                }
            }
        }

        [Browsable(false)]
        public MainPageControl MainPageView
        {
            get
            {
                return this.MainPage;
            }
        }

        [Browsable(false)]
        public AdvancedExportPageControl AdvancedExportPageView
        {
            get
            {
                return this.AdvancedExportPage;
            }
        }

        [Browsable(false)]
        public AdvancedExportOptionsPageControl AdvancedExportOptionsPageView
        {
            get
            {
                return this.AdvancedExportOptionsPage;
            }
        }

        [Browsable(false)]
        public ProgressPageControl ProgressPageView
        {
            get
            {
                return this.ProgressPage;
            }
        }

        [Browsable(false)]
        public FolderBrowserDialog DirDialog
        {
            get
            {
                return this.m_DirDialog;
            }
        }

        [Browsable(false)]
        public SaveFileDialog PdfFileDialog
        {
            get
            {
                return this.m_PdfFileDialog;
            }
        }

        [Browsable(false)]
        public SaveFileDialog PngFileDialog
        {
            get
            {
                return this.m_PngFileDialog;
            }
        }

        #endregion

        #endregion

        #region Constructors
        public ExportForm()
        {
            this.m_CurrentPage = PageType.Main;

            InitializeComponent();

            // These texts are set after InitializeComponent because it creates the dialogs and
            // assigns designer texts that would otherwise overwrite them.
            this.m_DirDialog.Description = Lang.SRV_EXP_CAPT_DIR_SELECTION;

            this.m_PdfFileDialog.Title = Lang.SRV_EXP_CAPT_PATH_SELECTION;
            // The filter holds two label|pattern pairs, PDF first and then all files. DefaultExt
            // is given without a dot.
            this.m_PdfFileDialog.Filter = $"{Lang.GLOB_PDF_FILE_FILTER}|*.PDF|{Lang.GLOB_ALL_FILES_FILTER}|*.*";
            this.m_PdfFileDialog.DefaultExt = "PDF";

            this.m_PngFileDialog.Title = Lang.SRV_EXP_CAPT_PATH_SELECTION;
            this.m_PngFileDialog.Filter = $"{Lang.GLOB_PNG_FILE_FILTER}|*.PNG|{Lang.GLOB_ALL_FILES_FILTER}|*.*";
            this.m_PngFileDialog.DefaultExt = "PNG";

            this.Text = Lang.SRV_EXP_CAPT_NORMAL;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Maps a page to its control. The default case returns MainPage, so every value yields a
        /// control.
        /// </summary>
        private UserControl GetPageControl(PageType page)
        {
            switch (page)
            {
                case PageType.AdvancedExport:
                    return this.AdvancedExportPage;
                case PageType.AdvancedExportOptions:
                    return this.AdvancedExportOptionsPage;
                case PageType.Progess:
                    return this.ProgressPage;
                case PageType.Main:
                default:
                    return this.MainPage;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when disposing is true, meaning the call
            // came from Dispose rather than from finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the four pages with identical font, colours, docking and size. They differ only
        /// in TabIndex and in the Visible flag. The constructor replaces the captions set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.MainPage = new MainPageControl();
            this.AdvancedExportPage = new AdvancedExportPageControl();
            this.AdvancedExportOptionsPage = new AdvancedExportOptionsPageControl();
            this.ProgressPage = new ProgressPageControl();
            this.m_DirDialog = new FolderBrowserDialog();
            this.m_PdfFileDialog = new SaveFileDialog();
            this.m_PngFileDialog = new SaveFileDialog();
            this.SuspendLayout();
            // 
            // MainPage
            // 
            this.MainPage.BackColor = Color.White;
            this.MainPage.CausesValidation = false;
            this.MainPage.Dock = DockStyle.Fill;
            this.MainPage.Font = new Font("Segoe UI", 9F);
            this.MainPage.ForeColor = Color.Black;
            this.MainPage.Location = new Point(10, 10);
            this.MainPage.Margin = new Padding(0);
            this.MainPage.Name = "MainPage";
            this.MainPage.Size = new Size(664, 441);
            this.MainPage.TabIndex = 0;
            // 
            // AdvancedExportPage
            // 
            this.AdvancedExportPage.BackColor = Color.White;
            this.AdvancedExportPage.CausesValidation = false;
            this.AdvancedExportPage.Dock = DockStyle.Fill;
            this.AdvancedExportPage.Font = new Font("Segoe UI", 9F);
            this.AdvancedExportPage.ForeColor = Color.Black;
            this.AdvancedExportPage.Location = new Point(10, 10);
            this.AdvancedExportPage.Margin = new Padding(0);
            this.AdvancedExportPage.Name = "AdvancedExportPage";
            this.AdvancedExportPage.Size = new Size(664, 441);
            this.AdvancedExportPage.TabIndex = 1;
            this.AdvancedExportPage.Visible = false;
            // 
            // AdvancedExportOptionsPage
            // 
            this.AdvancedExportOptionsPage.BackColor = Color.White;
            this.AdvancedExportOptionsPage.CausesValidation = false;
            this.AdvancedExportOptionsPage.Dock = DockStyle.Fill;
            this.AdvancedExportOptionsPage.Font = new Font("Segoe UI", 9F);
            this.AdvancedExportOptionsPage.ForeColor = Color.Black;
            this.AdvancedExportOptionsPage.Location = new Point(10, 10);
            this.AdvancedExportOptionsPage.Margin = new Padding(0);
            this.AdvancedExportOptionsPage.Name = "AdvancedExportOptionsPage";
            this.AdvancedExportOptionsPage.Size = new Size(664, 441);
            this.AdvancedExportOptionsPage.TabIndex = 2;
            this.AdvancedExportOptionsPage.Visible = false;
            // 
            // ProgressPage
            // 
            this.ProgressPage.BackColor = Color.White;
            this.ProgressPage.CausesValidation = false;
            this.ProgressPage.Dock = DockStyle.Fill;
            this.ProgressPage.Font = new Font("Segoe UI", 9F);
            this.ProgressPage.ForeColor = Color.Black;
            this.ProgressPage.Location = new Point(10, 10);
            this.ProgressPage.Margin = new Padding(0);
            this.ProgressPage.Name = "ProgressPage";
            this.ProgressPage.ProgressPercentage = 0;
            this.ProgressPage.Size = new Size(664, 441);
            this.ProgressPage.TabIndex = 3;
            // 
            // m_DirDialog
            // 
            this.m_DirDialog.Description = "_DESCRIPTION_";
            // 
            // m_PdfFileDialog
            // 
            this.m_PdfFileDialog.Title = "_TITLE_";
            // 
            // m_PngFileDialog
            // 
            this.m_PngFileDialog.Title = "_TITLE_";
            // 
            // ExportForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.CausesValidation = false;
            this.ClientSize = new Size(684, 461);
            this.Controls.Add(this.MainPage);
            this.Controls.Add(this.AdvancedExportPage);
            this.Controls.Add(this.AdvancedExportOptionsPage);
            this.Controls.Add(this.ProgressPage);
            this.DoubleBuffered = true;
            this.Font = new Font("Segoe UI", 9F);
            this.ForeColor = Color.Black;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimumSize = new Size(650, 500);
            this.Name = "ExportForm";
            this.Padding = new Padding(10);
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_CAPTION_";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
