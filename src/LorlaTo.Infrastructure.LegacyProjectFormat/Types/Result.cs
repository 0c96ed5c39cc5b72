/*
 * Pairs a timestamp with the list of Network readings taken at that moment and serializes both
 * through ISerializable; each Vertex holds one Result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    [Serializable]
    public class Result : ISerializable
    {
        public DateTime Time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public List<Network> Networks
        {
            get { return m_Networks; }
            set { m_Networks = value; }
        }

        public Result()
        {
            this.m_Time = DateTime.MinValue;
            this.m_Networks = null;
        }

        /// <summary>
        /// Accepts _date or Time for the timestamp and _dataList or NetworkCollection for the list;
        /// absent keys keep DateTime.MinValue and null.
        /// </summary>
        protected Result(SerializationInfo info, StreamingContext context) : this()
        {
            if (info != null)
            {
                SerializationInfoEnumerator enumerator = info.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    SerializationEntry entry = enumerator.Current;

                    switch (entry.Name)
                    {
                        case "_date":
                        case "Time":
                            m_Time = (DateTime) entry.Value;
                            break;

                        case "_dataList":
                        case "NetworkCollection":
                            m_Networks = (List<Network>) entry.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the Time and NetworkCollection keys, which the constructor also accepts, so
        /// a written Result reads back with the same values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                info.AddValue("Time", m_Time);
                info.AddValue("NetworkCollection", m_Networks, typeof (List<Network>));
            }
        }

        /// <summary>
        /// Networks returns this stored list itself, so changes made through the property alter
        /// this Result.
        /// </summary>
        private DateTime m_Time;
        private List<Network> m_Networks;
    }
}
