/*
 * Draws a clickable button whose image and single-line text are laid out inside an optional
 * one-pixel border. It has separate colors for the normal, hovered, pressed, focused and disabled
 * looks. Property setters store a value and request a repaint when it changes, and request a new
 * layout first when the value moves content. OnLayout measures the image and text, optionally
 * resizes the control, then fills m_ImageRectangle and m_TextRectangle, which the paint helpers
 * read later, so layout must run before painting shows current content. A click moves focus here
 * and, with a DialogResult set, closes the owning form with that result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace LorlaTo.Visual.Controls
{
    /// <summary>
    /// Implements IButtonControl so a form can use it as its accept or cancel button; PerformClick
    /// and NotifyDefault serve that interface, and DialogResult is applied in OnClick.
    /// </summary>
    public class ImageButton : Control, IButtonControl
    {
        #region Fields

        /// <summary>
        /// Last scale factor accepted by ScaleControl, starting at 1 by 1; OnLayout multiplies the
        /// base image's pixel size by it to size the image slot.
        /// </summary>
        private SizeF m_DpiScale;
        private Color m_BackColor;
        private Color m_BackColor_Hovered;
        private Color m_BackColor_Pressed;
        private Color m_BackColor_Focused;
        private Color m_BackColor_Disabled;
        private bool m_Bordered;
        private Color m_BorderColor;
        private Color m_BorderColor_Hovered;
        private Color m_BorderColor_Pressed;
        private Color m_BorderColor_Focused;
        private Color m_BorderColor_Disabled;
        private Color m_FocusCuesColor;
        private Color m_ForeColor;
        private Color m_ForeColor_Disabled;
        private Font m_Font;
        private Font m_Font_Hovered;
        /// <summary>
        /// Read-only and created once in the constructor; the Image properties expose this same
        /// instance, so callers and the designer fill it in place rather than replacing it.
        /// </summary>
        private readonly ImageSet m_Image;
        private readonly ImageSet m_Image_Disabled;
        private string m_Text;
        private DialogResult m_DialogResult;
        private ContentAlignment m_PrimaryAlignment;
        private TextImageRelation m_TextImageRelation;
        /// <summary>
        /// Image and text slots in client coordinates, rebuilt by OnLayout and read by PaintImage
        /// and PaintText; both stay Empty until the first layout.
        /// </summary>
        private Rectangle m_ImageRectangle;
        private Rectangle m_TextRectangle;
        private bool m_AutoSize;
        /// <summary>
        /// Hover and left-button press flags, kept by the mouse overrides and read when picking
        /// colors and the font.
        /// </summary>
        private bool m_IsHovered;
        private bool m_IsPressed;

        #endregion

        #region Properties

        /// <summary>
        /// The DefaultValue strings hold the same RGB values the constructor sets, so the designer
        /// writes the property only when it differs; keep both in step when changing a default.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xEBEBEB")]
        public override Color BackColor
        {
            get
            {
                return m_BackColor;
            }

            set
            {
                // Repaints only on a real change; colors do not move content, so no layout is
                // requested.
                if (m_BackColor != value)
                {
                    m_BackColor = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xB9D2EB")]
        public Color BackColor_Hovered
        {
            get
            {
                return m_BackColor_Hovered;
            }

            set
            {
                if (m_BackColor_Hovered != value)
                {
                    m_BackColor_Hovered = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xCDE6FF")]
        public Color BackColor_Pressed
        {
            get
            {
                return m_BackColor_Pressed;
            }

            set
            {
                if (m_BackColor_Pressed != value)
                {
                    m_BackColor_Pressed = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xCDDCEB")]
        public Color BackColor_Focused
        {
            get
            {
                return m_BackColor_Focused;
            }

            set
            {
                if (m_BackColor_Focused != value)
                {
                    m_BackColor_Focused = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xEBEBEB")]
        public Color BackColor_Disabled
        {
            get
            {
                return m_BackColor_Disabled;
            }

            set
            {
                if (m_BackColor_Disabled != value)
                {
                    m_BackColor_Disabled = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        public bool Bordered
        {
            get
            {
                return m_Bordered;
            }

            set
            {
                if (m_Bordered != value)
                {
                    m_Bordered = value;

                    // OnLayout's sizes include one border pixel on each side when bordered, so
                    // layout must be redone before the repaint.
                    PerformLayout();
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xE6E6E6")]
        public Color BorderColor
        {
            get
            {
                return m_BorderColor;
            }

            set
            {
                if (m_BorderColor != value)
                {
                    m_BorderColor = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xB4CDE6")]
        public Color BorderColor_Hovered
        {
            get
            {
                return m_BorderColor_Hovered;
            }

            set
            {
                if (m_BorderColor_Hovered != value)
                {
                    m_BorderColor_Hovered = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xC8E1FA")]
        public Color BorderColor_Pressed
        {
            get
            {
                return m_BorderColor_Pressed;
            }

            set
            {
                if (m_BorderColor_Pressed != value)
                {
                    m_BorderColor_Pressed = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xB9C8D7")]
        public Color BorderColor_Focused
        {
            get
            {
                return m_BorderColor_Focused;
            }

            set
            {
                if (m_BorderColor_Focused != value)
                {
                    m_BorderColor_Focused = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xEBEBEB")]
        public Color BorderColor_Disabled
        {
            get
            {
                return m_BorderColor_Disabled;
            }

            set
            {
                if (m_BorderColor_Disabled != value)
                {
                    m_BorderColor_Disabled = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0x003CB4")]
        public Color FocusCuesColor
        {
            get
            {
                return m_FocusCuesColor;
            }

            set
            {
                if (m_FocusCuesColor != value)
                {
                    m_FocusCuesColor = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0x3C3C3C")]
        public override Color ForeColor
        {
            get
            {
                return m_ForeColor;
            }

            set
            {
                if (m_ForeColor != value)
                {
                    m_ForeColor = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0xB4B4B4")]
        public Color ForeColor_Disabled
        {
            get
            {
                return m_ForeColor_Disabled;
            }

            set
            {
                if (m_ForeColor_Disabled != value)
                {
                    m_ForeColor_Disabled = value;

                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Font), "Segoe UI")]
        public override Font Font
        {
            get
            {
                return m_Font;
            }

            set
            {
                if (m_Font != value)
                {
                    m_Font = value;
                    // OnLayout measures the text with this font, so changing it must re-run layout
                    // to resize the text slot.
                    PerformLayout();
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Font), "Segoe UI")]
        public Font Font_Hovered
        {
            get
            {
                return m_Font_Hovered;
            }

            set
            {
                if (m_Font_Hovered != value)
                {
                    m_Font_Hovered = value;
                    // Hovered text is drawn into the slot measured with Font; a wider hovered font
                    // gets trimmed with an ellipsis rather than growing the slot.
                    PerformLayout();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Content serialization makes the designer write the ImageSet's own properties instead of
        /// assigning a new object, which this getter-only property would not allow.
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ImageSet Image
        {
            get
            {
                return m_Image;
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ImageSet Image_Disabled
        {
            get
            {
                return m_Image_Disabled;
            }
        }

        [Category("Appearance")]
        [DefaultValue("Button")]
        public override string Text
        {
            get
            {
                return m_Text;
            }

            set
            {
                if (m_Text != value)
                {
                    m_Text = value;

                    // Emptying the text also changes how OnLayout places the image, which then
                    // follows PrimaryAlignment instead of TextImageRelation.
                    PerformLayout();
                    Invalidate();
                }
            }
        }

        [Category("Behavior")]
        [DefaultValue(typeof(DialogResult), "None")]
        public DialogResult DialogResult
        {
            get
            {
                return m_DialogResult;
            }

            set
            {
                // No repaint is requested, because only OnClick reads this value.
                m_DialogResult = value;
            }
        }

        /// <summary>
        /// Aligns the text within the space the image leaves, or aligns the image itself when there
        /// is no text.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(ContentAlignment), "TopLeft")]
        public ContentAlignment PrimaryAlignment
        {
            get
            {
                return m_PrimaryAlignment;
            }

            set
            {
                if (m_PrimaryAlignment != value)
                {
                    m_PrimaryAlignment = value;

                    PerformLayout();
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(TextImageRelation), "ImageBeforeText")]
        public TextImageRelation TextImageRelation
        {
            get
            {
                return m_TextImageRelation;
            }

            set
            {
                if (m_TextImageRelation != value)
                {
                    m_TextImageRelation = value;

                    PerformLayout();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Browsable and Visible re-expose the inherited AutoSize in the designer; the flag is
        /// stored here and acted on by OnLayout.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get
            {
                return m_AutoSize;
            }

            set
            {
                if (m_AutoSize != value)
                {
                    m_AutoSize = value;

                    PerformLayout();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid and not serialized; the button's background comes from the
        /// state colors filled in PaintBackground.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }

            set
            {
                base.BackgroundImage = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }

            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Seeds each field to the value its DefaultValue attribute names; both ImageSets start
        /// empty, so the image slot has zero size until one gets an image.
        /// </summary>
        public ImageButton()
        {
            m_DpiScale = new SizeF(1, 1);
            m_BackColor = Color.FromArgb(235, 235, 235);
            m_BackColor_Hovered = Color.FromArgb(185, 210, 235);
            m_BackColor_Pressed = Color.FromArgb(205, 230, 255);
            m_BackColor_Focused = Color.FromArgb(205, 220, 235);
            m_BackColor_Disabled = Color.FromArgb(235, 235, 235);
            m_Bordered = true;
            m_BorderColor = Color.FromArgb(230, 230, 230);
            m_BorderColor_Hovered = Color.FromArgb(180, 205, 230);
            m_BorderColor_Pressed = Color.FromArgb(200, 225, 250);
            m_BorderColor_Focused = Color.FromArgb(185, 200, 215);
            m_BorderColor_Disabled = Color.FromArgb(235, 235, 235);
            m_FocusCuesColor = Color.FromArgb(0, 60, 180);
            m_ForeColor = Color.FromArgb(60, 60, 60);
            m_ForeColor_Disabled = Color.FromArgb(180, 180, 180);
            m_Font = new Font("Segoe UI", 9);
            m_Font_Hovered = new Font("Segoe UI", 9);
            m_Image = new ImageSet();
            m_Image_Disabled = new ImageSet();
            m_Text = "Button";
            m_DialogResult = DialogResult.None;
            m_PrimaryAlignment = ContentAlignment.TopLeft;
            m_TextImageRelation = TextImageRelation.ImageBeforeText;
            m_ImageRectangle = Rectangle.Empty;
            m_TextRectangle = Rectangle.Empty;
            m_AutoSize = false;
            m_IsHovered = false;
            m_IsPressed = false;

            // ResizeRedraw repaints the whole control on resize, and OptimizedDoubleBuffer draws
            // off-screen so the layered paint passes do not flicker.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Focus moves here only when the argument is true. Being made the default button only
        /// moves focus here, and no default-button look is drawn.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            if (value)
            {
                Focus();
            }
        }

        /// <summary>
        /// Lets a form's accept or cancel key act as a click; a disabled button ignores it, and
        /// otherwise OnClick raises Click, takes focus and applies DialogResult.
        /// </summary>
        public void PerformClick()
        {
            if (Enabled)
            {
                OnClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps a ContentAlignment flag to a horizontal and a vertical StringAlignment. Each flag
        /// is a single power of two laid out four bits per row, so log2 gives 0, 1 or 2 within a
        /// row plus 4 per row. For example, MiddleRight is 64, log2 gives 6, and 6 % 4 = 2 (Far)
        /// and 6 / 4 = 1 (Center).
        /// </summary>
        private void Convert(ContentAlignment alignment, out StringAlignment horizontal, out StringAlignment vertical)
        {
            int i = (int)System.Math.Log((double)alignment, 2.0);
            horizontal = (StringAlignment)(i % 4);
            vertical = (StringAlignment)(i / 4);
        }

        /// <summary>
        /// Picks one color with the precedence disabled, pressed, hovered, focused, normal, so a
        /// pressed button that also has focus shows the pressed color, and fills the whole client
        /// area with it.
        /// </summary>
        private void PaintBackground(Graphics gs)
        {
            Color colorBackground;

            if (!Enabled)
                colorBackground = m_BackColor_Disabled;
            else if (m_IsPressed)
                colorBackground = m_BackColor_Pressed;
            else if (m_IsHovered)
                colorBackground = m_BackColor_Hovered;
            else if (Focused)
                colorBackground = m_BackColor_Focused;
            else
                colorBackground = m_BackColor;

            using (Brush brushBackground = new SolidBrush(colorBackground))
            {
                gs.FillRectangle(brushBackground, ClientRectangle);
            }
        }

        /// <summary>
        /// Uses the same state precedence as the background. The rectangle is one pixel short of
        /// Width and Height because DrawRectangle with a one-pixel pen covers width plus one
        /// pixels.
        /// </summary>
        private void PaintBorder(Graphics gs)
        {
            Rectangle rectangle;
            Color colorBorder;

            if (!Enabled)
                colorBorder = m_BorderColor_Disabled;
            else if (m_IsPressed)
                colorBorder = m_BorderColor_Pressed;
            else if (m_IsHovered)
                colorBorder = m_BorderColor_Hovered;
            else if (Focused)
                colorBorder = m_BorderColor_Focused;
            else
                colorBorder = m_BorderColor;

            // With Bordered off, the color is chosen but nothing is drawn, and OnLayout reserves
            // no border pixel either.
            if (m_Bordered)
            {
                using (Pen penBorder = new Pen(colorBorder))
                {
                    rectangle = new Rectangle(0, 0, Width - 1, Height - 1);
                    gs.DrawRectangle(penBorder, rectangle);
                }
            }
        }

        /// <summary>
        /// Drawn last, on the same outline as the border, so while cues are shown and the control
        /// has focus it covers the border color.
        /// </summary>
        private void PaintFocusCues(Graphics gs)
        {
            Rectangle rectangle;

            if (ShowFocusCues)
            {
                if (Focused)
                {
                    using (Pen penFocusCue = new Pen(m_FocusCuesColor))
                    {
                        rectangle = new Rectangle(0, 0, Width - 1, Height - 1);
                        gs.DrawRectangle(penFocusCue, rectangle);
                    }
                }
            }
        }

        private void PaintImage(Graphics gs)
        {
            Rectangle rectangle;
            // Display scale relative to 96 DPI, taken from the smaller axis: at 144 DPI it is 1.5;
            // it is passed to the ImageSets to pick an image suited to that scale.
            float fImageScale = Math.Min(gs.DpiX, gs.DpiY) / 96.0f;
            float scaleFactor;
            Image image = null;

            // The disabled set is tried only while disabled, and the normal set is the fallback
            // whenever no image has been found yet, so a button with no disabled image shows its
            // normal one.
            if (!Enabled)
            {
                image = m_Image_Disabled.GetCompatibleImage(fImageScale);
            }

            if (image == null)
            {
                image = m_Image.GetCompatibleImage(fImageScale);
            }

            if (image != null)
            {
                rectangle = new Rectangle(Point.Empty, image.Size);

                // Keep image proportion
                //
                scaleFactor = Math.Max(
                    (float)rectangle.Width / (float)m_ImageRectangle.Width,
                    (float)rectangle.Height / (float)m_ImageRectangle.Height);
                // The larger of the two ratios fits the image inside the slot without distortion:
                // a 32 by 16 image in a 16 by 16 slot gives ratios 2 and 1, so it is drawn 16 by
                // 8; a smaller image gives a factor under 1 and is enlarged until one side fills.
                rectangle.Width = (int)(rectangle.Width / scaleFactor);
                rectangle.Height = (int)(rectangle.Height / scaleFactor);

                // Set position
                //
                rectangle.X = m_ImageRectangle.X + m_ImageRectangle.Width / 2 - rectangle.Width / 2;
                // Together with X, centers the scaled image in the slot; the 16 by 8 example sits
                // 4 pixels below the slot's top.
                rectangle.Y = m_ImageRectangle.Y + m_ImageRectangle.Height / 2 - rectangle.Height / 2;

                gs.DrawImage(image, rectangle);
            }
        }

        private void PaintText(Graphics gs)
        {
            Font fontCurrent;
            Color colorForeground;

            // Skips drawing when there is no text or when layout left the text slot with zero
            // width or height.
            if (!string.IsNullOrEmpty(m_Text) && (m_TextRectangle.Width != 0) && (m_TextRectangle.Height != 0))
            {
                // Only the font follows hover, and the color follows only the enabled state, so
                // hovering and pressing do not change the text color.
                if (m_IsHovered)
                {
                    fontCurrent = m_Font_Hovered;
                }
                else
                {
                    fontCurrent = m_Font;
                }

                if (Enabled)
                {
                    colorForeground = m_ForeColor;
                }
                else
                {
                    colorForeground = m_ForeColor_Disabled;
                }

                using (Brush brushForeground = new SolidBrush(colorForeground))
                using (StringFormat formatString = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // The string is centered inside the slot that OnLayout already positioned by
                    // PrimaryAlignment, kept on one line, ended with an ellipsis when too long,
                    // and drawn without hotkey prefixes.
                    formatString.Alignment = StringAlignment.Center;
                    formatString.LineAlignment = StringAlignment.Center;
                    formatString.Trimming = StringTrimming.EllipsisCharacter;
                    formatString.HotkeyPrefix = HotkeyPrefix.Hide;

                    // Right-to-left comes from this control, or from the parent when this control
                    // is set to Inherit.
                    if (RightToLeft == RightToLeft.Yes)
                    {
                        formatString.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    }
                    else if ((RightToLeft == RightToLeft.Inherit) && (Parent.RightToLeft == RightToLeft.Yes))
                    {
                        formatString.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    }

                    gs.DrawString(m_Text, fontCurrent, brushForeground, m_TextRectangle, formatString);
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Applies base scaling only when the factor differs from the last one stored, then stores
        /// it for OnLayout's image slot; a 1 by 1 factor matches the initial value and is skipped.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            if (m_DpiScale != factor)
            {
                base.ScaleControl(factor, specified);

                m_DpiScale = factor;
            }
        }

        /// <summary>
        /// Works in three stages: it measures the natural image and text sizes, resizes the control
        /// when AutoSize is on, then positions both slots inside the border and padding.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs args)
        {
            base.OnLayout(args);

            Size size; ///< Layout size
            Rectangle rect; ///< Inner bounds
            StringAlignment align_h;
            StringAlignment align_v;
            int iBordered = m_Bordered ? 1 : 0;
            Image image;

            // The slot is sized from the base image times the stored scale, whichever variant
            // PaintImage later draws into it: a 16 by 16 image at factor 1.5 gives a 24 by 24
            // slot.
            image = m_Image.GetBaseImage();
            if (image != null)
            {
                m_ImageRectangle = new Rectangle(0, 0,
                    (int)(m_DpiScale.Width * image.Width),
                    (int)(m_DpiScale.Height * image.Height));
            }
            else
            {
                m_ImageRectangle = Rectangle.Empty;
            }

            if (!string.IsNullOrEmpty(m_Text))
            {
                // CreateGraphics supplies a device context to measure with; adding one before
                // truncating keeps the width at least the measured one, so 40.3 becomes 41.
                using (Graphics graphics = CreateGraphics())
                {
                    SizeF szf = graphics.MeasureString(m_Text, m_Font);
                    size = new Size((int)(szf.Width + 1), (int)szf.Height);
                }

                m_TextRectangle = new Rectangle(0, 0, size.Width, size.Height);
            }
            else
            {
                m_TextRectangle = Rectangle.Empty;
            }

            // The size combines border, padding and content along the relation's axis. For a
            // bordered control with no padding, a 16 by 16 image and a 41 by 15 text,
            // ImageBeforeText gives 59 by 18, ImageAboveText gives 43 by 33 and Overlay gives 43
            // by 18.
            if (m_AutoSize == true)
            {
                switch (m_TextImageRelation)
                {
                    case TextImageRelation.Overlay:
                        size = new Size(2 * iBordered + Padding.Horizontal + System.Math.Max(m_ImageRectangle.Width, m_TextRectangle.Width),
                            2 * iBordered + Padding.Vertical + System.Math.Max(m_ImageRectangle.Height, m_TextRectangle.Height));
                        break;
                    case TextImageRelation.ImageAboveText:
                    case TextImageRelation.TextAboveImage:
                        size = new Size(2 * iBordered + Padding.Horizontal + System.Math.Max(m_ImageRectangle.Width, m_TextRectangle.Width),
                            2 * iBordered + Padding.Vertical + m_ImageRectangle.Height + m_TextRectangle.Height);
                        break;
                    case TextImageRelation.ImageBeforeText:
                    case TextImageRelation.TextBeforeImage:
                    default:
                        size = new Size(2 * iBordered + Padding.Horizontal + m_ImageRectangle.Width + m_TextRectangle.Width,
                            2 * iBordered + Padding.Vertical + System.Math.Max(m_ImageRectangle.Height, m_TextRectangle.Height));
                        break;
                }

                // The minimum is applied before the maximum, so a maximum smaller than the minimum
                // wins; an empty bound is skipped.
                if (!MinimumSize.IsEmpty)
                {
                    size = new Size(System.Math.Max(size.Width, MinimumSize.Width),
                        System.Math.Max(size.Height, MinimumSize.Height));
                }

                if (!MaximumSize.IsEmpty)
                {
                    size = new Size(System.Math.Min(size.Width, MaximumSize.Width),
                        System.Math.Min(size.Height, MaximumSize.Height));
                }

                // Setting Size here changes Width and Height, from which the inner rectangle below
                // is built.
                Size = size;
            }

            Convert(m_PrimaryAlignment, out align_h, out align_v);

            // Inner bounds after border and padding: a 59 by 18 bordered control with no padding
            // gives (1, 1, 57, 16).
            rect = new Rectangle(iBordered + Padding.Left, iBordered + Padding.Top,
                Width - Padding.Horizontal - 2 * iBordered,
                Height - Padding.Vertical - 2 * iBordered);

            // With text, the image is placed by TextImageRelation and the text by PrimaryAlignment
            // in the space that remains; without text, the image alone follows PrimaryAlignment.
            if (!string.IsNullOrEmpty(m_Text))
            {
                // ImageBeforeText puts the image at the left edge, TextBeforeImage at the right
                // edge, and the other relations center it; Max keeps the slot from starting left
                // of the inner bounds when it is wider than them.
                switch (m_TextImageRelation)
                {
                    case TextImageRelation.ImageBeforeText:
                        m_ImageRectangle.X = rect.X;
                        break;
                    case TextImageRelation.TextBeforeImage:
                        m_ImageRectangle.X = System.Math.Max(rect.X, rect.X + rect.Width - m_ImageRectangle.Width);
                        break;
                    default:
                        m_ImageRectangle.X = System.Math.Max(rect.X, rect.X + rect.Width / 2 - m_ImageRectangle.Width / 2);
                        break;
                }

                // Clips the image slot to the inner width; PaintImage then shrinks the image to
                // fit the clipped slot.
                m_ImageRectangle.Width = System.Math.Min(m_ImageRectangle.Width, rect.Width);

                // Vertical placement follows the same pattern: top for ImageAboveText, bottom for
                // TextAboveImage, and centered otherwise.
                switch (m_TextImageRelation)
                {
                    case TextImageRelation.ImageAboveText:
                        m_ImageRectangle.Y = rect.Y;
                        break;
                    case TextImageRelation.TextAboveImage:
                        m_ImageRectangle.Y = System.Math.Max(rect.Y, rect.Y + rect.Height - m_ImageRectangle.Height);
                        break;
                    default:
                        m_ImageRectangle.Y = System.Math.Max(rect.Y, rect.Y + rect.Height / 2 - m_ImageRectangle.Height / 2);
                        break;
                }

                m_ImageRectangle.Height = System.Math.Min(m_ImageRectangle.Height, Size.Height - Padding.Vertical);

                // Removes the image's column or band from the space left for text; Overlay removes
                // nothing, so the text shares the whole inner area and is drawn over the image.
                // For example, 57 by 16 inner bounds with a 16-wide image before the text leave
                // (17, 1, 41, 16).
                switch (m_TextImageRelation)
                {
                    case TextImageRelation.ImageBeforeText:
                        {
                            rect.X += m_ImageRectangle.Width;
                            rect.Width -= m_ImageRectangle.Width;
                            break;
                        }

                    case TextImageRelation.TextBeforeImage:
                        {
                            rect.Width -= m_ImageRectangle.Width;
                            break;
                        }

                    case TextImageRelation.ImageAboveText:
                        {
                            rect.Y += m_ImageRectangle.Height;
                            rect.Height -= m_ImageRectangle.Height;
                            break;
                        }

                    case TextImageRelation.TextAboveImage:
                        {
                            rect.Height -= m_ImageRectangle.Height;
                            break;
                        }
                }

                // The text slot keeps its measured size and is aligned in that remainder by
                // PrimaryAlignment; with the 41-wide remainder above and 41-wide text, every
                // horizontal alignment yields X 17.
                switch (align_h)
                {
                    case StringAlignment.Near:
                        m_TextRectangle.X = rect.X;
                        break;
                    case StringAlignment.Far:
                        m_TextRectangle.X = System.Math.Max(rect.X, rect.X + rect.Width - m_TextRectangle.Width);
                        break;
                    case StringAlignment.Center:
                    default:
                        m_TextRectangle.X = System.Math.Max(rect.X, rect.X + rect.Width / 2 - m_TextRectangle.Width / 2);
                        break;
                }

                // Clipping to the remainder keeps the text inside it, and the ellipsis trimming in
                // PaintText shortens what no longer fits.
                m_TextRectangle.Width = System.Math.Min(m_TextRectangle.Width, rect.Width);

                switch (align_v)
                {
                    case StringAlignment.Near:
                        m_TextRectangle.Y = rect.Y;
                        break;
                    case StringAlignment.Far:
                        m_TextRectangle.Y = System.Math.Max(rect.Y, rect.Y + rect.Height - m_TextRectangle.Height);
                        break;
                    case StringAlignment.Center:
                    default:
                        m_TextRectangle.Y = System.Math.Max(rect.Y, rect.Y + rect.Height / 2 - m_TextRectangle.Height / 2);
                        break;
                }

                m_TextRectangle.Height = System.Math.Min(m_TextRectangle.Height, rect.Height);
            }
            else
            {
                // With no text, the image takes the whole inner bounds and follows
                // PrimaryAlignment, so TextImageRelation has no effect here.
                switch (align_h)
                {
                    case StringAlignment.Near:
                        m_ImageRectangle.X = rect.X;
                        break;
                    case StringAlignment.Far:
                        m_ImageRectangle.X = System.Math.Max(rect.X, rect.X + rect.Width - m_ImageRectangle.Width);
                        break;
                    case StringAlignment.Center:
                    default:
                        m_ImageRectangle.X = System.Math.Max(rect.X, rect.X + rect.Width / 2 - m_ImageRectangle.Width / 2);
                        break;
                }

                m_ImageRectangle.Width = System.Math.Min(m_ImageRectangle.Width, rect.Width);

                switch (align_v)
                {
                    case StringAlignment.Near:
                        m_ImageRectangle.Y = rect.Y;
                        break;
                    case StringAlignment.Far:
                        m_ImageRectangle.Y = System.Math.Max(rect.Y, rect.Y + rect.Height - m_ImageRectangle.Height);
                        break;
                    case StringAlignment.Center:
                    default:
                        m_ImageRectangle.Y = System.Math.Max(rect.Y, rect.Y + rect.Height / 2 - m_ImageRectangle.Height / 2);
                        break;
                }

                m_ImageRectangle.Height = System.Math.Min(m_ImageRectangle.Height, rect.Height);
            }
        }

        /// <summary>
        /// The call order sets the layering: background, then the image, then text over it (visible
        /// with Overlay), then the border, then the focus outline on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);

            PaintBackground(args.Graphics);
            PaintImage(args.Graphics);
            PaintText(args.Graphics);
            PaintBorder(args.Graphics);
            PaintFocusCues(args.Graphics);
        }

        /// <summary>
        /// Focus changes the background and border colors and the focus outline, so a repaint is
        /// needed.
        /// </summary>
        protected override void OnGotFocus(EventArgs args)
        {
            base.OnGotFocus(args);

            Invalidate();
        }

        protected override void OnLostFocus(EventArgs args)
        {
            base.OnLostFocus(args);

            Invalidate();
        }

        /// <summary>
        /// Hover changes the colors and selects the hovered font; layout is not redone, since the
        /// text slot was measured with Font.
        /// </summary>
        protected override void OnMouseEnter(EventArgs args)
        {
            base.OnMouseEnter(args);

            m_IsHovered = true;

            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs args)
        {
            base.OnMouseLeave(args);

            m_IsHovered = false;

            Invalidate();
        }

        /// <summary>
        /// Only the left button sets the pressed look, and only its release in OnMouseUp clears it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs args)
        {
            base.OnMouseDown(args);

            if (args.Button == MouseButtons.Left)
            {
                m_IsPressed = true;

                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs args)
        {
            base.OnMouseUp(args);

            if (args.Button == MouseButtons.Left)
            {
                m_IsPressed = false;

                Invalidate();
            }
        }

        /// <summary>
        /// Base raises Click first, so handlers run before focus moves here and before the form
        /// closes. With a DialogResult other than None, the owning form gets that result and is
        /// closed; a button with no form just takes focus.
        /// </summary>
        protected override void OnClick(EventArgs args)
        {
            base.OnClick(args);

            Focus();

            if (m_DialogResult != DialogResult.None)
            {
                Form form = FindForm();
                if (form != null)
                {
                    form.DialogResult = m_DialogResult;
                    form.Close();
                }
            }
        }

        #endregion
    }
}
