/*
 * Models one node of a tri-state check tree. Each node holds a name, a checked state (true, false
 * or null for mixed) and its child nodes. Checking a node pushes that state down through the whole
 * subtree, then raises ItemSelectionChanged so that the parent node recounts. When a child changes
 * on its own, the parent derives its state and count from its direct children in UpdateCheckState
 * and raises the same event, so every ancestor up to the root recomputes in turn. Dispose detaches
 * this node from its children and disposes them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Base view model for tree-like elements.
    /// </summary>
    public class TreeElementViewModel : ViewModel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Once set by Dispose, the commands silently do nothing, while SetCheckState and
        /// RefreshItems throw ObjectDisposedException.
        /// </summary>
        private bool m_IsDisposed;

        private RenamableViewModel m_NameViewModel;
        /// <summary>
        /// Null means the children are partly checked. Only UpdateCheckState produces null, because
        /// SetCheckState always stores true or false.
        /// </summary>
        private bool? m_IsChecked;

        private bool m_IsExpanded;

        private readonly CustomObservableCollection<TreeElementViewModel> m_Items;

        /// <summary>
        /// Counts direct children whose IsChecked is true. A child in the mixed (null) state is not
        /// counted.
        /// </summary>
        private int m_CheckedItemsCount;

        private bool m_IsHighlighted;

        private readonly bool m_IsEnabled;

        #endregion
        #region Events

        /// <summary>
        /// Occcurs when element selection was changed.
        /// </summary>
        public event EventHandler ItemSelectionChanged;

        #endregion ItemSelectionChanged event
        #region Properties

        /// <summary>
        /// Gets element renamable view model.
        /// </summary>
        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        /// <summary>
        /// Gets element selection state.
        /// </summary>
        public bool? IsChecked
        {
            get { return m_IsChecked; }
        }

        /// <summary>
        /// Gets|sets if information about the element should be highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            get
            {
                return m_IsHighlighted;
            }
            set
            {
                if (m_IsHighlighted != value)
                {
                    m_IsHighlighted = value;
                    RaisePropertyChangedEvent("IsHighlighted");
                }
            }
        }

        /// <summary>
        /// Gets element expanded state.
        /// </summary>
        public bool IsExpanded
        {
            get { return m_IsExpanded; }
            set
            {
                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Gets if element is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
        }

        /// <summary>
        /// Gets select command.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                // Each read of the property builds a new command. Running it after disposal does
                // nothing rather than throwing.
                return Cmd.Create(() =>
                {
                    if (!m_IsDisposed)
                    {
                        SetCheckState(true);
                    }
                });
            }
        }

        /// <summary>
        /// Gets deselect command.
        /// </summary>
        public ICommand DeselectCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    if (!m_IsDisposed)
                    {
                        SetCheckState(false);
                    }
                });
            }
        }

        /// <summary>
        /// Gets toggle command.
        /// </summary>
        public ICommand ToggleCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    if (!m_IsDisposed)
                    {
                        // Mixed (null) and unchecked both become checked, and only a checked node
                        // becomes unchecked. Toggling a partly checked node therefore checks its
                        // whole subtree.
                        SetCheckState(!m_IsChecked.HasValue || !m_IsChecked.Value);
                    }
                });
            }
        }

        /// <summary>
        /// Gets items collection.
        /// </summary>
        public CustomObservableCollection<TreeElementViewModel> Items
        {
            get { return m_Items; }
        }

        /// <summary>
        /// Gets selected items count.
        /// </summary>
        public int CheckedItemsCount
        {
            get { return m_CheckedItemsCount; }
        }

        #endregion
        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Element name.</param>
        /// <param name="isEnabled">If element is enabled.</param>
        /// <param name="state">Element selection state.</param>
        /// <exception cref="ParameterException">
        /// <c>name</c> must be initialized.
        /// </exception>
        public TreeElementViewModel(string name, bool isEnabled = true, bool state = false)
        {
            if (name == null)
            {
                throw new ParameterException("name", name);
            }

            m_IsDisposed = false;

            m_NameViewModel = new RenamableViewModel(name);
            m_IsChecked = state;

            // The expanded state follows isEnabled, so a disabled element starts collapsed.
            m_IsExpanded = isEnabled;

            m_Items = new CustomObservableCollection<TreeElementViewModel>();

            m_CheckedItemsCount = 0;
            m_IsHighlighted = false;

            m_IsEnabled = isEnabled;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Element name.</param>
        /// <param name="items">Child items.</param>
        /// <param name="isEnabled">If element is enabled.</param>
        /// <param name="comparer">An optional <see cref="IComparer{T}"/> implementation to use when comparing items.</param>
        /// <exception cref="ParameterException">
        /// <c>name</c> must be initialized.
        /// <c>items</c> must be initialized.
        /// <c>items</c> item must be initialized.
        /// </exception>
        public TreeElementViewModel(string name, IEnumerable<TreeElementViewModel> items, bool isEnabled = true, IComparer<TreeElementViewModel> comparer = null)
        {
            if (name == null)
            {
                throw new ParameterException("name", name);
            }
            if (items == null)
            {
                throw new ParameterException("items", items);
            }

            m_IsDisposed = false;

            m_NameViewModel = new RenamableViewModel(name);
            // This initial value is provisional: UpdateCheckState at the end of the constructor
            // replaces it with the state derived from the children.
            m_IsChecked = false;

            m_IsExpanded = true;

            m_Items = new CustomObservableCollection<TreeElementViewModel> { Sort = comparer };

            m_CheckedItemsCount = 0;
            m_IsHighlighted = false;

            m_IsEnabled = isEnabled;

            // A null entry throws after the earlier items have already been subscribed and added
            // to the collection.
            foreach (TreeElementViewModel item in items)
            {
                if (item == null)
                {
                    throw new ParameterException("items", items);
                }

                // Subscribing here makes any later selection change in this child trigger a
                // recount of this node.
                item.ItemSelectionChanged += Item_ItemSelectionChanged;
                m_Items.Add(item);
            }

            // The collection is refreshed once, after every child has been added, rather than on
            // each Add.
            m_Items.Refresh();
            // Derives the initial state and count from the children. The event this raises has no
            // subscribers yet, because the parent can only subscribe after construction.
            UpdateCheckState();
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                foreach (TreeElementViewModel item in m_Items)
                {
                    // Unsubscribing before the child is disposed keeps this node from handling
                    // further events raised by that child.
                    item.ItemSelectionChanged -= Item_ItemSelectionChanged;

                    switch (item)
                    {
                        case PredictiveAccessPointGroupViewModel g: g.Dispose();
                            break;
                        case PredictiveAccessPointGroupElementViewModel e: e.Dispose();
                            break;
                        case PredictiveAccessPointLevelViewModel l: l.Dispose();
                            break;
                    }

                    item.Dispose();
                }

                m_Items.Clear();

                // After disposal, NameViewModel returns null.
                m_NameViewModel = null;

                m_IsDisposed = true;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Sets element selection state.
        /// </summary>
        /// <param name="state">Element selection state.</param>
        /// <exception cref="ObjectDisposedException">Object was disposed.</exception>
        public void SetCheckState(bool state)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // A bool? compared with a bool is unequal when it holds null, so setting a state on a
            // mixed node always proceeds.
            if (m_IsChecked != state)
            {
                m_IsChecked = state;

                RaisePropertyChangedEvent("IsChecked");

                foreach (TreeElementViewModel item in m_Items)
                {
                    // The handler is detached while the child updates, so the child's own
                    // ItemSelectionChanged does not make this node recount once per child. The
                    // count is set directly below instead.
                    item.ItemSelectionChanged -= Item_ItemSelectionChanged;

                    item.SetCheckState(state);

                    item.ItemSelectionChanged += Item_ItemSelectionChanged;
                }

                // Every child was just given the same state, so with three children, checking
                // gives 3 and unchecking gives 0.
                m_CheckedItemsCount = state ? m_Items.Count : 0;

                RaisePropertyChangedEvent("CheckedItemsCount");

                // Lets the parent recompute its own state from its children.
                OnItemSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calculates check state.
        /// </summary>
        private void UpdateCheckState()
        {
            bool allChecked = true;
            bool anyChecked = false;
            bool? state;
            int checkedItemsCount = 0;

            foreach (TreeElementViewModel item in m_Items)
            {
                // allChecked stays true only while every child is exactly true.
                allChecked &= item.IsChecked.HasValue && item.IsChecked.Value;
                // anyChecked becomes true for a child that is checked or mixed.
                anyChecked |= !item.IsChecked.HasValue || item.IsChecked.Value;

                // Example: children true, false and null give allChecked false, anyChecked true, a
                // count of 1 and a state of null.
                if (item.IsChecked.HasValue && item.IsChecked.Value)
                {
                    ++checkedItemsCount;
                }
            }

            if (!allChecked)
            {
                if (!anyChecked)
                {
                    // Reached only when every child is false, so the node becomes unchecked.
                    state = false;
                }
                else
                {
                    // Some child is checked or mixed while not all are checked, so the node is
                    // mixed.
                    state = null;
                }
            }
            else
            {
                // With at least one child, allChecked implies anyChecked, so the state is true.
                // With no children, both flags keep their initial values (true and false), so a
                // childless node comes out unchecked.
                state = anyChecked ? true : false;
            }

            // Unlike SetCheckState, this raises the property change only when the derived value
            // actually differs.
            if (m_IsChecked != state)
            {
                m_IsChecked = state;

                RaisePropertyChangedEvent("IsChecked");
            }

            if (m_CheckedItemsCount != checkedItemsCount)
            {
                m_CheckedItemsCount = checkedItemsCount;
                RaisePropertyChangedEvent("CheckedItemsCount");
            }

            // Raised even when neither the state nor the count changed, so each recount reaches
            // the root and every ancestor recomputes.
            OnItemSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Refreshes the items collection and the items of all child elements.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Object was disposed.</exception>
        public void RefreshItems()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Refreshes this collection first, then descends depth-first through every child's
            // collection.
            m_Items.Refresh();

            foreach (TreeElementViewModel item in m_Items)
            {
                // Each child repeats the disposal check, so a disposed child throws here.
                item.RefreshItems();
            }
        }

        /// <summary>
        /// Raise ItemSelectionChanged event.
        /// </summary>
        /// <param name="args">Event data.</param>
        /// <exception cref="ParameterException">
        /// <c>args</c> must be initialized.
        /// </exception>
        protected virtual void OnItemSelectionChanged(EventArgs args)
        {
            // The event data is required even though every call site in this class passes
            // EventArgs.Empty.
            if (args == null)
            {
                throw new ParameterException("args", args);
            }

            // The null-conditional call skips raising the event when no parent or listener is
            // attached.
            ItemSelectionChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Handles element selection change.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event data.</param>
        private void Item_ItemSelectionChanged(object sender, EventArgs args)
        {
            // Events from senders that are not tree elements are ignored. Otherwise the whole node
            // is recounted from all of its children, not only the sender.
            if (sender is TreeElementViewModel)
            {
                UpdateCheckState();
            }
        }

        #endregion
    }
}
