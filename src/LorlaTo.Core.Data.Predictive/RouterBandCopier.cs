/*
 * Holds a RouterBand's editable settings as a plain property bag with no parent, no change events
 * and no validation, so they can be kept apart from any router. The antenna is held as a string
 * and its kind as an int rather than as object references. Bssid, Vendor, Model and DefaultSsid
 * have no slot here.
 */
namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Represents a copier for <see cref="RouterBand"/> object.
    /// </summary>
    public class RouterBandCopier
    {
        private bool m_IsChecked;

        private string m_Mode;

        private int m_Channel;

        /// <summary>
        /// Writable here, unlike RouterBand.Type, which is fixed when the band is built.
        /// </summary>
        private BandType m_Type;

        private SecurityType m_Security;

        private string m_Ssid;

        private double m_TransmitPower;

        private int m_ChannelWidth;

        private bool m_Is24ChannelSideUpper;

        private float m_HorizontalAngle;

        private float m_VerticalAngle;


        /// <summary>
        /// Held as text rather than an Antenna reference, so the copier keeps no link to any
        /// antenna object; it is null after construction.
        /// </summary>
        private string m_Antenna;

        private int m_AntennaType;

        /// <summary>
        /// Every accessor here stores and returns the value as given; nothing is checked or
        /// announced.
        /// </summary>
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
        public string Mode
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

        public BandType Type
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

        public SecurityType Security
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

        public string Ssid
        {
            get
            {
                return m_Ssid;
            }
            set
            {
                m_Ssid = value;
            }
        }

        public double TransmitPower
        {
            get
            {
                return m_TransmitPower;
            }
            set
            {
                m_TransmitPower = value;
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

        public bool Is24ChannelSideUpper
        {
            get
            {
                return m_Is24ChannelSideUpper;
            }
            set
            {
                m_Is24ChannelSideUpper = value;
            }
        }

        public float HorizontalAngle
        {
            get
            {
                return m_HorizontalAngle;
            }
            set
            {
                m_HorizontalAngle = value;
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

        public string Antenna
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

        public int AntennaType
        {
            get
            {
                return m_AntennaType;
            }
            set
            {
                m_AntennaType = value;
            }
        }

        /// <summary>
        /// Constructs an object instance.
        /// </summary>
        public RouterBandCopier()
        {
            // Defaults match a new RouterBand: checked, Band24, channel 1, width 20, transmit
            // power -1, lower side and zero angles. Only Security differs, starting at
            // SecurityType.Unknown rather than UnknownDefault.
            m_IsChecked = true;
            m_Mode = "";
            m_Type = BandType.Band24;
            m_Security = SecurityType.Unknown;
            m_Ssid = "";
            
            m_TransmitPower = -1.0;
            m_Channel = 1;
            m_ChannelWidth = 20;
            m_Is24ChannelSideUpper = false;
            
            m_HorizontalAngle = 0;
            m_VerticalAngle = 0;
            m_Antenna = null;
            m_AntennaType = 0;
        }
    }
}
