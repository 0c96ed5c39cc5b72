/*
 * Two WinForms controls for the survey screens. ApShowSettingsView pairs a caption label with a
 * custom TrackBar and keeps Begin ≤ Value ≤ End, copying each change to the bar and rebuilding the
 * caption. Slider movement comes back through ValueChanged into Value. The bar's ValueFixed is
 * re-raised as this control's ValueFixed. ProgressView draws itself entirely in OnPaint: a white
 * caption band, a grey message area, and an orange progress line along the boundary between them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System.Management;

using LorlaTo.Properties;
using LorlaTo.Localization;

namespace LorlaTo.Survey
{
    /// <summary>
    // Represents a slider bar control with a label at the top.
    /// </summary>
    public class ApShowSettingsView : UserControl
    {
        #region Public Types

        /// <summary>
        /// Defines signatures of value formatter routines.
        /// </summary>
        public delegate string Formatter(Int32 value);

        #endregion

        #region Public Events

        /// <summary>The event raised when a value change is committed.</summary>
        public event EventHandler ValueFixed;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets or sets the value formatter routine.
        /// </summary>
        public Formatter ValueFormat { get { return _ValueFormat; } set { if (_ValueFormat != value) { _ValueFormat = value; AdjustValueLabel(); } } }
        /// <summary>
        /// Null means the caption shows Value.ToString(); otherwise the delegate's string is used.
        /// </summary>
        private Formatter _ValueFormat = null;

        /// <summary>
        /// Gets or sets value label text.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value is null.</exception>
        public String LabelText { get { return _LabelText; } set { if (value == null) throw new ArgumentNullException("value", "The value of the parameter is null."); else if (_LabelText != value) { _LabelText = value; AdjustValueLabel(); } } }
        /// <summary>
        /// Null is rejected; setting the same text skips the caption rebuild.
        /// </summary>
        private String _LabelText = "Value";

        /// <summary>
        /// Gets or sets value units.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value is null.</exception>
        public String Units { get { return _Units; } set { if (value == null) throw new ArgumentNullException("value", "The value of the parameter is null."); else if (_Units != value) { _Units = value; AdjustValueLabel(); } } }
        /// <summary>
        /// Appended by AdjustValueLabel as the last format argument.
        /// </summary>
        private String _Units = "unit(s)";

        /// <summary>
        /// Gets or sets possible value range begin.
        /// </summary>
        public Int32 Begin { get { return _Begin; } set { if (_Begin != value) { _Begin = value; End = Math.Max(End, value); Value = Math.Max(Value, value); ValueTrackBar.Minimum = value; ValueTrackBar.TickFrequency = (End - value) / 2; } } }
        /// <summary>
        /// Raising Begin pushes End and Value up to it. For example, with End 100 and Value 20,
        /// setting Begin to 40 gives Value 40, bar Minimum 40 and TickFrequency (100-40)/2 = 30.
        /// </summary>
        private Int32 _Begin = 0;

        /// <summary>
        /// Gets or sets possible value range end.
        /// </summary>
        public Int32 End { get { return _End; } set { if (_End != value) { _End = value; Begin = Math.Min(Begin, value); Value = Math.Min(Value, value); ValueTrackBar.Maximum = value; ValueTrackBar.TickFrequency = (value - Begin) / 2; } } }
        /// <summary>
        /// Mirror of Begin: End pulls Begin and Value down to it, then resets the bar's Maximum and
        /// tick spacing. Integer division gives 0 tick spacing for a range of 1.
        /// </summary>
        private Int32 _End = 100;

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">value is outside the range: Begin - End.</exception>
        public Int32 Value { get { return _Value; } set { if (value < Begin || End < value) throw new ArgumentOutOfRangeException("value", value, "The value of the parameter is out of range."); else if (_Value != value) { _Value = value; ValueTrackBar.Value = value; AdjustValueLabel(); } } }
        /// <summary>
        /// The setter throws outside Begin..End. Only a real change updates the bar and the
        /// caption.
        /// </summary>
        private Int32 _Value = 0;

        #endregion

        #region Public Type Methods

        /// <summary>
        /// Initializes a new instance of ApShowSettingsView class.
        /// </summary>
        public ApShowSettingsView()
        {
            // Creates the bar and labels; every later line depends on them existing.
            InitializeComponent();
            // Minimum and Maximum are set before Value so the bar accepts the stored value.
            ValueTrackBar.Minimum = Begin;
            ValueTrackBar.Maximum = End;
            ValueTrackBar.Value = Value;
            ValueTrackBar.SmallChange = 1;
            // With LargeChange at 1, page keys move the bar one step, the same as arrow keys.
            ValueTrackBar.LargeChange = 1;
            // The default 0..100 range gives ticks every 50, matching the designer value.
            ValueTrackBar.TickFrequency = (End - Begin) / 2;
            AdjustValueLabel();
        }

        #endregion

        #region Private Type Methods

        /// <summary>
        /// Rebuilds the caption from three inputs: label text, formatted value and units. Every
        /// setter that changes one of them calls this, and so does the constructor.
        /// </summary>
        private void AdjustValueLabel()
        {
            String text, value;
            if (ValueFormat != null)
                value = ValueFormat.Invoke(Value);
            else
                value = Value.ToString();
            // Arguments are passed in order: label text, formatted value, units. With defaults and
            // Value 30, the inputs are "Value", "30", "unit(s)".
            text = String.Format(Lang.SRV_TRACKBAR_MENU_ITEM_FORMAT, LabelText, value, Units);
            ValueLabel.Text = text;
        }

        /// <summary>
        /// Raises the <see cref="ValueFixed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ValueFixed"/> that contains the event data.</param>
        protected virtual void OnValueFixed(EventArgs e)
        { ValueFixed?.Invoke(this, e); }

        /// <summary>
        /// Handles the <see cref="TrackBar.ValueChanged"/> event of the ValueTrackBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ValueTrackBar_ValueChanged(Object sender, EventArgs e)
        { Value = ValueTrackBar.Value; }

        /// <summary>
        /// Handles the <see cref="TrackBar.ValueFixed"/> event of the ValueTrackBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ValueTrackBar_ValueFixed(Object sender, EventArgs e)
        { OnValueFixed(EventArgs.Empty); }

        /// <summary>
        /// After a mouse release focus moves to the containing control. Without a parent, nothing
        /// happens.
        /// </summary>
        private void ValueTrackBar_MouseUp(Object sender, MouseEventArgs e)
        { Parent?.Focus(); }

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            // components is disposed only on an explicit dispose and only if it was created.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Designer's code

        /// <summary/>
        private IContainer components;

        /// <summary/>
        private LorlaTo.Controls.TrackBar ValueTrackBar;
        /// <summary/>
        private Label ValueLabel;
        /// <summary/>
        private TableLayoutPanel InnerLayout;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ValueLabel = new Label();
            this.InnerLayout = new TableLayoutPanel();
            this.ValueTrackBar = new LorlaTo.Controls.TrackBar();
            this.InnerLayout.SuspendLayout();
            ((ISupportInitialize)(this.ValueTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // ValueLabel
            // 
            this.ValueLabel.AutoSize = true;
            this.ValueLabel.CausesValidation = false;
            this.ValueLabel.Dock = DockStyle.Fill;
            this.ValueLabel.Font = new Font("Segoe UI Semibold", 9F);
            this.ValueLabel.ForeColor = Color.Gray;
            this.ValueLabel.Location = new Point(2, 5);
            this.ValueLabel.Margin = new Padding(2, 5, 2, 0);
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Size = new Size(346, 15);
            this.ValueLabel.TabIndex = 0;
            this.ValueLabel.Text = "_VALUE_LABEL_PATTERN_";
            // 
            // InnerLayout
            //
            this.InnerLayout.CausesValidation = false;
            this.InnerLayout.ColumnCount = 1;
            this.InnerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.InnerLayout.Controls.Add(this.ValueTrackBar, 0, 1);
            this.InnerLayout.Controls.Add(this.ValueLabel, 0, 0);
            this.InnerLayout.Dock = DockStyle.Fill;
            this.InnerLayout.Location = new Point(0, 0);
            this.InnerLayout.Name = "InnerLayout";
            this.InnerLayout.RowCount = 3;
            this.InnerLayout.RowStyles.Add(new RowStyle());
            this.InnerLayout.RowStyles.Add(new RowStyle());
            this.InnerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.InnerLayout.Size = new Size(350, 70);
            this.InnerLayout.TabIndex = 0;
            // 
            // ValueTrackBar
            // 
            this.ValueTrackBar.AutoSize = false;
            this.ValueTrackBar.CausesValidation = false;
            this.ValueTrackBar.Dock = DockStyle.Fill;
            this.ValueTrackBar.LargeChange = 1;
            this.ValueTrackBar.Location = new Point(0, 20);
            this.ValueTrackBar.Margin = new Padding(0);
            this.ValueTrackBar.Maximum = 100;
            this.ValueTrackBar.Name = "ValueTrackBar";
            this.ValueTrackBar.Size = new Size(350, 40);
            this.ValueTrackBar.TabIndex = 1;
            this.ValueTrackBar.TickFrequency = 50;
            this.ValueTrackBar.TickStyle = TickStyle.Both;
            this.ValueTrackBar.ValueFixed += new EventHandler(this.ValueTrackBar_ValueFixed);
            this.ValueTrackBar.ValueChanged += new EventHandler(this.ValueTrackBar_ValueChanged);
            this.ValueTrackBar.MouseUp += new MouseEventHandler(this.ValueTrackBar_MouseUp);
            // 
            // ApShowSettingsView
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.InnerLayout);
            this.Font = new Font("Segoe UI Semibold", 9F);
            this.ForeColor = Color.Black;
            this.MinimumSize = new System.Drawing.Size(350, 70);
            this.Name = "ApShowSettingsView";
            this.Size = new Size(350, 70);
            this.InnerLayout.ResumeLayout(false);
            this.InnerLayout.PerformLayout();
            ((ISupportInitialize)(this.ValueTrackBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Owner-drawn panel showing a caption, a message and a horizontal progress line. Each property
    /// change invalidates the control so it repaints.
    /// </summary>
    public class ProgressView : Control
    {
        #region Public Properties

        /// <summary>
        /// Groups the property under Appearance in the designer's property grid.
        /// </summary>
        [Category("Appearance")]
        public string Caption { get { return m_Caption; } set { if (m_Caption != value) { m_Caption = value; this.Invalidate(); } } }
        private string m_Caption = null;

        [Category("Appearance")]
        public string Message { get { return m_Message; } set { if (m_Message != value) { m_Message = value; this.Invalidate(); } } }
        private string m_Message = null;

        /// <summary>
        /// Stored values are clamped to 0..100, so 150 is stored as 100 and -5 as 0.
        /// </summary>
        [Category("Data")]
        public int ProgressPercentage { get { return m_ProgressPercentage; } set { if (m_ProgressPercentage != value) { m_ProgressPercentage = Math.Max(0, Math.Min(value, 100)); this.Invalidate(); } } }
        private int m_ProgressPercentage = 0;

        #endregion

        #region Public Type Methods

        /// <summary>
        /// Initializes a new instance of ProgressView class.
        /// </summary>
        public ProgressView()
        {
            this.m_Caption = "Caption";
            this.m_Message = "Message";
            this.m_ProgressPercentage = 0;
            // ResizeRedraw repaints the whole control on resize. The other two flags route
            // painting through an off-screen buffer to avoid flicker. The constructor writes
            // fields directly, so no Invalidate is queued.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion

        #region Override Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            // Paint handlers run here, so anything they draw is covered by the drawing below.
            base.OnPaint(e);

            Graphics G = e.Graphics;
            Rectangle R;

            Rectangle CR = this.ClientRectangle;

            // The caption band takes 40% of the height, truncated: a height of 75 gives 30.
            int HEADER_HEIGHT = (int)(0.4 * CR.Height);

            using (var Brush = new SolidBrush(Color.FromArgb(255, 255, 255, 255)))
            {
                R = new Rectangle(CR.X, CR.Y, CR.Width, HEADER_HEIGHT);
                G.FillRectangle(Brush, R);
            }

            using (var Brush = new SolidBrush(Color.FromArgb(255, 245, 245, 245)))
            {
                // The message area fills the remaining height below the band.
                R = new Rectangle(CR.X, CR.Y + HEADER_HEIGHT, CR.Width, CR.Height - HEADER_HEIGHT);
                G.FillRectangle(Brush, R);
            }

            using (var Brush = new SolidBrush(Color.FromArgb(255, 60, 60, 60)))
            {
                using (var Font = new Font("Segoe UI Semibold", 12))
                {
                    // Caption box is inset 15px left and right and 10px top and bottom. A width of
                    // 350 gives a 320px-wide box.
                    R = new Rectangle(CR.X + 15, CR.Y + 10, CR.Width - 30, HEADER_HEIGHT - 20);
                    G.DrawString(this.m_Caption, Font, Brush, R);
                }

                using (var Font = new Font("Segoe UI Semibold", 9))
                {
                    // Message box is inset 15px on every side within the lower area.
                    R = new Rectangle(CR.X + 15, CR.Y + HEADER_HEIGHT + 15, CR.Width - 30, CR.Height - HEADER_HEIGHT - 30);
                    G.DrawString(this.m_Message, Font, Brush, R);
                }
            }

            // The separator spans the full width at the band boundary.
            var PStart = new Point(CR.X, CR.Y + HEADER_HEIGHT);
            var PEnd = new Point(CR.Right, CR.Y + HEADER_HEIGHT);

            using (var pen = new Pen(Color.FromArgb(255, 230, 230, 230)))
            {
                G.DrawLine(pen, PStart, PEnd);
            }

            // Moving up one pixel places the 2px orange bar just above the separator instead of
            // over it.
            PStart.Y--;
            PEnd.Y--;
            // Multiplying before dividing keeps integer precision: width 350 at 40% gives
            // 14000/100 = 140. ClientRectangle starts at x 0, so this is also the absolute end
            // point.
            PEnd.X = CR.Width * this.m_ProgressPercentage / 100;

            using (var pen = new Pen(Color.FromArgb(255, 255, 110, 0), 2f))
            {
                G.DrawLine(pen, PStart, PEnd);
            }

            using (var pen = new Pen(Color.FromArgb(255, 90, 90, 90)))
            {
                // The rectangle is shrunk by one because a 1px pen draws on the right and bottom
                // edges inclusively. At full size those two sides would fall outside the client
                // area.
                R = new Rectangle(CR.X, CR.Y, CR.Width - 1, CR.Height - 1);
                G.DrawRectangle(pen, R);
            }
        }

        #endregion Override Methods
    }
}
