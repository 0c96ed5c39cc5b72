/*
 * Models one radio band of a router as a change-notifying object that knows its owning Router and,
 * through it, the Snapshot. Most setters raise PropertyChanged only when the value really changes.
 * The Bssid setter also keeps the snapshot's access point groups in step, and the Antenna setter
 * reports the old and the new antenna to the router's antenna statistics. Band ids and default
 * BSSIDs are chosen by scanning the bands of every router in the parent snapshot, plus the
 * router's own bands while that router is not yet in the list. Dispose reports the band's removal
 * before it drops the parent; after that, the id and BSSID helpers throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using JetBrains.Annotations;
using System.ComponentModel;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Represents a band for a router.
    /// </summary>
    public class RouterBand : Notifying, IHasParent<Router>, IDisposable
    {
        /// <summary>
        /// Contains the current state of disposing (if true then object was disposed).
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Contains a value in according to the <see cref="Parent"/> property.
        /// </summary>
        [NotNull]
        private Router m_Parent;

        /// <summary>
        /// Contains a value in according to the <see cref="IsContained"/> property.
        /// </summary>
        private bool m_IsContained;

        /// <summary>
        /// Contains a value in according to the <see cref="Id"/> property.
        /// </summary>
        private int m_Id;

        /// <summary>
        /// Contains a value in according to the <see cref="IsChecked"/> property.
        /// </summary>
        private bool m_IsChecked;

        /// <summary>
        /// Contains a value in according to the <see cref="Mode"/> property.
        /// </summary>
        [NotNull]
        private string m_Mode;

        /// <summary>
        /// Contains a value in according to the <see cref="Channel"/> property.
        /// </summary>
        private int m_Channel;

        /// <summary>
        /// Fixed by the constructor and never changed, since there is no setter; a band of another
        /// type needs a new instance.
        /// </summary>
        private readonly BandType m_Type;

        private SecurityType m_Security;

        private string m_Ssid;

        /// <summary>
        /// Used as the key into the snapshot's access point group Bssids lists, so changing it
        /// through the Bssid setter also moves the entry in its group.
        /// </summary>
        private Mac m_Bssid;

        private string m_Vendor;

        private string m_Model;

        private double m_TransmitPower;

        private int m_ChannelWidth;

        /// <summary>
        /// Passed with m_ChannelWidth to the paired-frequency lookup in ChannelStruct.
        /// </summary>
        private bool m_Is24ChannelSideUpper;

        /// <summary>
        /// Contains a value in according to the <see cref="DefaultSsid"/> property.
        /// </summary>
        [NotNull]
        private string m_DefaultSsid;

        private float m_HorizontalAngle;

        private float m_VerticalAngle;

        /// <summary>
        /// Shared by reference: the prototype constructor copies the reference rather than the
        /// antenna, and Dispose only drops the reference.
        /// </summary>
        private Antenna m_Antenna;
        
        /// <summary>
        /// Contains a value in according to the <see cref="DirectionType"/> property.
        /// </summary>
        private int m_DirectionType;

        /// <summary>
        /// Gets an object's collection container.
        /// </summary>
        [NotNull]
        public Router Parent => m_Parent;

        /// <summary>
        /// Gets a value that indicates whether the object is contained in the collection.
        /// </summary>
        public bool IsContained
        {
            get
            {
                return m_IsContained;
            }
            // Router sets this in its Bands_Changed handler when the band enters or leaves its
            // Bands list; UpdateAntennaStats reports nothing while it is false.
            internal set
            {
                if (m_IsContained != value)
                {
                    m_IsContained = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        public int Id
        {
            get
            {
                return m_Id;
            }
            // Raises no change event; Router's prototype constructor writes it right after
            // construction to replace the id that was picked automatically.
            set
            {
                m_Id = value;
            }
        }

        /// <summary>
        /// Router.IsChecked is true while any of its bands has this set.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event, if the property value was changed.
        /// </remarks>
        [NotNull]
        public string Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                if (m_Mode != value)
                {
                    m_Mode = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event, if the property value was changed.
        /// </remarks>
        public int Channel
        {
            get
            {
                return m_Channel;
            }
            set
            {
                if (m_Channel != value)
                {
                    m_Channel = value;
                    RaisePropertyChangedEvent();
                }
            }
        }
        
        public BandType Type
        {
            get
            {
                return m_Type;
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
                if (m_Security != value)
                {
                    m_Security = value;
                    RaisePropertyChangedEvent();
                }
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
                if (m_Ssid != value)
                {
                    m_Ssid = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public Mac Bssid
        {
            get
            {
                return m_Bssid;
            }
            set
            {
                if (m_Bssid != value)
                {
                    // A group entry is moved only when an earlier BSSID was set; from the default
                    // value, the setter just stores the new one.
                    if (m_Bssid != Mac.Default && m_Bssid != null)
                    {
                        if (m_Parent != null)
                        {
                            // m_Parent is the Router and m_Parent.Parent the Snapshot; only the
                            // first group that holds the old BSSID is updated, because both
                            // branches break after it.
                            foreach (AccessPointGroup group in this.m_Parent.Parent.AccessPointGroups)
                            {
                                if (group.Bssids.Contains(m_Bssid))
                                {
                                    group.Bssids.Remove(m_Bssid);
                                    // Assigning Mac.Default removes the old BSSID from its group
                                    // and adds nothing in its place.
                                    if (value != Mac.Default)
                                    {
                                        group.Bssids.Add(value);
                                        break;
                                    }

                                    break;
                                }
                            }
                        }
                    }
                    // The field changes whether or not a group was found, so a BSSID that is in no
                    // group is simply replaced.
                    m_Bssid = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public string Vendor
        {
            get
            {
                return m_Vendor;
            }
            set
            {
                if (m_Vendor != value)
                {
                    m_Vendor = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public string Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                if (m_Model != value)
                {
                    m_Model = value;
                    RaisePropertyChangedEvent();
                }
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
                if (m_TransmitPower != value)
                {
                    m_TransmitPower = value;
                    RaisePropertyChangedEvent();
                }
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
                if (m_ChannelWidth != value)
                {
                    m_ChannelWidth = value;
                    RaisePropertyChangedEvent();
                }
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
                if (m_Is24ChannelSideUpper != value)
                {
                    m_Is24ChannelSideUpper = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public Channel ChannelStruct
        {
            get
            {
                // Converts the channel number for this band type into a primary frequency; a
                // number that does not fit the band gives default(Channel).
                var isSucces = LorlaTo.Core.Data.Channel.TryConvertNumberToFrequency(
                    m_Channel,
                    m_Type,
                    out double primaryFrequency);
                if (!isSucces)
                {
                    return default(Channel);
                }
                
                // Uses the channel width and the upper/lower side flag to find the paired
                // frequency. When that lookup fails, the Channel carries only the primary
                // frequency.
                isSucces = LorlaTo.Core.Data.Channel.TryGetPrimaryFrequency(primaryFrequency, m_ChannelWidth, m_Is24ChannelSideUpper, out double secondaryFrequency);

                if (isSucces == false)
                    return new Channel(primaryFrequency);
                
                return new Channel(primaryFrequency, secondaryFrequency);
            }
        }

        [NotNull]
        public string DefaultSsid
        {
            get
            {
                return m_DefaultSsid;
            }
            set
            {
                m_DefaultSsid = value;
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
                if (m_HorizontalAngle != value)
                {
                    m_HorizontalAngle = value;
                    RaisePropertyChangedEvent();
                }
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
                if (m_VerticalAngle != value)
                {
                    m_VerticalAngle = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public Antenna Antenna
        {
            get
            {
                return m_Antenna;
            }
            set
            {
                if (!ReferenceEquals(m_Antenna, value))
                {
                    // Runs before the assignment, so the band passed to the statistics still holds
                    // the old antenna; the call with true after it passes the band with the new
                    // one.
                    UpdateAntennaStats(false);
                    m_Antenna = value;
                    UpdateAntennaStats(true);
                    // Only a default antenna overrides DirectionType. It does so through the
                    // property, so that change raises its own event; a null or non-default antenna
                    // leaves the direction as it is.
                    if (m_Antenna != null && m_Antenna.IsDefault) 
                    {
                        DirectionType = m_Antenna.DirectionType;
                    }
                    RaisePropertyChangedEvent();
                }
            }
        }

        public int DirectionType
        {
            get
            {
                return m_DirectionType;
            }
            set
            {
                if (m_DirectionType != value)
                {
                    m_DirectionType = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Constructs an object instance.
        /// </summary>
        /// <param name="parent">The object's collection container.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// <para> OR </para>
        /// <para><paramref name="type"/> is not defined.</para>
        /// </exception>
        public RouterBand([NotNull] Router parent, BandType type = BandType.Band24, int id = 0)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            // Enum.IsDefined rejects a cast value such as (BandType)99 that names no member.
            if (!Enum.IsDefined(typeof(BandType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            // An id of 0 means the next free id is picked: with bands 3 and 7 in the snapshot, the
            // new band gets 8. GetMaxIdRouterBand needs m_Parent set and m_IsDisposed false, which
            // the lines above ensure.
            m_Id = id == 0
                ? this.GetMaxIdRouterBand() + 1
                : id;
            // New bands start checked, so the router's IsChecked becomes true as soon as one is
            // added.
            m_IsChecked = true;
            m_Mode = "";
            m_Type = type;
            m_Security = SecurityType.UnknownDefault;
            m_Ssid = "";
            m_Bssid = default(Mac);
            m_Vendor = "";
            m_Model = "";
            
            m_TransmitPower = -1;
            m_Channel = 1;
            m_ChannelWidth = 20;
            m_Is24ChannelSideUpper = false;
            
            m_DefaultSsid = "";
            m_HorizontalAngle = 0;
            m_VerticalAngle = 0;
            m_Antenna = null;
            m_DirectionType = 0;
        }

        /// <summary>
        /// Constructs an object instance using the prototype.
        /// </summary>
        /// <param name="parent">The object's collection container.</param>
        /// <param name="prototype">An instance of the prototype.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// <para> OR </para>
        /// <para><paramref name="prototype"/> is null.</para>
        /// </exception>
        public RouterBand([NotNull] Router parent, [NotNull] RouterBand prototype, int id = 0)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            // Follows the same automatic id rule as the other constructor; the prototype's id is
            // not copied, so the copy gets a fresh id unless one is passed in.
            m_Id = id == 0
                ? this.GetMaxIdRouterBand() + 1
                : id;
            m_IsChecked = prototype.m_IsChecked;
            m_Mode = prototype.m_Mode;
            m_Channel = prototype.m_Channel;
            m_Type = prototype.m_Type;
            m_Security = prototype.Security;
            m_Ssid = prototype.Ssid;
            m_Bssid = prototype.Bssid;
            m_Vendor = prototype.m_Vendor;
            m_Model = prototype.m_Model;
            m_TransmitPower = prototype.m_TransmitPower;
            m_ChannelWidth = prototype.m_ChannelWidth;
            m_Is24ChannelSideUpper = prototype.m_Is24ChannelSideUpper;
            m_DefaultSsid = prototype.m_DefaultSsid;
            m_HorizontalAngle = prototype.m_HorizontalAngle;
            m_VerticalAngle = prototype.m_VerticalAngle;
            m_Antenna = prototype.m_Antenna;
            m_DirectionType = prototype.m_DirectionType;

            // Reports nothing here, because IsContained was just set to false; the band is
            // reported once Router's Bands_Changed marks it contained after it is added.
            UpdateAntennaStats(true);
        }

        /// <summary>
        /// Performs the clear actions of the object, freeing the unmanaged and managed resources, which were capturing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Must run before m_Parent is cleared, since the report goes through Parent. After
                // Dispose, GetMaxIdRouterBand, GetDefaultBssid and GetIds throw
                // ObjectDisposedException.
                UpdateAntennaStats(false);
                m_Parent = null;
                m_Antenna = null;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Returns the largest band id among the snapshot's routers, or 0 when there is no band, so
        /// the first band ever created gets id 1.
        /// </summary>
        private int GetMaxIdRouterBand()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            int maxId = 0;

            foreach (Router router in m_Parent.Parent.Routers)
            {
                foreach (RouterBand band in router.Bands)
                {
                    if (maxId < band.Id)
                    {
                        maxId = band.Id;
                    }
                }
            }

            // A router that is still being built, such as one made from a prototype, is not in
            // Routers yet, so its own bands are scanned too; this keeps it from handing out an id
            // already used inside that router.
            if (!m_Parent.Parent.Routers.Contains(this.m_Parent))
            {
                foreach (RouterBand band in m_Parent.Bands)
                {
                    if (maxId < band.Id)
                    {
                        maxId = band.Id;
                    }
                }
            }

            return maxId;
        }
        

        /// <summary>
        /// Returns a BSSID that has the vendor's first three bytes and the lowest free value in the
        /// last three. Taken values come from matching bands in the snapshot (minus removedBssids)
        /// and from bssids; with 1, 2 and 4 taken, B3, B4 and B5 come out as 00, 00 and 03. If
        /// every value below the loop bound is taken, those three bytes stay zero.
        /// </summary>
        public Mac GetDefaultBssid(
            Mac bssidVendor,
            List<Mac> bssids = null,
            List<Mac> removedBssids = null)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            var ids = new List<int>();

            foreach (Router router in m_Parent.Parent.Routers)
            {
                ids.AddRange(this.GetIds(router, bssidVendor, removedBssids));
            }

            if (!m_Parent.Parent.Routers.Contains(this.m_Parent))
            {
                ids.AddRange(this.GetIds(m_Parent, bssidVendor, removedBssids));
            }

            if (bssids != null)
            {
                // Only addresses with the vendor's first three bytes count here, and removedBssids
                // is not applied to this list.
                foreach (Mac mac in bssids
                    .Where(o => o.B0 == bssidVendor.B0
                                && o.B1 == bssidVendor.B1
                                && o.B2 == bssidVendor.B2))
                {
                    var rawMacValue = new byte[4];
                    rawMacValue[0] = mac.B5;
                    rawMacValue[1] = mac.B4;
                    rawMacValue[2] = mac.B3;
                    rawMacValue[3] = 0;
                    ids.Add(BitConverter.ToInt32(rawMacValue, 0));
                }
            }

            var bssid = default(Mac);
            bssid.B0 = bssidVendor.B0;
            bssid.B1 = bssidVendor.B1;
            bssid.B2 = bssidVendor.B2;

            // Tries 1, 2, 3 and so on in order, so the first gap is chosen; ids.Contains searches
            // the whole list at each step.
            for (var i = 1; i < Math.Pow(0xFF, 3); i++)
            {
                if (!ids.Contains(i))
                {
                    // BitConverter.GetBytes follows the machine byte order; on a little-endian
                    // machine byte 0 is the lowest, which matches how GetIds packs B5, B4 and B3.
                    var rawBssidValue = BitConverter.GetBytes(i);
                    bssid.B5 = rawBssidValue[0];
                    bssid.B4 = rawBssidValue[1];
                    bssid.B3 = rawBssidValue[2];
                    break;
                }
            }

            return bssid;
        }

        /// <summary>
        /// Packs the last three bytes of each band BSSID that shares the vendor prefix into one int
        /// with B5 lowest; for example, B3=01, B4=02 and B5=03 give 0x010203. A null removedBssids
        /// excludes nothing.
        /// </summary>
        private List<int> GetIds(Router router, Mac bssidVendor, List<Mac> removedBssids)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            var ids = new List<int>(router.Bands.Count);
            foreach (RouterBand band in router.Bands)
            {
                if (band.Bssid.B0 == bssidVendor.B0
                    && band.Bssid.B1 == bssidVendor.B1
                    && band.Bssid.B2 == bssidVendor.B2
                    && removedBssids?.Contains(band.Bssid) != true)
                {
                    var rawBssidValue = new byte[4];
                    rawBssidValue[0] = band.Bssid.B5;
                    rawBssidValue[1] = band.Bssid.B4;
                    rawBssidValue[2] = band.Bssid.B3;
                    rawBssidValue[3] = 0;

                    ids.Add(BitConverter.ToInt32(rawBssidValue, 0));
                }
            }

            return ids;
        }

        /// <summary>
        /// Wraps this band in a one-item sequence for Router, which passes it on to the Snapshot
        /// only when the router itself is contained.
        /// </summary>
        public void UpdateAntennaStats(bool contained)
        {
            if (IsContained)
            {
                this.Parent.UpdateAntennaStats(Enumerable.Repeat(this, 1), contained);
            }
        }
    }
}
