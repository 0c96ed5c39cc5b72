using System;
using System.ComponentModel;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    public partial class CheckList
    {
        /// <summary>
        /// Represents a delegate method which is used to handle general item event which can be canceled of the <c>CheckList</c> class.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">An object that contains the event data.</param>        
        public delegate void ItemCancelEventHandler(Object sender, ItemCancelEventArgs args);

        /// <summary>
        /// Provides data for the cancel events which is related to leading item's events of <c>CheckList</c> class.
        /// </summary>
        public class ItemCancelEventArgs : CancelEventArgs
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
            /// Creates a new instance of the <c>ItemCancelEventArgs</c> class.
            /// </summary>
            /// <param name="item">The item that this event belongs to.</param>
            /// <param name="state">The enabled or cancel state for event.</param>
            public ItemCancelEventArgs(Item item, Boolean state) : base(state)
            {
                // Null is rejected so handlers can use Item without checking. The state argument
                // becomes the initial Cancel value, so true starts the event already cancelled.
                if (item == null)
                    throw new ParameterException("item", item);

                m_Item = item;
            }
        }
    }
}
