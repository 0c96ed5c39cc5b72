/*
 * Holds one preset router model: an id, a name, a direction type and angle, and its array of
 * PresetRouterModelBandJSON bands. With Newtonsoft.Json, DirectionType and DirectionAngle are read
 * from input but not written to output. The public properties carry JsonIgnore, while private
 * write-only properties bound to the same JSON names pass incoming values on to them.
 */
using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.JsonServices.Data
{
    public class PresetRouterModelJSON
    {
        private int m_ModelId;
        private string m_Name;
        private int m_DirectionType;
        private float m_DirectionAngle;
        private PresetRouterModelBandJSON[] m_Bands;

        public int ModelId
        {
            get
            {
                return m_ModelId;
            }
            set
            {
                m_ModelId = value;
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
                m_Name = value;
            }
        }

        [JsonIgnore]
        public int DirectionType
        {
            get
            {
                return m_DirectionType;
            }
            set
            {
                m_DirectionType = value;
            }
        }
        /// <summary>
        /// With no getter, this property can only be filled during deserialization; it goes through
        /// the public setter, so any logic added there also runs for JSON input.
        /// </summary>
        [JsonProperty ("DirectionType")]
        private int DirectionTypeSetter
        {
            set
            {
                DirectionType = value;
            }
        }

        [JsonIgnore]
        public float DirectionAngle
        {
            get
            {
                return m_DirectionAngle;
            }
            set
            {
                m_DirectionAngle = value;
            }
        }
        [JsonProperty ("DirectionAngle")]
        private float DirectionAngleSetter
        {
            set
            {
                DirectionAngle = value;
            }
        }

        public PresetRouterModelBandJSON[] Bands
        {
            get
            {
                return m_Bands;
            }
            set
            {
                m_Bands = value;
            }
        }

        public PresetRouterModelJSON()
        {
        }
    }
}
