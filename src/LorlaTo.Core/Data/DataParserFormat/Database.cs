/*
 * Holds a database header and a list of entries, and converts them to and from a Database XML
 * element. The header is a positive version, a UTC creation time, an optional adapter name and any
 * extra attributes. It lives in the inherited record dictionary, so the typed properties, the
 * unknown attributes read by TryDecode and the attributes written by Encode all share one store.
 * TryDecode fills a fresh instance from attributes and then decodes child elements with
 * Entry.TryDecode. Encode writes the records back with the same date pattern and appends each
 * entry's element.
 */
using System;
using BaseFramework.Exceptions;
using System.Collections.Generic;
using System.Xml;
using BaseFramework.Diagnostics;
using System.Linq;
using System.Globalization;
using BaseFramework.Formats.Csv;
using LorlaTo.Base;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Data.DataParserFormat
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Database : Container
    {
        private const string DATABASE = "Database";
        private const string VERSION = "Version";
        private const string CREATION_TIME = "CreationTime";
        private const string ADAPTER_NAME = "AdapterName";
        /// <summary>
        /// Owned list returned as is by Entries; callers add to it directly, as TryDecode does.
        /// </summary>
        private readonly List<Entry> m_Entries;

        public int Version
        {
            get
            {
                // Falls back to 1 when no version is stored, though both constructors always store
                // one.
                return Get(VERSION, 1);
            }
            set
            {
                if (0 >= value)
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
                return Get(CREATION_TIME, DateTime.MinValue.ToUniversalTime());
            }
            set
            {
                // Only UTC values are accepted, so Encode can write the stored time without
                // converting it.
                if (DateTimeKind.Utc != value.Kind)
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
                return Get<string>(ADAPTER_NAME, null);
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

        public Database()
        {
            m_Entries = new List<Entry>();
            // Assigned through the setters so the stored records pass the same checks as later
            // assignments.
            Version = 1;
            CreationTime = DateTime.UtcNow;
        }

        public Database(int version, DateTime creation)
        {
            // Arguments are checked here to report a ParameterException rather than the setters'
            // PropertyAssignmentException.
            if (0 >= version)
            {
                throw new ParameterException("version", version);
            }
            if (DateTimeKind.Utc != creation.Kind)
            {
                throw new ParameterException("creation", creation);
            }
            m_Entries = new List<Entry>();
            Version = version;
            CreationTime = creation;
        }

        public static bool TryDecode(XmlElement element, out Database database)
        {
            database = null;
            if (element.Name == DATABASE)
            {
                database = new Database();
                // Counts successful reads of Version and CreationTime; both must end at exactly
                // one for the element to be accepted.
                var flags = new int[2];
                foreach (XmlAttribute item in element.Attributes)
                {
                    try
                    {
                        switch(item.Name)
                        {
                            case VERSION:
                                database.Version = int.Parse(item.Value);
                                ++flags[0];
                                break;
                            case CREATION_TIME:
                                // AssumeUniversal with AdjustToUniversal yields a Utc-kind value,
                                // which the CreationTime setter requires; text in another pattern
                                // throws and leaves its count at zero.
                                database.CreationTime = DateTime.ParseExact(item.Value, @"dd.MM.yyyy HH:mm:ss", 
                                    CultureInfo.InvariantCulture, 
                                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                                ++flags[1];
                                break;
                            case ADAPTER_NAME:
                                database.AdapterName = item.Value;
                                break;
                            default:
                                // Unknown attributes are kept as string records so Encode writes
                                // them back unchanged.
                                database.Set(item.Name, item.Value);
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Because the exception is swallowed, a missing, unparsable or out-of-range
                // Version or CreationTime leaves its count at zero, and the whole decode fails
                // with a null result.
                if (flags.Any(o => 1 != o))
                {
                    database = null;
                }
                else
                {
                    foreach (XmlNode item in element.ChildNodes)
                    {
                        Entry entry;
                        // Child nodes that are not elements, such as comments or text, are
                        // skipped.
                        if (item is XmlElement child && Entry.TryDecode(child, out entry) && null != entry)
                        {
                            // Entries that fail to decode are dropped without failing the
                            // database.
                            database.Entries.Add(entry);
                        }
                    }
                }
            }
            return null != database;
        }

        public XmlElement Encode(XmlDocument document)
        {
            XmlElement element = document.CreateElement(DATABASE);
            foreach (var item in Records)
            {
                switch (item.Key)
                {
                    // The when guards send a record of an unexpected type to the default branch,
                    // which writes its ToString text.
                    case VERSION when item.Value is int number:
                        element.SetAttribute(item.Key, number.ToString());
                        break;
                    case CREATION_TIME when item.Value is DateTime time:
                        // Escaped colons make this pattern produce text that the pattern in
                        // TryDecode reads back.
                        element.SetAttribute(item.Key, time.ToString(@"dd.MM.yyyy HH\:mm\:ss", CultureInfo.InvariantCulture));
                        break;
                    case ADAPTER_NAME when item.Value is string str:
                        element.SetAttribute(item.Key, str);
                        break;
                    default:
                        element.SetAttribute(item.Key, item.Value.ToString());
                        break;
                }
            }
            foreach (var entry in Entries)
            {
                element.AppendChild(entry.Encode(document));
            }
            return element;
        }

        private string GetDebuggerDisplay()
        {
            // The debugger shows this through the DebuggerDisplay attribute, with the creation
            // time in the general date and time format.
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed(VERSION, Version)
                .AndNamed(CREATION_TIME, CreationTime.ToString(@"G"))
                .And(string.Format("has {0} entries", Entries.Count));
        }
    }
}
