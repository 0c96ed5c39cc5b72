using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    /// <summary>
    /// Represents the check list custom control with checkboxes which is a double buffered with auto scroll abilities.
    /// </summary>
    public partial class CheckList : UserControl
    {
        // Control content
        private readonly ItemCollection m_Items;
        /// <summary>
        /// -1 means no item is hot. Otherwise it is the index of an enabled item that was under the
        /// mouse at the last move.
        /// </summary>
        private Int32 m_MouseOverItemIndex;
        private Color m_MouseOverBackColor;
        private Color m_DisabledForeColor;
        private Int32 m_ItemHeight;
        private Int32 m_CheckBoxPlaceLength;
        private Int32 m_IconPlaceLength;
        /// <summary>
        /// Stays (1,1) until ScaleControl runs. Until then every scaled size computed in OnLayout
        /// equals its unscaled size.
        /// </summary>
        private PointF m_DpiScale;
        /// <summary>
        /// The m_Sc fields hold device-pixel sizes. OnLayout recomputes them from the unscaled
        /// properties and m_DpiScale.
        /// </summary>
        private Int32 m_ScItemMargin;
        private Int32 m_ScItemHeight;        
        private Int32 m_ScCheckBoxPlaceLength;
        private Int32 m_ScIconPlaceLength;
        private Int32 m_ScItemTextMargin;
        private Size m_ScCheckBoxSize;
        private IContainer components;

        /// <summary>
        /// The event occurs when the item will be checking or unchecking.
        /// </summary>
        [Category("Behavior")]
        public event ItemCancelEventHandler ItemChecking;

        /// <summary>
        /// The event occurs when the item's has been checked or unchecked.
        /// </summary>
        [Category("Behavior")]
        public event ItemEventHandler ItemChecked;        

        /// <summary>
        /// Gets the items collection.
        /// </summary>
        [Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ItemCollection Items
        {
            get
            {
                return m_Items;
            }
        }

        /// <summary>
        /// Gets or sets color when the item is under mouse cursor.
        /// </summary>
        [Category("Appearance")]
        public Color MouseOverBackColor
        {
            get
            {
                return m_MouseOverBackColor;
            }
            set
            {
                if (m_MouseOverBackColor != value)
                {
                    m_MouseOverBackColor = value;
                    Invalidate(); // repaint
                }
            }
        }

        /// <summary>
        /// Gets or sets color when the item is disabled.
        /// </summary>
        [Category("Appearance")]
        public Color DisabledForeColor
        {
            get
            {
                return m_DisabledForeColor;
            }
            set
            {
                if (m_DisabledForeColor != value)
                {
                    m_DisabledForeColor = value;
                    Invalidate(); // repaint
                }
            }
        }

        /// <summary>
        /// Gets or sets items height. The default value is 24.
        /// </summary>
        [Category("Appearance")]
        public Int32 ItemHeight
        {
            get
            {
                return m_ItemHeight;
            }
            set
            {
                if (value < 0)
                    throw new PropertyAssignmentException(value, "ItemHeight");

                if (m_ItemHeight != value)
                {
                    m_ItemHeight = value;
                    PerformLayout(); // relayout
                }
            }
        }

        /// <summary>
        /// Gets or sets check box place length of item. The default value is 22.
        /// </summary>
        [Category("Appearance")]
        public Int32 CheckBoxPlaceLength
        {
            get
            {
                return m_CheckBoxPlaceLength;
            }
            set
            {
                if (value < 0)
                    throw new PropertyAssignmentException(value, "CheckBoxPlaceLength");

                if (m_CheckBoxPlaceLength != value)
                {
                    m_CheckBoxPlaceLength = value;
                    PerformLayout(); // relayout
                }
            }
        }

        /// <summary>
        /// Gets or sets icon place length of item. The default value is 22.
        /// </summary>
        [Category("Appearance")]
        public Int32 IconPlaceLength
        {
            get
            {
                return m_IconPlaceLength;
            }
            set
            {
                if (value < 0)
                    throw new PropertyAssignmentException(value, "IconPlaceLength");

                if (m_IconPlaceLength != value)
                {
                    m_IconPlaceLength = value;
                    PerformLayout(); // relayout
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the <c>CheckList</c> class.
        /// </summary>
        public CheckList()
        {
            m_Items = new ItemCollection();
            m_MouseOverItemIndex = -1;
            m_MouseOverBackColor = Color.FromArgb(185, 200, 215);
            m_DisabledForeColor = Color.FromArgb(160, 160, 160);
            m_ItemHeight = 24;
            m_CheckBoxPlaceLength = 22;
            m_IconPlaceLength = 22;
            m_DpiScale = new PointF(1f, 1f);
            m_ScItemMargin = 0;
            m_ScItemHeight = 0;            
            m_ScCheckBoxPlaceLength = 0;
            m_ScIconPlaceLength = 0;
            m_ScItemTextMargin = 0;
            m_ScCheckBoxSize = Size.Empty;

            InitializeComponent();

            // ResizeRedraw repaints everything on resize. The other two flags send all painting
            // through one buffered WM_PAINT.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.StandardDoubleClick, false); // we uses single click only

            m_Items.Added += Items_Added;
            m_Items.Removed += Items_Removed;
        }

        private void ResetMouseOverItemIndex(Int32 value = -1)
        {
            if (m_MouseOverItemIndex != value) // control may turned off display optimization so we must be sure that we will repaint it
            {
                m_MouseOverItemIndex = value;
                Invalidate(); // repaint
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // The factor is stored, not multiplied into the previous one, so a later scale
            // replaces an earlier one.
            m_DpiScale = factor.ToPointF();
        }

        protected override void OnLayout(LayoutEventArgs args)
        {
            base.OnLayout(args);

            m_ScItemMargin = (Int32)(Math.Round(1.0f)); // if we will scale the margin too the border around the control will be looks accidental
            // The cast truncates. At factor 1.5, 24 becomes 36; at 1.25, a place length of 22
            // gives 27.5, which becomes 27.
            m_ScItemHeight = (Int32)(ItemHeight * m_DpiScale.Y);            
            m_ScCheckBoxPlaceLength = (Int32)(CheckBoxPlaceLength * m_DpiScale.X);
            m_ScIconPlaceLength = (Int32)(IconPlaceLength * m_DpiScale.X);
            m_ScItemTextMargin = (Int32)(3f * m_DpiScale.X);
            // The check box is 14 px at factor 1 and 21 px at factor 1.5.
            m_ScCheckBoxSize = new Size((Int32)(14f * m_DpiScale.X), (Int32)(14f * m_DpiScale.Y));

            using (var graphics = CreateGraphics())
            {
                var maxWidth = 0;

                foreach (var item in m_Items)
                {
                    var size = graphics.MeasureString(item.Description, Font); // don't scale

                    // Ceiling keeps a fractional text width from clipping the last glyph.
                    var width = m_ScItemTextMargin + (Int32)(Math.Ceiling(size.Width));
                    
                    if (item.UseCheckBox)
                        width += m_ScCheckBoxPlaceLength;

                    if(item.UseIcon)
                        width += m_ScIconPlaceLength;

                    maxWidth = Math.Max(width, maxWidth);
                }

                // With margin 1, height 24 and three items, the height is 1 + 3 × 25 = 76. An
                // empty list gives height 1 and width 2. The width must add the same places
                // OnPaint uses for text.
                AutoScrollMinSize = new Size(2 * m_ScItemMargin + maxWidth, m_ScItemMargin + m_Items.Count * (m_ScItemMargin + m_ScItemHeight));
            }
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);
                        
            // The bitmap is at least as wide as the client area so row backgrounds span the
            // visible width. Its height is the content height.
            var width = Math.Max(ClientSize.Width, AutoScrollMinSize.Width);
            var size = new Size(width, AutoScrollMinSize.Height);
            // AutoScrollPosition is negative while scrolled. Scrolled 50 px down gives Y = -50, so
            // the visible window starts at content row 50.
            var location = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            var clientRectangle = new Rectangle(location, ClientSize);            

            using (var backgroundImage = new Bitmap(size.Width, size.Height))
            using (var graphics = Graphics.FromImage(backgroundImage))
            {
                for(var index = 0; index < m_Items.Count; ++index)
                {
                    var item = m_Items[index];

                    var backColor = index == m_MouseOverItemIndex ? MouseOverBackColor : BackColor;

                    // Row i starts at margin + i × (margin + height). With 1 and 24, row 2 starts
                    // at 51.
                    var itemRectangle = new Rectangle(m_ScItemMargin, m_ScItemMargin + index * (m_ScItemMargin + m_ScItemHeight), size.Width - 2, m_ScItemHeight);

                    using (var backBrush = new SolidBrush(backColor))
                        graphics.FillRectangle(backBrush, itemRectangle);

                    if (item.UseCheckBox)
                    {
                        // This centres the box in the check place. A place of 22 and a box of 14
                        // give an offset of 11 − 7 = 4.
                        var checkBoxLocation = new Point(itemRectangle.X + m_ScCheckBoxPlaceLength / 2 - m_ScCheckBoxSize.Width / 2, itemRectangle.Y + itemRectangle.Height / 2 - m_ScCheckBoxSize.Height / 2);
                        var checkBoxImageRectangle = new Rectangle(checkBoxLocation, m_ScCheckBoxSize);
                        
                        graphics.FillRectangle(Brushes.White, checkBoxImageRectangle);
                        checkBoxImageRectangle.Width -= 1; // this width includes border width too, so we have to decrease it
                        checkBoxImageRectangle.Height -= 1; // ... the same for height
                        graphics.DrawRectangle(Pens.Gray, checkBoxImageRectangle);

                        if (item.IsChecked)
                        {
                            var points = new PointF[3];
                            // The three points are fractions of the box, so the check mark scales
                            // with it.
                            points[0] = new PointF(checkBoxImageRectangle.X + checkBoxImageRectangle.Width * 0.2f, checkBoxImageRectangle.Y + checkBoxImageRectangle.Height * 0.5f);
                            points[1] = new PointF(checkBoxImageRectangle.X + checkBoxImageRectangle.Width * 0.4f, checkBoxImageRectangle.Y + checkBoxImageRectangle.Height * 0.7f);
                            points[2] = new PointF(checkBoxImageRectangle.X + checkBoxImageRectangle.Width * 0.8f, checkBoxImageRectangle.Y + checkBoxImageRectangle.Height * 0.25f);

                            using (var pen = new Pen(Color.Black, 1.8f))
                            {
                                pen.StartCap = LineCap.Square;
                                pen.LineJoin = LineJoin.Miter;
                                pen.EndCap = LineCap.Square;

                                // Save and Restore keep antialiasing to the check mark. Boxes and
                                // text keep the default smoothing.
                                var savedState = graphics.Save();
                                graphics.SmoothingMode = SmoothingMode.HighQuality;
                                graphics.DrawLines(pen, points);
                                graphics.Restore(savedState);
                            }
                        }
                    }

                    if (item.UseIcon)
                    {
                        // The scale passed is the smaller DPI axis divided by 96. A null result
                        // draws no icon but still leaves its place empty. The icon is drawn at its
                        // own size, not stretched to the place.
                        var icon = item.Icon.GetCompatibleImage(Math.Min(graphics.DpiX, graphics.DpiY) / 96.0f);

                        if (icon != null)
                        {
                            // set icon into the center of icon place
                            var iconLocation = new Point(itemRectangle.X + m_ScIconPlaceLength / 2 - icon.Width / 2, itemRectangle.Y + itemRectangle.Height / 2 - icon.Height / 2);
                            var iconRectangle = new Rectangle(iconLocation, icon.Size);
                            
                            // The icon place always follows the check-box place when both are
                            // used.
                            if (item.UseCheckBox)
                                iconRectangle.X += m_ScCheckBoxPlaceLength;

                            graphics.DrawImage(icon, iconRectangle);                            
                        }
                    }

                    var foreColor = item.IsEnabled ? ForeColor : DisabledForeColor;

                    using (var foreBrush = new SolidBrush(foreColor))
                    using (var stringFormat = new StringFormat()) // parametrized constructor is not paint correctly
                    {                        
                        // The text is shifted by margin, check place and icon place in the same
                        // order OnLayout adds them to the width.
                        var textRectangle = itemRectangle;
                        textRectangle.X += m_ScItemTextMargin;
                        textRectangle.Width -= m_ScItemTextMargin;
                        
                        if (item.UseCheckBox)
                        {
                            textRectangle.X += m_ScCheckBoxPlaceLength;
                            textRectangle.Width -= m_ScCheckBoxPlaceLength;
                        }

                        if (item.UseIcon)
                        {
                            textRectangle.X += m_ScIconPlaceLength;
                            textRectangle.Width -= m_ScIconPlaceLength;
                        }

                        stringFormat.Alignment = StringAlignment.Near;
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                        // NoWrap with ellipsis trimming keeps each description on one line inside
                        // its row.
                        stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                        
                        graphics.DrawString(item.Description, Font, foreBrush, textRectangle, stringFormat);
                    }
                }

                if (!Enabled)
                {
                    var grayBrushColor = Color.FromArgb(100, 255, 255, 255);

                    using (var grayBrush = new SolidBrush(grayBrushColor))
                        graphics.FillRectangle(grayBrush, ClientRectangle);
                }

                // Only the scrolled window of the bitmap is copied to the screen.
                args.Graphics.DrawImage(backgroundImage, ClientRectangle, clientRectangle, GraphicsUnit.Pixel);
            }
        }

        protected override void OnScroll(ScrollEventArgs args)
        {
            base.OnScroll(args);

            ResetMouseOverItemIndex(); // the item under the cursor has changed
            // Painting depends on AutoScrollPosition, so each scroll needs a full repaint.
            Invalidate(); // repaint
        }

        protected override void OnMouseMove(MouseEventArgs args)
        {
            base.OnMouseMove(args);

            if (ClientRectangle.Contains(args.Location)) // this method may be called when the mouse on the border
            {
                var location = new Point(args.X - AutoScrollPosition.X, args.Y - AutoScrollPosition.Y); // as far as rectandles has fixed size we have to calculate the selected item index

                // Row pitch is margin plus height, 25 at factor 1. y = 51 gives index 2. y = 50
                // leaves remainder 0, which is the one-pixel gap. The == 0 test matches the gap
                // exactly only because the margin is one pixel.
                var itemHeight = m_ScItemHeight + m_ScItemMargin;
                var itemIndex = location.Y / itemHeight;

                // Disabled items never become hot, so they also never toggle on click.
                if (location.Y % itemHeight == 0 || m_Items.Count <= itemIndex || !m_Items[itemIndex].IsEnabled) // we doesn't need to highlight the item if mouse under the margin between items or disabled
                {
                    ResetMouseOverItemIndex(); // reset item hot track status
                }
                else
                {
                    ResetMouseOverItemIndex(itemIndex); // setup item hot track status
                }
            }
        }

        protected override void OnMouseLeave(System.EventArgs args)
        {
            base.OnMouseLeave(args);

            ResetMouseOverItemIndex(); // reset item hot track status
        }

        protected override void OnMouseClick(MouseEventArgs args)
        {
            base.OnMouseClick(args);

            if (m_MouseOverItemIndex != -1) // we are sure that in that index must be existing item
            {
                var item = m_Items[m_MouseOverItemIndex];
                // Toggling goes through IsChecked, so Checking and ItemChecking listeners can
                // still cancel it.
                item.IsChecked = !item.IsChecked;
            }
        }

        private void OnItemChecking(ItemCancelEventArgs args)
        {
            ItemChecking?.Invoke(this, args);
        }

        private void OnItemChecked(ItemEventArgs args)
        {
            ItemChecked?.Invoke(this, args);
        }

        private void Items_Added(Object sender, ItemEventArgs args)
        {
            var item = args.Item;
            item.PropertyChanged += Item_PropertyChanged;
            // Items_Removed unhooks exactly these two handlers. Keep the pair in step.
            item.Checking += Item_IsCheckedChanging;

            // Content size depends on the items, so AutoScrollMinSize must be recomputed.
            PerformLayout(); // relayout
        }

        private void Items_Removed(Object sender, ItemEventArgs args)
        {
            var item = args.Item;
            item.PropertyChanged -= Item_PropertyChanged;
            item.Checking -= Item_IsCheckedChanging;

            ResetMouseOverItemIndex(); // indexes may have shifted
            PerformLayout(); // relayout
        }

        private void Item_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            var item = sender as Item;
            if (item != null)
            {
                switch (args.PropertyName)
                {
                    case "Description":
                    case "IsEnabled":
                    case "UseCheckBox":
                    case "UseIcon":
                        Invalidate(); // repaint
                        break;
                    // This is reached only after the value is stored and no listener cancelled it.
                    // ItemChecked therefore reports a completed change.
                    case "IsChecked":
                        Invalidate(); // repaint
                        var idea = new ItemEventArgs(item);
                        OnItemChecked(idea);
                        break;
                }
            }
        }

        private void Item_IsCheckedChanging(Object sender, CancelEventArgs args)
        {
            var item = sender as Item;
            if (item != null)
            {
                // The item's current Cancel is passed in and the result copied back, so a
                // control-level listener can veto, or allow, the change.
                var ideaArgs = new ItemCancelEventArgs(item, args.Cancel);
                OnItemChecking(ideaArgs);
                args.Cancel = ideaArgs.Cancel;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false</param>
        protected override void Dispose(Boolean disposing)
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
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F); // we paint sizes are auto set by the .NET framework so we must know that initial DPI value
            AutoScaleMode = AutoScaleMode.Dpi; // this control needs only DPI scaling
            AutoScroll = true;
            BackColor = Color.White;
            Font = new Font("Segoe UI Semibold", 9);
            ForeColor = Color.Black;
            Margin = new Padding(5);
            Name = "ListControl";
            Size = new Size(300, 200);
            ResumeLayout(false);
        }
        #endregion
    }
}
