/*
 * Holds one zone of a project: name, description, UTC creation and change times, a map GUID and
 * size, a preview image slot, its snapshots and any unrecognized XML attributes. Every setter
 * rejects writes once the zone is frozen, and freezing cascades to the snapshot list, the extra
 * parameters and each snapshot. TryParse and ToXmlElement map the same properties to attributes of
 * a "Zone" element and map snapshots to child elements. Duplicate deep-copies the zone under a
 * given parent or the current one.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Data.Cards
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Zone : Freezable
    {
        public Project Parent { get { return m_Parent; } }
        public string Name
        {
            get { return m_Name; }
            // Like the other setters, this validates the value before the frozen check, so a bad
            // value throws PropertyAssignmentException even on a frozen zone.
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, NAME);
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_Name = value;
            }
        }
        public string Description
        {
            get { return m_Description; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, DESCRIPTION);
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_Description = value;
            }
        }
        public DateTime CreationTime
        {
            get { return m_CreationTime; }
            set
            {
                // A default DateTime means unset and is accepted whatever its Kind. Any other
                // value must be UTC, so a local or unspecified time throws.
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc)
                    throw new PropertyAssignmentException(value, CREATION_TIME);
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_CreationTime = value;
            }
        }
        public DateTime ChangingTime
        {
            get { return m_ChangingTime; }
            set
            {
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc)
                    throw new PropertyAssignmentException(value, CHANGING_TIME);
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_ChangingTime = value;
            }
        }
        public Guid MapGuid
        {
            get { return m_MapGuid; }
            set
            {
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_MapGuid = value;
            }
        }
        public ImageSlot Slot
        {
            get { return m_Slot; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(Slot));
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_Slot = value;
            }
        }
        public int MapWidth
        {
            get { return m_MapWidth; }
            set
            {
                // Zero is allowed and means no size; ToXmlElement then omits the attribute.
                if (value < 0)
                    throw new PropertyAssignmentException(value, MAP_WIDTH);
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_MapWidth = value;
            }
        }
        public int MapHeight
        {
            get { return m_MapHeight; }
            set
            {
                if (value < 0)
                    throw new PropertyAssignmentException(value, MAP_HEIGHT);
                if (IsFrozen)
                    throw new ObjectFrozenException();
                m_MapHeight = value;
            }
        }
        public FreezableList<Snapshot> Snapshots { get { return m_Snapshots; } }
        public int SnapshotCount { get { return m_Snapshots.Count; } }
        /// <summary>
        /// This and AccessPointCount recompute the sum over all snapshots on every read.
        /// </summary>
        public int DataPointCount { get { return m_Snapshots.Sum(o => o.DataPointCount); } }
        public int AccessPointCount { get { return m_Snapshots.Sum(o => o.AccessPointCount); } }
        public FreezableDictionary<string, string> ExtraParameters { get { return m_ExtraParameters; } }

        /// <summary>
        /// Starts unset: empty strings, default times, a fresh random MapGuid, ImageSlot.Empty and
        /// zero size. The parent is stored, but the zone is not added to it here.
        /// </summary>
        public Zone(Project parent)
        {
            if (parent == null)
                throw new ParameterException(nameof(parent), parent);
            m_Parent = parent;
            m_Name = String.Empty;
            m_Description = String.Empty;
            m_CreationTime = default(DateTime);
            m_ChangingTime = default(DateTime);
            m_MapGuid = Guid.NewGuid();
            m_Slot = ImageSlot.Empty;
            m_MapWidth = 0;
            m_MapHeight = 0;
            m_Snapshots = new FreezableList<Snapshot>();
            m_ExtraParameters = new FreezableDictionary<string, string>();
        }

        protected override void OnFreeze()
        {
            base.OnFreeze();
            m_Snapshots.Freeze();
            m_ExtraParameters.Freeze();
            foreach (var i in m_Snapshots)
                i.Freeze();
        }

        /// <summary>
        /// Copies every property, including the same MapGuid, with a duplicated slot and snapshots
        /// re-parented to the copy. The copy is a new unfrozen zone, since the setters used here
        /// would throw otherwise.
        /// </summary>
        public Zone Duplicate(Project parent = null)
        {
            var zone = new Zone(parent ?? m_Parent);
            zone.Name = m_Name;
            zone.Description = m_Description;
            zone.CreationTime = m_CreationTime;
            zone.ChangingTime = m_ChangingTime;
            zone.MapGuid = m_MapGuid;
            zone.Slot = m_Slot.Duplicate();
            zone.MapWidth = m_MapWidth;
            zone.MapHeight = m_MapHeight;
            foreach (var snapshot in m_Snapshots)
                zone.Snapshots.Add(snapshot.Duplicate(zone));
            foreach (var parameter in m_ExtraParameters)
                zone.ExtraParameters.Set(parameter.Key, parameter.Value);
            return zone;
        }

        /// <summary>
        /// Returns true only when the element is named "Zone", has attributes, and both Name and
        /// PreviewImageFilePath were read successfully; otherwise zone becomes null. An attribute
        /// that fails to parse is ignored and leaves its default, and unknown attributes go to
        /// ExtraParameters.
        /// </summary>
        public static bool TryParse(XmlElement element, Project parent, out Zone zone)
        {
            if (element == null)
                throw new ParameterException(nameof(element), element);
            if (parent == null)
                throw new ParameterException(nameof(parent), parent);

            zone = new Zone(parent);
            if (element.Name == ZONE && element.HasAttributes)
            {
                // flags[0] counts Name and flags[1] counts PreviewImageFilePath. Each counter is
                // incremented only after its assignment succeeds, so a slot whose construction
                // throws leaves its counter at 0 and the zone is rejected.
                var flags = new int[] { 0, 0 };
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    try
                    {
                        switch (attribute.Name)
                        {
                        case NAME: 
                            zone.Name = attribute.Value;
                            flags[0]++;
                            break;
                        case DESCRIPTION:
                            zone.Description = attribute.Value;
                            break;
                        case CREATION_TIME:
                            // AssumeUniversal reads a string without an offset as UTC, and
                            // AdjustToUniversal returns Kind Utc, which the setter requires. A
                            // string with an offset is converted to UTC.
                            zone.CreationTime = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                            break;
                        case CHANGING_TIME:
                            zone.ChangingTime = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                            break;
                        case MAP_GUID:
                            zone.MapGuid = Guid.Parse(attribute.Value);
                            break;
                        case PREVIEW_IMAGE_FILEPATH:
                            zone.Slot = new ImageSlot(attribute.Value);
                            flags[1]++;
                            break;
                        case MAP_WIDTH:
                            zone.MapWidth = Int32.Parse(attribute.Value);
                            break;
                        case MAP_HEIGHT:
                            zone.MapHeight = Int32.Parse(attribute.Value);
                            break;
                        default:
                            zone.ExtraParameters.Set(attribute.Name, attribute.Value);
                            break;
                        }
                    }
                    catch (Exception) { }
                }
                // Children are parsed even for a zone that the flag check then rejects;
                // non-element or unreadable children are dropped.
                if (element.HasChildNodes)
                {
                    foreach (var node in element.ChildNodes)
                    {
                        if (node is XmlElement child && Snapshot.TryParse(child, zone, out var snapshot))
                            zone.Snapshots.Add(snapshot);
                    }
                }
                // Attribute names are unique within an XML element, so each counter is 0 or 1
                // here, and both must be 1.
                if (!flags.All(o => o == 1))
                    zone = null;
            }
            else
                zone = null;
            return zone != null;
        }

        public XmlElement ToXmlElement(XmlDocument document)
        {
            if (document == null)
                throw new ParameterException(nameof(document), document);

            var element = document.CreateElement(ZONE);
            element.SetAttribute(NAME, m_Name);
            // Optional attributes are written only when they differ from the constructor's
            // defaults, which TryParse leaves in place when they are absent.
            if (m_Description != String.Empty)
                element.SetAttribute(DESCRIPTION, m_Description);
            if (m_CreationTime != default(DateTime))
                element.SetAttribute(CREATION_TIME, m_CreationTime.ToString("G", CultureInfo.InvariantCulture));
            if (m_ChangingTime != default(DateTime))
                element.SetAttribute(CHANGING_TIME, m_ChangingTime.ToString("G", CultureInfo.InvariantCulture));
            // Upper-case hyphenated form; Guid.Parse reads it back regardless of case.
            element.SetAttribute(MAP_GUID, m_MapGuid.ToString("D").ToUpper());
            if (m_Slot != ImageSlot.Empty)
                element.SetAttribute(PREVIEW_IMAGE_FILEPATH, m_Slot.FilePath);
            if (m_MapWidth != 0)
                element.SetAttribute(MAP_WIDTH, m_MapWidth.ToString());
            if (m_MapHeight != 0)
                element.SetAttribute(MAP_HEIGHT, m_MapHeight.ToString());
            foreach (var snapshot in m_Snapshots)
                element.AppendChild(snapshot.ToXmlElement(document));
            // Unknown attributes read by TryParse are written back, so they survive a load and
            // save.
            foreach (var parameter in m_ExtraParameters)
                element.SetAttribute(parameter.Key, parameter.Value);
            return element;
        }

        private const string ZONE = nameof(Zone);
        private const string NAME = "Name";
        private const string DESCRIPTION = "Description";
        private const string CREATION_TIME = "CreationTime";
        private const string CHANGING_TIME = "ChangingTime";
        private const string MAP_GUID = "MapGuid";
        private const string PREVIEW_IMAGE_FILEPATH = "PreviewImageFilePath";
        private const string MAP_WIDTH = "MapWidth";
        private const string MAP_HEIGHT = "MapHeight";

        private readonly Project m_Parent;
        private string m_Name;
        private string m_Description;
        private DateTime m_CreationTime;
        private DateTime m_ChangingTime;
        private Guid m_MapGuid;
        private ImageSlot m_Slot;
        private int m_MapWidth;
        private int m_MapHeight;
        private readonly FreezableList<Snapshot> m_Snapshots;
        private readonly FreezableDictionary<string, string> m_ExtraParameters;

        private string GetDebuggerDisplay() { return $"{ZONE}: {NAME} = {m_Name} :: {m_Snapshots.Count} snapshot(s)"; }
    }
}
