/*
 * Draws a frozen snapshot of an element as a translucent adorner over a parent element, and
 * redraws it as the pointer moves. CreateElementImage takes the snapshot, CreateNew builds the
 * adorner and adds it to the layer, setting CurrentPosition moves it, and Hide removes it. The
 * layer passed to CreateNew is the one that Hide and every position change use; with a null layer
 * the adorner is never shown.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BaseFramework.Controls
{
    /// <summary>
    /// A semi-transparent picture of a dragged element, drawn on an adorner layer over its parent
    /// and moved with the pointer.
    /// </summary>
    public class GhostElement : Adorner
    {
        private readonly AdornerLayer m_Layer;
        private readonly ImageSource m_Image;
        private readonly Point m_Offset;
        private Point m_CurrentPosition;

        private GhostElement(UIElement parent, AdornerLayer layer, ImageSource image, Point offset, Double opacity)
            : base(parent)
        {
            m_Layer = layer;
            m_Image = image;
            m_Offset = offset;
            Opacity = opacity;
            // Not hit-testable, so hit tests and drops under the pointer reach the elements
            // beneath the picture.
            IsHitTestVisible = false;
        }

        /// <summary>
        /// Where the pointer is, in the parent's coordinates; the picture keeps the offset at which
        /// it was grabbed.
        /// </summary>
        public Point CurrentPosition
        {
            get => m_CurrentPosition;
            set
            {
                m_CurrentPosition = value;
                m_Layer?.Update(AdornedElement);
            }
        }

        public static GhostElement CreateNew(UIElement parent, AdornerLayer layer, ImageSource image, Point offset, Double opacity)
        {
            if (parent == null)
                throw new Exceptions.ParameterException(nameof(parent), parent);

            GhostElement ghost = new GhostElement(parent, layer, image, offset, opacity);
            layer?.Add(ghost);
            return ghost;
        }

        public static ImageSource CreateElementImage(FrameworkElement element)
        {
            // Ceiling and a floor of 1 keep the bitmap size positive: an element 0 wide still
            // gives a 1-pixel column, and a width of 10.2 becomes 11.
            int width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96.0, 96.0, PixelFormats.Pbgra32);
            bitmap.Render(element);
            bitmap.Freeze();
            return bitmap;
        }

        public void Hide()
        {
            m_Layer?.Remove(this);
        }

        protected override void OnRender(DrawingContext context)
        {
            if (m_Image != null)
                context.DrawImage(m_Image, new Rect(new Point(m_CurrentPosition.X - m_Offset.X, m_CurrentPosition.Y - m_Offset.Y), new Size(m_Image.Width, m_Image.Height)));
        }
    }
}
