using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    public partial class CheckList
    {
        /// <summary>
        /// Represents the collection of the items for the <c>CheckList</c> control.
        /// </summary>
        [DefaultProperty("Item")]
        public sealed class ItemCollection : IEnumerable<Item>
        {
            /// <summary>
            /// Duplicates are not checked for. Adding the same item twice stores it twice and
            /// raises Added twice.
            /// </summary>
            private readonly List<Item> m_Items;

            /// <summary>
            /// The event occurs after adding the item into the collection.
            /// </summary>
            [Category("Behavior")]
            public event ItemEventHandler Added;

            /// <summary>
            /// The event occurs after removing the item from the collection.
            /// </summary>
            [Category("Behavior")]
            public event ItemEventHandler Removed;

            /// <summary>
            /// Gets the count of the items.
            /// </summary>
            [Browsable(false)]
            public Int32 Count
            {
                get
                {
                    return m_Items.Count;
                }
            }

            /// <summary>
            /// Gets an item by its index.
            /// </summary>
            /// <param name="index">The index of the item (zero-based).</param>
            [Browsable(false)]
            public Item this[Int32 index]
            {
                get
                {
                    // Range is checked here so a bad index throws ParameterException rather than
                    // the list's own exception.
                    if (index < 0 || m_Items.Count <= index)
                        throw new ParameterException("index", index);

                    return m_Items[index];
                }
            }

            /// <summary>
            /// Creates a new instance of the <c>ItemCollection</c> class.
            /// </summary>
            public ItemCollection()
            {
                m_Items = new List<Item>();
            }

            /// <summary>
            /// Returns an enumerator that iterates through the items.
            /// </summary>            
            public IEnumerator<Item> GetEnumerator()
            {
                // This enumerates the live list, so adding or removing items during a foreach
                // throws InvalidOperationException.
                return m_Items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return m_Items.GetEnumerator();
            }

            /// <summary>
            /// Adds the item at the end of the collection.
            /// </summary>
            /// <param name="item">The <c>Item</c> instance to add.</param>
            public void Add(Item item)
            {
                if (item == null)
                    throw new ParameterException("item", item);

                m_Items.Add(item);

                // Added fires after the item is stored, so handlers already see the new Count.
                var args = new ItemEventArgs(item);
                OnAdded(args);
            }

            /// <summary>
            /// Removes the item from the collection.
            /// </summary>
            /// <param name="item">The <c>Item</c> instance to remove.</param>
            public void Remove(Item item)
            {
                if (item == null)
                    throw new ParameterException("item", item);

                m_Items.Remove(item);

                var args = new ItemEventArgs(item);
                OnRemoved(args);
            }

            /// <summary>
            /// Removes all items from the collection.
            /// </summary>
            public void Clear()
            {
                // Walking from the end means RemoveAt shifts nothing. Each item gets its own
                // Removed event, so listeners can unhook it one by one; an empty list raises
                // nothing.
                for (var index = m_Items.Count - 1; 0 <= index; --index)
                {
                    var item = m_Items[index];
                    m_Items.RemoveAt(index);

                    var args = new ItemEventArgs(item);
                    OnRemoved(args);
                }
            }

            /// <summary>
            /// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire collection.
            /// </summary>
            /// <param name="predicate">The <c>Predicate</c> delegate that defines the conditions of the element to search for.</param>
            /// <returns>If there are the searched item the reference to it will be returned. If there are no that item 'null' will be returned.</returns>
            public Item Find(Predicate<Item> predicate)
            {
                if (predicate == null)
                    throw new ParameterException("predicate", predicate);

                // Returns null when no item matches.
                return m_Items.Find(predicate);
            }

            /// <summary>
            /// Sorts the collection using the given comparer.
            /// </summary>
            /// <param name="comparer">The <c>IComparer</c> implementation to use to compare items in the collection.</param>
            public void Sort(IComparer<Item> comparer)
            {
                if (comparer == null)
                    throw new ParameterException("comparer", comparer);

                // Sorting raises neither Added nor Removed.
                m_Items.Sort(comparer);
            }

            private void OnAdded(ItemEventArgs args)
            {
                Added?.Invoke(this, args);
            }

            private void OnRemoved(ItemEventArgs args)
            {
                Removed?.Invoke(this, args);
            }
        }
    }
}
