namespace LorlaTo.Reports.Data
{
    using System;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents an access point.
    /// </summary>
    public class AccessPoint : IDisposable
    {
        /// <summary>
        /// True if AccessPoint has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Parent heatmap.
        /// </summary>
        private HeatmapBase m_Parent;

        /// <summary>
        /// Access point mark.
        /// </summary>
        private int m_Mark;

        /// <summary>
        /// BSSID of an access point.
        /// </summary>
        private string m_Bssid;

        /// <summary>
        /// SSID of an access point.
        /// </summary>
        private string m_Ssid;

        /// <summary>
        /// Radio chipset vendor of an access point.
        /// </summary>
        private string m_Vendor;

        /// <summary>
        /// Primary channel of an access point.
        /// </summary>
        private string m_Channel;

        /// <summary>
        /// 802.11 standard.
        /// </summary>
        private string m_Phy;

        /// <summary>
        /// Security settings of an access point.
        /// </summary>
        private string m_Security;

        /// <summary>
        /// Quality value at the fattest spot.
        /// </summary>
        private string m_MaxValue;

        /// <summary>
        /// Parent heatmap.
        /// </summary>
        public HeatmapBase Parent
        {
            get
            {
                // Dispose clears the parent link, so a null parent here means this object has been
                // disposed.
                if (m_Parent == null)
                {
                    throw new ObjectDisposedException("AccessPoint");
                }

                return m_Parent;
            }
        }

        /// <summary>
        /// Access point mark.
        /// </summary>
        public int Mark
        {
            get
            {
                // A mark of -1 means it has not been computed yet. The mark is the 1-based
                // position in the parent's access point list, found on first read and cached
                // afterwards. For example, the third access point added gets mark 3.
                if (m_Mark == -1)
                {
                    int tmp = 0;

                    // This reads m_Parent directly rather than Parent. If this access point has
                    // not been added to its parent yet, the loop finds nothing and the mark stays
                    // -1 until a later read.
                    foreach (AccessPoint accessPoint in m_Parent.AccessPoints)
                    {
                        tmp++;

                        if (ReferenceEquals(accessPoint, this))
                        {
                            m_Mark = tmp;
                            break;
                        }
                    }
                }

                return m_Mark;
            }
        }

        /// <summary>
        /// BSSID of an access point.
        /// </summary>
        public string Bssid
        {
            get => m_Bssid;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Bssid");
                }

                m_Bssid = value;
            }
        }

        /// <summary>
        /// SSID of an access point.
        /// </summary>
        public string Ssid
        {
            get => m_Ssid;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Ssid");
                }

                m_Ssid = value;
            }
        }

        /// <summary>
        /// Radio chipset vendor of an access point.
        /// </summary>
        public string Vendor
        {
            get => m_Vendor;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Vendor");
                }

                m_Vendor = value;
            }
        }

        /// <summary>
        /// Primary channel of an access point.
        /// </summary>
        public string Channel
        {
            get => m_Channel;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Channel");
                }

                m_Channel = value;
            }
        }

        /// <summary>
        /// 802.11 standard.
        /// </summary>
        public string Phy
        {
            get => m_Phy;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Phy");
                }

                m_Phy = value;
            }
        }

        /// <summary>
        /// Security settings of an access point.
        /// </summary>
        public string Security
        {
            get => m_Security;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Security");
                }

                m_Security = value;
            }
        }

        /// <summary>
        /// Quality value at the fattest spot.
        /// </summary>
        public string MaxValue
        {
            get => m_MaxValue;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "MaxValue");
                }

                m_MaxValue = value;
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="AccessPoint"/> class.
        /// </summary>
        /// <param name="parent">
        /// Parent heatmap object.
        /// </param>
        public AccessPoint(HeatmapBase parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            // Every text field starts as an empty string rather than null, and each setter refuses
            // null, so readers never see null.
            m_IsDisposed = false;
            m_Parent = parent;
            m_Mark = -1;
            m_Bssid = string.Empty;
            m_Ssid = string.Empty;
            m_Vendor = string.Empty;
            m_Channel = string.Empty;
            m_Phy = string.Empty;
            m_Security = string.Empty;
            m_MaxValue = string.Empty;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // The flag makes Dispose safe to call repeatedly. Only the first call drops the parent
            // link.
            if (m_IsDisposed == false)
            {
                m_IsDisposed = true;
                m_Parent = null;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // This uses the raw m_Mark field, so it shows -1 if Mark has never been read.
            return $"{nameof(AccessPoint)}: {m_Mark} :: {m_Bssid} :: {m_Ssid} :: {m_Vendor} :: {m_Channel} :: {m_Phy} :: {m_Security} :: {m_MaxValue}";
        }
    }
}
