/*
 * Draws a full-size error panel: a background fill, a tiled cloud strip along the bottom edge, an
 * icon and text message chosen by AppearanceType, and a thin top border line. The constructor
 * loads a font from embedded bytes into a private collection. ScaleControl then picks bitmap sizes
 * for the scale factor and builds the message font and text offsets. OnPaint reads those fields,
 * so it depends on ScaleControl having assigned the images, font and offsets. Dispose releases the
 * font collection together with the unmanaged memory it was loaded from.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LorlaTo.Localization;
using LorlaTo.Properties;


namespace LorlaTo.Discover.Components
{
    public class ErrorMessageScreen : UserControl
    {
        /// <summary>
        /// Selects what OnPaint draws; NotSet matches no switch case, so only the background,
        /// clouds and border are painted.
        /// </summary>
        public enum Types
        {
            NotSet,
            NoConnetionMessage,
			NoNetworksMessage,
        }

        [Category("Appearance")]
        public Types AppearanceType { get; set; }

        [Category("Appearance")]
		public Color BorderColor { get; set; } = Color.FromArgb(Byte.MaxValue, 225, 225, 225);

        /// <summary>
        /// Base pixel height of the message font at scale 1; ScaleControl multiplies it by the
        /// smaller axis factor, so a factor of 1.5 gives 36 px.
        /// </summary>
        private const float MESSAGE_FONT_SIZE = 24;

        private IContainer components;
        private Image BottomBackgroundImage;
        private Image NoConnectionMessageImage;
		private Image NoNetworksMessageImage;
        private PrivateFontCollection FontCollection = new PrivateFontCollection();
        /// <summary>
        /// Unmanaged copy of the font bytes; it must stay allocated while FontCollection is in use.
        /// </summary>
        private IntPtr FontMemory = IntPtr.Zero;
        private FontFamily MessageFontFamily = new FontFamily("Arial");
        private Font MessageFont;
        /// <summary>
        /// Unscaled offsets in pixels: X is the gap between icon and text, and Y moves the text
        /// down. ScaleControl multiplies each axis by its own factor and stores the result in the
        /// non-default field.
        /// </summary>
        private readonly PointF NoConnectionTextOffsetDefault = new PointF(15, 6);
        private PointF NoConnectionTextOffset;
		private readonly PointF NoNetworksTextOffsetDefault = new PointF(10, 6);
		private PointF NoNetworksTextOffset;

        public ErrorMessageScreen()
        {
            InitializeComponent();
            // Double buffering with all painting done in WM_PAINT avoids a separate background
            // erase, and ResizeRedraw repaints everything on resize because the layout is centred
            // on the client size.
            SetStyle(
                    ControlStyles.ResizeRedraw |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.OptimizedDoubleBuffer,
                    true);

            // Runs after InitializeComponent, so MessageFontFamily is replaced before ScaleControl
            // builds MessageFont from it.
            LoadCustomFontFamilies();
        }

        private void LoadCustomFontFamilies()
        {
            MessageFontFamily = GetFontFamily(Resources.Font_HelveticaNeue_Thin);
        }

        /// <summary>
        /// Copies the font bytes into CoTaskMem memory, registers that memory with FontCollection
        /// and returns the family at the end of the Families array. The pointer is kept in
        /// FontMemory so Dispose can free it.
        /// </summary>
        private FontFamily GetFontFamily(byte[] resource)
        {
            IntPtr ptrFamilyTypefaces = Marshal.AllocCoTaskMem(Convert.ToInt32(resource.Length));
            Marshal.Copy(resource, 0, ptrFamilyTypefaces, Convert.ToInt32(resource.Length));
            FontCollection.AddMemoryFont(ptrFamilyTypefaces, Convert.ToInt32(resource.Length));
            FontMemory = ptrFamilyTypefaces;
            return FontCollection.Families[FontCollection.Families.Count() - 1];
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // The smaller of the two axis factors drives both the image tier and the font size, so
            // a non-uniform scale sizes them for the tighter axis.
            Single koef = Math.Min(factor.Width, factor.Height);

            // Tiers are 2.0 and up, 1.5 up to 2.0, 1.25 up to 1.5, and anything below 1.25. For
            // example, a factor of 1.75 picks the 2860x400 clouds, the 96x96 connection icon and
            // the 128x128 networks icon.
            if (koef >= 2.00)
            {
                BottomBackgroundImage = Resources.Dscv_Clouds_2860x400;
                NoConnectionMessageImage = Resources.Dscv_NoInterfaces_128x128;
				NoNetworksMessageImage = Resources.Dscv_NoNetworks_128x128;
            }
            else if (koef >= 1.50)
            {
                BottomBackgroundImage = Resources.Dscv_Clouds_2860x400;
                NoConnectionMessageImage = Resources.Dscv_NoInterfaces_96x96;
				NoNetworksMessageImage = Resources.Dscv_NoNetworks_128x128;
            }
            else if (koef >= 1.25)
            {
                BottomBackgroundImage = Resources.Dscv_Clouds_1430x200;
                NoConnectionMessageImage = Resources.Dscv_NoInterfaces_80x80;
				NoNetworksMessageImage = Resources.Dscv_NoNetworks_64x64;
            }
            else
            {
                BottomBackgroundImage = Resources.Dscv_Clouds_1430x200;
                NoConnectionMessageImage = Resources.Dscv_NoInterfaces_64x64;
				NoNetworksMessageImage = Resources.Dscv_NoNetworks_64x64;
            }

            // Pixel units keep the height exactly koef times the base value; at a factor of 1.25
            // this gives 30 px.
            MessageFont = new Font(MessageFontFamily, koef * MESSAGE_FONT_SIZE, FontStyle.Regular, GraphicsUnit.Pixel);
            NoConnectionTextOffset = new PointF(factor.Width * NoConnectionTextOffsetDefault.X, factor.Height * NoConnectionTextOffsetDefault.Y);
			NoNetworksTextOffset = new PointF(factor.Width * NoNetworksTextOffsetDefault.X, factor.Height * NoNetworksTextOffsetDefault.Y);
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);
			// An empty message skips the icon and text block below.
			string message = String.Empty;
			Image messageImage = null;
			PointF messageOffset = new PointF();
			// Centre of the client area; the icon, gap and text are laid out as one row centred on
			// this point.
			PointF noConnectionOffset = new PointF(0.5f * this.Width, 0.5f * this.Height);

            switch (this.AppearanceType)
            {
                case Types.NoConnetionMessage:
                    message = Lang.DSCV_NO_HARDWARE_ADAPTERS;
                    messageImage = NoConnectionMessageImage;
                    messageOffset = NoConnectionTextOffset;
                    break;
				case Types.NoNetworksMessage:
					message = Lang.DSCV_NO_NETWORKS;
					messageImage = NoNetworksMessageImage;
					messageOffset = NoNetworksTextOffset;
					break;
            }

            using (Brush bgFill = new SolidBrush(this.BackColor))
            {
                args.Graphics.FillRectangle(bgFill, this.ClientRectangle);
            }

            // The tile brush is shifted so that a tile's top edge meets the strip's top edge. This
            // way the strip shows the full image height along the bottom, not a slice offset from
            // the control origin.
            using (TextureBrush cloudsBrush = new TextureBrush(BottomBackgroundImage, WrapMode.Tile))
            {
                cloudsBrush.TranslateTransform(0, (float)(Height - BottomBackgroundImage.Height));
                args.Graphics.FillRectangle(
                        cloudsBrush,
                        new RectangleF(0, (float)(Height - BottomBackgroundImage.Height), (float)Width, (float)BottomBackgroundImage.Height)
                );
            }

            if (message != String.Empty)
            {
                SizeF msgSize = args.Graphics.MeasureString(message, MessageFont);

                if (messageImage != null)
                {
                    // The icon's left edge is the centre minus half of (icon + gap + text), which
                    // centres the whole row. For example, with width 400, icon 64, gap 15 and text
                    // 200, the icon starts at 200 - 139.5 = 60.5.
                    args.Graphics.DrawImage(
                            messageImage,
                            new RectangleF(
                                    noConnectionOffset.X - 0.5f * (messageImage.Width + messageOffset.X + msgSize.Width),
                                    noConnectionOffset.Y - 0.5f * messageImage.Height,
                                    (float)messageImage.Width,
                                    (float)messageImage.Height
                            )
                    );
                }
                using (Brush fgFill = new SolidBrush(this.ForeColor))
                using (StringFormat format = new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center,
                    FormatFlags = StringFormatFlags.NoWrap
                })
                {
                    // The text starts at centre + half of (icon + gap - text). With the numbers
                    // above, that is 200 + 0.5 × (64 + 15 - 200) = 139.5, which is exactly 60.5 +
                    // 64 + 15. The text is centred vertically, then moved down by the scaled Y
                    // offset.
                    args.Graphics.DrawString(
                        message,
                        MessageFont,
                        fgFill,
                        new RectangleF(
                                noConnectionOffset.X + 0.5f * (messageImage.Width + messageOffset.X - msgSize.Width),
                                noConnectionOffset.Y - 0.5f * msgSize.Height + messageOffset.Y,
                                msgSize.Width,
                                msgSize.Height
                        ),
                        format
                    );
                }
            }

            using (Pen borderDraw = new Pen(BorderColor))
            {
                // The border is drawn only along the top edge; the other three sides get none.
                args.Graphics.DrawLine(borderDraw, 0, 0, this.Width, 0);
            }
        }

        /// <summary>
        /// The collection is disposed before the unmanaged font memory it reads from is freed.
        /// FontMemory is then zeroed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                FontCollection.Dispose();
                Marshal.FreeCoTaskMem(FontMemory);
                FontMemory = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Font-based autoscaling against 6x13 base dimensions is what makes WinForms call
        /// ScaleControl with the factors used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ForeColor = Color.FromArgb(93, 93, 93);
            this.Name = "ErrorMessageScreen";
            this.ResumeLayout(false);
        }
    }
}
