using System;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    public partial class CheckList
    {
        /// <summary>
        /// Represents a delegate method which is used to handle a general item event of the <c>CheckList</c> class.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">An object that contains the event data.</param>
        public delegate void ItemEventHandler(Object sender, ItemEventArgs args);

        /// <summary>
        /// Provides data for the events which is related to leading item's events of <c>CheckList</c> class.
        /// </summary>
        public class ItemEventArgs : EventArgs
        {
            /// <summary>
            /// Set once in the constructor and never null.
            /// </summary>
            private readonly Item m_Item;

            /// <summary>
            /// Gets a item that this event belongs to.
            /// </summary>
            public Item Item
            {
                get
                {
                    return m_Item;
                }
            }

            /// <summary>
            /// Creates a new instance of the <c>ItemEventArgs</c> class.
            /// </summary>
            /// <param name="item">The item that this event belongs to.</param>
            public ItemEventArgs(Item item)
            {
                // Null is rejected so handlers can use Item without checking it.
                if (item == null)
                    throw new ParameterException("item", item);

                m_Item = item;
            }
        }
    }
}
