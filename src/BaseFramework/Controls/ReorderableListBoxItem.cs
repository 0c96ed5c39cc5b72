/*
 * Lets a WPF list box item be dragged to reorder it, and reports each stage of the drag as a
 * routed event. A left press captures the mouse and stores start points. Moving past the system
 * drag distance, while still inside the item, begins the drag: it shows a ghost image in an
 * adorner layer. Later moves then raise continue events and move the ghost. Throughout the drag
 * the item tracks the element under the pointer, so it can raise enter and leave events on it.
 * Releasing ends the drag, or counts as a plain click if no drag began; losing capture or pressing
 * Escape breaks it. The handlers share the two stored points and the ghost field, whose null or
 * non-null state tells each handler which stage it is in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Extensions;

namespace BaseFramework.Controls
{
    /// <summary>
    /// The template may supply this part; when UseReorderingHotPoint is true, a press starts a drag
    /// only while the mouse is over it.
    /// </summary>
    [TemplatePart(Name = "PART_ReorderingHotPoint", Type = typeof(FrameworkElement))]
    public class ReorderableListBoxItem : ListBoxItem
    {
        /// <summary>
        /// Set by DataContextPropertyChanged, never by the drag code; a change re-runs measure,
        /// arrange and render so the template can show the ending item differently.
        /// </summary>
        public static readonly DependencyProperty IsEndingItemProperty;

        /// <summary>
        /// When true and the hot point part exists, a press elsewhere on the item does not capture
        /// the mouse.
        /// </summary>
        public static readonly DependencyProperty UseReorderingHotPointProperty;

        /// <summary>
        /// Defaults to true; when false, OnMouseLeftButtonDown never captures the mouse, so no drag
        /// can start.
        /// </summary>
        public static readonly DependencyProperty IsReorderableProperty;

        /// <summary>
        /// Raised once per drag, when the drag distance is first crossed and before the ghost is
        /// created.
        /// </summary>
        public static readonly RoutedEvent PreviewReorderBeginEvent;

        public static readonly RoutedEvent ReorderBeginEvent;

        /// <summary>
        /// Raised on every mouse move after the ghost exists, before the ghost is moved.
        /// </summary>
        public static readonly RoutedEvent PreviewReorderContinueEvent;

        public static readonly RoutedEvent ReorderContinueEvent;

        /// <summary>
        /// Raised on release of a drag that showed a ghost, after the last Leave event.
        /// </summary>
        public static readonly RoutedEvent PreviewReorderEndEvent;

        public static readonly RoutedEvent ReorderEndEvent;

        /// <summary>
        /// Raised when a drag with a ghost is cut short by Escape or by losing mouse capture.
        /// </summary>
        public static readonly RoutedEvent PreviewReorderBreakEvent;

        public static readonly RoutedEvent ReorderBreakEvent;

        /// <summary>
        /// Unlike the others, Enter and Leave are raised on the element under the pointer, with
        /// that element as source, not on this item.
        /// </summary>
        public static readonly RoutedEvent PreviewReorderEnterEvent;

        public static readonly RoutedEvent ReorderEnterEvent;

        public static readonly RoutedEvent PreviewReorderLeaveEvent;

        public static readonly RoutedEvent ReorderLeaveEvent;

        /// <summary>
        /// Non-null only between the Begin events and the End or Break events; OnMouseMove uses
        /// null to mean the drag distance has not been crossed yet.
        /// </summary>
        private GhostElement m_GhostElement;
        /// <summary>
        /// The element last hit under the pointer during a drag; compared on each update so Leave
        /// and Enter fire only when it changes.
        /// </summary>
        private UIElement m_LastEnteredElement;
        /// <summary>
        /// Null when the template has no PART_ReorderingHotPoint element.
        /// </summary>
        private FrameworkElement m_ReorderingHotPointPart;
        /// <summary>
        /// Set when a press captures the mouse, relative to the visual parent; each handler tests
        /// only whether it has a value, which marks a press or drag in progress.
        /// </summary>
        private Point? m_ReorderingPosition;
        /// <summary>
        /// Pointer position from GetPosition(null), used only to measure how far the mouse has
        /// moved for the drag threshold.
        /// </summary>
        private Point? m_AbsoluteDragStartPosition;

        // ------------------------------------------------------------------------------------------------------------

        public event RoutedEventHandler PreviewReorderBegin
        {
            // These wrappers store handlers in the item's routed-event handler store, so code and
            // XAML subscriptions reach the same handlers as RaiseEvent.
            add { AddHandler(PreviewReorderBeginEvent, value); }
            remove { RemoveHandler(PreviewReorderBeginEvent, value); }
        }

        public event RoutedEventHandler ReorderBegin
        {
            add { AddHandler(ReorderBeginEvent, value); }
            remove { RemoveHandler(ReorderBeginEvent, value); }
        }

        public event RoutedEventHandler PreviewReorderContinue
        {
            add { AddHandler(PreviewReorderContinueEvent, value); }
            remove { RemoveHandler(PreviewReorderContinueEvent, value); }
        }

        public event RoutedEventHandler ReorderContinue
        {
            add { AddHandler(ReorderContinueEvent, value); }
            remove { RemoveHandler(ReorderContinueEvent, value); }
        }

        public event RoutedEventHandler PreviewReorderEnd
        {
            add { AddHandler(PreviewReorderEndEvent, value); }
            remove { RemoveHandler(PreviewReorderEndEvent, value); }
        }

        public event RoutedEventHandler ReorderEnd
        {
            add { AddHandler(ReorderEndEvent, value); }
            remove { RemoveHandler(ReorderEndEvent, value); }
        }

        public event RoutedEventHandler PreviewReorderBreak
        {
            add { AddHandler(PreviewReorderBreakEvent, value); }
            remove { RemoveHandler(PreviewReorderBreakEvent, value); }
        }

        public event RoutedEventHandler ReorderBreak
        {
            add { AddHandler(ReorderBreakEvent, value); }
            remove { RemoveHandler(ReorderBreakEvent, value); }
        }

        public event RoutedEventHandler PreviewReorderEnter
        {
            add { AddHandler(PreviewReorderEnterEvent, value); }
            remove { RemoveHandler(PreviewReorderEnterEvent, value); }
        }

        public event RoutedEventHandler ReorderEnter
        {
            add { AddHandler(ReorderEnterEvent, value); }
            remove { RemoveHandler(ReorderEnterEvent, value); }
        }

        public event RoutedEventHandler PreviewReorderLeave
        {
            add { AddHandler(PreviewReorderLeaveEvent, value); }
            remove { RemoveHandler(PreviewReorderLeaveEvent, value); }
        }

        public event RoutedEventHandler ReorderLeave
        {
            add { AddHandler(ReorderLeaveEvent, value); }
            remove { RemoveHandler(ReorderLeaveEvent, value); }
        }

        // ------------------------------------------------------------------------------------------------------------

        private FrameworkElement ReorderingHotPointPart
        {
            get { return m_ReorderingHotPointPart; }
            set { m_ReorderingHotPointPart = value; }
        }

        // ------------------------------------------------------------------------------------------------------------

        public bool IsEndingItem
        {
            get { return (bool)GetValue(IsEndingItemProperty); }
            set { SetValue(IsEndingItemProperty, value); }
        }

        public bool UseReorderingHotPoint
        {
            get { return (bool)GetValue(UseReorderingHotPointProperty); }
            set { SetValue(UseReorderingHotPointProperty, value); }
        }

        public bool IsReorderable
        {
            get { return (bool)GetValue(IsReorderableProperty); }
            set { SetValue(IsReorderableProperty, value); }
        }

        // ------------------------------------------------------------------------------------------------------------

        public ReorderableListBoxItem()
            : base()
        {
            m_GhostElement = null;
            m_LastEnteredElement = null;
            m_ReorderingHotPointPart = null;
            m_ReorderingPosition = null;
            m_AbsoluteDragStartPosition = null;
            // The order matters: the translate transform sits at index 0 and the scale at index 1,
            // which is what TryGetTranslateTransform and TryGetScaleTransform read.
            this.RenderTransform = new TransformGroup() {
                Children = {
                    new TranslateTransform(),
                    new ScaleTransform()
                }
            };
        }

        static ReorderableListBoxItem()
        {
            // Makes the style keyed to this type, not ListBoxItem's, the default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ReorderableListBoxItem), new FrameworkPropertyMetadata(typeof(ReorderableListBoxItem)));
            // Adds a change callback to DataContext so IsEndingItem follows the bound data.
            DataContextProperty.OverrideMetadata(typeof(ReorderableListBoxItem), new FrameworkPropertyMetadata(null, DataContextPropertyChanged));

            IsEndingItemProperty = DependencyProperty.Register(nameof(IsEndingItem), typeof(bool), typeof(ReorderableListBoxItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

            UseReorderingHotPointProperty = DependencyProperty.Register(nameof(UseReorderingHotPoint), typeof(bool), typeof(ReorderableListBoxItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

            // No layout flags here, because this flag is only read when a press starts.
            IsReorderableProperty = DependencyProperty.Register(nameof(IsReorderable), typeof(bool), typeof(ReorderableListBoxItem),
                new FrameworkPropertyMetadata(true));

            // Each Preview event tunnels and its partner bubbles; every On method pair below
            // raises the Preview one first.
            PreviewReorderBeginEvent = EventManager.RegisterRoutedEvent(nameof(PreviewReorderBeginEvent), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            ReorderBeginEvent = EventManager.RegisterRoutedEvent(nameof(ReorderBeginEvent), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            PreviewReorderContinueEvent = EventManager.RegisterRoutedEvent(nameof(PreviewReorderContinueEvent), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            ReorderContinueEvent = EventManager.RegisterRoutedEvent(nameof(ReorderContinueEvent), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            PreviewReorderEndEvent = EventManager.RegisterRoutedEvent(nameof(PreviewReorderEndEvent), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            ReorderEndEvent = EventManager.RegisterRoutedEvent(nameof(ReorderEndEvent), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            PreviewReorderBreakEvent = EventManager.RegisterRoutedEvent(nameof(PreviewReorderBreakEvent), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            ReorderBreakEvent = EventManager.RegisterRoutedEvent(nameof(ReorderBreakEvent), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            PreviewReorderEnterEvent = EventManager.RegisterRoutedEvent(nameof(PreviewReorderEnterEvent), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            ReorderEnterEvent = EventManager.RegisterRoutedEvent(nameof(ReorderEnterEvent), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            PreviewReorderLeaveEvent = EventManager.RegisterRoutedEvent(nameof(PreviewReorderLeaveEvent), RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
            ReorderLeaveEvent = EventManager.RegisterRoutedEvent(nameof(ReorderLeaveEvent), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ReorderableListBoxItem));
        }

        // ------------------------------------------------------------------------------------------------------------

        private AdornerLayer GetAdornerLayer()
        {
            // Keeps the last AdornerDecorator found on the way to the root, which is the outermost
            // one. For example, with a decorator in the window and a second one inside a nested
            // control, the window's layer is chosen, not the nearer one.
            AdornerDecorator adornerDecorator = null;
            DependencyObject parent = this;

            // Starting with GetParent means the item itself is never tested, and the loop runs
            // until the root's parent, null, is reached.
            do  
            {
                parent = VisualTreeHelper.GetParent(parent);

                if (parent is AdornerDecorator loopAdornerDecorator)
                {
                    adornerDecorator = loopAdornerDecorator;
                }
            } while (parent != null);

            // Falls back to the nearest adorner layer above the item when no decorator was found
            // or it has no layer.
            return adornerDecorator?.AdornerLayer ?? AdornerLayer.GetAdornerLayer(this);
        }

        /// <summary>
        /// Hit-tests the window at the pointer, skipping GhostElement objects so the ghost under
        /// the cursor is not reported. When called with no args the target becomes null, so only
        /// Leave fires on the last element.
        /// </summary>
        private void UpdateLastEnteredElement(MouseEventArgs args = null)
        {
            Window window = this.GetParent<Window>();
            DependencyObject element = args != null ? HitTestHelper.HitTestSingle(window, args.GetPosition(window), o => !(o is GhostElement)) : null;
            // A hit that is not a UIElement is lifted to its nearest UIElement ancestor, since
            // RaiseEvent needs a UIElement.
            UIElement ancestor = element as UIElement ?? element?.GetParent<UIElement>();

            // When the target changes, Leave is raised on the old element before Enter on the new
            // one; the null cases are skipped inside the On methods.
            if (m_LastEnteredElement != ancestor)
            {
                OnPreviewReorderLeave(m_LastEnteredElement);
                OnReorderLeave(m_LastEnteredElement);

                m_LastEnteredElement = ancestor;

                OnPreviewReorderEnter(m_LastEnteredElement);
                OnReorderEnter(m_LastEnteredElement);
            }
        }

        /// <summary>
        /// Returns false when RenderTransform is no longer a group, or index 0 holds some other
        /// transform type.
        /// </summary>
        public bool TryGetTranslateTransform(out TranslateTransform transform)
        {
            TransformGroup group = RenderTransform as TransformGroup;

            transform = group?.Children[0] as TranslateTransform;

            return transform != null;
        }

        /// <summary>
        /// Returns false when RenderTransform is no longer a group, or index 1 holds some other
        /// transform type.
        /// </summary>
        public bool TryGetScaleTransform(out ScaleTransform transform)
        {
            TransformGroup group = RenderTransform as TransformGroup;

            transform = group?.Children[1] as ScaleTransform;

            return transform != null;
        }

        // ------------------------------------------------------------------------------------------------------------

        public static void AddPreviewReorderBeginHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(PreviewReorderBeginEvent, handler);
        }

        /// <summary>
        /// These static add and remove helpers work on any DependencyObject, but targets that are
        /// not a UIElement are ignored without error.
        /// </summary>
        public static void RemovePreviewReorderBeginHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(PreviewReorderBeginEvent, handler);
        }

        public static void AddReorderBeginHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(ReorderBeginEvent, handler);
        }

        public static void RemoveReorderBeginHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(ReorderBeginEvent, handler);
        }

        public static void AddPreviewReorderContinueHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(PreviewReorderContinueEvent, handler);
        }

        public static void RemovePreviewReorderContinueHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(PreviewReorderContinueEvent, handler);
        }

        public static void AddReorderContinueHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(ReorderContinueEvent, handler);
        }

        public static void RemoveReorderContinueHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(ReorderContinueEvent, handler);
        }

        public static void AddPreviewReorderEndHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(PreviewReorderEndEvent, handler);
        }

        public static void RemovePreviewReorderEndHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(PreviewReorderEndEvent, handler);
        }

        public static void AddReorderEndHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(ReorderEndEvent, handler);
        }

        public static void RemoveReorderEndHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(ReorderEndEvent, handler);
        }

        public static void AddPreviewReorderBreakHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(PreviewReorderBreakEvent, handler);
        }

        public static void RemovePreviewReorderBreakHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(PreviewReorderBreakEvent, handler);
        }

        public static void AddReorderBreakHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(ReorderBreakEvent, handler);
        }

        public static void RemoveReorderBreakHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(ReorderBreakEvent, handler);
        }

        /// <summary>
        /// Enter and Leave are raised on the hit element itself, so a drop target subscribes
        /// through these helpers on itself or an ancestor.
        /// </summary>
        public static void AddPreviewReorderEnterHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(PreviewReorderEnterEvent, handler);
        }

        public static void RemovePreviewReorderEnterHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(PreviewReorderEnterEvent, handler);
        }

        public static void AddReorderEnterHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(ReorderEnterEvent, handler);
        }

        public static void RemoveReorderEnterHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(ReorderEnterEvent, handler);
        }

        public static void AddPreviewReorderLeaveHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(PreviewReorderLeaveEvent, handler);
        }

        public static void RemovePreviewReorderLeaveHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(PreviewReorderLeaveEvent, handler);
        }

        public static void AddReorderLeaveHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.AddHandler(ReorderLeaveEvent, handler);
        }

        public static void RemoveReorderLeaveHandler(DependencyObject o, RoutedEventHandler handler)
        {
            (o as UIElement)?.RemoveHandler(ReorderLeaveEvent, handler);
        }

        // ------------------------------------------------------------------------------------------------------------

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Read again on each template change; a null result means the hot point check is
            // skipped.
            ReorderingHotPointPart = this.GetTemplateChild("PART_ReorderingHotPoint") as FrameworkElement;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs args)
        {
            // The press position is stored relative to this parent, the same space later used for
            // the ghost's position.
            UIElement parentElement = VisualParent as UIElement;

            // If Focus returns false, keyboard focus is tried directly, so Escape can still reach
            // OnKeyDown during a drag.
            if (!Focus())
            {
                Keyboard.Focus(this);
            }

            // A press while a press or drag is already in progress is ignored, as is any press
            // when the item is not reorderable.
            if (!IsMouseCaptured && !m_ReorderingPosition.HasValue && args.LeftButton == MouseButtonState.Pressed && IsReorderable)
            {
                if (!UseReorderingHotPoint || ReorderingHotPointPart == null || ReorderingHotPointPart.IsMouseOver)
                {
                    // Only the mouse capture happens here; the drag itself starts later in
                    // OnMouseMove. If capture fails, nothing is stored.
                    if (CaptureMouse())
                    {
                        m_ReorderingPosition = args.GetPosition(parentElement);
                        m_AbsoluteDragStartPosition = args.GetPosition(null);
                        args.Handled = true;
                    }
                }
            }

            // The base runs even when the event was marked handled; for a plain click, selection
            // is set in OnMouseLeftButtonUp.
            base.OnMouseLeftButtonDown(args);
        }

        protected override void OnMouseMove(MouseEventArgs args)
        {
            base.OnMouseMove(args);
            UIElement parentElement = VisualParent as UIElement;
            bool breakDrag = false;
            if (IsMouseCaptured)
            {
                // Both points must be set, so moves after a cancel or before any captured press do
                // nothing.
                if (m_ReorderingPosition.HasValue && m_AbsoluteDragStartPosition.HasValue)
                {
                    Point absoluteDragStartPosition = m_AbsoluteDragStartPosition.GetValueOrDefault();
                    if (m_GhostElement == null)
                    {
                        Point currentAbsolutePosition = args.GetPosition(null);
                        double dragXDistance = Math.Abs(currentAbsolutePosition.X - absoluteDragStartPosition.X);
                        double dragYDistance = Math.Abs(currentAbsolutePosition.Y - absoluteDragStartPosition.Y);
                        // Either axis may cross its threshold. For example, with both thresholds
                        // at 4, a move of 3 right and 5 down passes on the vertical test.
                        if (SystemParameters.MinimumHorizontalDragDistance <= dragXDistance ||
                            SystemParameters.MinimumVerticalDragDistance <= dragYDistance)
                        {
                            Point currenPosition = args.GetPosition(this);
                            // The drag begins only if the pointer is still within the item's own
                            // bounds when the threshold is crossed.
                            if (0.0 <= currenPosition.X && currenPosition.X <= ActualWidth &&
                                0.0 <= currenPosition.Y && currenPosition.Y <= ActualHeight)
                            {
                                OnPreviewReorderBegin();
                                OnReorderBegin();

                                // The ghost is built from an image of this item, placed on the
                                // layer from GetAdornerLayer, and offset by the pointer position
                                // within the item.
                                m_GhostElement = GhostElement.CreateNew(parentElement, GetAdornerLayer(), GhostElement.CreateElementImage(this), args.GetPosition(this), 1.0);

                                // Raises the first Enter for whatever lies under the pointer at
                                // drag start.
                                UpdateLastEnteredElement(args);
                            } else
                            {
                                // Releasing capture here runs OnLostMouseCapture while the press
                                // point is still set; with no ghost yet, that only clears state,
                                // so no Break events fire.
                                ReleaseMouseCapture();

                                m_ReorderingPosition = null;
                                m_AbsoluteDragStartPosition = null;
                                
                                // In this case the move is left unhandled, so other handlers still
                                // see it.
                                breakDrag = true;
                            }
                        }
                    } else
                    {
                        OnPreviewReorderContinue();
                        OnReorderContinue();

                        // The ghost follows the pointer in the visual parent's space, matching
                        // where the press point was stored.
                        m_GhostElement.CurrentPosition = args.GetPosition(parentElement);

                        UpdateLastEnteredElement(args);
                    }

                    if (!breakDrag) args.Handled = true;
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs args)
        {
            base.OnMouseLeftButtonUp(args);

            bool normalClick = false;

            // Checks that this item holds the capture from its own press, not just any capture.
            if (IsMouseCaptured && m_ReorderingPosition is Point)
            {
                if (m_GhostElement != null)
                {
                    // Raises Leave on the last target before the End events, so a target sees
                    // Leave and then End.
                    UpdateLastEnteredElement(null);

                    m_GhostElement.Hide();
                    m_GhostElement = null;

                    OnPreviewReorderEnd();
                    OnReorderEnd();
                } else
                {
                    // Press and release without crossing the drag distance count as a plain click.
                    normalClick = true;
                }

                // Clearing the press point before ReleaseMouseCapture makes the resulting
                // OnLostMouseCapture call do nothing.
                m_ReorderingPosition = null;
                m_AbsoluteDragStartPosition = null;

                args.Handled = true;

                ReleaseMouseCapture();
            }

            if (normalClick)
            {
                // Selection is set after capture is released.
                IsSelected = true;
            }
        }

        protected override void OnLostMouseCapture(MouseEventArgs args)
        {
            base.OnLostMouseCapture(args);

            // The release and Escape paths clear the press point before releasing capture, so this
            // block acts only when capture is lost some other way, or from the cancel in
            // OnMouseMove.
            if (m_ReorderingPosition is Point)
            {
                // Break fires only when a ghost was shown; a pending press that never became a
                // drag is cleared without events.
                if (m_GhostElement != null)
                {
                    UpdateLastEnteredElement(null);

                    m_GhostElement.Hide();
                    m_GhostElement = null;

                    OnPreviewReorderBreak();
                    OnReorderBreak();
                }

                m_ReorderingPosition = null;
                m_AbsoluteDragStartPosition = null;

                args.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs args)
        {
            // Escape acts only while this item holds capture from its own press; otherwise the key
            // goes to the base unchanged.
            if (args.Key == Key.Escape && IsMouseCaptured && m_ReorderingPosition is Point)
            {
                if (m_GhostElement != null)
                {
                    // As on release, Leave reaches the last target before the Break events.
                    UpdateLastEnteredElement(null);

                    m_GhostElement.Hide();
                    m_GhostElement = null;

                    OnPreviewReorderBreak();
                    OnReorderBreak();
                }

                // The press point is cleared before ReleaseMouseCapture, so OnLostMouseCapture
                // does not run its block a second time.
                m_ReorderingPosition = null;
                m_AbsoluteDragStartPosition = null;

                args.Handled = true;

                ReleaseMouseCapture();
            }

            base.OnKeyDown(args);
        }

        /// <summary>
        /// Sets IsEndingItem true exactly when the new data context is a
        /// ReorderableItemCollection.EndingItem, and false for any other value, including null.
        /// </summary>
        private static void DataContextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as ReorderableListBoxItem).Maybe(o => o.IsEndingItem = args.NewValue is ReorderableItemCollection.EndingItem);
        }

        /// <summary>
        /// Each On method raises its event with this item as source; they are virtual, so a
        /// subclass can change or add to what each stage does.
        /// </summary>
        protected virtual void OnPreviewReorderBegin()
        {
            RaiseEvent(new RoutedEventArgs(PreviewReorderBeginEvent, this));
        }

        protected virtual void OnReorderBegin()
        {
            RaiseEvent(new RoutedEventArgs(ReorderBeginEvent, this));
        }

        protected virtual void OnPreviewReorderContinue()
        {
            RaiseEvent(new RoutedEventArgs(PreviewReorderContinueEvent, this));
        }

        protected virtual void OnReorderContinue()
        {
            RaiseEvent(new RoutedEventArgs(ReorderContinueEvent, this));
        }

        protected virtual void OnPreviewReorderEnd()
        {
            RaiseEvent(new RoutedEventArgs(PreviewReorderEndEvent, this));
        }

        protected virtual void OnReorderEnd()
        {
            RaiseEvent(new RoutedEventArgs(ReorderEndEvent, this));
        }

        protected virtual void OnPreviewReorderBreak()
        {
            RaiseEvent(new RoutedEventArgs(PreviewReorderBreakEvent, this));
        }

        protected virtual void OnReorderBreak()
        {
            RaiseEvent(new RoutedEventArgs(ReorderBreakEvent, this));
        }

        /// <summary>
        /// Raised on the given target with the target as source; a null target, meaning nothing was
        /// hit, raises nothing.
        /// </summary>
        protected virtual void OnPreviewReorderEnter(UIElement element)
        {
            element?.RaiseEvent(new RoutedEventArgs(PreviewReorderEnterEvent, element));
        }

        protected virtual void OnReorderEnter(UIElement element)
        {
            element?.RaiseEvent(new RoutedEventArgs(ReorderEnterEvent, element));
        }

        /// <summary>
        /// Called with the previous target before m_LastEnteredElement is replaced, so Leave
        /// reaches the element being left.
        /// </summary>
        protected virtual void OnPreviewReorderLeave(UIElement element)
        {
            element?.RaiseEvent(new RoutedEventArgs(PreviewReorderLeaveEvent, element));
        }

        protected virtual void OnReorderLeave(UIElement element)
        {
            element?.RaiseEvent(new RoutedEventArgs(ReorderLeaveEvent, element));
        }
    }
}
