/*
 * Holds one point's X and Y coordinates with the Result recorded there and serializes them through
 * ISerializable. Reading accepts coordinates either as a PointF under Location or as separate X
 * and Y doubles, and takes the result from Data or Weight. Writing always uses X, Y and Weight.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    [Serializable]
    public class Vertex : ISerializable
    {
        public Double X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public Double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public Result Result
        {
            get { return m_Result; }
            set { m_Result = value; }
        }

        public Vertex()
        {
            this.m_X = 0;
            this.m_Y = 0;
            this.m_Result = null;
        }

        protected Vertex(SerializationInfo info, StreamingContext context) : this()
        {
            if (info != null)
            {
                SerializationInfoEnumerator enumerator = info.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    SerializationEntry entry = enumerator.Current;

                    switch (entry.Name)
                    {
                        // PointF carries floats, widened here to double; an X or Y entry
                        // enumerated later overrides the matching coordinate, and this entry
                        // overrides any enumerated earlier.
                        case "Location":
                            PointF point = (PointF) entry.Value;
                            m_X = point.X;
                            m_Y = point.Y;
                            break;

                        case "X":
                            m_X = (Double) entry.Value;
                            break;

                        case "Y":
                            m_Y = (Double) entry.Value;
                            break;

                        // Both keys feed the same field; the Result is rebuilt by its own
                        // deserializing constructor.
                        case "Data":
                        case "Weight":
                            m_Result = (Result) entry.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes doubles only, so a Location entry that was read in does not reappear; the Result
        /// goes out under Weight.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                info.AddValue("X", m_X);
                info.AddValue("Y", m_Y);
                info.AddValue("Weight", m_Result, typeof (Result));
            }
        }

        private Double m_X;
        private Double m_Y;
        private Result m_Result;
    }
}
