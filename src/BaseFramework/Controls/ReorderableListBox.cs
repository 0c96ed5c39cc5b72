/*
 * Extends ListBox with drag-and-drop reordering. Each ReorderableListBoxItem container raises
 * ReorderBegin, ReorderContinue, ReorderEnd and ReorderBreak, and the list answers by telling its
 * ReorderableStackPanel template part which element is dragged and which is hovered; on a drop it
 * moves the data item within its ReorderableItemCollection. Lists that share a SharingGroupName
 * are tracked by a static registry while they are loaded, so a drag that starts in one list can
 * pick a hover target in any list of the group and end with a move, or with a remove and an insert
 * across collections. ItemsSource, ItemTemplate and ItemTemplateSelector are coerced into the
 * Reorderable wrapper types. A DispatcherTimer repeats scrolling while the pointer stays beyond
 * the list's edge. One drag must run Begin first, then any number of Continue calls, then End or
 * Break: only Begin records the dragged item, and End and Break clear it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using System;

namespace BaseFramework.Controls
{
    /// <summary>
    /// The template must hold a ReorderableStackPanel named PART_Panel. OnApplyTemplate stores it,
    /// and every reordering step writes its dragged and hovered elements into it.
    /// </summary>
    [TemplatePart(Name = "PART_Panel", Type = typeof(ReorderableStackPanel))]
    public class ReorderableListBox : ListBox
    {
        #region Constructor

        /// <summary>
        /// Each instance owns its scroll timer and starts with no drag in progress and scrolling
        /// allowed. Connect subscribes to Loaded and Unloaded, so a list belongs to a sharing group
        /// only while it is loaded.
        /// </summary>
        public ReorderableListBox()
        {
            m_ScrollTimer = new DispatcherTimer();
            m_ReorderingObject = null;
            m_ReorderHoveringObject = null;
            m_CanScroll = true;

            // Tick is subscribed only here; TryScroll only changes Interval and restarts the
            // timer.
            m_ScrollTimer.Tick += ScrollTimer_Tick;

            SharingEngine.Connect(this);
        }
        /// <summary>
        /// Registers the dependency properties once for the type and overrides ItemsControl
        /// metadata, so that values given to ItemsSource, ItemTemplate and ItemTemplateSelector
        /// pass through the coerce callbacks further down.
        /// </summary>
        static ReorderableListBox()
        {
            // Override of default style key
            PropertyMetadata defaultStyleKeyMetadata = new FrameworkPropertyMetadata(typeof(ReorderableListBox));
            // Makes style lookup use a style keyed to ReorderableListBox instead of the ListBox
            // one.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ReorderableListBox), defaultStyleKeyMetadata);

            // Configure dependency properties
            PropertyMetadata orientationMetadata = new FrameworkPropertyMetadata(Orientation.Vertical,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);
            // Orientation picks the axis TryScroll watches: Horizontal checks the left and right
            // edges, Vertical checks the top and bottom.
            OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation),
                typeof(ReorderableListBox), orientationMetadata);

            PropertyMetadata useReorderingHotPointMetadata = new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender,
                UseReorderingHotPointPropertyChanged);
            // A change is pushed to containers that already exist by
            // UseReorderingHotPointPropertyChanged; containers created later copy the value in
            // GetContainerForItemOverride.
            UseReorderingHotPointProperty = DependencyProperty.Register("UseReorderingHotPoint", typeof(bool),
                typeof(ReorderableListBox), useReorderingHotPointMetadata);

            PropertyMetadata sharingGroupNameMetadata = new FrameworkPropertyMetadata(null, SharingGroupNamePropertyChanged);
            // Defaults to null, which means no group: TryGetGroup fails and reordering stays
            // within this list.
            SharingGroupNameProperty = DependencyProperty.Register("SharingGroupName", typeof(string), typeof(ReorderableListBox),
                sharingGroupNameMetadata);

            PropertyMetadata isReorderingMetadata = new FrameworkPropertyMetadata(false);
            // IsReordering and ReorderingElement are read-only to callers. Only DoBegin, DoEnd and
            // DoBreak set them, through the private keys.
            s_IsReorderingPropertyKey = DependencyProperty.RegisterReadOnly("IsReordering", typeof(bool), typeof(ReorderableListBox),
                isReorderingMetadata);
            IsReorderingProperty = s_IsReorderingPropertyKey.DependencyProperty;

            PropertyMetadata reorderingElementMetadata = new FrameworkPropertyMetadata(null);
            s_ReorderingElementPropertyKey = DependencyProperty.RegisterReadOnly("ReorderingElement", typeof(ReorderableListBoxItem),
                typeof(ReorderableListBox), reorderingElementMetadata);
            ReorderingElementProperty = s_ReorderingElementPropertyKey.DependencyProperty;

            PropertyMetadata beginFrozenElementCountMetadata = new FrameworkPropertyMetadata(0);
            // BeginFrozenElementCount and EndFrozenElementCount are only read in
            // PrepareContainerForItemOverride. There is no change callback, so a new value does
            // not revisit containers that are already prepared.
            BeginFrozenElementCountProperty = DependencyProperty.Register("BeginFrozenElementCount", typeof(int), typeof(ReorderableListBox),
                beginFrozenElementCountMetadata);

            PropertyMetadata endFrozenElementCountMetadata = new FrameworkPropertyMetadata(0);
            EndFrozenElementCountProperty = DependencyProperty.Register("EndFrozenElementCount", typeof(int), typeof(ReorderableListBox),
                endFrozenElementCountMetadata);

            PropertyMetadata allowIndirectDropMetadata = new FrameworkPropertyMetadata(false);
            // AllowIndirectDrop lets a list in a group take the drop even when its panel reports
            // no hovered element; its last container then serves as the hover target.
            AllowIndirectDropProperty = DependencyProperty.Register("AllowIndirectDrop", typeof(bool), typeof(ReorderableListBox),
                allowIndirectDropMetadata);

            // The default ItemsSource is null, so lists that never set ItemsSource do not share
            // one collection object.
            PropertyMetadata itemsSourceMetadata = new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender,
                null, CoerceItemsSourcePropertyValue);
            ItemsControl.ItemsSourceProperty.OverrideMetadata(typeof(ReorderableListBox), itemsSourceMetadata);

            PropertyMetadata itemTemplateMetadata = new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender,
                null, CoerceItemTemplatePropertyValue);
            ItemsControl.ItemTemplateProperty.OverrideMetadata(typeof(ReorderableListBox), itemTemplateMetadata);

            // The default selector instance is created only once, here, so every list that never
            // assigns ItemTemplateSelector shares the same ReorderableDataTemplateSelector object.
            PropertyMetadata itemTemplateSelectorMetadata = new FrameworkPropertyMetadata(new ReorderableDataTemplateSelector(),
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender,
                null, CoerceItemTemplateSelectorPropertyValue);
            ItemsControl.ItemTemplateSelectorProperty.OverrideMetadata(typeof(ReorderableListBox), itemTemplateSelectorMetadata);
        }

        #endregion

        #region Private Parts - Static

        /// <summary>
        /// Maps sharing group names to the loaded lists using them. It is static, so lists in
        /// different windows of the same process that use the same name join one group.
        /// </summary>
        private static class SharingEngine
        {
            #region Members - Static

            /// <summary>
            /// Holds only non-empty groups: AddToGroup creates an entry on the first join, and
            /// RemoveFromGroup deletes it when its last list leaves.
            /// </summary>
            private static readonly Dictionary<string, SharingGroup> s_SharingGroups;

            #endregion

            #region Constructor - Static

            static SharingEngine()
            {
                s_SharingGroups = new Dictionary<string, SharingGroup>();
            }

            #endregion

            #region Methods

            /// <summary>
            /// Returns false for a null or unknown name. It always assigns group, which is null in
            /// those cases.
            /// </summary>
            public static bool TryGetGroup(string name, out SharingGroup group)
            {
                if (name == null || !s_SharingGroups.TryGetValue(name, out group))
                    group = null;

                return (group != null);
            }

            /// <summary>
            /// Called once per list from its constructor. Membership itself is added by the Loaded
            /// handler and removed by the Unloaded handler.
            /// </summary>
            public static void Connect(ReorderableListBox element)
            {
                element.Loaded += Element_Loaded;
                element.Unloaded += Element_Unloaded;
            }

            /// <summary>
            /// A null name joins nothing. The Contains check keeps a list from appearing twice when
            /// Loaded fires again; without it the reordering loops would visit that list twice.
            /// </summary>
            public static void AddToGroup(string name, ReorderableListBox element)
            {
                if (name != null)
                {
                    if (!s_SharingGroups.TryGetValue(name, out SharingGroup group))
                    {
                        group = new SharingGroup();
                        s_SharingGroups.Add(name, group);
                    }

                    if (!group.Elements.Contains(element))
                        group.Elements.Add(element);
                }
            }

            /// <summary>
            /// Returns true only when the list was a member. An empty group is dropped, so a later
            /// AddToGroup starts a fresh group with Caller and Active unset.
            /// </summary>
            public static bool RemoveFromGroup(string name, ReorderableListBox element)
            {
                bool result = false;

                if (name != null && s_SharingGroups.TryGetValue(name, out SharingGroup group))
                {
                    result = group.Elements.Remove(element);

                    if (group.Elements.Count == 0)
                        s_SharingGroups.Remove(name);
                }

                return result;
            }

            #endregion

            #region Events handlers

            private static void Element_Loaded(object sender, RoutedEventArgs args)
            {
                if (sender is ReorderableListBox element)
                {
                    // The name is read at load time. A name set before loading is picked up here,
                    // because SharingGroupNamePropertyChanged skips lists that are not loaded.
                    AddToGroup(element.SharingGroupName, element);
                }
            }

            private static void Element_Unloaded(object sender, RoutedEventArgs args)
            {
                if (sender is ReorderableListBox element)
                {
                    // Uses the current name, which matches the group that was joined, because
                    // SharingGroupNamePropertyChanged moves the list whenever the name changes.
                    RemoveFromGroup(element.SharingGroupName, element);
                }
            }
            #endregion
            #region Sub-classes - Static

            /// <summary>
            /// State for one drag within a named group: the member lists, which list started the
            /// drag and which list currently holds it.
            /// </summary>
            public class SharingGroup
            {
                #region Members

                /// <summary>
                /// Lists are kept in join order. The reordering loops search front to back, so
                /// lists that joined earlier win ties.
                /// </summary>
                private readonly List<ReorderableListBox> m_Elements;

                /// <summary>
                /// Caller is the list whose item is being dragged. The scroll timer checks its
                /// m_ReorderingObject to know whether a drag is still running.
                /// </summary>
                private ReorderableListBox m_Caller;
                /// <summary>
                /// Active is the list that holds the current hover target, and the only one whose
                /// timer keeps scrolling. DoEnd and DoBreak reset both Caller and Active to null.
                /// </summary>
                private ReorderableListBox m_Active;

                #endregion

                #region Properties

                public List<ReorderableListBox> Elements
                {
                    get { return m_Elements; }
                }

                public ReorderableListBox Caller
                {
                    get { return m_Caller; }
                    set { m_Caller = value; }
                }

                public ReorderableListBox Active
                {
                    get { return m_Active; }
                    set { m_Active = value; }
                }

                #endregion

                #region Constructor

                public SharingGroup()
                {
                    m_Elements = new List<ReorderableListBox>();
                    m_Caller = null;
                    m_Active = null;
                }

                #endregion
            }
            #endregion
        }
        #endregion

        #region Private Parts

        /// <summary>
        /// Drives repeated auto-scroll: TryScroll starts it, and ScrollTimer_Tick stops it and
        /// calls TryScroll again while the drag lasts.
        /// </summary>
        private readonly DispatcherTimer m_ScrollTimer;

        private ReorderableStackPanel m_PanelPart;

        /// <summary>
        /// The data item (the DataContext of the dragged container) being moved. DoBegin sets it on
        /// the list where the drag starts, and DoEnd or DoBreak clears it; in a group, only the
        /// Caller holds it.
        /// </summary>
        private object m_ReorderingObject;
        /// <summary>
        /// The data item of the hover target. In a group, only the Active list holds a non-null
        /// value, which is how DoEnd finds the list that receives the drop.
        /// </summary>
        private object m_ReorderHoveringObject;

        /// <summary>
        /// Lets TryScroll move at most once per timer interval. TryScroll clears it and every tick
        /// sets it again.
        /// </summary>
        private bool m_CanScroll;

        #endregion

        #region Properties

        private ReorderableStackPanel PanelPart
        {
            get => m_PanelPart;
            set => m_PanelPart = value;
        }
        #endregion

        #region Attached Properties

        /// <summary>
        /// Gets or sets a value defining whether
        /// the element stacking is vertical or horizontal
        /// </summary>
        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public bool UseReorderingHotPoint
        {
            get => (bool)GetValue(UseReorderingHotPointProperty);
            set => SetValue(UseReorderingHotPointProperty, value);
        }

        /// <summary>
        /// Gets or sets a value representing the drag and drop
        /// reordering sharing group name. Items can only be
        /// drag and dropped between items belonging to the same
        /// sharing group. If there is no sharing group, drag
        /// and drop reordering is limited to the said element.
        /// </summary>
        public string SharingGroupName
        {
            get => (string)GetValue(SharingGroupNameProperty);
            set => SetValue(SharingGroupNameProperty, value);
        }
        /// <summary>
        /// Set to true by DoBegin and back to false by DoEnd or DoBreak, on the list whose item is
        /// dragged.
        /// </summary>
        public bool IsReordering
        {
            get => (bool)GetValue(IsReorderingProperty);
            private set => SetValue(s_IsReorderingPropertyKey, value);
        }
        /// <summary>
        /// Holds the dragged container while IsReordering is true and null otherwise.
        /// </summary>
        public ReorderableListBoxItem ReorderingElement
        {
            get => (ReorderableListBoxItem)GetValue(ReorderingElementProperty);
            private set => SetValue(s_ReorderingElementPropertyKey, value);
        }

        public int BeginFrozenElementCount
        {
            get => (int)GetValue(BeginFrozenElementCountProperty);
            set => SetValue(BeginFrozenElementCountProperty, value);
        }

        public int EndFrozenElementCount
        {
            get => (int)GetValue(EndFrozenElementCountProperty);
            set => SetValue(EndFrozenElementCountProperty, value);
        }

        public bool AllowIndirectDrop
        {
            get => (bool)GetValue(AllowIndirectDropProperty);
            set => SetValue(AllowIndirectDropProperty, value);
        }

        #endregion

        #region Attached Properties - Members

        public static readonly DependencyProperty OrientationProperty;
        public static readonly DependencyProperty UseReorderingHotPointProperty;
        public static readonly DependencyProperty SharingGroupNameProperty;

        #endregion

        #region Dependency Properties - Members

        private static readonly DependencyPropertyKey s_IsReorderingPropertyKey;
        private static readonly DependencyPropertyKey s_ReorderingElementPropertyKey;

        public static readonly DependencyProperty IsReorderingProperty;
        public static readonly DependencyProperty ReorderingElementProperty;
        public static readonly DependencyProperty BeginFrozenElementCountProperty;
        public static readonly DependencyProperty EndFrozenElementCountProperty;
        public static readonly DependencyProperty AllowIndirectDropProperty;

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            // Call the base method - Mandatory!
            base.OnApplyTemplate();

            // The as cast yields null when the template has no ReorderableStackPanel named
            // PART_Panel. The reordering methods call into PanelPart directly, so they need the
            // part to be present.
            PanelPart = GetTemplateChild("PART_Panel") as ReorderableStackPanel;
        }

        /// <summary>
        /// Falls back to the container right after the dragged one in this list: dragging the item
        /// at index 3 yields the container at index 4. With a null result the hover object stays
        /// null, and a drop moves nothing.
        /// </summary>
        private ReorderableListBoxItem GetDefaultReorderHoveringElement()
        {
            // Given the reordering element
            ReorderableListBoxItem result = null;

            if (m_ReorderingObject != null)
            {
                // Take the next sibling element
                if (ItemContainerGenerator.ContainerFromItem(m_ReorderingObject) is ReorderableListBoxItem sibling)
                {
                    // IndexFromContainer returns -1 for a container this generator does not know,
                    // which leaves the result null.
                    int index = ItemContainerGenerator.IndexFromContainer(sibling);

                    if (index != -1)
                    {
                        // ContainerFromIndex yields null past the last item or for an item that
                        // has no generated container, for example when the dragged item is last.
                        sibling = ItemContainerGenerator.ContainerFromIndex(index + 1) as ReorderableListBoxItem;

                        if (sibling != null)
                        {
                            result = sibling;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null for an empty list or when the last item has no generated container. DoBegin
        /// and DoContinue use the result as the hover target when AllowIndirectDrop selects this
        /// list.
        /// </summary>
        private ReorderableListBoxItem GetLastElement()
        {
            if (ItemContainerGenerator.Items.Count == 0)
                return null;
            else
                return ItemContainerGenerator.ContainerFromItem(ItemContainerGenerator.Items.Last()) as ReorderableListBoxItem;
        }

        /// <summary>
        /// Scrolls the inner ScrollViewer one step toward the pointer when the pointer lies beyond
        /// the list's edge along Orientation, then arms the timer so the next step waits. The
        /// farther out the pointer is, the shorter the wait.
        /// </summary>
        private void TryScroll()
        {
            // Does nothing when no ScrollViewer is found below this list.
            ScrollViewer sv = Helpers.FindChild<ScrollViewer>(this); // Inner ScrollViewer

            if (sv != null)
            {
                Point p = Mouse.GetPosition(this); // Get the mouse position relative to this
                // The bounds are this control's own render size in its own coordinates, so a
                // pointer inside them sets no direction.
                Rect r = new Rect(0, 0, RenderSize.Width, RenderSize.Height); // Get the limitations

                // Get the "scroll" amount according to the "scroll type"
                double deltaUnit = sv.CanContentScroll ? 1 : 20;

                // Prepare the scroll timer data
                double scrollDirection = 0;
                // Direction and interval both stay 0 while the pointer is inside the bounds, so
                // the scroll call below leaves the offset where it is.
                double scrollInterval = 0;

                // Prepare the magic numbers - avoid magic numbers

                // - Minimal time

                double intervalMin = 20; // Minimal tick timer interval
                // The wait shrinks linearly from intervalMax right at the edge to intervalMin at
                // distanceMax pixels or more beyond it.
                double intervalMax = 200; // Maximal tick timer interval

                // - Maximal distance

                double distanceMax = 100; // Maximal distance

                // Try to scroll
                switch (Orientation)
                {
                    case Orientation.Horizontal:
                        if (p.X < r.Left)
                        {
                            scrollDirection = -1;
                            // Example: a pointer 50 px left of the edge gives 200 - 180 * 50 / 100
                            // = 110 ms. At 100 px or farther the distance is capped, and the wait
                            // is 20 ms.
                            scrollInterval = intervalMax - (intervalMax - intervalMin) * Math.Min((r.Left - p.X), distanceMax) / distanceMax;
                        }

                        if (r.Right < p.X)
                        {
                            scrollDirection = 1;
                            // Mirror of the left case, measured past the right edge.
                            scrollInterval = intervalMax - (intervalMax - intervalMin) * Math.Min((p.X - r.Right), distanceMax) / distanceMax;
                        }

                        // m_CanScroll makes this a single shot until ScrollTimer_Tick sets it
                        // back, so pointer moves that call TryScroll in between do not scroll
                        // faster than the interval. deltaUnit is 1 offset unit when the content
                        // scrolls itself (CanContentScroll) and 20 otherwise.
                        if (deltaUnit != 0 && m_CanScroll)
                        {
                            // Single trigger
                            m_CanScroll = false;

                            // Launch the scroll timer
                            m_ScrollTimer.Interval = TimeSpan.FromMilliseconds(scrollInterval);
                            m_ScrollTimer.Start();

                            // Scroll!
                            sv.ScrollToHorizontalOffset(sv.HorizontalOffset + deltaUnit * scrollDirection);
                        }
                        break;
                    case Orientation.Vertical:
                        if (p.Y < r.Top)
                        {
                            scrollDirection = -1;
                            // Same formula along Y: a pointer 30 px above the top gives 200 - 180
                            // * 30 / 100 = 146 ms.
                            scrollInterval = intervalMax - (intervalMax - intervalMin) * Math.Min((r.Top - p.Y), distanceMax) / distanceMax;
                        }

                        if (r.Bottom < p.Y)
                        {
                            scrollDirection = 1;
                            // Mirror of the top case, measured below the bottom edge.
                            scrollInterval = intervalMax - (intervalMax - intervalMin) * Math.Min((p.Y - r.Bottom), distanceMax) / distanceMax;
                        }

                        // Same single-shot gate as in the horizontal branch.
                        if (deltaUnit != 0 && m_CanScroll)
                        {
                            // Single trigger
                            m_CanScroll = false;

                            // Launch the scroll timer
                            m_ScrollTimer.Interval = TimeSpan.FromMilliseconds(scrollInterval);
                            m_ScrollTimer.Start();

                            // Scroll!
                            sv.ScrollToVerticalOffset(sv.VerticalOffset + deltaUnit * scrollDirection);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Every container is a ReorderableListBoxItem, which the reorder event wiring in
        /// PrepareContainerForItemOverride depends on. UseReorderingHotPoint is copied here for
        /// containers generated after the property last changed.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ReorderableListBoxItem()
            {
                // Initialize properties that cannot be coerced in PrepareContainerForItemOverride
                UseReorderingHotPoint = UseReorderingHotPoint
            };
        }

        /// <summary>
        /// Wires the container's four reorder events to this list, so a drag of any item is handled
        /// by the list that generated its container.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject o, object item)
        {
            // Initialize the container
            base.PrepareContainerForItemOverride(o, item);

            if (o is ReorderableListBoxItem element)
            {
                int index = ItemContainerGenerator.IndexFromContainer(o);

                // An item can be dragged only when its index lies in [BeginFrozenElementCount,
                // Count - 1 - EndFrozenElementCount - 1]: the last item is the collection's
                // EndingItem, which always stays fixed. With 10 items (9 from the source and the
                // EndingItem), Begin = 2 and End = 1 that is indexes 2 to 7. The
                // index is read once, when the container is prepared, so later inserts or removals
                // do not recompute it for existing containers.
                element.IsReorderable = (BeginFrozenElementCount <= index && index <= (ItemContainerGenerator.Items.Count - 1) - EndFrozenElementCount - 1);
                // Handlers are added each time a container is prepared.
                // ClearContainerForItemOverride removes them, so a container that is prepared
                // again does not end up subscribed twice.
                element.ReorderBegin += Element_ReorderBegin;
                element.ReorderContinue += Element_ReorderContinue;
                element.ReorderEnd += Element_ReorderEnd;
                element.ReorderBreak += Element_ReorderBreak;
            }
        }

        /// <summary>
        /// Undoes PrepareContainerForItemOverride: restores IsReorderable to its registered default
        /// and detaches the handlers, so a container that is cleared stops driving this list.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject o, object item)
        {
            // Clear the container
            base.ClearContainerForItemOverride(o, item);

            if (o is ReorderableListBoxItem element)
            {
                element.IsReorderable = (bool)ReorderableListBoxItem.IsReorderableProperty.DefaultMetadata.DefaultValue;
                element.ReorderBegin -= Element_ReorderBegin;
                element.ReorderContinue -= Element_ReorderContinue;
                element.ReorderEnd -= Element_ReorderEnd;
                element.ReorderBreak -= Element_ReorderBreak;
            }
        }

        /// <summary>
        /// Keeps the newly selected item visible. When the selection is cleared, SelectedItem is
        /// null and nothing scrolls.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            base.OnSelectionChanged(args);

            if (SelectedItem != null)
            {
                ScrollIntoView(SelectedItem);
            }
        }

        #endregion

        #region Events handlers - Static

        /// <summary>
        /// Only containers that already exist are updated. Items without a container are skipped
        /// and get the value in GetContainerForItemOverride when their container is created.
        /// </summary>
        private static void UseReorderingHotPointPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is ReorderableListBox self)
            {
                foreach (object item in self.ItemContainerGenerator.Items)
                {
                    if (self.ItemContainerGenerator.ContainerFromItem(item) is ReorderableListBoxItem container)
                        container.UseReorderingHotPoint = (bool)args.NewValue;
                }
            }
        }

        /// <summary>
        /// Leaves the old group (a null old name does nothing) and joins the new one only when
        /// loaded; an unloaded list joins later through the Loaded handler. Setting the name to
        /// null leaves the list in no group.
        /// </summary>
        private static void SharingGroupNamePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is ReorderableListBox element)
            {
                SharingEngine.RemoveFromGroup(args.OldValue as string, element);
                if (element.IsLoaded)
                    SharingEngine.AddToGroup(args.NewValue as string, element);
            }
        }
        #endregion

        #region Coerce Values - Static

        /// <summary>
        /// Wraps any assigned value that is not already a ReorderableItemCollection, null included,
        /// in a new one; DoEnd's type checks depend on this. Assigning the same
        /// ReorderableItemCollection to two lists makes them share one collection, which DoEnd
        /// handles with Move.
        /// </summary>
        private static object CoerceItemsSourcePropertyValue(DependencyObject o, object value)
        {
            if (value == null || value is ReorderableItemCollection == false)
                value = new ReorderableItemCollection(value as System.Collections.IEnumerable);

            return value;
        }

        /// <summary>
        /// A non-null template is handed to a new ReorderableDataTemplateSelector that is set as
        /// ItemTemplateSelector, and ItemTemplate itself is coerced to null, so templates are
        /// chosen through the selector. This replaces any selector assigned before.
        /// </summary>
        private static object CoerceItemTemplatePropertyValue(DependencyObject o, object value)
        {
            if (value != null)
            {
                o.SetValue(ItemTemplateSelectorProperty, new ReorderableDataTemplateSelector(value as DataTemplate));
                value = null;
            }

            return value;
        }

        /// <summary>
        /// A plain selector or null is wrapped in a ReorderableDataTemplateSelector. An existing
        /// one, such as the one built by CoerceItemTemplatePropertyValue, passes through unchanged.
        /// </summary>
        private static object CoerceItemTemplateSelectorPropertyValue(DependencyObject o, object value)
        {
            if (value == null || value is ReorderableDataTemplateSelector == false)
                value = new ReorderableDataTemplateSelector(value as DataTemplateSelector);

            return value;
        }

        #endregion

        #region Reordering Logic

        /// <summary>
        /// Starts a drag for container o: sets IsReordering, records the dragged data item, and
        /// computes the first hover target either across the sharing group or within this list.
        /// </summary>
        private void DoBegin(ReorderableListBoxItem o)
        {
            // Process the drag initiation

            IsReordering = true;
            ReorderingElement = o;
            #region Shared reordering handling

            if (SharingEngine.TryGetGroup(SharingGroupName, out SharingEngine.SharingGroup group))
            {
                // This list is both Caller and Active until the search below finds another list.
                group.Caller = this;
                group.Active = this;

                // Sharing engine

                m_ReorderingObject = o.DataContext;

                // Set ReorderingElement on all participants
                foreach (ReorderableListBox element in group.Elements)
                {
                    // Every panel in the group is told about the dragged container, including the
                    // panels of lists that do not own it.
                    element.PanelPart.ReorderingElement = o;
                }

                // Find the first element that knows how to ReorderHover
                ReorderableListBoxItem sibling = null;

                // Lists are searched in join order and the loop stops at the first hit. So a list
                // earlier in the group with AllowIndirectDrop wins over a later list whose panel
                // does report a hovered element.
                foreach (ReorderableListBox element in group.Elements)
                {
                    if (element.PanelPart.TryGetReorderHoveringElement(out var temporary))
                    {
                        sibling = (ReorderableListBoxItem)temporary;
                        group.Active = element;
                        break;
                    }
                    // Use AllowIndirectDrop as tie breaker
                    else if (element.AllowIndirectDrop == true)
                    {
                        sibling = element.GetLastElement();
                        group.Active = element;
                        break;
                    }
                }

                // Undefined ReorderHovering
                // - ReorderingElement is within a group that handles SharingGroupName of item sharing
                // - "Fake" ReorderHovering behavior = internal item moving
                if (sibling == null)
                {
                    // No list took the drag, so the target falls back to the next sibling in this
                    // list. That sibling is null when the dragged item is the last one.
                    sibling = GetDefaultReorderHoveringElement();
                    group.Active = this;
                }

                // Set ReorderHoveringElement and ReorderHoveringObject for active
                foreach (ReorderableListBox element in group.Elements)
                {
                    // Only the Active list keeps a hover object, which DoEnd uses to pick the list
                    // that receives the drop. All panels still receive the same hover element and
                    // remeasure.
                    element.m_ReorderHoveringObject = element == group.Active ? sibling?.DataContext : null;
                    element.PanelPart.ReorderHoveringElement = sibling;
                    element.PanelPart.InvalidateMeasure();
                }

                // Final touch, scroll if we can
                group.Active.TryScroll();
            }
            else
            #endregion
            #region Non-shared reordering handling
            {
                // Non-shared path: the same steps against this list's panel only, using the
                // panel's own hover element or else the next sibling.
                m_ReorderingObject = o.DataContext;

                PanelPart.ReorderingElement = o;

                ReorderableListBoxItem sibling = PanelPart.TryGetReorderHoveringElement(out var temporary) ?
                    (ReorderableListBoxItem)temporary : GetDefaultReorderHoveringElement();

                // Update "our" hovering data
                m_ReorderHoveringObject = sibling?.DataContext;

                // Update panel
                PanelPart.ReorderHoveringElement = sibling;
                PanelPart.InvalidateMeasure();

                TryScroll();
            }
            #endregion
        }

        /// <summary>
        /// Called for each move during a drag. It repeats DoBegin's hover search without touching
        /// IsReordering, Caller or m_ReorderingObject, so it depends on DoBegin having run first.
        /// </summary>
        private void DoContinue(ReorderableListBoxItem o)
        {
            // Process the drag continuation
            #region Shared reordering handling

            if (SharingEngine.TryGetGroup(SharingGroupName, out SharingEngine.SharingGroup group))
            {
                // Sharing engine

                // Set ReorderingElement on all participants
                foreach (ReorderableListBox element in group.Elements)
                {
                    element.PanelPart.ReorderingElement = o;
                }

                // Find the first element that knows how to ReorderHover
                ReorderableListBoxItem sibling = null;

                foreach (ReorderableListBox element in group.Elements)
                {
                    if (element.PanelPart.TryGetReorderHoveringElement(out var temporary))
                    {
                        sibling = (ReorderableListBoxItem)temporary;
                        // Active can move to another list on any step, which also moves
                        // auto-scroll to that list's timer.
                        group.Active = element;
                        break;
                    }
                    // Use AllowIndirectDrop as tie breaker
                    else if (element.AllowIndirectDrop == true)
                    {
                        sibling = element.GetLastElement();
                        group.Active = element;
                        break;
                    }
                }

                // Undefined ReorderHovering
                // - ReorderingElement is within a group that handles SharingGroupName of item sharing
                // - "Fake" ReorderHovering behavior = internal item moving
                if (sibling == null)
                {
                    // Same fallback as in DoBegin: the next sibling in this list.
                    sibling = GetDefaultReorderHoveringElement();
                    group.Active = this;
                }

                // Set ReorderHoveringElement and ReorderHoveringObject for active
                foreach (ReorderableListBox element in group.Elements)
                {
                    // Resets the hover object on lists that are no longer Active, so only one list
                    // holds it when the drop comes.
                    element.m_ReorderHoveringObject = element == group.Active ? sibling?.DataContext : null;
                    element.PanelPart.ReorderHoveringElement = sibling;
                    element.PanelPart.InvalidateMeasure();
                }

                // Final touch, scroll if we can
                group.Active.TryScroll();
            }
            else
            #endregion
            #region Non-shared reordering handling
            {
                // Non-sharing engine

                PanelPart.ReorderingElement = o;

                ReorderableListBoxItem sibling = PanelPart.TryGetReorderHoveringElement(out var temporary) ?
                    (ReorderableListBoxItem)temporary : GetDefaultReorderHoveringElement();

                // Update "our" hovering data
                m_ReorderHoveringObject = sibling?.DataContext;

                // Update panel
                PanelPart.ReorderHoveringElement = sibling;
                PanelPart.InvalidateMeasure();

                TryScroll();
            }
            #endregion
        }

        /// <summary>
        /// Completes a drop: moves the data item if a hover target was recorded, then clears the
        /// drag state on every list and panel involved. A drop without a hover object clears the
        /// state and moves nothing.
        /// </summary>
        private void DoEnd()
        {
            // Process the drop

            #region Shared reordering handling

            if (SharingEngine.TryGetGroup(SharingGroupName, out SharingEngine.SharingGroup group))
            {
                // Sharing engine

                ReorderableListBox owner = null;

                // Only the Active list kept a non-null hover object, so the first match is the
                // list that receives the item.
                foreach (ReorderableListBox element in group.Elements)
                {
                    if (element.m_ReorderHoveringObject != null)
                    {
                        owner = element;
                        break;
                    }
                }

                if (owner != null)
                {
                    // source is this list's collection, which holds the dragged item, because the
                    // handler runs on the list that generated the item's container.
                    if (ItemsSource is ReorderableItemCollection source)
                    {
                        if (owner.ItemsSource is ReorderableItemCollection target)
                        {
                            if (ReferenceEquals(source, target))
                            {
                                // The owner's hover object is used, since the owner may be a
                                // different list bound to the same collection.
                                source.Move(m_ReorderingObject, owner.m_ReorderHoveringObject);
                            }
                            else
                            {
                                // Different collections: the item leaves this list's collection
                                // and is inserted into the owner's collection, with the owner's
                                // hover object as the reference.
                                source.Remove(m_ReorderingObject);
                                target.Insert(m_ReorderingObject, owner.m_ReorderHoveringObject);
                            }

                            // Scroll into view
                            owner.ScrollIntoView(m_ReorderingObject);
                        }
                    }
                }

                // Cleared only after the move and ScrollIntoView, which both use it.
                m_ReorderingObject = null;

                // Each panel's dragged and hovered elements are reset, and each panel is
                // remeasured, so no panel keeps laying out the finished drag.
                foreach (ReorderableListBox element in group.Elements)
                {
                    element.PanelPart.ReorderingElement = null;
                }

                foreach (ReorderableListBox element in group.Elements)
                {
                    element.m_ReorderHoveringObject = null;
                    element.PanelPart.ReorderHoveringElement = null;
                    element.PanelPart.InvalidateMeasure();
                }

                // Resetting Caller stops every group member's timer from scrolling further,
                // because ScrollTimer_Tick checks the Caller's dragged object.
                group.Caller = null;
                group.Active = null;
            }
            else
            #endregion
            #region Non-shared reordering handling
            {
                // Without a hover target, for example when the last item is dragged and no element
                // is hovered, nothing moves.
                if (m_ReorderHoveringObject != null)
                {
                    if (ItemsSource is ReorderableItemCollection source)
                    {
                        // Move gets the dragged data item and the hovered data item, both from
                        // this list's collection.
                        source.Move(m_ReorderingObject, m_ReorderHoveringObject);

                        ScrollIntoView(m_ReorderingObject);
                    }
                }

                m_ReorderingObject = null;

                PanelPart.ReorderingElement = null;

                m_ReorderHoveringObject = null;

                PanelPart.ReorderHoveringElement = null;
                PanelPart.InvalidateMeasure();
            }
            #endregion

            // Reset on this list only. In a group, these two were only ever set on the list that
            // began the drag, which is this one.
            ReorderingElement = null;
            IsReordering = false;
        }

        /// <summary>
        /// Cancels a drag: clears the same state as DoEnd without touching any collection.
        /// </summary>
        private void DoBreak()
        {
            // Process the drag cancellation

            #region Shared-reordering handling
            if (SharingEngine.TryGetGroup(SharingGroupName, out SharingEngine.SharingGroup group))
            {
                // Sharing engine

                m_ReorderingObject = null;

                foreach (ReorderableListBox element in group.Elements)
                {
                    element.PanelPart.ReorderingElement = null;
                }

                foreach (ReorderableListBox element in group.Elements)
                {
                    element.m_ReorderHoveringObject = null;
                    element.PanelPart.ReorderHoveringElement = null;
                    element.PanelPart.InvalidateMeasure();
                }

                group.Caller = null;
                group.Active = null;
            }
            else
            #endregion
            #region Non-shared reordering handling
            {
                // Non-sharing engine

                m_ReorderingObject = null;

                PanelPart.ReorderingElement = null;

                m_ReorderHoveringObject = null;

                PanelPart.ReorderHoveringElement = null;
                PanelPart.InvalidateMeasure();
            }
            #endregion

            ReorderingElement = null;
            IsReordering = false;
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Marking the event Handled stops the routed event here once this list has acted on it.
        /// </summary>
        private void Element_ReorderBegin(object sender, RoutedEventArgs args)
        {
            if (sender is ReorderableListBoxItem item)
            {
                DoBegin(item);

                args.Handled = true;
            }
        }

        private void Element_ReorderContinue(object sender, RoutedEventArgs args)
        {
            if (sender is ReorderableListBoxItem item)
            {
                DoContinue(item);

                args.Handled = true;
            }
        }

        /// <summary>
        /// The sender itself is not needed: DoEnd works from m_ReorderingObject and the hover
        /// objects recorded during the drag.
        /// </summary>
        private void Element_ReorderEnd(object sender, RoutedEventArgs args)
        {
            if (sender is ReorderableListBoxItem)
            {
                DoEnd();

                args.Handled = true;
            }
        }

        private void Element_ReorderBreak(object sender, RoutedEventArgs args)
        {
            if (sender is ReorderableListBoxItem)
            {
                DoBreak();

                args.Handled = true;
            }
        }

        /// <summary>
        /// Stopping first makes each tick a single delay. TryScroll starts the timer again, with an
        /// interval taken from the current pointer distance, if the drag is still running.
        /// </summary>
        private void ScrollTimer_Tick(object sender, EventArgs args)
        {
            if (sender is DispatcherTimer timer)
            {

                timer.Stop();
                m_CanScroll = true;

                // In a group, only the Active list keeps scrolling, and only while the Caller
                // still has a dragged item; otherwise the timer stays stopped.
                if (SharingEngine.TryGetGroup(SharingGroupName, out SharingEngine.SharingGroup group))
                {
                    if (group.Caller?.m_ReorderingObject != null && group.Active == this)
                    {
                        TryScroll();
                    }
                }
                else
                {
                    // Outside a group, the list's own dragged item shows whether the drag is still
                    // running.
                    if (m_ReorderingObject != null)
                    {
                        TryScroll();
                    }
                }
            }
        }
        #endregion
    }

    #region Attached Connector

    /// <summary>
    /// Defines an attached property through which any element can hold a reference to a
    /// ReorderableListBox. It has no change callback, so setting it only stores the value.
    /// </summary>
    public static class ReorderableListBoxConnector
    {
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static ReorderableListBox GetReorderableListBox(DependencyObject obj)
        {
            return obj.GetValue(ReorderableListBoxProperty) as ReorderableListBox;
        }

        public static void SetReorderableListBox(DependencyObject obj, ReorderableListBox value)
        {
            obj.SetValue(ReorderableListBoxProperty, value);
        }

        /// <summary>
        /// The parameterless PropertyMetadata leaves the default at null and registers no
        /// callbacks.
        /// </summary>
        public static readonly DependencyProperty ReorderableListBoxProperty =
            DependencyProperty.RegisterAttached("ReorderableListBox", typeof(ReorderableListBox), typeof(ReorderableListBoxConnector), new PropertyMetadata());
    }
    #endregion
}
