/*
 * Holds a table from string keys to vendor names together with a UTC creation time. It converts
 * the table to and from an XML Database element with one Entry child per pair. Both directions use
 * the same day-first time pattern, so an exported table parses back with the same entries and the
 * time to the second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// Represents a database of manufacturer names.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class VendorDatabase
	{
		#region Constants

		private const string ROOT_TAG = "Database";
		private const string CREATION_TIME_ATTRIBUTE = "CreationTime";

		private const string ENTRY_TAG = "Entry";
		private const string ID_ATTRIBUTE = "Id";
		private const string VENDOR_NAME_ATTRIBUTE = "VendorName";

		#endregion

		#region Fields

		private DateTime m_CreationTime;

		private readonly Dictionary<string, string> m_Entries;

		#endregion

		#region Properties

		public DateTime CreationTime
		{
			get { return m_CreationTime; }
			set
			{
				// Every creation time must be UTC; Local or Unspecified kinds throw.
				if (value.Kind != DateTimeKind.Utc)
					throw new PropertyAssignmentException(value, CREATION_TIME_ATTRIBUTE);
				m_CreationTime = value;
			}
		}

		/// <summary>
		/// Returns the stored dictionary itself, so changes made through it change this table.
		/// </summary>
		public Dictionary<string, string> Entries
		{
			get { return m_Entries; }
		}
		#endregion

		public VendorDatabase()
		{
			// ToUniversalTime gives a Utc kind, which the UTC rule above requires.
			m_CreationTime = default(DateTime).ToUniversalTime();
			m_Entries = new Dictionary<string, string>();
		}

		public VendorDatabase(DateTime time, IDictionary<string, string> entries)
		{
			if (time.Kind != DateTimeKind.Utc)
				throw new ParameterException("time", time);
			if (entries == null)
				throw new ParameterException("entries", entries);

			m_CreationTime = time;
			// The entries are copied, so later changes to the caller's dictionary do not reach
			// this table.
			m_Entries = new Dictionary<string, string>(entries);
		}

		#region Functions

		public static bool TryParse(XmlElement element, out VendorDatabase database)
		{
			if (element == null)
				throw new ParameterException("element", element);

			database = null;
			// AssumeUniversal with AdjustToUniversal reads the text as UTC and returns a Utc kind,
			// which the constructor demands. A wrong root name, a missing attribute or another
			// time format leaves database null and returns false.
			if (
				element.Name == ROOT_TAG
				&& element.HasAttribute(CREATION_TIME_ATTRIBUTE)
				&&
				DateTime.TryParseExact(element.GetAttribute(CREATION_TIME_ATTRIBUTE), "dd.MM.yyyy HH:mm:ss",
				                       CultureInfo.InvariantCulture,
				                       DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
				                       out DateTime time))
			{
				var entries = new SortedDictionary<string, string>();
				if (element.HasChildNodes)
				{
					foreach (XmlNode node in element.ChildNodes)
					{
						// Comments, text and entries lacking either attribute are skipped; a
						// repeated Id keeps the last name read.
						if (
							node is XmlElement child
							&& child.Name == ENTRY_TAG
							&& child.HasAttribute(ID_ATTRIBUTE)
							&& child.HasAttribute(VENDOR_NAME_ATTRIBUTE))
						{
							string id = child.GetAttribute(ID_ATTRIBUTE);
							string vendor = child.GetAttribute(VENDOR_NAME_ATTRIBUTE);
							entries[id] = vendor;
						}
					}
				}
				database = new VendorDatabase(time, entries);
			}
			return (database != null);
		}

		public XmlElement ToXmlElement(XmlDocument document)
		{
			if (document == null)
				throw new ParameterException("document", document);

			var root = document.CreateElement(ROOT_TAG);
			// The colons are escaped so they are written literally; milliseconds are dropped.
			root.SetAttribute(CREATION_TIME_ATTRIBUTE, m_CreationTime.ToString(@"dd.MM.yyyy HH\:mm\:ss", CultureInfo.InvariantCulture));

			foreach (var kvp in m_Entries)
			{
				var entry = document.CreateElement(ENTRY_TAG);
				entry.SetAttribute(ID_ATTRIBUTE, kvp.Key);
				entry.SetAttribute(VENDOR_NAME_ATTRIBUTE, kvp.Value);
				root.AppendChild(entry);
			}
			// The element is returned unattached; the caller appends it to the document.
			return root;
		}

		private string GetDebuggerDisplay()
		{
			return string.Format("{0}: {1} = {2:G} :: has {3} entries", typeof(VendorDatabase).Name, CREATION_TIME_ATTRIBUTE, m_CreationTime, m_Entries.Count);
		}
		#endregion
	}
}
