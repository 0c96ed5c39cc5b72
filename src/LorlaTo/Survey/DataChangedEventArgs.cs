/*
 * Wraps a single untyped data object, fixed at construction, for a data-changed event.
 */
using System;

namespace LorlaTo.Survey
{
    public class DataChangedEventArgs : EventArgs
    {
        private readonly object m_Data;

        public object Data { get { return m_Data; } }

        public DataChangedEventArgs(object data) { m_Data = data; }
    }
}
