/*
 * Event arguments carrying a set of access point descriptions. The constructor rejects a null
 * sequence or any null element and copies the items into its own list, so later changes to the
 * caller's collection do not alter Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Inspector
{
    public class AccessPointsChangedEventArgs : EventArgs
    {
        private readonly List<AccessPointDescription> m_Items;

        public IEnumerable<AccessPointDescription> Items
        {
            get { return m_Items; }
        }

        public AccessPointsChangedEventArgs(IEnumerable<AccessPointDescription> items)
        {
            if (items == null || items.Any(o => o == null))
            {
                throw new ParameterException("items", items);
            }

            m_Items = new List<AccessPointDescription>(items);
        }
    }
}
