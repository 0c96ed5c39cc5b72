/*
 * Holds one snapshot: an image, its scale, selection and grouping data, access point locations,
 * and a registry of vertex lists whose items carry Result objects. It serializes through
 * ISerializable. The reading constructor starts from the default constructor's nulls and zeros and
 * overwrites only the fields whose keys appear. Several stored keys differ from the property
 * names. The registry can arrive in two shapes, which the reader turns into a list of vertex
 * lists. GetObjectData always writes the list-of-lists shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    [Serializable]
    public class Snapshot : ISerializable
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

        public Image MapImage
        {
            get { return m_MapImage; }
            set { m_MapImage = value; }
        }

        /// <summary>
        /// Read and written under the key Scale.
        /// </summary>
        public Single PixelsPerMeter
        {
            get { return m_PixelsPerMeter; }
            set { m_PixelsPerMeter = value; }
        }

        /// <summary>
        /// Read and written under the key GuessAreaRadius; the value is stored as it is, with no
        /// conversion.
        /// </summary>
        public Single GuessAreaDiameter
        {
            get { return m_GuessAreaDiameter; }
            set { m_GuessAreaDiameter = value; }
        }

        public List<String> SelectedBssids
        {
            get { return m_SelectedBssids; }
            set { m_SelectedBssids = value; }
        }

        public List<String> ActiveScanProfiles
        {
            get { return m_ActiveScanProfiles; }
            set { m_ActiveScanProfiles = value; }
        }

        public Dictionary<String, String> Aliases
        {
            get { return m_Aliases; }
            set { m_Aliases = value; }
        }

        public Dictionary<String, List<String>> CustomGroups
        {
            get { return m_CustomGroups; }
            set { m_CustomGroups = value; }
        }

        public Dictionary<String, PointF> AccessPointLocations
        {
            get { return m_AccessPointLocations; }
            set { m_AccessPointLocations = value; }
        }

        /// <summary>
        /// Each inner list is one group of vertices; a stream holding only DataPoints produces
        /// exactly one group.
        /// </summary>
        public List<List<Vertex>> Registry
        {
            get { return m_Registry; }
            set { m_Registry = value; }
        }

        /// <summary>
        /// Every collection starts null, not empty, so callers of SelectedBssids, Aliases, Registry
        /// and the rest must allow for null when a key was absent.
        /// </summary>
        public Snapshot()
        {
            this.m_Name = null;
            this.m_Description = null;
            this.m_MapImage = null;
            this.m_PixelsPerMeter = 0;
            this.m_GuessAreaDiameter = 0;
            this.m_SelectedBssids = null;
            this.m_ActiveScanProfiles = null;
            this.m_Aliases = null;
            this.m_CustomGroups = null;
            this.m_AccessPointLocations = null;
            this.m_Registry = null;
        }

        /// <summary>
        /// Enumerates entries so absent keys keep their defaults and unrecognized keys are skipped
        /// instead of raising SerializationException.
        /// </summary>
        protected Snapshot(SerializationInfo info, StreamingContext context) : this()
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

                        case "MapImage":
                            m_MapImage = (Image) entry.Value;
                            break;

                        // Scale is the stored key for PixelsPerMeter; unboxing needs a boxed
                        // Single, so a boxed double such as 12.5 throws InvalidCastException.
                        case "Scale":
                            m_PixelsPerMeter = (Single) entry.Value;
                            break;

                        case "GuessAreaRadius":
                            m_GuessAreaDiameter = (Single) entry.Value;
                            break;

                        case "SelectedBSSIDs":
                            m_SelectedBssids = (List<String>) entry.Value;
                            break;

                        case "ActiveScanProfiles":
                            m_ActiveScanProfiles = (List<String>) entry.Value;
                            break;

                        case "Aliases":
                            m_Aliases = (Dictionary<String, String>) entry.Value;
                            break;

                        case "CustomGroups":
                            m_CustomGroups = (Dictionary<String, List<String>>) entry.Value;
                            break;

                        // Keys are strings mapped to PointF values; nothing checks these keys
                        // against SelectedBssids or Aliases.
                        case "AccessPointLocations":
                            m_AccessPointLocations = (Dictionary<String, PointF>) entry.Value;
                            break;

                        // DataPoints holds a single vertex list, which is wrapped here as a
                        // one-group registry; a list of 40 vertices becomes Registry[0] with 40
                        // items, and Registry.Count is 1.
                        case "DataPoints":
                            m_Registry = new List<List<Vertex>>(1);
                            m_Registry.Add((List<Vertex>) entry.Value);
                            break;

                        // VertexRegistry replaces the registry outright; if both it and DataPoints
                        // appear, whichever is enumerated last decides the result.
                        case "VertexRegistry":
                            m_Registry = (List<List<Vertex>>) entry.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes eleven entries; the registry always goes out as VertexRegistry, so a snapshot
        /// read from DataPoints is written back in the list-of-lists form.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                info.AddValue("Name", m_Name);
                info.AddValue("Description", m_Description);
                info.AddValue("MapImage", m_MapImage);
                info.AddValue("Scale", m_PixelsPerMeter);
                info.AddValue("GuessAreaRadius", m_GuessAreaDiameter);
                info.AddValue("SelectedBSSIDs", m_SelectedBssids);
                info.AddValue("ActiveScanProfiles", m_ActiveScanProfiles);
                info.AddValue("Aliases", m_Aliases);
                info.AddValue("CustomGroups", m_CustomGroups);
                info.AddValue("AccessPointLocations", m_AccessPointLocations);
                info.AddValue("VertexRegistry", m_Registry, typeof (List<List<Vertex>>));
            }
        }

        /// <summary>
        /// Backing fields; the properties return these references directly, so changes to the lists
        /// and dictionaries made through a getter alter this Snapshot.
        /// </summary>
        private String m_Name;
        private String m_Description;
        private Image m_MapImage;
        private Single m_PixelsPerMeter;
        private Single m_GuessAreaDiameter;
        private List<String> m_SelectedBssids;
        private List<String> m_ActiveScanProfiles;
        private Dictionary<String, String> m_Aliases;
        private Dictionary<String, List<String>> m_CustomGroups;
        private Dictionary<String, PointF> m_AccessPointLocations;
        private List<List<Vertex>> m_Registry;
    }
}
