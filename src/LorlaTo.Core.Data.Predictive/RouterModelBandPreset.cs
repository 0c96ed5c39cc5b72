/*
 * Holds one editable preset for a router model band: SSID, power, channel settings, security,
 * antenna choice and aiming angles. Each of these is a plain read-write property with no
 * validation. The constructor checks the parent and band type and fills in defaults. Unlike the
 * band itself, these accessors do not check the disposed flag, so after Dispose every value stays
 * readable except the cleared parent and mode.
 */
using System;

using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling.Hierarchical;


namespace LorlaTo.Core.Data.Predictive
{
    public class RouterModelBandPreset : IHasParent<RouterModelBand>, IDisposable
    {
        private       bool               m_IsDisposed;
        private       RouterModelBand     m_Parent;
        /// <summary>
        /// Unlike RouterModelBand, the band type here can be changed after construction through its
        /// setter.
        /// </summary>
        private       BandType     m_Type;
        private       string       m_Ssid;
        private       bool         m_IsChecked;
        private       double       m_Power;
        private       string[]     m_Mode;
        private       int          m_Channel;
        private       int          m_ChannelWidth;
        private       int          m_ChannelCenter;
        private       SecurityType m_Security;
        private       float        m_HorizontalAngle;
        private       float        m_VerticalAngle;
        private       string       m_Antenna;
        private       int          m_AntennaType;


        public RouterModelBand Parent
        {
            // Read-only; the constructor fixes the parent, and only Dispose changes it, to null.
            get => m_Parent;
        }

        public string              Ssid
        {
            get => m_Ssid;
            set => m_Ssid = value;
        }

        public BandType      Type
        {
            get => m_Type;
            set => m_Type = value;
        }

        public bool                IsChecked
        {
            get => m_IsChecked;
            set => m_IsChecked = value;
        }

        public double            Power
        {
            get => m_Power;
            set => m_Power = value;
        }

        public string[]          Mode
        {
            get => m_Mode;
            set => m_Mode = value;
        }

        public int               Channel
        {
            get => m_Channel;
            set => m_Channel = value;
        }

        public int               ChannelWidth
        {
            get => m_ChannelWidth;
            set => m_ChannelWidth = value;
        }

        public int               ChannelCenter
        {
            get => m_ChannelCenter;
            set => m_ChannelCenter = value;
        }

        public SecurityType Security
        {
            get => m_Security;
            set => m_Security = value;
        }

        public float             HorizontalAngle
        {
            get => m_HorizontalAngle;
            set => m_HorizontalAngle = value;
        }

        public float             VerticalAngle
        {
            get => m_VerticalAngle;
            set => m_VerticalAngle = value;
        }

        public int AntennaType
        {
            get => m_AntennaType;
            set => m_AntennaType = value;
        }

        public string            Antenna
        {
            get => m_Antenna;
            set => m_Antenna = value;
        }


        public RouterModelBandPreset(RouterModelBand parent, BandType type)
        {
            if(parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            // Both checks run before any field is set, so a failed construction leaves no partly
            // built preset.
            if(!Enum.IsDefined(typeof(BandType), type))
            {
                throw new ParameterException("type", type);
            }

            m_IsDisposed      = false;
            m_Parent          = parent;

            // A new preset starts out checked and with no modes; Mode stays null until it is
            // assigned.
            m_IsChecked       = true;
            m_Mode            = null;

            m_Type            = type;
            m_Security        = SecurityType.None;
            m_Ssid            = "";
            // Default radio settings are power 20, channel 1, width 20, security None, an empty
            // SSID and no antenna name.
            m_Power           = 20;
            m_Channel         = 1;
            m_ChannelWidth    = 20;
            // The center is copied from the channel once, so it starts at 1; setting Channel later
            // does not move ChannelCenter.
            m_ChannelCenter   = m_Channel;
            m_HorizontalAngle = 0.0f;
            m_VerticalAngle   = 0.0f;
            m_AntennaType     = 0;
            m_Antenna         = null;
        }

        public void Dispose()
        {
            // Only the parent and mode array are released; the other fields keep their values, and
            // repeated calls do nothing.
            if(!m_IsDisposed)
            {
                m_Parent     = null;
                m_Mode       = null;
                m_IsDisposed = true;
            }
        }
    }
}
