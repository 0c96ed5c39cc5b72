/*
 * Holds the report details of one access point that belongs to a heatmap. The string properties
 * start empty and their setters reject null, so readers always get a string. Mark is worked out
 * lazily from the AP's position in its parent heatmap's own list. MarkSecondary is assigned by
 * HeatmapBase.Add when the AP is added as an other-floor AP. Dispose only drops the parent link,
 * after which Parent throws ObjectDisposedException.
 */
using System;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Data
{
    /// <summary>
    /// This class provide access to AP information that should be used for quick report.
    /// </summary>
    public class AccessPoint : IDisposable
    {
        private bool m_IsDisposed;
        private HeatmapBase m_Parent;
        /// <summary>
        /// -1 means not yet computed; the Mark getter fills it in on the first read that finds this
        /// AP.
        /// </summary>
        private int m_Mark;
        /// <summary>
        /// Stays -1 unless something assigns it; HeatmapBase.Add sets it to a 1-based position for
        /// other-floor APs.
        /// </summary>
        private int m_MarkSecondary;
        private string m_Bssid;
        private string m_Ssid;
        private string m_Alias;
        private string m_Vendor;
        private string m_Phy;
        private string m_Security;
        private string m_MaxValue;
        private string m_RouterGroupKey;
        private string m_RouterGroupName;
        private string m_BandPower;
        private int m_GroupMark;
        private string m_Channel;



        public HeatmapBase Parent
        {
            // Dispose sets the parent to null, so reading Parent after disposal throws instead of
            // returning null.
            get => m_Parent ?? throw new ObjectDisposedException("AccessPoint");
        }

        /// <summary>
        /// Gets a sequence number of an AP within the heatmap. Starts from 1.
        /// </summary>
        public int Mark
        {
            get
            {
                // The position is found by a reference-equality scan of the parent's own
                // AccessPoints list and then cached. For example, the third AP added to a heatmap
                // gets Mark 3, and later reads skip the loop.
                if (m_Mark == -1)
                {
                    var i = 0;
                    foreach (var ac in m_Parent.AccessPoints)
                    {
                        ++i;
                        if (ac == this)
                        {
                            m_Mark = i;
                            break;
                        }
                    }
                }

                // If this AP is not in the parent's own list, for example when it sits only in
                // another heatmap's other-floor list, the value stays -1 and the scan is repeated
                // on the next read.
                return m_Mark;
            }
        }

        /// <summary>
        /// Gets a sequence number of an AP within the heatmap. Starts from 1. This number is not continuous and depends on whether this AP is bound to the floor or taken from the other floors.
        /// </summary>
        public int MarkSecondary
        {
            get => m_MarkSecondary;
            set => m_MarkSecondary = value;
        }

        public string Bssid
        {
            get => m_Bssid;
            set
            {
                // Every string setter in this class throws PropertyAssignmentException on null. An
                // empty string is accepted and is the starting value.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Bssid");
                }

                m_Bssid = value;
            }
        }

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

        public string Alias
        {
            get => m_Alias;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Alias");
                }

                m_Alias = value;
            }
        }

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

        public string RouterGroupKey
        {
            get => m_RouterGroupKey;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "RouterGroupKey");
                }

                m_RouterGroupKey = value;
            }
        }

        public string RouterGroupName
        {
            get => m_RouterGroupName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "RouterGroupName");
                }

                m_RouterGroupName = value;
            }
        }

        public string BandPower
        {
            get => m_BandPower;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "BandPower");
                }

                m_BandPower = value;
            }
        }

        /// <summary>
        /// Starts at 0 and accepts any integer without checks.
        /// </summary>
        public int GroupMark
        {
            get => m_GroupMark;
            set => m_GroupMark = value;
        }



        /// <summary>
        /// A parent is required because Mark depends on it. Both marks start at -1, meaning unset.
        /// </summary>
        public AccessPoint(HeatmapBase parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Mark = -1;
            m_MarkSecondary = -1;
            m_Bssid = string.Empty;
            m_Ssid = string.Empty;
            m_Alias = string.Empty;
            m_Vendor = string.Empty;
            m_Channel = string.Empty;
            m_Phy = string.Empty;
            m_Security = string.Empty;
            m_MaxValue = string.Empty;
            m_RouterGroupKey = string.Empty;
            m_RouterGroupName = string.Empty;
            m_BandPower = string.Empty;
            m_GroupMark = 0;
        }



        /// <summary>
        /// The flag makes repeated calls harmless. Only the parent reference is released, because
        /// the AP owns no other disposable state.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
                m_Parent = null;
            }
        }



        /// <summary>
        /// Reads the raw m_Mark field rather than the Mark property, so the text shows -1 until
        /// Mark has been read at least once.
        /// </summary>
        public override string ToString()
        {
            return $"{DebuggerDisplayHelper.GetDebugName(this).And(m_Mark).And(m_Bssid).And(m_Ssid).And(m_Alias).And(m_Vendor).And(m_Channel).And(m_Phy).And(m_Security).And(m_MaxValue)}";
        }
    }
}
