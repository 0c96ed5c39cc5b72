/*
 * Keeps named values in one private dictionary that subclasses read and write through typed
 * helpers, and shows them to callers as a read-only view. Reads fall back to a default, and
 * writing null deletes the name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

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

		/// <summary>
		/// Returns the default both when the name is missing and when the stored value is not a
		/// TRecord. For example, a string stored under a name read as int gives the default.
		/// </summary>
		protected TRecord Get<TRecord>(string name, TRecord defaultValue)
		{
			object @object;
			TRecord result;

			if (m_Records.TryGetValue(name, out @object) && (@object is TRecord))
			{
				result = (TRecord)@object;
			}
			else
			{
				return defaultValue;
			}

			return result;
		}

		protected void Set<TRecord>(string name, TRecord value)
		{
			// For non-nullable value types this test is never true, so such values are always
			// stored.
			if (value == null)
			{
				m_Records.Remove(name);
				return;
			}

			m_Records[name] = value;
		}
	}
}
