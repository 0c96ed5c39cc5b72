using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    /// <summary>
    /// Describes an image and its intended scale.
    /// </summary>
    public sealed class ImageVariant
    {
        /// <summary>
        /// Gets or sets the <see cref="ImageVariant"/>'s <see cref="System.Drawing.Image"/>.
        /// </summary>
        /// <value>An <see cref="System.Drawing.Image"/>.</value>
        [Category("Appearance")]
        [DefaultValue(null)]
        public Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
            }
        }
        private Image m_Image;
        
        /// <summary>
        /// Gets or sets the <see cref="ImageVariant"/>'s preset scale factor.
        /// </summary>
        /// <value>An <see cref="ImageScalePreset"/>.</value>
        [Category("Behavior")]
        [DefaultValue(ImageScalePreset.ScaleBase)]
        public ImageScalePreset ScalePreset
        {
            get
            {
                return m_ScalePreset;
            }
            set
            {
                // Enum.IsDefined blocks casts of arbitrary integers, which would otherwise turn
                // into unexpected percentage keys during lookup.
                if (!Enum.IsDefined(typeof(ImageScalePreset), value))
                    throw new PropertyAssignmentException(value, "ScalePreset");
                m_ScalePreset = value;
            }
        }
        private ImageScalePreset m_ScalePreset;
        
        /// <summary>
        /// Gets or sets the <see cref="ImageVariant"/>'s custom scale factor.
        /// </summary>
        /// <value>A <see langword="float"/>.</value>
        [Category("Behavior")]
        [DefaultValue(1.0f)]
        public float CustomScale
        {
            get
            {
                return m_CustomScale;
            }
            set
            {
                // Values below 1.0 are rejected here as well as in the constructor, so CustomScale
                // is always at least 1 no matter how it is set.
                if (value < 1.0f)
                    throw new PropertyAssignmentException(value, "CustomScale");
                m_CustomScale = value;
            }
        }
        private float m_CustomScale;


        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ImageVariant()
        {
            m_Image        = null;
            // These defaults match the DefaultValue attributes, so a freshly created variant is
            // not serialized by the designer.
            m_ScalePreset  = ImageScalePreset.ScaleBase;
            m_CustomScale  = 1.0f;
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="image">
        /// The image stored.
        /// </param>
        /// <param name="preset">
        /// One of the <see cref="ImageScalePreset">predefined values</see>.
        /// </param>
        /// <param name="scale">
        /// <para>
        /// A scale factor that is equal to or larger than 1.
        /// Used only when <paramref name="preset"/> is equal to <see cref="ImageScalePreset.Custom">CustomScale</see>.
        /// </para>
        /// <para>
        /// Please note that image scale is not connected to the size of the image; increasing scale numbers
        /// imply that the image is drawn larger.
        /// </para>
        /// </param>
        public ImageVariant(Image image, ImageScalePreset preset = ImageScalePreset.ScaleBase, float scale = 1.0f)
        {
            // Only this constructor requires an image. The parameterless constructor and the Image
            // setter allow null for designer use.
            if (image == null)
                throw new ParameterException("image", image);
            
            if (!Enum.IsDefined(typeof(ImageScalePreset), preset))
                throw new ParameterException("preset", preset);

            // scale is checked even when preset is not CustomScale, so even an ignored value must
            // be at least 1.
            if (scale < 1.0f)
                throw new ParameterException("scale", scale);

            m_Image = image;
            m_ScalePreset = preset;
            m_CustomScale = scale;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(30);

            float scale;
            // This is the same preset-to-scale mapping used by ImageSet.GetCompatibleImage, so the
            // displayed text matches the lookup key.
            if (m_ScalePreset == ImageScalePreset.Custom)
                scale = m_CustomScale;
            else
                scale = (int) m_ScalePreset/100.0f;

            sb.Append("Image: ");
            // The format shows up to two decimals without trailing zeros, so 1.25 prints as
            // "1.25x" and 2.0 prints as "2x".
            sb.AppendFormat("{0:#0.##}x", scale);
            if (m_Image == null)
                sb.Append(" :: (no image)");
            return sb.ToString();
        }
    }
}
