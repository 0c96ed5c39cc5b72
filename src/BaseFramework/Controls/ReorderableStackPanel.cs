/*
 * Stacks its children one after another along Orientation and gives visual feedback while a child
 * is dragged to a new position. While ReorderingElement is set, ArrangeOverride collapses that
 * child to zero along the stacking axis. It also slides every child from ReorderHoveringElement
 * onward forward by the dragged element's size, opening a gap where it would land. Two collections
 * remember which children currently carry such transforms, so each change is applied once and
 * changed shifts animate. TryGetReorderHoveringElement repeats the arrange arithmetic against the
 * mouse position, so a caller can work out the hover target and set ReorderHoveringElement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using BaseFramework.Exceptions;
using TimeSpan = System.TimeSpan;

namespace BaseFramework.Controls
{
    /// <summary>Representiert ein (Custom-)Control vom TYP <see cref="StackPanel"/> zum Anordnen von untergeordneten, per Drag &amp; Drop neuordenbaren Elementen.</summary>
    /// <seealso cref="StackPanel" />
    public class ReorderableStackPanel : Panel
    {
        /// <summary>Stellt das <see cref="DependencyProperty">DependencyProperty</see> dar, das die Anordnungsausrichtung des <see cref="ReorderableStackPanel" />-Steuerelements vorhält.</summary>
        public static readonly DependencyProperty OrientationProperty;
        /// <summary>Stellt das <see cref="DependencyProperty">DependencyProperty</see> dar, das das aktuell zu ordnende Element des <see cref="ReorderableStackPanel" />-Steuerelements vorhält.</summary>
        public static readonly DependencyProperty ReorderingElementProperty;
        /// <summary>Stellt das <see cref="DependencyProperty">DependencyProperty</see> dar, das das aktuell zu überstreichende Element des <see cref="ReorderableStackPanel" />-Steuerelements vorhält.</summary>
        public static readonly DependencyProperty ReorderHoveringElementProperty;
        /// <summary>Stellt das <see cref="DependencyProperty">DependencyProperty</see> dar, das die Anzahl am Anfang der Anordnung gesetzten Elemente, die exklusive einer Umgerganisation sind, des <see cref="ReorderableStackPanel" />-Steuerelements vorhält.</summary>
        public static readonly DependencyProperty BeginFrozenElementCountProperty;
        /// <summary>Stellt das <see cref="DependencyProperty">DependencyProperty</see> dar, das die Anzahl am Ende der Anordnung gesetzten Elemente, die exklusive einer Umgerganisation sind, des <see cref="ReorderableStackPanel" />-Steuerelements vorhält.</summary>
        public static readonly DependencyProperty EndFrozenElementCountProperty;

        /// <summary>Ruft die Anordnungsausrichtung des <see cref="ReorderableStackPanel"/>-Steuerelements ab oder legt sie fest.</summary>
        /// <value>Die Anordnungsausrichtung des <see cref="ReorderableStackPanel"/>-Steuerelements (Standardwert ist <see cref="Orientation.Horizontal"/>).</value>
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get => (Orientation)(GetValue(OrientationProperty));
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>
        /// The child being dragged; while non-null, ArrangeOverride hides it and shifts the others,
        /// and setting it back to null restores them. MeasureOverride reserves its size even when
        /// it is not a child.
        /// </summary>
        public UIElement ReorderingElement
        {
            get => (UIElement)(GetValue(ReorderingElementProperty));
            set => SetValue(ReorderingElementProperty, value);
        }
        /// <summary>
        /// The child the dragged element would be placed before; ArrangeOverride starts shifting at
        /// this child.
        /// </summary>
        public UIElement ReorderHoveringElement
        {
            get => (UIElement)(GetValue(ReorderHoveringElementProperty));
            set => SetValue(ReorderHoveringElementProperty, value);
        }

        /// <summary>
        /// Number of leading children that TryGetReorderHoveringElement never reports as a hover
        /// target, counted by position in InternalChildren with the dragged child included.
        /// </summary>
        public int BeginFrozenElementCount
        {
            get => (int)(GetValue(BeginFrozenElementCountProperty));
            set => SetValue(BeginFrozenElementCountProperty, value);
        }
        /// <summary>
        /// Number of trailing children excluded from hover targets; ArrangeOverride also shifts
        /// every child from index Count - EndFrozenElementCount - 1 on, whatever is hovered.
        /// </summary>
        public int EndFrozenElementCount
        {
            get => (int)(GetValue(EndFrozenElementCountProperty));
            set => SetValue(EndFrozenElementCountProperty, value);
        }

        /// <summary>
        /// Children whose scale transform is currently set to collapse them, so HideElement and
        /// ShowElement touch the transform only when the state changes; children without such a
        /// transform are tracked as well.
        /// </summary>
        private readonly List<UIElement> m_HideAffectedElements;
        /// <summary>
        /// Children that carry a shift, mapped to the last offset applied to them, so
        /// AddOrUpdateElementShift can tell a first shift, which is set at once, from a changed
        /// one, which is animated.
        /// </summary>
        private readonly Dictionary<UIElement, double> m_ShiftAffectedElements;

        /// <summary>Initialisiert eine neue Instanz der <see cref="ReorderableStackPanel" />-Klasse.</summary>
        public ReorderableStackPanel()
            : base()
        {
            m_HideAffectedElements = new List<UIElement>();
            m_ShiftAffectedElements = new Dictionary<UIElement, double>();
        }

        /// <summary>Initialisiert die Informationen der statischen <see cref="ReorderableStackPanel" />-Klasse.</summary>
        static ReorderableStackPanel()
        {
            // Makes WPF look up a theme style keyed by this type instead of the base Panel's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ReorderableStackPanel), new FrameworkPropertyMetadata(typeof(ReorderableStackPanel)));
            // Orientation affects measure because it decides which axis is summed; the reorder and
            // frozen-count properties only move or transform children, so they affect arrange
            // only.
            OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(ReorderableStackPanel), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
            ReorderingElementProperty = DependencyProperty.Register(nameof(ReorderingElement), typeof(UIElement), typeof(ReorderableStackPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));
            ReorderHoveringElementProperty = DependencyProperty.Register(nameof(ReorderHoveringElement), typeof(UIElement), typeof(ReorderableStackPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));
            BeginFrozenElementCountProperty = DependencyProperty.Register(nameof(BeginFrozenElementCount), typeof(int), typeof(ReorderableStackPanel), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsArrange));
            EndFrozenElementCountProperty = DependencyProperty.Register(nameof(EndFrozenElementCount), typeof(int), typeof(ReorderableStackPanel), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsArrange));
        }

        /// <summary>Versucht, ein Element zu ermitteln, über dem das aktuell zu ordnende Element schwebt.</summary>
        /// <param name="hovered">Enthält, falls die Methode erfolgreich war, bei deren Beendigung das Element, welches vom aktuell zu ordnender Element überschwebt wird; andernfalls wird <see langword="null"/> geliefert.</param>
        public bool TryGetReorderHoveringElement(out UIElement hovered)
        {
            hovered = null;

            List<UIElement> contents = InternalChildren.Cast<UIElement>().ToList();

            Rect rect;
            // Hit-testing uses the panel's own rendered bounds; a pointer outside them yields no
            // hover element and a false result.
            Rect panel = new Rect(RenderSize);
            Point point = Mouse.GetPosition(this), position = new Point();
            if (panel.Contains(point))
            {
                // Walks the children in order, skipping the dragged one, and advances position by
                // each slot just as ArrangeOverride does, so rect matches where that child was
                // laid out.
                for (int i = 0; i < contents.Count; i++)
                {
                    if (contents[i] != ReorderingElement)
                    {
                        if (contents[i].IsMeasureValid)
                            contents[i].Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                        if (Orientation == Orientation.Horizontal)
                        {
                            rect = GetElementRectForHorizontal(contents[i], new Rect(position.X, 0.0, Math.Max(0.0, RenderSize.Width - position.X), RenderSize.Height));

                            Size size = GetSize(ReorderingElement);
                            // A child qualifies only if its index lies between
                            // BeginFrozenElementCount and Count - 2 - EndFrozenElementCount, and
                            // the pointer is before its X plus half of its width plus the dragged
                            // width. Example: a child at X 100 that is 60 wide, with a 40-wide
                            // dragged element, gives a threshold of 100 + 0.5 * 100 = 150, so a
                            // pointer at 140 hovers it. The first match wins.
                            if (BeginFrozenElementCount <= i && i <= contents.Count - 1 - EndFrozenElementCount - 1 && point.X < rect.X + 0.5 * (rect.Width + size.Width))
                            {
                                hovered = contents[i];
                                break;
                            }
                            position.X += rect.Width;
                        }
                        else
                        {
                            // Same test along Y when stacking vertically.
                            rect = GetElementRectForVertical(contents[i], new Rect(0.0, position.Y, RenderSize.Width, Math.Max(0.0, RenderSize.Height - position.Y)));

                            Size size = GetSize(ReorderingElement);
                            if (BeginFrozenElementCount <= i && i <= contents.Count - 1 - EndFrozenElementCount - 1 && point.Y < rect.Y + 0.5 * (rect.Height + size.Height))
                            {
                                hovered = contents[i];
                                break;
                            }
                            position.Y += rect.Height;
                        }
                    }
                }

                // A pointer past every candidate falls back to the first trailing frozen element,
                // or index 0 if that is negative. An empty panel has no fallback.
                if (hovered == null && contents.Count > 0)
                {
                    // Example: with 5 children and EndFrozenElementCount 1, the fallback is index
                    // 3.
                    hovered = contents[Math.Max(0, contents.Count - 1 - EndFrozenElementCount)];
                }
            }

            return hovered != null;
        }

        /// <summary>
        /// The desired size is the sum of the children along the stacking axis and the largest of
        /// them across it; every child is measured against the full available size.
        /// </summary>
        protected override Size MeasureOverride(Size available)
        {
            List<UIElement> contents = InternalChildren.Cast<UIElement>().ToList();
            List<Size> sizes = new List<Size>();

            foreach (UIElement content in contents)
            {
                content.Measure(available);
                sizes.Add(GetSize(content));
            }

            // A dragged element that is not a child still reserves its size, so the panel grows to
            // make room for it.
            if (ReorderingElement != null && !contents.Contains(ReorderingElement))
            {
                sizes.Add(GetSize(ReorderingElement));
            }

            if (Orientation == Orientation.Horizontal)
            {
                // DefaultIfEmpty supplies a zero Size so Max does not throw, and an empty panel
                // measures 0 by 0. Example, horizontal: children of 40x20 and 60x30 give 100x30.
                return new Size(sizes.Sum(o => o.Width), sizes.DefaultIfEmpty().Max(o => o.Height));
            }
            else
            {
                return new Size(sizes.DefaultIfEmpty().Max(o => o.Width), sizes.Sum(o => o.Height));
            }
        }

        /// <summary>
        /// Places the children back to back and, during a drag, applies the transforms that
        /// collapse the dragged child and open the gap; it returns the offered size unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size final)
        {
            List<UIElement> contents = InternalChildren.Cast<UIElement>().ToList();
            bool success = false;

            Rect rect;
            Point position = new Point();

            if (Orientation == Orientation.Horizontal)
            {
                for (int i = 0; i < contents.Count; i++)
                {
                    // The slot begins at the running X and is limited to the width that remains.
                    rect = GetElementRectForHorizontal(contents[i], new Rect(position.X, 0.0, Math.Max(0.0, final.Width - position.X), final.Height));
                    contents[i].Arrange(rect);

                    // The dragged child is arranged in its slot, but position is not advanced, so
                    // the next child is laid out over it and the hidden child takes no space.
                    if (contents[i] == ReorderingElement)
                    {
                        HideElement(contents[i]);
                    }
                    else if (ReorderingElement != null)
                    {
                        // success latches, so once the hovered child is reached, it and every
                        // later child are shifted. Example: with children A, B, C and D, B dragged
                        // at 40 wide and C hovered, A stays put while C and D move by 40, leaving
                        // a 40-wide gap where B would land.
                        success = success || contents[i] == ReorderHoveringElement || contents.Count - EndFrozenElementCount - 1 <= i;

                        AddOrUpdateElementShift(contents[i], success ? GetSize(ReorderingElement).Width : 0.0);
                        position.X += rect.Width;
                    }
                    else
                    {
                        // No drag in progress: undo any collapse and shift left over from an
                        // earlier drag.
                        ShowElement(contents[i]);
                        RemoveElementShift(contents[i]);
                        position.X += rect.Width;
                    }
                }
            }
            else
            {
                for (int i = 0; i < contents.Count; i++)
                {
                    // Vertical mirror of the loop above: the slot starts at the running Y, spans
                    // the full width and the remaining height.
                    rect = GetElementRectForVertical(contents[i], new Rect(0.0, position.Y, final.Width, Math.Max(0.0, final.Height - position.Y)));
                    contents[i].Arrange(rect);

                    if (contents[i] == ReorderingElement)
                    {
                        HideElement(contents[i]);
                    }
                    else if (ReorderingElement != null)
                    {
                        success = success || contents[i] == ReorderHoveringElement || contents.Count - EndFrozenElementCount - 1 <= i;

                        AddOrUpdateElementShift(contents[i], success ? GetSize(ReorderingElement).Height : 0.0);
                        position.Y += rect.Height;
                    }
                    else
                    {
                        ShowElement(contents[i]);
                        RemoveElementShift(contents[i]);
                        position.Y += rect.Height;
                    }
                }
            }

            return final;
        }

        /// <summary>
        /// Fits an element into a slot for horizontal stacking: its width is clamped to the slot,
        /// and its VerticalAlignment picks the Y; a child that is not a FrameworkElement is treated
        /// as Top.
        /// </summary>
        private Rect GetElementRectForHorizontal(UIElement element, Rect target)
        {
            VerticalAlignment vertical;
            if (element is FrameworkElement fwkelem)
            {
                vertical = fwkelem.VerticalAlignment;
            }
            else
            {
                vertical = VerticalAlignment.Top;
            }

            Size size = GetSize(element);
            switch (vertical)
            {
                case VerticalAlignment.Center:
                    {
                        // Centre offsets by half the spare height; for example, a slot 30 high and
                        // an element 20 high give Y + 5.
                        return new Rect(target.X, target.Y + 0.5 * (target.Height - size.Height), Math.Min(size.Width, target.Width), Math.Min(size.Height, target.Height));
                    }
                case VerticalAlignment.Bottom:
                    {
                        return new Rect(target.X, target.Y + (target.Height - size.Height), Math.Min(size.Width, target.Width), Math.Min(size.Height, target.Height));
                    }
                case VerticalAlignment.Stretch:
                    {
                        // Stretch takes the full slot height rather than the element's own height.
                        return new Rect(target.X, target.Y, Math.Min(size.Width, target.Width), target.Height);
                    }
                default:
                    {
                        return new Rect(target.X, target.Y, Math.Min(size.Width, target.Width), Math.Min(size.Height, target.Height));
                    }
            }
        }

        /// <summary>
        /// Vertical counterpart: the height is clamped to the slot, HorizontalAlignment picks the
        /// X, and Stretch fills the slot width.
        /// </summary>
        private Rect GetElementRectForVertical(UIElement element, Rect target)
        {
            HorizontalAlignment horizontal;
            if (element is FrameworkElement fwkelem)
            {
                horizontal = fwkelem.HorizontalAlignment;
            }
            else
            {
                horizontal = HorizontalAlignment.Left;
            }

            Size size = GetSize(element);
            switch (horizontal)
            {
                case HorizontalAlignment.Center:
                    {
                        return new Rect(target.X + 0.5 * (target.Width - size.Width), target.Y, Math.Min(size.Width, target.Width), Math.Min(size.Height, target.Height));
                    }
                case HorizontalAlignment.Right:
                    {
                        return new Rect(target.X + (target.Width - size.Width), target.Y, Math.Min(size.Width, target.Width), Math.Min(size.Height, target.Height));
                    }
                case HorizontalAlignment.Stretch:
                    {
                        return new Rect(target.X, target.Y, target.Width, Math.Min(size.Height, target.Height));
                    }
                default:
                    {
                        return new Rect(target.X, target.Y, Math.Min(size.Width, target.Width), Math.Min(size.Height, target.Height));
                    }
            }
        }

        /// <summary>
        /// Size used for all layout arithmetic: the dragged element uses its RenderSize and the
        /// others their DesiredSize, rounded with Math.Round's default half-to-even, so 40.6 gives
        /// 41 and 40.5 gives 40.
        /// </summary>
        private Size GetSize(UIElement element)
        {
            Size size = element == ReorderingElement ? element.RenderSize : element.DesiredSize;
            return new Size(Math.Round(size.Width), Math.Round(size.Height));
        }

        /// <summary>
        /// Restores full scale on the stacking axis for a child that HideElement collapsed;
        /// children not in the list are left alone.
        /// </summary>
        private void ShowElement(UIElement element)
        {
            if (m_HideAffectedElements.Contains(element))
            {
                if (element is ReorderableListBoxItem item && item.TryGetScaleTransform(out ScaleTransform scale))
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        scale.ScaleX = 1.0;
                    }
                    else
                    {
                        scale.ScaleY = 1.0;
                    }
                }
                m_HideAffectedElements.Remove(element);
            }
        }
        /// <summary>
        /// Collapses the child to zero along the stacking axis when it is a ReorderableListBoxItem
        /// with a scale transform, and records it so that later arrange passes do nothing more.
        /// </summary>
        private void HideElement(UIElement element)
        {
            if (!m_HideAffectedElements.Contains(element))
            {
                if (element is ReorderableListBoxItem item && item.TryGetScaleTransform(out ScaleTransform scale))
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        scale.ScaleX = 0.0;
                    }
                    else
                    {
                        scale.ScaleY = 0.0;
                    }
                }
                m_HideAffectedElements.Add(element);
            }
        }

        /// <summary>
        /// A child's first shift is set immediately; a later, different value animates to the new
        /// offset over 0.2 seconds with an ease-out curve; an equal value does nothing. The stored
        /// value is updated even for children without a translate transform.
        /// </summary>
        private void AddOrUpdateElementShift(UIElement element, double value)
        {
            if (!m_ShiftAffectedElements.TryGetValue(element, out double original))
            {
                m_ShiftAffectedElements.Add(element, value);
                if (element is ReorderableListBoxItem item && item.TryGetTranslateTransform(out TranslateTransform translate))
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        translate.X = value;
                    }
                    else
                    {
                        translate.Y = value;
                    }
                }
            }
            else if (value != original)
            {
                m_ShiftAffectedElements[element] = value;
                DoubleAnimation animation = new DoubleAnimation()
                {
                    To = value,
                    Duration = TimeSpan.FromSeconds(0.2),
                    EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseOut },
                };
                if (element is ReorderableListBoxItem item && item.TryGetTranslateTransform(out TranslateTransform translate))
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        translate.BeginAnimation(TranslateTransform.XProperty, animation);
                    }
                    else
                    {
                        translate.BeginAnimation(TranslateTransform.YProperty, animation);
                    }
                }
            }
        }
        /// <summary>
        /// The animation is cleared first because an active animation overrides the local value;
        /// without that, setting 0 would have no visible effect.
        /// </summary>
        private void RemoveElementShift(UIElement element)
        {
            m_ShiftAffectedElements.Remove(element);
            if (element is ReorderableListBoxItem item && item.TryGetTranslateTransform(out TranslateTransform translate))
            {
                if (Orientation == Orientation.Horizontal)
                {
                    translate.BeginAnimation(TranslateTransform.XProperty, default);
                    translate.X = 0.0;
                }
                else
                {
                    translate.BeginAnimation(TranslateTransform.YProperty, default);
                    translate.Y = 0.0;
                }
            }
        }
    }
}
