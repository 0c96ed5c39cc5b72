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
    // Represents a dual slider bar controls with two labels at the top.
    /// </summary>
    public class VisualizationSettingsView : UserControl
    {
        #region Public Types

        /// <summary>
        /// Defines signatures of value formatter routines.
        /// </summary>
        public delegate string Formatter(Int32 value);

        #endregion

        #region Public Events

        /// <summary>The event raised when minimum value change is committed.</summary>
        public event EventHandler MinValueFixed;
        /// <summary>The event raised when maximum value change is committed.</summary>
        public event EventHandler MaxValueFixed;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets or sets the value formatter routine for the minimum value.
        /// </summary>
        public Formatter MinValueFormat { get { return _MinValueFormat; } set { if (_MinValueFormat != value) { _MinValueFormat = value; AdjustMinLabel(); } } }
        /// <summary>
        /// With no formatter the label shows the plain number. The same holds for MaxValueFormat.
        /// </summary>
        private Formatter _MinValueFormat = null;

        /// <summary>
        /// Gets or sets first value label text.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value is null.</exception>
        public String MinLabelText { get { return _MinLabelText; } set { if (value == null) throw new ArgumentNullException("value", "The value of the parameter is null."); else if (_MinLabelText != value) { _MinLabelText = value; AdjustMinLabel(); } } }
        /// <summary>
        /// Null is rejected for label texts and units because they go straight into the label
        /// format.
        /// </summary>
        private String _MinLabelText = "Minimum";

        /// <summary>
        /// Gets or sets first value units.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value is null.</exception>
        public String MinUnits { get { return _MinUnits; } set { if (value == null) throw new ArgumentNullException("value", "The value of the parameter is null."); else if (_MinUnits != value) { _MinUnits = value; AdjustMinLabel(); } } }
        private String _MinUnits = "unit(s)";

        /// <summary>
        /// Gets or sets possible first value range begin.
        /// </summary>
        public Int32 MinBegin { get { return _MinBegin; } set { if (_MinBegin != value) { _MinBegin = value; MinTrackBar.Minimum = value; MinEnd = Math.Max(MinEnd, value); MinValue = Math.Max(Math.Min(MinValue, MinEnd), value); MinTrackBar.TickFrequency = (MinEnd - value) / 2; } } }
        /// <summary>
        /// MinBegin's setter stores the new begin before touching MinEnd and MinValue. The nested
        /// MinEnd setter then leaves it alone, and the MinValue check already allows it. Example:
        /// with MinBegin 0, MinEnd 100 and MinValue 50, setting MinBegin to 120 lifts MinEnd and
        /// MinValue to 120.
        /// </summary>
        private Int32 _MinBegin = 0;

        /// <summary>
        /// Gets or sets possible first value range end.
        /// </summary>
        public Int32 MinEnd { get { return _MinEnd; } set { if (_MinEnd != value) { _MinEnd = value; MinTrackBar.Maximum = value; MinBegin = Math.Min(MinBegin, value); MinValue = Math.Min(Math.Max(MinValue, MinBegin), value); MinTrackBar.TickFrequency = (value - MinBegin) / 2; } } }
        /// <summary>
        /// MinEnd's setter mirrors it: a lower end pulls MinBegin and MinValue down to it. Example:
        /// with MinBegin 20, setting MinEnd to 10 makes MinBegin and MinValue 10.
        /// </summary>
        private Int32 _MinEnd = 100;

        /// <summary>
        /// Gets or sets first value.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">value is outside the range: MinBegin - MinEnd.</exception>
        public Int32 MinValue { get { return _MinValue; } set { if (value < MinBegin || MinEnd < value) throw new ArgumentOutOfRangeException("value", value, "The value of the parameter is out of range."); else if (_MinValue != value) { _MinValue = value; MinTrackBar.Value = value; AdjustMinLabel(); } } }
        /// <summary>
        /// MinValue's setter throws outside MinBegin..MinEnd and skips equal values. It does not
        /// keep the gap to the maximum; only the two ValueChanged handlers do.
        /// </summary>
        private Int32 _MinValue = 0;

        /// <summary>
        /// Gets or sets the value formatter routine for the maximum value.
        /// </summary>
        public Formatter MaxValueFormat { get { return _MaxValueFormat; } set { if (_MaxValueFormat != value) { _MaxValueFormat = value; AdjustMaxLabel(); } } }
        private Formatter _MaxValueFormat = null;

        /// <summary>
        /// Gets or sets second value label text.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value is null.</exception>
        public String MaxLabelText { get { return _MaxLabelText; } set { if (value == null) throw new ArgumentNullException("value", "The value of the parameter is null."); else if (_MaxLabelText != value) { _MaxLabelText = value; AdjustMaxLabel(); } } }
        private String _MaxLabelText = "Maximum";

        /// <summary>
        /// Gets or sets second value units.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">value is null.</exception>
        public String MaxUnits { get { return _MaxUnits; } set { if (value == null) throw new ArgumentNullException("value", "The value of the parameter is null."); else if (_MaxUnits != value) { _MaxUnits = value; AdjustMaxLabel(); } } }
        private String _MaxUnits = "unit(s)";

        /// <summary>
        /// Gets or sets possible second value range begin.
        /// </summary>
        public Int32 MaxBegin { get { return _MaxBegin; } set { if (_MaxBegin != value) { _MaxBegin = value; MaxTrackBar.Minimum = value; MaxEnd = Math.Max(MaxEnd, value); MaxValue = Math.Max(Math.Min(MaxValue, MaxEnd), value); MaxTrackBar.TickFrequency = (MaxEnd - value) / 2; } } }
        /// <summary>
        /// The maximum range setters follow the same order and clamping as the minimum ones.
        /// </summary>
        private Int32 _MaxBegin = 0;

        /// <summary>
        /// Gets or sets possible second value range end.
        /// </summary>
        public Int32 MaxEnd { get { return _MaxEnd; } set { if (_MaxEnd != value) { _MaxEnd = value; MaxTrackBar.Maximum = value; MaxBegin = Math.Min(MaxBegin, value); MaxValue = Math.Min(Math.Max(MaxValue, MaxBegin), value); MaxTrackBar.TickFrequency = (value - MaxBegin) / 2; } } }
        private Int32 _MaxEnd = 100;

        /// <summary>
        /// Gets or sets second value.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">value is outside the range: MaxBegin - MaxEnd.</exception>
        public Int32 MaxValue { get { return _MaxValue; } set { if (value < MaxBegin || MaxEnd < value) throw new ArgumentOutOfRangeException("value", value, "The value of the parameter is out of range."); else if (_MaxValue != value) { _MaxValue = value; MaxTrackBar.Value = value; AdjustMaxLabel(); } } }
        /// <summary>
        /// The default 100 matches the designer's MaxTrackBar.Value. Together with MinValue 0, the
        /// two bars start more than one step apart.
        /// </summary>
        private Int32 _MaxValue = 100;

        #endregion

        #region Public Type Methods

        /// <summary>
        /// Initializes a new instance of VisualizationSettingsView class.
        /// </summary>
        public VisualizationSettingsView()
        {
            // Must come first, because every setter touches the bars or the labels.
            InitializeComponent();
            // Setters ignore values equal to the current ones, so the defaults are written to both
            // bars by hand.
            MinTrackBar.Minimum = MinBegin;
            MinTrackBar.Maximum = MinEnd;
            // MaxTrackBar already sits at 100 from the designer, so setting 0 here leaves the gap
            // handlers nothing to clamp.
            MinTrackBar.Value = MinValue;
            MinTrackBar.SmallChange = 1;
            MinTrackBar.LargeChange = 1;
            // (100 - 0) / 2 = 50 gives ticks at both ends and the middle.
            MinTrackBar.TickFrequency = (MinEnd - MinBegin) / 2;
            MaxTrackBar.Minimum = MaxBegin;
            MaxTrackBar.Maximum = MaxEnd;
            MaxTrackBar.Value = MaxValue;
            MaxTrackBar.SmallChange = 1;
            MaxTrackBar.LargeChange = 1;
            MaxTrackBar.TickFrequency = (MaxEnd - MaxBegin) / 2;
            // Replaces the designer's placeholder texts.
            AdjustMinLabel();
            AdjustMaxLabel();
        }

        #endregion

        #region Private Type Methods

        /// <summary>
        /// The localized format receives label text, formatted value and units, in that order.
        /// </summary>
        private void AdjustMinLabel()
        {
            String text, value;
            if (MinValueFormat != null)
                value = MinValueFormat.Invoke(MinValue);
            else
                value = MinValue.ToString();
            text = String.Format(Lang.SRV_TRACKBAR_MENU_ITEM_FORMAT, MinLabelText, value, MinUnits);
            MinLabel.Text = text;
        }

        private void AdjustMaxLabel()
        {
            String text, value;
            if (MaxValueFormat != null)
                value = MaxValueFormat.Invoke(MaxValue);
            else
                value = MaxValue.ToString();
            text = String.Format(Lang.SRV_TRACKBAR_MENU_ITEM_FORMAT, MaxLabelText, value, MaxUnits);
            MaxLabel.Text = text;
        }

        /// <summary>
        /// Raises the <see cref="MinValueFixed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="MinValueFixed"/> that contains the event data.</param>
        protected virtual void OnMinValueChanged(EventArgs e)
        { MinValueFixed?.Invoke(this, e); }

        /// <summary>
        /// Raises the <see cref="MaxValueFixed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="MaxValueFixed"/> that contains the event data.</param>
        protected virtual void OnMaxValueChanged(EventArgs e)
        { MaxValueFixed?.Invoke(this, e); }

        /// <summary>
        /// Handles the <see cref="TrackBar.ValueChanged"/> event of the MinTrackBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void MinTrackBar_ValueChanged(Object sender, EventArgs e)
        {
            // Keeps the minimum at least one step below the maximum bar. The clamp branch leaves
            // MinValue as it is; MinValue changes only when the reassigned position comes back
            // through this handler. Example: with MaxTrackBar at 40, dragging this bar to 45 moves
            // it back to 39. The comparison uses the raw positions of both bars, whatever range
            // each has.
            Int32 MAX_ADJUSTED = MaxTrackBar.Value - 1;
            if (MAX_ADJUSTED < MinTrackBar.Value)
                MinTrackBar.Value = MAX_ADJUSTED;
            else
                MinValue = MinTrackBar.Value;
        }

        /// <summary>
        /// Handles the <see cref="TrackBar.ValueFixed"/> event of the MinTrackBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void MinTrackBar_ValueFixed(Object sender, EventArgs e)
        { OnMinValueChanged(EventArgs.Empty); }

        /// <summary>
        /// Handles the <see cref="TrackBar.ValueChanged"/> event of the MaxTrackBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void MaxTrackBar_ValueChanged(Object sender, EventArgs e)
        {
            // Mirror of the minimum handler: the maximum stays at least one step above the minimum
            // bar. Example: with MinTrackBar at 60, dragging this bar to 55 moves it back to 61.
            // Here too, MaxValue changes only when the reassigned position comes back through this
            // handler.
            Int32 MIN_ADJUSTED = MinTrackBar.Value + 1;
            if (MaxTrackBar.Value < MIN_ADJUSTED)
                MaxTrackBar.Value = MIN_ADJUSTED;
            else
                MaxValue = MaxTrackBar.Value;
        }

        /// <summary>
        /// Handles the <see cref="TrackBar.ValueFixed"/> event of the MaxTrackBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void MaxTrackBar_ValueFixed(Object sender, EventArgs e)
        { OnMaxValueChanged(EventArgs.Empty); }

        /// <summary>
        /// Shared by both bars: after a mouse release, focus passes to the parent, so keys no
        /// longer reach either slider. With no parent, nothing happens.
        /// </summary>
        private void TrackBar_MouseUp(Object sender, MouseEventArgs e)
        { Parent?.Focus(); }

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Designer's code

        /// <summary/>
        private IContainer components;

        /// <summary/>
        private TableLayoutPanel InnerLayout;
        /// <summary/>
        private Label MinLabel;
        /// <summary/>
        private LorlaTo.Controls.TrackBar MinTrackBar;
        /// <summary/>
        private Label MaxLabel;
        /// <summary/>
        private LorlaTo.Controls.TrackBar MaxTrackBar;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.InnerLayout = new TableLayoutPanel();
            this.MinLabel = new Label();
            this.MaxLabel = new Label();
            this.MaxTrackBar = new LorlaTo.Controls.TrackBar();
            this.MinTrackBar = new LorlaTo.Controls.TrackBar();
            this.InnerLayout.SuspendLayout();
            ((ISupportInitialize)(this.MaxTrackBar)).BeginInit();
            ((ISupportInitialize)(this.MinTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // InnerLayout
            //
            this.InnerLayout.CausesValidation = false;
            this.InnerLayout.ColumnCount = 1;
            this.InnerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.InnerLayout.Controls.Add(this.MaxTrackBar, 0, 3);
            this.InnerLayout.Controls.Add(this.MinLabel, 0, 0);
            this.InnerLayout.Controls.Add(this.MinTrackBar, 0, 1);
            this.InnerLayout.Controls.Add(this.MaxLabel, 0, 2);
            this.InnerLayout.Dock = DockStyle.Fill;
            this.InnerLayout.Location = new Point(0, 0);
            this.InnerLayout.Name = "InnerLayout";
            this.InnerLayout.RowCount = 5;
            this.InnerLayout.RowStyles.Add(new RowStyle());
            this.InnerLayout.RowStyles.Add(new RowStyle());
            this.InnerLayout.RowStyles.Add(new RowStyle());
            this.InnerLayout.RowStyles.Add(new RowStyle());
            this.InnerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.InnerLayout.Size = new Size(350, 130);
            this.InnerLayout.TabIndex = 0;
            // 
            // MinLabel
            // 
            this.MinLabel.AutoSize = true;
            this.MinLabel.CausesValidation = false;
            this.MinLabel.Dock = DockStyle.Fill;
            this.MinLabel.Font = new Font("Segoe UI Semibold", 9F);
            this.MinLabel.ForeColor = Color.Gray;
            this.MinLabel.Location = new Point(2, 5);
            this.MinLabel.Margin = new Padding(2, 5, 2, 0);
            this.MinLabel.Name = "MinLabel";
            this.MinLabel.Size = new Size(346, 15);
            this.MinLabel.TabIndex = 0;
            this.MinLabel.Text = "_MINIMUM_LABEL_PATTERN_";
            // 
            // MaxLabel
            // 
            this.MaxLabel.AutoSize = true;
            this.MaxLabel.CausesValidation = false;
            this.MaxLabel.Dock = DockStyle.Fill;
            this.MaxLabel.Font = new Font("Segoe UI Semibold", 9F);
            this.MaxLabel.ForeColor = Color.Gray;
            this.MaxLabel.Location = new Point(2, 65);
            this.MaxLabel.Margin = new Padding(2, 5, 2, 0);
            this.MaxLabel.Name = "MaxLabel";
            this.MaxLabel.Size = new Size(346, 15);
            this.MaxLabel.TabIndex = 2;
            this.MaxLabel.Text = "_MAXIMUM_LABEL_PATTERN_";
            // 
            // MaxTrackBar
            // 
            this.MaxTrackBar.AutoSize = false;
            this.MaxTrackBar.CausesValidation = false;
            this.MaxTrackBar.Dock = DockStyle.Fill;
            this.MaxTrackBar.LargeChange = 1;
            this.MaxTrackBar.Location = new Point(0, 80);
            this.MaxTrackBar.Margin = new Padding(0);
            this.MaxTrackBar.Maximum = 100;
            this.MaxTrackBar.Name = "MaxTrackBar";
            this.MaxTrackBar.Size = new Size(350, 40);
            this.MaxTrackBar.TabIndex = 3;
            this.MaxTrackBar.TickFrequency = 50;
            this.MaxTrackBar.TickStyle = TickStyle.Both;
            this.MaxTrackBar.Value = 100;
            this.MaxTrackBar.ValueFixed += new EventHandler(this.MaxTrackBar_ValueFixed);
            this.MaxTrackBar.ValueChanged += new EventHandler(this.MaxTrackBar_ValueChanged);
            this.MaxTrackBar.MouseUp += new MouseEventHandler(this.TrackBar_MouseUp);
            // 
            // MinTrackBar
            // 
            this.MinTrackBar.AutoSize = false;
            this.MinTrackBar.CausesValidation = false;
            this.MinTrackBar.Dock = DockStyle.Fill;
            this.MinTrackBar.LargeChange = 1;
            this.MinTrackBar.Location = new Point(0, 20);
            this.MinTrackBar.Margin = new Padding(0);
            this.MinTrackBar.Maximum = 100;
            this.MinTrackBar.Name = "MinTrackBar";
            this.MinTrackBar.Size = new Size(350, 40);
            this.MinTrackBar.TabIndex = 1;
            this.MinTrackBar.TickFrequency = 50;
            this.MinTrackBar.TickStyle = TickStyle.Both;
            this.MinTrackBar.ValueFixed += new EventHandler(this.MinTrackBar_ValueFixed);
            this.MinTrackBar.ValueChanged += new EventHandler(this.MinTrackBar_ValueChanged);
            this.MinTrackBar.MouseUp += new MouseEventHandler(this.TrackBar_MouseUp);
            // 
            // VisualizationSettingsView
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.InnerLayout);
            this.Font = new Font("Segoe UI Semibold", 9F);
            this.ForeColor = Color.Black;
            this.MinimumSize = new Size(350, 130);
            this.Name = "VisualizationSettingsView";
            this.Size = new Size(350, 130);
            this.InnerLayout.ResumeLayout(false);
            this.InnerLayout.PerformLayout();
            ((ISupportInitialize)(this.MaxTrackBar)).EndInit();
            ((ISupportInitialize)(this.MinTrackBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
