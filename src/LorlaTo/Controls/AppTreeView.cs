/*
 * Paints alternating row stripes behind a tree view's item headers and hands out AppTreeViewItem
 * containers that carry the indent step. OnRender calls CollectRows, which walks the realized,
 * visible containers in display order, expanded children included, to get each header's rectangle.
 * OnRender then fills full-width stripes at those heights and carries the pattern on below the
 * last row. Scroll changes, visibility changes, item changes, finished container generation and
 * every arrange request a redraw, but only while at least one stripe brush is set.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorlaTo.Controls
{
    public class AppTreeView : TreeView
    {
        #region DependencyProperties
        /// <summary>
        /// Indent step given to each top-level container when it is created. It is not re-applied
        /// to containers that already exist.
        /// </summary>
        public static readonly DependencyProperty ItemIndentProperty
            = DependencyProperty.Register(nameof(ItemIndent), typeof(double),
                typeof(AppTreeView), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Brush for rows at even positions, counting from 0 at the first collected row. If one
        /// brush is null, those rows stay unpainted while the other brush still stripes.
        /// </summary>
        public static readonly DependencyProperty EvenRowBackgroundProperty
            = DependencyProperty.Register(nameof(EvenRowBackground), typeof(Brush),
                typeof(AppTreeView), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OddRowBackgroundProperty
            = DependencyProperty.Register(nameof(OddRowBackground), typeof(Brush),
                typeof(AppTreeView), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion

        #region constants
        const string HEADER_ELEMENT_NAME = "PART_Header";
        /// <summary>
        /// Gaps between rows narrower than this are added to the row above, so no thin unpainted
        /// line shows between stripes.
        /// </summary>
        const double ROW_GAP_LIMIT = 1.0;
        #endregion

        #region DependencyProperties

        public double ItemIndent
        {
            get => (double)GetValue(ItemIndentProperty);
            set => SetValue(ItemIndentProperty, value);
        }

        public Brush EvenRowBackground
        {
            get => (Brush)GetValue(EvenRowBackgroundProperty);
            set => SetValue(EvenRowBackgroundProperty, value);
        }

        public Brush OddRowBackground
        {
            get => (Brush)GetValue(OddRowBackgroundProperty);
            set => SetValue(OddRowBackgroundProperty, value);
        }
        #endregion
        #region Constructors
        public AppTreeView()
        {
            AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
            ItemContainerGenerator.StatusChanged += new System.EventHandler(OnItemContainerGeneratorStatusChanged);
        }

        static AppTreeView()
        {
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(typeof(AppTreeView));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AppTreeView), metadata);
        }
        #endregion
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Top-level containers start at Indent 0; each deeper level adds ItemIndent in
            // AppTreeViewItem.
            return new AppTreeViewItem { ItemIndent = ItemIndent, Indent = 0 };
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Row positions can change with any arrange, so the stripes are redrawn each time.
            Size baseResult = base.ArrangeOverride(arrangeBounds);

            if (EvenRowBackground != null || OddRowBackground != null)
            {
                InvalidateVisual();
            }

            return baseResult;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            InvalidateAlternationBackground();
        }

        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            if (EvenRowBackground == null && OddRowBackground == null)
            {
                return;
            }

            List<Rect> rows = new List<Rect>();

            CollectRows(this, rows);

            // Clips to the control so stripes of partly scrolled-out rows don't paint beyond its
            // bounds.
            context.PushClip(new RectangleGeometry(new Rect(0, 0, ActualWidth, ActualHeight)));

            for (int i = 0; i < rows.Count; i++)
            {
                // Stripes span the full width whatever the header's indent; only Y and height come
                // from the header.
                Rect row = new Rect(0, rows[i].Y, ActualWidth, rows[i].Height);

                if (i + 1 < rows.Count)
                {
                    // Example: a row at 0 with height 20 and the next row at 20.5 leave a gap of
                    // 0.5, which stretches this stripe to 20.5. A gap of 3 is left as it is.
                    var gap = rows[i + 1].Y - row.Bottom;

                    if (0 < gap && gap < ROW_GAP_LIMIT)
                    {
                        row.Height += gap;
                    }
                }

                // Rows wholly above or below the visible height are not painted but still count
                // toward even/odd.
                if (0 < row.Bottom && row.Y < ActualHeight)
                {
                    Brush background = (i % 2 == 0) ? EvenRowBackground : OddRowBackground;

                    context.DrawRectangle(background, null, row);
                }
            }

            if (0 < rows.Count)
            {
                // A zero-height last row would never advance y, so the fill runs only when that
                // row has height.
                if (0 < rows[rows.Count - 1].Height)
                {
                    Rect lastRow = rows[rows.Count - 1];
                    double y = lastRow.Bottom;
                    // Filler stripes continue the parity: after 5 rows the first filler uses index
                    // 5 and so gets the odd brush.
                    int index = rows.Count;

                    while (y < ActualHeight)
                    {
                        Brush background = (index % 2 == 0) ? EvenRowBackground : OddRowBackground;

                        context.DrawRectangle(background, null, new Rect(0, y, ActualWidth, lastRow.Height));

                        y += lastRow.Height;
                        index++;
                    }
                }
            }

            context.Pop();
        }

        private void CollectRows(ItemsControl parent, List<Rect> rows)
        {
            for (int i = 0; i < parent.Items.Count; i++)
            {
                // Containers not yet generated come back null and are skipped, so parity counts
                // only realized rows.
                AppTreeViewItem item = parent.ItemContainerGenerator.ContainerFromIndex(i) as AppTreeViewItem;
                FrameworkElement header = null;

                if (item != null && item.IsVisible && item.Template != null)
                {
                    header = item.Template.FindName(HEADER_ELEMENT_NAME, item) as FrameworkElement;
                }

                // TransformToAncestor requires this control to be an ancestor of the header. A
                // zero-height header adds no row.
                if (header != null && 0 < header.ActualHeight && IsAncestorOf(header))
                {
                    Point headerLocation = header.TransformToAncestor(this).Transform(new Point(0, 0));

                    rows.Add(new Rect(headerLocation.X, headerLocation.Y, header.ActualWidth, header.ActualHeight));

                    // Children of a collapsed item are not visited, which keeps rows in on-screen
                    // order.
                    if (item.IsExpanded)
                    {
                        CollectRows(item, rows);
                    }
                }
            }
        }

        #region Event handlers
        private void InvalidateAlternationBackground()
        {
            if (EvenRowBackground != null || OddRowBackground != null)
            {
                InvalidateVisual();
            }
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            InvalidateAlternationBackground();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InvalidateAlternationBackground();
        }

        private void OnItemContainerGeneratorStatusChanged(object sender, System.EventArgs e)
        {
            // Redraws only once containers exist, since CollectRows needs them to find headers.
            if (ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                InvalidateAlternationBackground();
            }
        }
        #endregion
    }
}
