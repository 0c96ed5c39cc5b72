/*
 * Keeps named values of any type in one private dictionary that derived classes read and write as
 * typed properties, and exposes a read-only view of it.
 */
using BaseFramework.Exceptions;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace LorlaTo.Core.Data.DataParserFormat
{
    public abstract class Container
    {
        private readonly Dictionary<string, object> m_Records;

        public ReadOnlyDictionary<string, object> Records
        {
            get
            {
                return new ReadOnlyDictionary<string, object>(m_Records);
            }
        }

        protected Container()
        {
            m_Records = new Dictionary<string, object>();
        }

        protected TRecord Get<TRecord>(string name, TRecord defaultValue)
        {
            object value;
            // A missing name or a value of another type both yield defaultValue.
            if (m_Records.TryGetValue(name, out value) && value is TRecord)
            {
                return (TRecord)value;
            }
            return defaultValue;
        }

        protected void Set<TRecord>(string name, TRecord value)
        {
            // Assigning null removes the name, so later Get calls return their default.
            if (null == value)
            {
                m_Records.Remove(name);
            }
            else
            {
                m_Records[name] = value;
            }
        }
    }
}
