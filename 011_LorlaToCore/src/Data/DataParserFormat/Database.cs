/*
 * Holds the root attributes of a database as records and keeps its entries in a list. TryDecode
 * builds a Database from an XML element. Encode writes it back in the same attribute formats. The
 * setters check their values, so stored Version and CreationTime values stay valid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.DataParserFormat
{
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class Database : Container
	{
		private const string DATABASE = "Database";
		private const string VERSION = "Version";
		private const string CREATION_TIME = "CreationTime";
		private const string ADAPTER_NAME = "AdapterName";

		private readonly List<Entry> m_Entries;

		public int Version
		{
			get
			{
				return Get(VERSION, 1);
			}
			set
			{
				if (value <= 0)
				{
					throw new PropertyAssignmentException(value, VERSION);
				}

				Set(VERSION, value);
			}
		}

		public DateTime CreationTime
		{
			get
			{
				// Both constructors set this record, so the fallback is reached only if the record
				// was never set.
				return Get(CREATION_TIME, DateTime.MinValue.ToUniversalTime());
			}
			set
			{
				if (value.Kind != DateTimeKind.Utc)
				{
					throw new PropertyAssignmentException(value, CREATION_TIME);
				}

				Set(CREATION_TIME, value);
			}
		}

		public string AdapterName
		{
			get
			{
				return Get(ADAPTER_NAME, (string)null);
			}
			set
			{
				Set(ADAPTER_NAME, value);
			}
		}

		public List<Entry> Entries
		{
			get
			{
				return m_Entries;
			}
		}

		/// <summary>
		/// Sets Version and CreationTime here, so both records exist before decoding overwrites
		/// them.
		/// </summary>
		public Database()
		{
			m_Entries = new List<Entry>();

			Version = 1;
			CreationTime = DateTime.UtcNow;
		}

		public Database(int version, DateTime creation)
		{
			// Checked here before assigning, so a bad argument raises ParameterException rather
			// than the setter's PropertyAssignmentException.
			if (version <= 0)
			{
				throw new ParameterException("version", version, null);
			}

			if (creation.Kind != DateTimeKind.Utc)
			{
				throw new ParameterException("creation", creation, null);
			}

			m_Entries = new List<Entry>();

			Version = version;
			CreationTime = creation;
		}

		public static bool TryDecode(XmlElement element, out Database database)
		{
			database = null;

			// Any other element name gives false with a null database.
			if (element.Name == DATABASE)
			{
				database = new Database();
				// Counts successful assignments of Version and CreationTime. A count goes up only
				// after parsing and the setter succeed, so a rejected value leaves it at zero.
				int[] flags = new int[2];

				foreach (XmlAttribute attribute in element.Attributes)
				{
					try
					{
						switch (attribute.Name)
						{
							// version must be in int
							case VERSION:
								// A parsed value of zero or less makes the setter throw, and the
								// attribute is then skipped.
								database.Version = int.Parse(attribute.Value);
								flags[0]++;
								break;

							// creation time must be in dd.MM.yyyy HH:mm:ss in UTC timezone
							case CREATION_TIME:
								// AssumeUniversal with AdjustToUniversal gives a Utc Kind, which
								// the CreationTime setter requires.
								database.CreationTime = DateTime.ParseExact(attribute.Value, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
								flags[1]++;
								break;

							// adapter name may be absent
							case ADAPTER_NAME:
								database.AdapterName = attribute.Value;
								break;

							default:
								// all other records should be strings
								database.Set(attribute.Name, attribute.Value);
								break;
						}
					}
					catch (Exception)
					{
					}
				}

				// Both counts must be exactly 1, so a missing or rejected Version or CreationTime
				// makes the decode fail.
				if (flags.Any(o => o != 1))
				{
					// if either the version or the creation time was absent, we treat it as corrupted
					database = null;
				}
				else
				{
					foreach (XmlNode node in element.ChildNodes)
					{
						Entry entry;
						// Entries that fail to decode are dropped and the rest are kept; nodes that are
						// not elements, such as comments or text, are skipped.
						if ((node is XmlElement child) && Entry.TryDecode(child, out entry) && (entry != null))
						{
							database.Entries.Add(entry);
						}
					}
				}
			}

			return database != null;
		}

		public XmlElement Encode(XmlDocument document)
		{
			// Attribute order follows the enumeration of the records.
			XmlElement element = document.CreateElement(DATABASE);

			foreach (var record in Records)
			{
				switch (record.Key)
				{
					case VERSION:
						// A record of an unexpected type skips this formatting and is written by
						// ToString below.
						if (record.Value is int)
						{
							int version = (int)record.Value;
							element.SetAttribute(record.Key, version.ToString());
							continue;
						}
						break;

					case CREATION_TIME:
						if (record.Value is DateTime)
						{
							DateTime creation = (DateTime)record.Value;
							// The colons are escaped so they are written literally, matching the
							// pattern TryDecode parses.
							element.SetAttribute(record.Key, creation.ToString(@"dd.MM.yyyy HH\:mm\:ss", CultureInfo.InvariantCulture));
							continue;
						}
						break;

					case ADAPTER_NAME:
						string adapterName = (record.Value as string);
						if (adapterName != null)
						{
							element.SetAttribute(record.Key, adapterName);
							continue;
						}
						break;
				}

				// Records with other names are written with ToString.
				element.SetAttribute(record.Key, record.Value.ToString());
			}

			foreach (var entry in Entries)
			{
				// Entries are appended as child elements in list order.
				element.AppendChild(entry.Encode(document));
			}

			return element;
		}

		private string GetDebuggerDisplay()
		{
			// Shows, for example, "Database: Version = 1 :: CreationTime = … :: has 3 entries".
			return string.Format("{0}: {1} = {2} :: {3} = {4:G} :: has {5} entries",
				DATABASE, VERSION, Version,
				CREATION_TIME, CreationTime,
				Entries.Count);
		}
	}
}
