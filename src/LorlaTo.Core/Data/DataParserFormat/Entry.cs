/*
 * Holds one access-point scan record as named records in the Container store, each key equal to
 * its property name. TryDecode builds an Entry from the attributes of an XML element named Entry.
 * Id is parsed as a Guid, Bssid and IeData as Base64, FreqMHz as an integer, and the other known
 * attributes are copied as strings. Attributes with unknown names are stored raw under their own
 * name. Each of the four core attributes must be stored exactly once, or decoding fails. Encode
 * writes the records back in the same formats, and equality and hashing look only at Id.
 */
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Core.Scan;
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml;

namespace LorlaTo.Core.Data.DataParserFormat
{
    #region Class Entry

    /// <summary>
    /// AccessPoint scan data record.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Entry : Container, IEquatable<Entry>
    {
        /// <summary>Node name for encoding.</summary>
        private const string ENTRY = nameof(Entry);

        /// <summary>
        /// Each key constant is the nameof a property, so the record key and the XML attribute name
        /// both equal the property name; renaming a property renames the attribute, and older files
        /// then no longer match its case in TryDecode.
        /// </summary>
        private const string ID = nameof(Id);

        private const string BSSID = nameof(Bssid);

        private const string FREQ_MHZ = nameof(FreqMHz);

        private const string IE_DATA = nameof(IeData);

        private const string SSID = nameof(Ssid);

        private const string VENDOR = nameof(Vendor);

        private const string TYPE = nameof(Type);

        private const string CHANNEL = nameof(Channel);

        private const string CHANNEL_WIDTH = nameof(ChannelWidth);

        private const string BAND = nameof(Band);

        private const string PHY = nameof(Phy);

        private const string SECURITY = nameof(Security);

        /// <summary>
        /// Random id value. There are may be multiple entries with the same <see cref="Bssid" /> value in one dataset.
        /// </summary>
        public Guid Id
        {
            get { return Get(ID, Guid.Empty); }
            set { Set(ID, value); }
        }

        /// <summary>
        /// MAC address.
        /// </summary>
        public Byte[] Bssid
        {
            // Stored as raw bytes; Encode writes them as Base64 and TryDecode reads them back with
            // Convert.FromBase64String, and IeData is handled the same way.
            get { return Get(BSSID, Array.Empty<Byte>()); }
            set { Set(BSSID, value); }
        }

        /// <summary>
        /// Frequency in megahertz.
        /// </summary>
        public Int32 FreqMHz
        {
            get { return Get(FREQ_MHZ, default(Int32)); }
            set
            {
                // Zero is allowed and is the constructor default; a negative value throws before
                // Set, so the stored value stays unchanged, and inside TryDecode that exception is
                // swallowed and the unraised FreqMHz counter then rejects the whole entry.
                if (value < 0)
                    throw new PropertyAssignmentException(value, FREQ_MHZ);

                Set(FREQ_MHZ, value);
            }
        }

        /// <summary>
        /// Entire body of the beacon.
        /// </summary>
        public Byte[] IeData
        {
            get { return Get(IE_DATA, Array.Empty<Byte>()); }
            set { Set(IE_DATA, value); }
        }

        /// <summary>
        /// Service set identifier.
        /// </summary>
        public string Ssid
        {
            // Neither constructor sets this or the other string fields, and TryDecode copies them
            // verbatim with no counter, so they are optional in the XML.
            get { return Get(SSID, default(String)); }
            set { Set(SSID, value); }
        }

        /// <summary>
        /// Vendor.
        /// </summary>
        public string Vendor
        {
            get { return Get(VENDOR, default(String)); }
            set { Set(VENDOR, value); }
        }

        /// <summary>
        /// Type.
        /// </summary>
        public string Type
        {
            get { return Get(TYPE, default(String)); }
            set { Set(TYPE, value); }
        }

        /// <summary>
        /// Channel.
        /// </summary>
        public string Channel
        {
            get { return Get(CHANNEL, default(String)); }
            set { Set(CHANNEL, value); }
        }

        /// <summary>
        /// Channel width.
        /// </summary>
        public string ChannelWidth
        {
            get { return Get(CHANNEL_WIDTH, default(String)); }
            set { Set(CHANNEL_WIDTH, value); }
        }

        /// <summary>
        /// Frequency band.
        /// </summary>
        public string Band
        {
            get { return Get(BAND, default(String)); }
            set { Set(BAND, value); }
        }

        /// <summary>
        /// Physical types.
        /// </summary>
        public string Phy
        {
            get { return Get(PHY, default(String)); }
            set { Set(PHY, value); }
        }

        /// <summary>
        /// Security types.
        /// </summary>
        public string Security
        {
            get { return Get(SECURITY, default(String)); }
            set { Set(SECURITY, value); }
        }

        /// <summary>
        /// Starts with a fresh random Id, empty byte arrays and zero frequency, so the four
        /// required records exist from the start; TryDecode starts from this object and overwrites
        /// them from the attributes.
        /// </summary>
        public Entry()
        {
            Id = Guid.NewGuid();
            Bssid = Array.Empty<Byte>();
            FreqMHz = default(Int32);
            IeData = Array.Empty<Byte>();
        }

        /// <summary>
        /// A negative freqMHz is rejected here with ParameterException before any field is set, so
        /// the setter's PropertyAssignmentException never fires from this path; bssid and ieData
        /// are stored as passed, without checks.
        /// </summary>
        public Entry(Guid id, byte[] bssid, Int32 freqMHz, byte[] ieData)
        {
            if (freqMHz < 0)
                throw new ParameterException(nameof(freqMHz), freqMHz);

            Id = id;
            Bssid = bssid;
            FreqMHz = freqMHz;
            IeData = ieData;
        }

        /// <summary>
        /// Expects an XML element containing all the needed information to create a new entry.
        /// </summary>
        /// <param name="element">The expected XML node element, not null.</param>
        /// <param name="entry">The newly created entry, if the operation succeedes.</param>
        /// <returns>The operation succeedes.</returns>
        public static bool TryDecode(XmlElement element, out Entry entry)
        {
            entry = null;

            // When the element is not named Entry, entry stays null and the method returns false;
            // a null element throws on the Name access.
            if (element.Name == ENTRY)
            {
                entry = new Entry();
                // One counter per required attribute, in the order Id, Bssid, FreqMHz, IeData; a
                // counter rises only after its value parsed and was stored, so a value that fails
                // leaves it at zero.
                var validate = new [] { 0, 0, 0, 0 };

                foreach (XmlAttribute node in element.Attributes)
                {
                    // Each attribute is handled on its own: a failure such as a non-Base64 Bssid
                    // or a FreqMHz of "-5" (rejected by the setter) is swallowed, and the loop
                    // goes on to the next attribute.
                    try
                    {
                        switch (node.Name)
                        {
                            case ID:
                                // Guid.Parse accepts the "D" form that Encode writes: 32 hex
                                // digits in groups of 8-4-4-4-12, joined by hyphens.
                                entry.Id = Guid.Parse(node.Value);
                                validate[0]++;
                                break;

                            case BSSID:
                                entry.Bssid = Convert.FromBase64String(node.Value);
                                validate[1]++;
                                break;

                            case FREQ_MHZ:
                                entry.FreqMHz = Int32.Parse(node.Value);
                                validate[2]++;
                                break;

                            case IE_DATA:
                                entry.IeData = Convert.FromBase64String(node.Value);
                                validate[3]++;
                                break;

                            case SSID:
                                entry.Ssid = node.Value;
                                break;

                            case VENDOR:
                                entry.Vendor = node.Value;
                                break;

                            case TYPE:
                                entry.Type = node.Value;
                                break;

                            case CHANNEL:
                                entry.Channel = node.Value;
                                break;

                            case CHANNEL_WIDTH:
                                entry.ChannelWidth = node.Value;
                                break;

                            case BAND:
                                entry.Band = node.Value;
                                break;

                            case PHY:
                                entry.Phy = node.Value;
                                break;

                            case SECURITY:
                                entry.Security = node.Value;
                                break;

                            default:
                                // Attributes with other names are kept as string records under
                                // their own name, and Encode writes them back through its generic
                                // path.
                                entry.Set(node.Name, node.Value);
                                break;
                        }
                    }
                    catch (Exception) { }
                }

                // Example: an element with valid Id, Bssid and IeData but FreqMHz="abc" leaves
                // validate at {1,1,0,1}, so the partly filled entry is dropped and the result is
                // false.
                if (validate.Any(o => o != 1))
                {
                    entry = null;
                }
            }

            return entry != null;
        }

        /// <summary>
        /// Serializes this instance and all of it's children to a form of a XML element node.
        /// </summary>
        /// <returns>The output element node, containing all the data encoded in a XML element node.</returns>
        public XmlElement Encode(XmlDocument document)
        {
            // The element is created by the given document but not appended to it; the caller must
            // attach it.
            var element = document.CreateElement(ENTRY);

            // encode the node regulary
            foreach (var record in Records)
            {
                // Inside this switch, continue moves on to the next record and skips the generic
                // line, while break only leaves the switch; a known key whose value has an
                // unexpected type is therefore still written, through ToString.
                switch (record.Key)
                {
                    case ID:
                        // The "D" format is the one TryDecode's Guid.Parse reads back.
                        if (record.Value is Guid guid) { element.SetAttribute(record.Key, guid.ToString("D")); continue; } break;

                    case BSSID:
                        if (record.Value is Byte[] bytes) { element.SetAttribute(record.Key, Convert.ToBase64String(bytes)); continue; } break;
                    
                    case FREQ_MHZ:
                        // Written as a plain decimal number, the form Int32.Parse expects on
                        // decode.
                        if (record.Value is Int32 integer) { element.SetAttribute(record.Key, integer.ToString()); continue; } break;

                    case IE_DATA:
                        if (record.Value is Byte[] ied) { element.SetAttribute(record.Key, Convert.ToBase64String(ied)); continue; } break;

                    case SSID:
                        if (record.Value is String ssid) { element.SetAttribute(record.Key, ssid); continue; } break;

                    case VENDOR:
                        if (record.Value is String vendor) { element.SetAttribute(record.Key, vendor); continue; } break;

                    case TYPE:
                        if (record.Value is String type) { element.SetAttribute(record.Key, type); continue; } break;

                    case CHANNEL:
                        if (record.Value is String channel) { element.SetAttribute(record.Key, channel); continue; } break;

                    case CHANNEL_WIDTH:
                        if (record.Value is String channelWidth) { element.SetAttribute(record.Key, channelWidth); continue; } break;

                    case BAND:
                        if (record.Value is String band) { element.SetAttribute(record.Key, band); continue; } break;

                    case PHY:
                        if (record.Value is String phy) { element.SetAttribute(record.Key, phy); continue; } break;

                    case SECURITY:
                        if (record.Value is String security) { element.SetAttribute(record.Key, security); continue; } break;
                }

                // generic case
                element.SetAttribute(record.Key, record.Value.ToString());
            }

            // encode the node
            return element;
        }

        public override bool Equals(Object instance)
        {
            // Null or any object that is not an Entry is unequal; otherwise the typed overload
            // decides.
            return instance is Entry && Equals((Entry)instance);
        }

        public bool Equals(Entry instance)
        {
            if (instance != null)
            {
                // Only Id counts: entries with the same Bssid, frequency and data but different
                // Ids are unequal, and entries with the same Id but different data are equal.
                return Id.Equals(instance.Id);
            }

            return false;
        }

        public override Int32 GetHashCode()
        {
            // Hashes only Id, matching Equals, so equal entries get the same hash.
            return Hashing.Calc(Id);
        }

        public override String ToString()
        {
            return this.GetDebugName().AndNamed(ID, Id.ToString("D"), quotes: true);
        }

        /// <summary>
        /// Shows Bssid as colon-separated two-digit upper-case hex, so the bytes 0x00, 0x1A, 0xFF
        /// become "00:1A:FF", and shows IeData only by its length, such as "Byte[120]".
        /// </summary>
        String GetDebuggerDisplay()
        {
            return this.GetDebugName()
                .AndNamed(ID, Id.ToString("D"), quotes: true)
                .AndNamed(BSSID, String.Join(":", Bssid.Select(o => o.ToString("X2"))), quotes: true)
                .AndNamed(FREQ_MHZ, FreqMHz, quotes: true)
                .AndNamed(IE_DATA, String.Format("Byte[{0}]", IeData.Length), quotes: true);
        }
    }

    #endregion
}
