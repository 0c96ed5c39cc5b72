/*
 * Shows the 2.4 GHz band as a four-row table: a checkbox in row 0, a header label in row 1, a
 * FreqHistogram24 in row 2 taking all leftover height, and a footer label in row 3. The
 * constructor builds this layout first and then swaps the designer's English text for localized
 * strings. Ticking the checkbox turns the histogram's inactive-network display on or off and
 * repaints it.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;

using Lang = LorlaTo.Localization.Lang;

#endregion

namespace LorlaTo.Discover.Details
{
    /// <summary>
    /// Represents the 2.4 GHz channels UserControl.
    /// </summary>
    public class Channels24UserControl : UserControl
    {
        #region Fields: Private

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private Label m_TopDescription_Label;
        private Label m_BottomDescription_Label;
        /// <summary>
        /// Public, so code outside this control can reach the histogram and feed it directly.
        /// </summary>
        public FreqHistogram24 m_Channels_FreqHistogram24;
        private CheckBox m_AvarageSignal_CheckBox;

        #endregion

        #region Constructors: Public

        /// <summary>
        /// Creates and returns an instance of <see cref="Channels24UserControl"/>.
        /// </summary>
        public Channels24UserControl()
        {
            // Must run first: the child controls are created here, and until then the text
            // assignments below would hit null fields.
            this.InitializeComponent();

            // Set visual language
            this.m_AvarageSignal_CheckBox.Text = Lang.DSCV_DTS_CB_ENABLE_AVERAGE;
            // 2.4 is a double formatted with the current culture, so it may appear as "2,4" where
            // the comma is the decimal separator.
            this.m_TopDescription_Label.Text = string.Format(Lang.DSCV_DTS_FREQUENCIES_HEADER, 2.4, Lang.GLOB_GHZ);
            this.m_BottomDescription_Label.Text = string.Format(Lang.DSCV_DTS_CHANNELS_HEADER, 2.4, Lang.GLOB_GHZ);
        }

        #endregion

        #region Event handlers: Private

        /// <summary>
        /// Both the checkbox and the histogram start as true in InitializeComponent, so they agree
        /// until the first toggle.
        /// </summary>
        private void AvarageSignal_CheckBox_CheckedChanged(object sender, EventArgs args)
        {
            var checkbox = sender as CheckBox;
            // If the sender is not a CheckBox, the histogram is left unchanged.
            if (checkbox != null) {
                this.m_Channels_FreqHistogram24.IsShowingInactiveNetworks = checkbox.Checked;
                // Invalidate requests a repaint so the histogram redraws with the new setting.
                this.m_Channels_FreqHistogram24.Invalidate();
            }
        }

        #endregion

        #region Methods: Protected

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">False if is called from finalizer, True is called from Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container only on an explicit Dispose call and only when it is
            // non-null; it is skipped when called from the finalizer.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Methods: Private

        /// <summary>
        /// Initializes the child controls and the layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_TopDescription_Label = new System.Windows.Forms.Label();
            this.m_BottomDescription_Label = new System.Windows.Forms.Label();
            this.m_Channels_FreqHistogram24 = new FreqHistogram24();
            this.m_AvarageSignal_CheckBox = new System.Windows.Forms.CheckBox();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // m_InnerLayout_TableLayoutPanel
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add((Control)this.m_TopDescription_Label, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add((Control)this.m_BottomDescription_Label, 0, 3);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add((Control)this.m_Channels_FreqHistogram24, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add((Control)this.m_AvarageSignal_CheckBox, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new Point(0, 0);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 4;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new Size(800, 600);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_TopDescription_Label
            // 
            this.m_TopDescription_Label.AutoSize = true;
            this.m_TopDescription_Label.Dock = DockStyle.Fill;
            this.m_TopDescription_Label.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Regular);
            this.m_TopDescription_Label.ForeColor = Color.FromArgb(60, 60, 60);
            this.m_TopDescription_Label.Location = new Point(10, 49);
            this.m_TopDescription_Label.Margin = new Padding(10);
            this.m_TopDescription_Label.Name = "m_TopDescription_Label";
            this.m_TopDescription_Label.Size = new Size(780, 15);
            this.m_TopDescription_Label.TabIndex = 0;
            this.m_TopDescription_Label.Text = "2.4 GHz WiFi Frequency";
            this.m_TopDescription_Label.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // m_BottomDescription_Label
            // 
            this.m_BottomDescription_Label.AutoSize = true;
            this.m_BottomDescription_Label.Dock = DockStyle.Fill;
            this.m_BottomDescription_Label.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Regular);
            this.m_BottomDescription_Label.ForeColor = Color.FromArgb(60, 60, 60);
            this.m_BottomDescription_Label.Location = new Point(10, 575);
            this.m_BottomDescription_Label.Margin = new Padding(10);
            this.m_BottomDescription_Label.Name = "m_BottomDescription_Label";
            this.m_BottomDescription_Label.Size = new Size(780, 15);
            this.m_BottomDescription_Label.TabIndex = 1;
            this.m_BottomDescription_Label.Text = "2.4 GHz Channels";
            this.m_BottomDescription_Label.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // m_Channels_FreqHistogram24
            // 
            this.m_Channels_FreqHistogram24.Dock = DockStyle.Fill;
            this.m_Channels_FreqHistogram24.Font = new Font("Segoe UI", 7F, FontStyle.Bold);
            this.m_Channels_FreqHistogram24.IsShowingInactiveNetworks = true;
            this.m_Channels_FreqHistogram24.Location = new Point(10, 84);
            this.m_Channels_FreqHistogram24.Margin = new Padding(10);
            this.m_Channels_FreqHistogram24.Name = "m_Channels_FreqHistogram24";
            this.m_Channels_FreqHistogram24.Size = new Size(780, 471);
            this.m_Channels_FreqHistogram24.TabIndex = 2;
            // 
            // m_AvarageSignal_CheckBox
            // 
            this.m_AvarageSignal_CheckBox.AutoSize = true;
            this.m_AvarageSignal_CheckBox.Checked = true;
            this.m_AvarageSignal_CheckBox.CheckState = CheckState.Checked;
            this.m_AvarageSignal_CheckBox.Dock = DockStyle.Right;
            this.m_AvarageSignal_CheckBox.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Regular);
            this.m_AvarageSignal_CheckBox.ForeColor = Color.FromArgb(60, 60, 60);
            this.m_AvarageSignal_CheckBox.Location = new Point(546, 10);
            this.m_AvarageSignal_CheckBox.Margin = new Padding(10);
            this.m_AvarageSignal_CheckBox.Name = "m_AvarageSignal_CheckBox";
            this.m_AvarageSignal_CheckBox.Size = new Size(244, 19);
            this.m_AvarageSignal_CheckBox.TabIndex = 3;
            this.m_AvarageSignal_CheckBox.Text = "Show avarage value for inactive networks";
            this.m_AvarageSignal_CheckBox.UseVisualStyleBackColor = true;
            this.m_AvarageSignal_CheckBox.CheckedChanged += new EventHandler(this.AvarageSignal_CheckBox_CheckedChanged);
            //
            // Channels24UserControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.ForeColor = Color.FromArgb(60, 60, 60);
            this.Margin = new Padding(0);
            this.Name = "Channels24UserControl";
            this.Size = new Size(800, 600);
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
