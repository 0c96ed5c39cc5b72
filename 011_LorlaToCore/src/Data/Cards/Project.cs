/*
 * Models a stored project as a tree of freezable records and reads and writes it as XML. A Project
 * owns its zones and a set of extra string attributes, a Snapshot belongs to a zone and keeps its
 * own extra attributes, and an ImageSlot holds an image either by file path or as an in-memory
 * object. Each TryParse builds a fresh object from an element's attributes through the normal
 * setters, so every setter rule also applies while loading, and ToXmlElement writes those
 * attributes back. Once Freeze runs, every guarded setter throws; Project passes the freeze on to
 * its zone list, its extra parameters and each zone, while Duplicate makes unfrozen copies.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Data.Cards
{
    /// <summary>
    /// Holds an image as a path or as an object. Each constructor fills exactly one of the two, and
    /// the setters refuse null for one side while the other is null, so at least one stays
    /// non-null.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ImageSlot
    {
        #region Static members

        /// <summary>
        /// Shared instance with an empty path. Duplicate hands back this same instance instead of
        /// copying it. No equality operator is defined in this class, so comparisons against it are
        /// by reference.
        /// </summary>
        public static readonly ImageSlot Empty = new ImageSlot(string.Empty);

        #endregion

        #region Instance Fields

        private string m_FilePath;
        private object m_Image;

        #endregion

        #region Instance Properties

        public string FilePath
        {
            get
            {
                return m_FilePath;
            }
            set
            {
                // Null is refused only while there is no image. A slot built from an object can
                // therefore drop its path, but a path-only slot cannot.
                if (value == null && m_Image == null)
                {
                    throw new PropertyAssignmentException(value, "FilePath");
                }
                m_FilePath = value;
            }
        }

        public object Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                // Mirror of the FilePath rule: the image can be cleared only while a path is
                // present.
                if (value == null && m_FilePath == null)
                {
                    throw new PropertyAssignmentException(value, "Image");
                }
                m_Image = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds a path-based slot. An empty string is accepted; only null is rejected.
        /// </summary>
        public ImageSlot(string filepath)
        {
            if (filepath == null) throw new ParameterException("filepath", filepath);

            m_FilePath = filepath;
            m_Image    = null;
        }

        public ImageSlot(object image)
        {
            if (image == null) throw new ParameterException("image", image);

            m_FilePath = null;
            m_Image    = image;
        }

        #endregion

        /// <summary>
        /// Copies the slot. When both a path and an image are set, the image branch runs, so the
        /// copy carries only the image and has a null path.
        /// </summary>
        public ImageSlot Duplicate()
        {
            if (this == Empty) return Empty;

            if (m_Image == null) return new ImageSlot(m_FilePath);

            return new ImageSlot(m_Image);
        }

        /// <summary>
        /// Shows only the path, so a slot built from an object displays null.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return "ImageSlot: FilePath = " + (m_FilePath ?? "null");
        }
    }

    /// <summary>
    /// Top-level record of the tree: name, file path, UTC timestamps, two flags, the zones it owns,
    /// and any unrecognised attributes kept as extra parameters.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Project : Freezable
    {
        /// <summary>
        /// Element and attribute names shared by TryParse and ToXmlElement. The setters also pass
        /// NAME, DESCRIPTION, FILEPATH and the time names to the exception to label the property
        /// that failed.
        /// </summary>
        private const string PROJECT               = "Project";
        private const string NAME                  = "Name";
        private const string DESCRIPTION           = "Description";
        private const string FILEPATH              = "FilePath";
        private const string CREATION_TIME         = "CreationTime";
        private const string CHANGING_TIME         = "ChangingTime";
        private const string LAST_OPENING_TIME     = "LastOpeningTime";
        private const string IS_FAVORITE           = "IsFavorite";
        private const string PREVIEW_LAYOUT_TYPE_SEED = "PreviewLayoutTypeSeed";

        #region Instance Fields

        /// <summary>
        /// Fixed at construction. Duplicate can give the copy a different parent.
        /// </summary>
        private readonly Storage                    m_Parent;
        private          string                     m_Name;
        private          string                     m_Description;
        private          string                     m_FilePath;
        private          DateTime                   m_CreationTime;
        private          DateTime                   m_ChangingTime;
        private          DateTime                   m_LastOpeningTime;
        private          bool                       m_IsFavorite;
        private          uint                       m_PreviewLayoutTypeSeed;
        private readonly FreezableList<Zone>        m_Zones;
        private readonly FreezableDictionary<string, string> m_ExtraParameters;

        #endregion

        #region Instance Properties

        public Storage Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // Null is checked before the frozen state, so assigning null to a frozen project
                // raises the assignment exception rather than the frozen one. Empty strings are
                // allowed and are the constructor's default.
                if (value == null) throw new PropertyAssignmentException(value, NAME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_Name = value;
            }
        }

        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, DESCRIPTION);
                if (IsFrozen) throw new ObjectFrozenException();

                m_Description = value;
            }
        }

        public string FilePath
        {
            get
            {
                return m_FilePath;
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, FILEPATH);
                if (IsFrozen) throw new ObjectFrozenException();

                m_FilePath = value;
            }
        }

        public DateTime CreationTime
        {
            get
            {
                return m_CreationTime;
            }
            set
            {
                // Only UTC values or the default value, whose kind is Unspecified, pass; local and
                // unspecified times are refused. ChangingTime and LastOpeningTime below follow the
                // same rule. TryParse meets it by parsing with AdjustToUniversal, which yields UTC
                // kind.
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, CREATION_TIME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_CreationTime = value;
            }
        }

        public DateTime ChangingTime
        {
            get
            {
                return m_ChangingTime;
            }
            set
            {
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, CHANGING_TIME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_ChangingTime = value;
            }
        }

        public DateTime LastOpeningTime
        {
            get
            {
                return m_LastOpeningTime;
            }
            set
            {
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, LAST_OPENING_TIME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_LastOpeningTime = value;
            }
        }

        public bool IsFavorite
        {
            get
            {
                return m_IsFavorite;
            }
            set
            {
                if (IsFrozen) throw new ObjectFrozenException();

                m_IsFavorite = value;
            }
        }

        public uint PreviewLayoutTypeSeed
        {
            get
            {
                return m_PreviewLayoutTypeSeed;
            }
            set
            {
                if (IsFrozen) throw new ObjectFrozenException();

                m_PreviewLayoutTypeSeed = value;
            }
        }

        /// <summary>
        /// The reference cannot be replaced, but callers add and remove zones through it. OnFreeze
        /// freezes this list as well.
        /// </summary>
        public FreezableList<Zone> Zones
        {
            get
            {
                return m_Zones;
            }
        }

        public int ZoneCount
        {
            get
            {
                return m_Zones.Count;
            }
        }

        /// <summary>
        /// Recomputed on every read by summing over the zones, and zero when there are none.
        /// DataPointCount and AccessPointCount below work the same way.
        /// </summary>
        public int SnapshotCount
        {
            get
            {
                return m_Zones.Sum(o => o.SnapshotCount);
            }
        }

        public int DataPointCount
        {
            get
            {
                return m_Zones.Sum(o => o.DataPointCount);
            }
        }

        public int AccessPointCount
        {
            get
            {
                return m_Zones.Sum(o => o.AccessPointCount);
            }
        }

        public FreezableDictionary<string, string> ExtraParameters
        {
            get
            {
                return m_ExtraParameters;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts unfrozen with empty strings, default timestamps and empty collections. A project
        /// built here and saved unchanged still writes all seven attributes that TryParse requires,
        /// so it parses back.
        /// </summary>
        public Project(Storage parent)
        {
            if (parent == null) throw new ParameterException("parent", parent);

            m_Parent        = parent;
            m_Name          = string.Empty;
            m_Description   = string.Empty;
            m_FilePath      = string.Empty;
            m_CreationTime  = default(DateTime);
            m_ChangingTime  = default(DateTime);
            m_LastOpeningTime = default(DateTime);
            m_IsFavorite    = false;
            m_PreviewLayoutTypeSeed = 0;
            m_Zones       = new FreezableList<Zone>();
            m_ExtraParameters = new FreezableDictionary<string, string>();
        }

        #endregion

        /// <summary>
        /// The base call runs first, then the zone list, the extra parameters and each zone are
        /// frozen in that order.
        /// </summary>
        protected override void OnFreeze()
        {
            base.OnFreeze();

            m_Zones.Freeze();
            m_ExtraParameters.Freeze();
            foreach (Zone zone in m_Zones)
            {
                zone.Freeze();
            }
        }

        /// <summary>
        /// Copies every value through the public setters onto a new, unfrozen project, so a frozen
        /// source still yields an editable copy. Each zone is duplicated with the copy as its
        /// parent. Without an argument, the copy keeps the same parent.
        /// </summary>
        public Project Duplicate(Storage parent = null)
        {
            var result = new Project(parent ?? m_Parent);

            result.Name              = m_Name;
            result.Description       = m_Description;
            result.FilePath          = m_FilePath;
            result.CreationTime      = m_CreationTime;
            result.ChangingTime      = m_ChangingTime;
            result.LastOpeningTime   = m_LastOpeningTime;
            result.IsFavorite        = m_IsFavorite;
            result.PreviewLayoutTypeSeed = m_PreviewLayoutTypeSeed;

            foreach (Zone zone in m_Zones)
            {
                result.Zones.Add(zone.Duplicate(result));
            }
            foreach (var kvp in m_ExtraParameters)
            {
                result.ExtraParameters.Set(kvp.Key, kvp.Value);
            }

            return result;
        }

        /// <summary>
        /// Builds a project from a Project element. It returns false and sets project to null when
        /// the element has another name, has no attributes, or lacks one of the seven required
        /// attributes, including when a required attribute failed to parse. Child zones that
        /// Zone.TryParse rejects are dropped without failing the project.
        /// </summary>
        public static bool TryParse(XmlElement element, Storage parent, out Project project)
        {
            if (element == null) throw new ParameterException("element", element);
            if (parent == null) throw new ParameterException("parent", parent);

            // The out value is assigned right away so that the setters and Zone.TryParse below can
            // work on it; it is replaced by null on failure.
            project = new Project(parent);

            if (element.Name == PROJECT && element.HasAttributes)
            {
                // Holds one counter each for Name, FilePath, CreationTime, ChangingTime,
                // LastOpeningTime, IsFavorite and PreviewLayoutTypeSeed, in that order. A counter
                // rises only after its setter returns, so a value that throws while parsing or
                // assigning leaves it at 0. Description is not counted and is optional.
                var hasParameters = new int[7];
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    // Any parse or setter exception is swallowed for that attribute alone. One bad
                    // value leaves its property at the default, and for a required attribute it
                    // also fails the count check below.
                    try
                    {
                        switch (attribute.Name)
                        {
                            case NAME:
                                project.Name = attribute.Value;
                                hasParameters[0]++;
                                break;
                            case DESCRIPTION: project.Description   = attribute.Value; break;
                            case FILEPATH: project.FilePath = attribute.Value; hasParameters[1]++; break;
                            // AssumeUniversal reads a text with no zone as UTC, and
                            // AdjustToUniversal keeps the result in UTC kind as the setter
                            // requires; a text that carries an offset is converted to UTC.
                            case CREATION_TIME: project.CreationTime = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); hasParameters[2]++; break;
                            case CHANGING_TIME: project.ChangingTime = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); hasParameters[3]++; break;
                            case LAST_OPENING_TIME: project.LastOpeningTime = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); hasParameters[4]++; break;
                            case IS_FAVORITE: project.IsFavorite = bool.Parse(attribute.Value); hasParameters[5]++; break;
                            case PREVIEW_LAYOUT_TYPE_SEED: project.PreviewLayoutTypeSeed = uint.Parse(attribute.Value); hasParameters[6]++; break;
                            // Unknown attribute names are kept verbatim and written back by
                            // ToXmlElement, so attributes this class does not know survive a load
                            // and save.
                            default: project.ExtraParameters.Set(attribute.Name, attribute.Value); break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Zones are parsed even when the attributes have already failed; the whole result
                // is then discarded at the count check.
                if (element.HasChildNodes)
                {
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        Zone zone;
                        // Only element children are parsed. Comment and text children are
                        // skipped.
                        if (node is XmlElement && Zone.TryParse((XmlElement)node, project, out zone))
                        {
                            project.Zones.Add(zone);
                        }
                    }
                }
                // Each required counter must be exactly 1. Example: an element without IsFavorite
                // leaves hasParameters[5] at 0, so All returns false and the method returns false
                // with project null, even though zones were already added to it.
                if (hasParameters.All(o => o == 1) == false)
                {
                    project = null;
                }
            }
            else
            {
                project = null;
            }

            return project != null;
        }

        /// <summary>
        /// Writes the seven required attributes unconditionally, so a saved project passes
        /// TryParse's count check as long as the values parse back. Description is written only
        /// when non-empty, and a missing Description reads back as the empty default.
        /// </summary>
        public XmlElement ToXmlElement(XmlDocument document)
        {
            if (document == null) throw new ParameterException("document", document);

            var element = document.CreateElement(PROJECT);
            element.SetAttribute(NAME, m_Name);
            if (m_Description != string.Empty)
            {
                element.SetAttribute(DESCRIPTION, m_Description);
            }
            element.SetAttribute(FILEPATH, m_FilePath);
            // The invariant general format has whole seconds and no zone, so fractional seconds
            // are lost, and TryParse reads the text back as UTC through AssumeUniversal.
            element.SetAttribute(CREATION_TIME, m_CreationTime.ToString("G", CultureInfo.InvariantCulture));
            element.SetAttribute(CHANGING_TIME, m_ChangingTime.ToString("G", CultureInfo.InvariantCulture));
            element.SetAttribute(LAST_OPENING_TIME, m_LastOpeningTime.ToString("G", CultureInfo.InvariantCulture));
            // bool.ToString writes True or False, both of which bool.Parse accepts.
            element.SetAttribute(IS_FAVORITE, m_IsFavorite.ToString());
            element.SetAttribute(PREVIEW_LAYOUT_TYPE_SEED, m_PreviewLayoutTypeSeed.ToString());
            // Zones become child elements in list order, which is the order TryParse adds them
            // back.
            foreach (Zone zone in m_Zones)
            {
                element.AppendChild(zone.ToXmlElement(document));
            }
            foreach (var kvp in m_ExtraParameters)
            {
                // Extra parameters are written last, after the known attributes.
                element.SetAttribute(kvp.Key, kvp.Value);
            }
            return element;
        }

        private string GetDebuggerDisplay()
        {
            return $"{PROJECT}: {NAME} = {m_Name} :: {FILEPATH} = {m_FilePath} :: {m_Zones.Count} zone(s)";
        }
    }

    /// <summary>
    /// Record owned by a zone: name, UTC timestamps for creation and change and for a begin-end
    /// span, two non-negative counts, a merged flag, and unrecognised attributes kept as extra
    /// parameters.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Snapshot : Freezable
    {
        private const string SNAPSHOT          = "Snapshot";
        private const string NAME              = "Name";
        private const string DESCRIPTION       = "Description";
        private const string CREATION_TIME     = "CreationTime";
        private const string CHANGING_TIME     = "ChangingTime";
        private const string BEGIN_TIME        = "BeginTime";
        private const string END_TIME          = "EndTime";
        private const string DATA_POINT_COUNT  = "DataPointCount";
        private const string ACCESS_POINT_COUNT = "AccessPointCount";
        private const string IS_MERGED         = "IsMerged";

        #region Instance Fields

        private readonly Zone                       m_Parent;
        private          string                     m_Name;
        private          string                     m_Description;
        private          DateTime                   m_CreationTime;
        private          DateTime                   m_ChangingTime;
        private          DateTime                   m_BeginTime;
        private          DateTime                   m_EndTime;
        private          int                        m_DataPointCount;
        private          int                        m_AccessPointCount;
        private          bool                       m_IsMerged;

        private readonly FreezableDictionary<string, string> m_ExtraParameters;

        #endregion

        #region Instance Properties

        public Zone Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, NAME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_Name = value;
            }
        }

        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, DESCRIPTION);
                if (IsFrozen) throw new ObjectFrozenException();

                m_Description = value;
            }
        }

        public DateTime CreationTime
        {
            get
            {
                return m_CreationTime;
            }
            set
            {
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, CREATION_TIME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_CreationTime = value;
            }
        }

        public DateTime ChangingTime
        {
            get
            {
                return m_ChangingTime;
            }
            set
            {
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, CHANGING_TIME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_ChangingTime = value;
            }
        }

        public DateTime BeginTime
        {
            get
            {
                return m_BeginTime;
            }
            set
            {
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, BEGIN_TIME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_BeginTime = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                if (value != default(DateTime) && value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, END_TIME);
                if (IsFrozen) throw new ObjectFrozenException();

                m_EndTime = value;
            }
        }

        /// <summary>
        /// Computed on each read as EndTime minus BeginTime. It is zero when both are default and
        /// negative when EndTime precedes BeginTime.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return m_EndTime-m_BeginTime;
            }
        }

        public int DataPointCount
        {
            get
            {
                return m_DataPointCount;
            }
            set
            {
                // Negative counts are refused. While loading, a negative number therefore throws
                // inside TryParse's per-attribute catch, and the count stays 0.
                if (value < 0) throw new PropertyAssignmentException(value, DATA_POINT_COUNT);
                if (IsFrozen) throw new ObjectFrozenException();

                m_DataPointCount = value;
            }
        }

        public int AccessPointCount
        {
            get
            {
                return m_AccessPointCount;
            }
            set
            {
                if (value < 0) throw new PropertyAssignmentException(value, ACCESS_POINT_COUNT);
                if (IsFrozen) throw new ObjectFrozenException();

                m_AccessPointCount = value;
            }
        }

        public bool IsMerged
        {
            get
            {
                return m_IsMerged;
            }
            set
            {
                if (IsFrozen) throw new ObjectFrozenException();

                m_IsMerged = value;
            }
        }

        public FreezableDictionary<string, string> ExtraParameters
        {
            get
            {
                return m_ExtraParameters;
            }
        }

        #endregion

        #region Constructor

        public Snapshot(Zone parent)
        {
            if (parent == null) throw new ParameterException("parent", parent);

            m_Parent        = parent;
            m_Name          = string.Empty;
            m_Description   = string.Empty;
            m_CreationTime  = default(DateTime);
            m_ChangingTime  = default(DateTime);
            m_BeginTime     = default(DateTime);
            m_EndTime       = default(DateTime);
            m_DataPointCount = 0;
            m_AccessPointCount = 0;
            m_IsMerged         = false;
            m_ExtraParameters   = new FreezableDictionary<string, string>();
        }

        #endregion

        /// <summary>
        /// Freezes only the extra parameters after the base call, since a snapshot has no child
        /// collections.
        /// </summary>
        protected override void OnFreeze()
        {
            base.OnFreeze();

            m_ExtraParameters.Freeze();
        }

        /// <summary>
        /// Copies the values through the setters onto a new, unfrozen snapshot, placed under the
        /// given zone or under the same parent when none is given.
        /// </summary>
        public Snapshot Duplicate(Zone parent = null)
        {
            var result = new Snapshot(parent ?? m_Parent);

            result.Name              = m_Name;
            result.Description       = m_Description;
            result.CreationTime      = m_CreationTime;
            result.ChangingTime      = m_ChangingTime;
            result.BeginTime         = m_BeginTime;
            result.EndTime           = m_EndTime;
            result.DataPointCount    = m_DataPointCount;
            result.AccessPointCount  = m_AccessPointCount;
            result.IsMerged          = m_IsMerged;

            foreach (var kvp in m_ExtraParameters)
            {
                result.ExtraParameters.Set(kvp.Key, kvp.Value);
            }

            return result;
        }

        /// <summary>
        /// Builds a snapshot from a Snapshot element. Only Name is required; any other attribute
        /// keeps its constructor default when it is missing or cannot be parsed. Returns false with
        /// snapshot null when the element name differs, the element has no attributes, or Name is
        /// absent.
        /// </summary>
        public static bool TryParse(XmlElement element, Zone parent, out Snapshot snapshot)
        {
            if (element == null) throw new ParameterException("element", element);
            if (parent == null) throw new ParameterException("parent", parent);

            snapshot = new Snapshot(parent);

            if (element.Name == SNAPSHOT && element.HasAttributes)
            {
                // Single counter for Name. Example: an element with only IsMerged sets that flag
                // but leaves the counter at 0, so the method fails.
                var hasParameters = new int[1];
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    try
                    {
                        switch (attribute.Name)
                        {
                            case NAME:
                                snapshot.Name = attribute.Value;
                                hasParameters[0]++;
                                break;
                            case DESCRIPTION    : snapshot.Description   = attribute.Value; break;
                            case CREATION_TIME  : snapshot.CreationTime  = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); break;
                            case CHANGING_TIME  : snapshot.ChangingTime  = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); break;
                            case BEGIN_TIME     : snapshot.BeginTime     = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); break;
                            case END_TIME       : snapshot.EndTime       = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal); break;
                            // int.Parse uses the current culture. A non-numeric or negative value
                            // is caught below, and the count stays 0.
                            case DATA_POINT_COUNT: snapshot.DataPointCount = int.Parse(attribute.Value); break;
                            case ACCESS_POINT_COUNT: snapshot.AccessPointCount = int.Parse(attribute.Value); break;
                            case IS_MERGED      : snapshot.IsMerged      = bool.Parse(attribute.Value); break;
                            default             : snapshot.ExtraParameters.Set(attribute.Name, attribute.Value); break;
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
                if (hasParameters.All(o => o == 1) == false)
                {
                    snapshot = null;
                }
            }
            else
            {
                snapshot = null;
            }

            return snapshot != null;
        }

        /// <summary>
        /// Unlike Project, only Name and IsMerged are always written. Unset times, zero counts and
        /// an empty description are left out, and TryParse restores exactly those defaults when
        /// they are missing.
        /// </summary>
        public XmlElement ToXmlElement(XmlDocument document)
        {
            if (document == null) throw new ParameterException("document", document);

            var element = document.CreateElement(SNAPSHOT);
            element.SetAttribute(NAME, m_Name);
            if (m_Description != string.Empty)
            {
                element.SetAttribute(DESCRIPTION, m_Description);
            }
            if (m_CreationTime != default(DateTime))
            {
                element.SetAttribute(CREATION_TIME, m_CreationTime.ToString("G", CultureInfo.InvariantCulture));
            }
            if (m_ChangingTime != default(DateTime))
            {
                element.SetAttribute(CHANGING_TIME, m_ChangingTime.ToString("G", CultureInfo.InvariantCulture));
            }
            if (m_BeginTime != default(DateTime))
            {
                element.SetAttribute(BEGIN_TIME, m_BeginTime.ToString("G", CultureInfo.InvariantCulture));
            }
            if (m_EndTime != default(DateTime))
            {
                element.SetAttribute(END_TIME, m_EndTime.ToString("G", CultureInfo.InvariantCulture));
            }
            if (m_DataPointCount != 0)
            {
                element.SetAttribute(DATA_POINT_COUNT, m_DataPointCount.ToString());
            }
            if (m_AccessPointCount != 0)
            {
                element.SetAttribute(ACCESS_POINT_COUNT, m_AccessPointCount.ToString());
            }
            element.SetAttribute(IS_MERGED, m_IsMerged.ToString());
            foreach (var kvp in m_ExtraParameters)
            {
                element.SetAttribute(kvp.Key, kvp.Value);
            }
            
            return element;
        }

        private string GetDebuggerDisplay()
        {
            return $"{SNAPSHOT}: {NAME} = {m_Name}";
        }
    }
}
