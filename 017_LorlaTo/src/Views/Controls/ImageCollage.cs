/*
 * A WPF control that draws a tiled collage of images in OnRender. Setting ImagesSource or
 * LayoutTypeSeed, or a CollectionChanged event from an observable source, goes through
 * UpdateCollage. UpdateCollage copies the non-null images into m_Images, picks a layout from their
 * count (and from the seed for two or three images), then invalidates the visual. OnRender asks
 * GetRectForImage for each tile's rectangle and paints the Background, the image and a faint
 * overlay. With five or more images, the fourth tile shows a "+N" count instead of an image.
 */
namespace LorlaTo.Views.Controls
{
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public class ImageCollage : Control
    {
        /// <summary>
        /// Both properties are registered in the static constructor with AffectsRender and a change
        /// callback that rebuilds the collage.
        /// </summary>
        public static readonly DependencyProperty ImagesSourceProperty;
        public static readonly DependencyProperty LayoutTypeSeedProperty;

        /// <summary>
        /// The explicit values matter: UpdateCollage adds seed remainders to DualHorizontal and
        /// TripleLeft, so the two Dual members and the four Triple members must stay consecutive
        /// and in this order.
        /// </summary>
        private enum LayoutType
        {
            Empty = 0,
            Single = 1,
            DualHorizontal,
            DualVertical,
            TripleLeft,
            TripleTop,
            TripleRight,
            TripleBottom,
            Quadruple,
            Multiple
        }

        /// <summary>
        /// A filtered copy of ImagesSource, rebuilt on every update. It is null until the first
        /// update, but OnRender reads it only for non-Empty layouts, which are set only together
        /// with it.
        /// </summary>
        private List<ImageSource> m_Images;
        /// <summary>
        /// Written only by UpdateCollage and read by OnRender; its value always matches the count
        /// of m_Images at the last update.
        /// </summary>
        private LayoutType m_LayoutTypeCurrent;

        public IEnumerable<ImageSource> ImagesSource
        {
            get { return (IEnumerable<ImageSource>)GetValue(ImagesSourceProperty); }
            set { SetValue(ImagesSourceProperty, value); }
        }

        /// <summary>
        /// Picks the layout variant for two or three images. For example, seed 5 gives 5 % 2 = 1
        /// (DualVertical) with two images and 5 % 4 = 1 (TripleTop) with three.
        /// </summary>
        public uint LayoutTypeSeed
        {
            get { return (uint)GetValue(LayoutTypeSeedProperty); }
            set { SetValue(LayoutTypeSeedProperty, value); }
        }

        /// <summary>
        /// The default style key override lets the control pick up a theme style keyed to its type;
        /// the property callbacks keep the collage state in sync.
        /// </summary>
        static ImageCollage()
        {
            var typeMetadata = new FrameworkPropertyMetadata(typeof(ImageCollage));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageCollage), typeMetadata);

            var imagesSourceMetadata = new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    ImagesSourcePropertyChanged);
            ImagesSourceProperty = DependencyProperty.Register(
                "ImagesSource", typeof(IEnumerable<ImageSource>), typeof(ImageCollage), imagesSourceMetadata);

            var layoutTypeSeedMetadata = new FrameworkPropertyMetadata(
                    0u,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    LayoutTypeSeedPropertyChanged);
            LayoutTypeSeedProperty = DependencyProperty.Register(
                "LayoutTypeSeed", typeof(uint), typeof(ImageCollage), layoutTypeSeedMetadata);
        }

        /// <summary>
        /// Recomputes both fields from the full source each time; it never applies incremental
        /// changes.
        /// </summary>
        private void UpdateCollage(IEnumerable<ImageSource> enumerable, uint seed)
        {
            if (enumerable != null)
            {
                m_Images = new List<ImageSource>();
                foreach (var source in enumerable)
                {
                    // Null entries are dropped before counting, so {a, null, b} yields two images
                    // and a dual layout.
                    if (source != null)
                    {
                        m_Images.Add(source);
                    }
                }

                // Worked example: three images with seed 6 give TripleLeft + 2 = TripleRight.
                // Counts above four all map to Multiple.
                m_LayoutTypeCurrent = m_Images.Count switch
                {
                    0 => LayoutType.Empty,
                    1 => LayoutType.Single,
                    2 => LayoutType.DualHorizontal + (int)(seed % 2),
                    3 => LayoutType.TripleLeft + (int)(seed % 4),
                    4 => LayoutType.Quadruple,
                    _ => LayoutType.Multiple,
                };
            }
            else
            {
                // A null source is treated exactly like an empty collection.
                m_Images = new List<ImageSource>(0);
                m_LayoutTypeCurrent = LayoutType.Empty;
            }

            // Needed because a CollectionChanged event does not pass through the property system,
            // so AffectsRender alone would not redraw.
            InvalidateVisual();
        }

        /// <summary>
        /// Returns a tile inside region with a gap of offset at the outer edges and between tiles.
        /// For a width of 100, the left half runs from 2 to 49 (width 50 − 3 = 47) and the right
        /// half from 51 to 98. The index is taken modulo the tile count, so indices past the last
        /// tile wrap around.
        /// </summary>
        private Rect GetRectForImage(Rect region, LayoutType layout, int index)
        {
            Rect rect;
            var offset = 2.0;

            switch (layout)
            {
                case LayoutType.Empty:
                case LayoutType.Single:
                default:
                    // One tile filling the whole region minus the margin; this is also used for
                    // Empty and any unlisted layout.
                    rect = new Rect(region.X + offset, region.Y + offset, region.Width - 2 * offset, region.Height - 2 * offset);
                    break;
                case LayoutType.DualHorizontal:
                    switch (index % 2)
                    {
                        case 0:
                        default:
                            rect = new Rect(region.X + offset, region.Y + offset, region.Width - 2 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 1:
                            rect = new Rect(region.X + offset, region.Y + 0.5 * region.Height + 0.5 * offset, region.Width - 2 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                    }

                    break;
                case LayoutType.DualVertical:
                    switch (index % 2)
                    {
                        case 0:
                        default:
                            rect = new Rect(region.X + offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, region.Height - 2 * offset);
                            break;
                        case 1:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, region.Height - 2 * offset);
                            break;
                    }

                    break;
                // Large tile on the left (index 0) and the right column split into top (1) and
                // bottom (2).
                case LayoutType.TripleLeft:
                    switch (index % 3)
                    {
                        case 0:
                        default:
                            rect = new Rect(region.X + offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, region.Height - 2 * offset);
                            break;
                        case 1:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 2:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + 0.5 * region.Height + 0.5 * offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                    }

                    break;
                // Full-width top tile (index 0); the bottom half is split into left (1) and right
                // (2).
                case LayoutType.TripleTop:
                    switch (index % 3)
                    {
                        case 0:
                        default:
                            rect = new Rect(region.X + offset, region.Y + offset, region.Width - 2 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 1:
                            rect = new Rect(region.X + offset, region.Y + 0.5 * region.Height + 0.5 * offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 2:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + 0.5 * region.Height + 0.5 * offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                    }

                    break;
                // Index 1 is the tall right half; indices 0 and 2 stack top and bottom on the
                // left.
                case LayoutType.TripleRight:
                    switch (index % 3)
                    {
                        case 0:
                        default:
                            rect = new Rect(region.X + offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 1:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, region.Height - 2 * offset);
                            break;
                        case 2:
                            rect = new Rect(region.X + offset, region.Y + 0.5 * region.Height + 0.5 * offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                    }

                    break;
                // Two tiles on top (indices 0 and 1), and a full-width tile at the bottom (2).
                case LayoutType.TripleBottom:
                    switch (index % 3)
                    {
                        case 0:
                        default:
                            rect = new Rect(region.X + offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 1:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 2:
                            rect = new Rect(region.X + offset, region.Y + 0.5 * region.Height + 0.5 * offset, region.Width - 2 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                    }

                    break;
                // A 2×2 grid filled in reading order: top-left, top-right, bottom-left,
                // bottom-right. Multiple reuses it, with the count text in the fourth tile.
                case LayoutType.Quadruple:
                case LayoutType.Multiple:
                    switch (index % 4)
                    {
                        case 0:
                        default:
                            rect = new Rect(region.X + offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 1:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 2:
                            rect = new Rect(region.X + offset, region.Y + 0.5 * region.Height + 0.5 * offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                        case 3:
                            rect = new Rect(region.X + 0.5 * region.Width + 0.5 * offset, region.Y + 0.5 * region.Height + 0.5 * offset, 0.5 * region.Width - 1.5 * offset, 0.5 * region.Height - 1.5 * offset);
                            break;
                    }

                    break;
            }

            return rect;
        }

        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            // The collage always fills the control's full render size starting at the origin.
            var clip = new Rect(RenderSize);
            // The DPI is needed both to size bitmaps in device pixels and to format the count
            // text.
            var scale = VisualTreeHelper.GetDpi(this);

            Rect r;

            switch (m_LayoutTypeCurrent)
            {
                // With no images, a single background tile is drawn so the control is not blank.
                case LayoutType.Empty:
                default:
                    r = GetRectForImage(clip, m_LayoutTypeCurrent, 0);
                    RenderImageBackground(context, r);
                    break;
                case LayoutType.Single:
                case LayoutType.DualHorizontal:
                case LayoutType.DualVertical:
                case LayoutType.TripleLeft:
                case LayoutType.TripleTop:
                case LayoutType.TripleRight:
                case LayoutType.TripleBottom:
                case LayoutType.Quadruple:
                    // The loop bound matches the tile count because the layout was chosen from
                    // this same count.
                    for (var i = 0; i < m_Images.Count; ++i)
                    {
                        r = GetRectForImage(clip, m_LayoutTypeCurrent, i);
                        RenderImageBackground(context, r);
                        RenderImage(context, r, m_Images[i], scale);
                    }

                    break;
                case LayoutType.Multiple:
                    // Shows the first three images; the fourth tile reads "+N" with N = Count − 3.
                    // For example, seven images show three and "+4".
                    for (var i = 0; i < 3; ++i)
                    {
                        r = GetRectForImage(clip, m_LayoutTypeCurrent, i);
                        RenderImageBackground(context, r);
                        RenderImage(context, r, m_Images[i], scale);
                    }

                    r = GetRectForImage(clip, m_LayoutTypeCurrent, 3);
                    RenderImageBackground(context, r);
                    RenderRemainImageCount(context, r, $"+{m_Images.Count - 3}", scale);

                    break;
            }
        }

        private void RenderImageBackground(DrawingContext context, Rect clip)
        {
            // Fills the tile with the control's Background brush, with no outline.
            context.DrawRectangle(Background, null, clip);
        }

        private void RenderImage(DrawingContext context, Rect clip, ImageSource image, DpiScale scale)
        {
            // The clip crops an image larger than its tile; it is popped at the end after the
            // overlay is drawn.
            context.PushClip(new RectangleGeometry(clip));

            Size size;
            if (image is BitmapSource bitmap)
            {
                // DpiX × Width equals the pixel width × 96, so dividing by the screen's pixels per
                // inch maps one bitmap pixel to one device pixel. For example, a 300-pixel bitmap
                // on a 144 ppi display is 200 units wide.
                size = new Size(bitmap.DpiX * bitmap.Width / scale.PixelsPerInchX, bitmap.DpiY * bitmap.Height / scale.PixelsPerInchY);
            }
            else
            {
                size = new Size(image.Width, image.Height);
            }

            // offsetScale is below 1 only when the image exceeds the tile in both dimensions. The
            // image is then shrunk until it just covers the tile, and the overflow is cropped. For
            // example, a 400×100 image in a 100×50 tile gets ratios 0.25 and 0.5, becomes 200×50,
            // and is cropped to the middle 100 units. An image smaller in either dimension keeps
            // its size and is centered.
            var offsetScale = System.Math.Max(clip.Width / size.Width, clip.Height / size.Height);
            if (offsetScale < 1)
            {
                size = new Size(offsetScale * size.Width, offsetScale * size.Height);
            }

            // Rounding puts the centered position on whole units.
            var r = new Rect(
                clip.X + System.Math.Round(clip.Width / 2.0 - size.Width / 2.0),
                clip.Y + System.Math.Round(clip.Height / 2.0 - size.Height / 2.0),
                size.Width,
                size.Height);

            context.DrawImage(image, r);

            // A faint dark fill and border over the tile. The pen straddles the tile edge, and the
            // clip keeps only its inner half.
            var brush = new SolidColorBrush(Color.FromArgb(10, 0, 0, 0));
            var pen = new Pen(new SolidColorBrush(Color.FromArgb(2, 0, 0, 0)), 4.0);

            context.DrawRectangle(brush, pen, clip);
            context.Pop();
        }

        private void RenderRemainImageCount(DrawingContext context, Rect clip, string text, DpiScale scale)
        {
            // The text uses the control's own font settings and Foreground, so styling the control
            // styles the count.
            var tf = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            var ft = new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection,
                tf,
                FontSize,
                Foreground,
                null,
                TextOptions.GetTextFormattingMode(this),
                scale.PixelsPerDip);

            // Centers the text within the tile using its measured size.
            context.DrawText(ft, new Point(clip.X + 0.5 * clip.Width - 0.5 * ft.Width, clip.Y + 0.5 * clip.Height - 0.5 * ft.Height));
        }

        /// <summary>
        /// A redraw is needed because bitmap sizes and text formatting in OnRender depend on the
        /// DPI.
        /// </summary>
        protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
        {
            base.OnDpiChanged(oldDpi, newDpi);
            InvalidateVisual();
        }

        private void ImageSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // The sender is the collection itself, so the whole collage is rebuilt from its
            // current contents.
            UpdateCollage(
                sender as IEnumerable<ImageSource>,
                LayoutTypeSeed);
        }

        /// <summary>
        /// Moves the CollectionChanged subscription from the old collection to the new one, so only
        /// the current source triggers updates.
        /// </summary>
        private static void ImagesSourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is ImageCollage sender)
            {
                if (args.OldValue is INotifyCollectionChanged oldItems)
                {
                    oldItems.CollectionChanged -= sender.ImageSource_CollectionChanged;
                }

                if (args.NewValue is INotifyCollectionChanged newItems)
                {
                    newItems.CollectionChanged += sender.ImageSource_CollectionChanged;
                }

                sender.UpdateCollage(
                    args.NewValue as IEnumerable<ImageSource>,
                    sender.LayoutTypeSeed);
            }
        }

        private static void LayoutTypeSeedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is ImageCollage sender)
            {
                // A seed change reruns the layout choice against the current source.
                sender.UpdateCollage(
                    sender.ImagesSource,
                    (uint)args.NewValue);
            }
        }
    }
}
