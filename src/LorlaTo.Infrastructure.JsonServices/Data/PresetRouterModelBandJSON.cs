/*
 * Holds the settings of one band in a preset router model: SSID, type, checked state, power,
 * modes, channel values, security, direction and vertical angles, and an antenna. Each member is a
 * plain field behind a get/set property with no checks. Any range or consistency rule between
 * values, such as between Channel, ChannelWidth and ChannelCenter, must therefore be kept by the
 * code that fills the object. PresetRouterModelJSON holds these objects in its Bands array, one
 * per band.
 */
using System;

namespace LorlaTo.Infrastructure.JsonServices.Data
{
    public class PresetRouterModelBandJSON
    {
        private string m_SSID;
        private int m_Type;
        private bool m_IsChecked;
        private double m_Power;
        private string[] m_Mode;
        private int m_Channel;
        private int m_ChannelWidth;
        private int m_ChannelCenter;
        private string m_Security;
        private int m_DirectionType;
        private float m_VerticalAngle;
        private float m_DirectionAngle;
        /// <summary>
        /// Antenna refers to an AntennaModelJSON and stays null until something assigns it.
        /// </summary>
        private AntennaModelJSON m_Antenna;

        public string SSID
        {
            get
            {
                return m_SSID;
            }
            set
            {
                m_SSID = value;
            }
        }

        public int Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                m_IsChecked = value;
            }
        }

        public double Power
        {
            get
            {
                return m_Power;
            }
            set
            {
                m_Power = value;
            }
        }

        /// <summary>
        /// The getter hands back the stored array itself rather than a copy, so changing its
        /// elements changes this band.
        /// </summary>
        public string[] Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                m_Mode = value;
            }
        }

        public int Channel
        {
            get
            {
                return m_Channel;
            }
            set
            {
                m_Channel = value;
            }
        }

        public int ChannelWidth
        {
            get
            {
                return m_ChannelWidth;
            }
            set
            {
                m_ChannelWidth = value;
            }
        }

        public int ChannelCenter
        {
            get
            {
                return m_ChannelCenter;
            }
            set
            {
                m_ChannelCenter = value;
            }
        }

        public string Security
        {
            get
            {
                return m_Security;
            }
            set
            {
                m_Security = value;
            }
        }

        /// <summary>
        /// DirectionType and DirectionAngle here carry no JSON attributes, unlike the same-named
        /// members of PresetRouterModelJSON, which are read from JSON but left out when writing.
        /// </summary>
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

        public float VerticalAngle
        {
            get
            {
                return m_VerticalAngle;
            }
            set
            {
                m_VerticalAngle = value;
            }
        }

        public AntennaModelJSON Antenna
        {
            get
            {
                return m_Antenna;
            }
            set
            {
                m_Antenna = value;
            }
        }

        /// <summary>
        /// Sets nothing, so the strings, the Mode array and Antenna start null, the numbers start
        /// at zero and IsChecked starts false.
        /// </summary>
        public PresetRouterModelBandJSON()
        {
        }
    }
}
