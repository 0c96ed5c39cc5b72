/*
 * Groups snapshots under a zone name and description and serializes them through ISerializable,
 * forming the level between Project.Zones and Snapshot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    [Serializable]
    public class Zone : ISerializable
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

        public List<Snapshot> Snapshots
        {
            get { return m_Snapshots; }
            set { m_Snapshots = value; }
        }

        /// <summary>
        /// Snapshots starts null, so a stream without SnapshotCollection leaves callers a null
        /// list.
        /// </summary>
        public Zone()
        {
            this.m_Name = null;
            this.m_Description = null;
            this.m_Snapshots = null;
        }

        /// <summary>
        /// Enumerates entries so absent keys keep their defaults and any other key is ignored.
        /// </summary>
        protected Zone(SerializationInfo info, StreamingContext context) : this()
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

                        // SnapshotCollection is the only key read for the list; each Snapshot is
                        // rebuilt by its own deserializing constructor.
                        case "SnapshotCollection":
                            m_Snapshots = (List<Snapshot>)entry.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same three keys the constructor reads; the explicit type keeps the list's
        /// declared type recorded when the list is null.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                info.AddValue("Name", m_Name);
                info.AddValue("Description", m_Description);
                info.AddValue("SnapshotCollection", m_Snapshots, typeof (List<Snapshot>));
            }
        }

        /// <summary>
        /// The Snapshots getter returns this list itself, so edits made through it change the Zone.
        /// </summary>
        private String m_Name;
        private String m_Description;
        private List<Snapshot> m_Snapshots;
    }
}
