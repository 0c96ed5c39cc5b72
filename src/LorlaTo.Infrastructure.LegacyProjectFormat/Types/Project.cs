/*
 * Holds the top-level project record, with names, owner and customer details, a logo image, a zone
 * list and a version number, and serializes it through ISerializable. Zones contain Snapshots,
 * which contain Vertex lists, so serializing a Project carries the whole tree below it. The
 * deserializing constructor chains to the default constructor, then overwrites only the fields
 * whose key appears. GetObjectData writes every field under the same keys the constructor reads,
 * with the zone list stored under ZoneCollection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    [Serializable]
    public class Project : ISerializable
    {
        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public String Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public String Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public String OwnerName
        {
            get { return m_OwnerName; }
            set { m_OwnerName = value; }
        }

        public String OwnerCompanyName
        {
            get { return m_OwnerCompanyName; }
            set { m_OwnerCompanyName = value; }
        }

        public Image OwnerCompanyLogo
        {
            get { return m_OwnerCompanyLogo; }
            set { m_OwnerCompanyLogo = value; }
        }

        public String CustomerName
        {
            get { return m_CustomerName; }
            set { m_CustomerName = value; }
        }

        public List<Zone> Zones
        {
            get { return m_Zones; }
            set { m_Zones = value; }
        }

        /// <summary>
        ///     Project file format version
        /// </summary>
        public int Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        /// <summary>
        /// All references start null and Version starts at 0, so a stream lacking an entry leaves
        /// that value; callers see a null Zones, not an empty list, when no zones were stored.
        /// </summary>
        public Project()
        {
            this.m_Name = null;
            this.m_Description = null;
            this.m_Location = null;
            this.m_OwnerName = null;
            this.m_OwnerCompanyName = null;
            this.m_OwnerCompanyLogo = null;
            this.m_CustomerName = null;
            this.m_Zones = null;
            this.m_Version = 0;
        }

        /// <summary>
        /// Walks every entry rather than asking for keys by name, so absent keys are tolerated and
        /// unknown keys are ignored.
        /// </summary>
        protected Project(SerializationInfo info, StreamingContext context) : this()
        {
            if (info != null)
            {
                SerializationInfoEnumerator enumerator = info.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    SerializationEntry entry = enumerator.Current;

                    switch (entry.Name)
                    {
                        case "Name":
                            m_Name = (String) entry.Value;
                            break;

                        case "Description":
                            m_Description = (String) entry.Value;
                            break;

                        case "Location":
                            m_Location = (String) entry.Value;
                            break;

                        case "OwnerName":
                            m_OwnerName = (String) entry.Value;
                            break;

                        case "OwnerCompanyName":
                            m_OwnerCompanyName = (String) entry.Value;
                            break;

                        // The logo is cast to System.Drawing.Image; a value of another type throws
                        // InvalidCastException, while null passes.
                        case "OwnerCompanyLogo":
                            m_OwnerCompanyLogo = (Image) entry.Value;
                            break;

                        case "CustomerName":
                            m_CustomerName = (String) entry.Value;
                            break;

                        // The stored key ZoneCollection differs from the property name Zones;
                        // renaming it would stop existing streams from loading their zones.
                        case "ZoneCollection":
                            m_Zones = (List<Zone>) entry.Value;
                            break;

                        // Unboxing needs a boxed Int32; the value is only stored, and nothing here
                        // compares it with an expected version.
                        case "Version":
                            m_Version = (Int32) entry.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes all nine fields, null ones included, so every key is present when the data is
        /// read back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                info.AddValue("Name", m_Name);
                info.AddValue("Description", m_Description);
                info.AddValue("Location", m_Location);
                info.AddValue("OwnerName", m_OwnerName);
                info.AddValue("OwnerCompanyName", m_OwnerCompanyName);
                info.AddValue("OwnerCompanyLogo", m_OwnerCompanyLogo);
                info.AddValue("CustomerName", m_CustomerName);
                // Passing typeof(List<Zone>) records the declared type even when m_Zones is null.
                info.AddValue("ZoneCollection", m_Zones, typeof (List<Zone>));
                info.AddValue("Version", m_Version);
            }
        }

        /// <summary>
        /// Backing fields exposed directly by the properties; getters return the stored list and
        /// image references, so edits made through them change this Project.
        /// </summary>
        private String m_Name;
        private String m_Description;
        private String m_Location;
        private String m_OwnerName;
        private String m_OwnerCompanyName;
        private Image m_OwnerCompanyLogo;
        private String m_CustomerName;
        private List<Zone> m_Zones;
        private Int32 m_Version;
    }
}
