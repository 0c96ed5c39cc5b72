using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    /// <summary>Control that displays an image.</summary>
    /// <seealso cref="ImageSet"/>
    public class ImageBox: Control
    {
        #region Public Properties
        /// <summary>Gets or sets image border color.</summary>
        /// <value>Border color.</value>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "0x646464")]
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
        private Color m_BorderColor;

        /// <summary>Gets or sets a value indicating whether the image has a border.</summary>
        /// <value>True if bordered, False otherwise.</value>
        [Category("Appearance")]
        [DefaultValue(false)]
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
                    Invalidate();
                }
            }
        }
        private bool m_Bordered;

        /// <summary>
        /// Gets the Image to display.
        /// </summary>
        /// <value>The Image.</value>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ImageSet Image
        {
            get
            {
                return m_Image;
            }
        }
        private readonly ImageSet m_Image;

        /// <summary>Gets or sets a value indicating whether Image is resized to fit the Control.</summary>
        /// <value>True to use scaling, False to use "rough fit" semantics.</value>
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool Fit
        {
            get
            {
                return m_Fit;
            }
            set
            {
                if (m_Fit != value)
                {
                    m_Fit = value;
                    Invalidate();
                }
            }
        }
        private bool m_Fit;

        /// <inheritdoc/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <inheritdoc/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        #endregion

        /// <summary>
        /// Initializes an instance.
        /// </summary>
        public ImageBox()
        {
            // Field defaults match the DefaultValue attributes on the properties (100,100,100 is
            // 0x646464, Bordered false, Fit true), so the designer treats these as unchanged and
            // does not serialize them.
            m_BorderColor = Color.FromArgb(100, 100, 100);
            m_Bordered = false;
            m_Image = new ImageSet();
            m_Fit = true;
            
            // ResizeRedraw repaints the whole control on resize, which is needed because the image
            // position and size depend on Width and Height.
            this.SetStyle(ControlStyles.ResizeRedraw|ControlStyles.SupportsTransparentBackColor|ControlStyles.OptimizedDoubleBuffer, true);
        }


        private void PaintBorder(Graphics gs)
        {
            if (m_Bordered)
            {
                using (Pen borderPn = new Pen(m_BorderColor, 1))
                {
                    // One pixel is subtracted because DrawRectangle with a 1-pixel pen covers
                    // Width+1 by Height+1 pixels, so the right and bottom edges would fall outside
                    // the client area.
                    Size   size = new Size(this.Width - 1, this.Height - 1);
                    Rectangle rect = new Rectangle(Point.Empty, size);
                    gs.DrawRectangle(borderPn, rect);
                }
            }
        }

        private void PaintImage(Graphics gs)
        {
            // Scale is relative to 96 DPI, so 120 DPI gives 1.25 and 144 DPI gives 1.5. The
            // smaller axis is used when the two differ.
            float scale = Math.Min(gs.DpiX, gs.DpiY)/96.0f; // 100%
            Image image = m_Image.GetCompatibleImage(scale);
            if (image != null)
            {
                Rectangle rect = new Rectangle(Point.Empty, image.Size);
                
                if (m_Fit)
                {
                    // The larger of the two ratios is the one that fits both dimensions. For a
                    // 200x100 image in a 100x100 control, fit = max(2, 1) = 2, which gives 100x50.
                    float fit = Math.Max((float)(rect.Width)/Width, (float)(rect.Height)/Height);
                    // When fit is below 1 the image is enlarged, so with Fit on the image always
                    // fills one dimension. When Height is 0 and Width is not, fit is infinity and
                    // the size becomes 0. When both are 0, fit is NaN.
                    rect.Width  = (int)(rect.Width/fit);
                    rect.Height = (int)(rect.Height/fit);
                }

                // With Fit off, an image larger than the control gets a negative offset and is
                // cropped equally on both sides while staying centred.
                rect.X = (this.Width  - rect.Width)/2;
                rect.Y = (this.Height - rect.Height)/2;

                gs.DrawImage(image, rect);
            }
        }
        
        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);

            // The image is drawn before the border so the border stays visible on top of the
            // image.
            PaintImage(args.Graphics);
            PaintBorder(args.Graphics);
        }
    }


    /// <summary>Collection of compatible images differing in scale.</summary>
    /// <remarks>
    /// <p>
    /// The <see cref="ImageSet"/> is a component holding multiple copies of the same image, but
    /// each drawn at a different scale. The copies are kept in the <see cref="Variants"/> list.
    /// Typically there is one image drawn at the base scale (at 100%)
    /// and a number of other variants where the image is drawn at other, usually larger scale.
    /// </p>
    /// <p>
    /// <see cref="ImageSet"/> can be used to provide optimal image representations in visual user
    /// interfaces. The larger scale image variants can be used when the system magnifies the image
    /// due to an increase in dots per inch.
    /// </p>
    /// </remarks>
    public sealed class ImageSet: Component
    {
        #region Public Properties
        /// <summary>
        /// Gets the list of <see cref="ImageVariant">underlying images</see>.
        /// </summary>
        /// <value>A <see cref="ImageVariantList"/>.</value>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ImageVariantList Variants
        {
            get
            {
                return m_Variants;
            }
        }
        private readonly ImageVariantList m_Variants;
        #endregion

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ImageSet()
        {
            m_Variants = new ImageVariantList(4);
        }
        
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="container">
        /// Container to hold the image (automatically adds).
        /// </param>
        public ImageSet(IContainer container): this()
        {
            // A null container is rejected before Add is called, so the component is never
            // registered partway.
            if (container == null)
                throw new ParameterException("container", container);
            container.Add(this);
        }

        /// <summary>
        /// Returns the original version of the <see cref="Image"/>.
        /// </summary>
        /// <returns>An <see cref="System.Drawing.Image"/> at the base scale.</returns>
        public Image GetBaseImage()
        {
            // FindLast is used so that, when several variants use ScaleBase, the last one in the
            // list takes precedence.
            ImageVariant imv = m_Variants.FindLast(
                (ImageVariant o) => (o.ScalePreset == ImageScalePreset.ScaleBase));
            Image baseImage;
            if (imv != null)
                baseImage = imv.Image;
            else
                baseImage = GetCompatibleImage(1.0f);
            return baseImage;
        }

        /// <summary>
        /// Returns the version of the <see cref="Image"/> that appears most compatible with the desired scaling.
        /// </summary>
        /// <param name="scale">The scaling factor to match.</param>
        /// <returns>An <see cref="System.Drawing.Image"/> at or near scale <paramref name="scale"/>;
        /// or <see langword="null"/> if no image variant is set.</returns>
        public Image GetCompatibleImage(float scale)
        {
            // Requests below 1.0 are rejected, matching the rule that variant scales are never
            // below 1.
            if (scale < 1.0f)
                throw new ParameterException("scale", scale);

            SortedList<float, Image> scaled = new SortedList<float, Image>(m_Variants.Count);
            foreach (ImageVariant imv in m_Variants)
            {
                if (imv == null)
                    continue;

                float key;
                // Preset enum values hold the percentage, so a value of 200 maps to the key 2.0.
                if (imv.ScalePreset == ImageScalePreset.Custom)
                    key = imv.CustomScale;
                else
                    key = (int) imv.ScalePreset/100.0f;
                
                // The indexer overwrites existing keys, so when two variants share a scale the
                // later one in the list wins. Variants whose Image is null are still included and
                // can be returned as null.
                scaled[key] = imv.Image;
            }

            float lessScale = float.NaN;
            float moreScale = float.NaN;
            // SortedList enumerates keys in ascending order, so the loop ends holding the largest
            // key below scale and the first key at or above it.
            foreach (KeyValuePair<float, Image> kv in scaled)
            {
                if (kv.Key < scale)
                    lessScale = kv.Key;
                else
                {
                    moreScale = kv.Key;
                    break;
                }
            }

            Image image;
            if (float.IsNaN(moreScale))
            {
                if (float.IsNaN(lessScale))
                    image = null;
                else
                    image = scaled[lessScale];
            }
            else
            {
                if (float.IsNaN(lessScale))
                    image = scaled[moreScale];
                else if (scale - lessScale < moreScale - scale)
                    image = scaled[lessScale];
                else
                    image = scaled[moreScale];
            }

            return image;
        }
    }
}
