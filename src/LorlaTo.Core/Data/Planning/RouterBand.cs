/*
 * Models one radio band of a router: its channel, width, security, SSID, BSSID, antenna and
 * angles, with a change event raised on most property writes. New bands get an ID one above the
 * highest band ID in the parent router's snapshot. The BSSID helpers read the last three MAC bytes
 * as an integer local ID and look for the smallest ID not used by any other band with the same
 * first three bytes across the whole project, including objects not yet attached to their parents.
 * Antenna changes and disposal report through the parent router's UpdateAntennaStats, which acts
 * only while the band is contained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Planning
{
    /// <summary>
    /// The router band.
    /// </summary>
    public class RouterBand : Notifying, IDisposable
    {
        /// <summary>
        /// Set by Dispose; GetMaxIdRouterBand, GetDefaultBssid and GetIds throw
        /// ObjectDisposedException once it is true.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Fixed at construction; the band reaches its snapshot, floor and project only through
        /// this router.
        /// </summary>
        private readonly Router m_Parent;

        /// <summary>
        /// Switched by the router's band-list handler when the band is added or removed;
        /// UpdateAntennaStats does nothing while it is false.
        /// </summary>
        private bool m_IsContained;

        private int m_Id;

        private bool m_IsChecked;

        private PhyType m_PhyTypes;

        private int m_Channel;

        /// <summary>
        /// Readonly and set only in the constructors, so a band never changes its type after
        /// creation.
        /// </summary>
        private readonly BandType m_Type;

        private SecurityType m_Security;

        private string m_Ssid;

        private Mac m_Bssid;

        private string m_Vendor;

        private string m_Model;

        private double m_TransmitPower;

        private int m_ChannelWidth;

        private bool m_Is24ChannelSideUpper;

        private string m_DefaultSsid;

        private double m_HorizontalAngle;

        private double m_VerticalAngle;

        private Antenna m_Antenna;

        private int m_DirectionType;

        /// <summary>
        /// The parent router.
        /// </summary>
        public Router Parent { get { return m_Parent; } }

        /// <summary>
        /// True if this band is contained by a router.
        /// </summary>
        public bool IsContained { get { return m_IsContained; } internal set { if (m_IsContained != value) { m_IsContained = value; RaisePropertyChangedEvent(nameof(IsContained)); } } }

        /// <summary>
        /// The band ID.
        /// </summary>
        public int Id { get { return m_Id; } set { m_Id = value; } }

        /// <summary>
        /// True if the band is not phantom.
        /// </summary>
        public bool IsChecked { get { return m_IsChecked; } set { if (m_IsChecked != value) { m_IsChecked = value; RaisePropertyChangedEvent(nameof(IsChecked)); } } }
        /// <summary>
        /// True if the band is the lowest checked band of its router.
        /// </summary>
        public bool IsLowestCheckedInRouter
        {
            // The order of preference is Band5, then Band24, then Band6, and only checked sibling
            // bands can outrank this one. For a router with a checked Band5 and a checked Band24,
            // the Band5 band gives true and the Band24 band gives false. This band's own IsChecked
            // is not consulted, so an unchecked Band5 band still gives true.
            get
            {
                if (Type == BandType.Band5)
                {
                    return true;
                }
                if (Type == BandType.Band24 && !m_Parent.Bands.Any(b => b.Type == BandType.Band5 && b.IsChecked))
                {
                    return true;
                }
                if (Type == BandType.Band6 && !m_Parent.Bands.Any(b => (b.Type == BandType.Band5 || b.Type == BandType.Band24) && b.IsChecked))
                {
                    return true;
                }

                // Any other type, Unknown included, gives false.
                return false;
            }
        }

        /// <summary>
        /// The PHY type.
        /// </summary>
        public PhyType PhyTypes { get { return m_PhyTypes; } set { if (m_PhyTypes != value) { m_PhyTypes = value; RaisePropertyChangedEvent(nameof(PhyTypes)); } } }

        /// <summary>
        /// The network channel.
        /// </summary>
        public int Channel { get { return m_Channel; } set { if (m_Channel != value) { m_Channel = value; RaisePropertyChangedEvent(nameof(Channel)); } } }

        /// <summary>
        /// The band type.
        /// </summary>
        public BandType Type { get { return m_Type; } }

        /// <summary>
        /// The security protection type.
        /// </summary>
        public SecurityType Security { get { return m_Security; } set { if (m_Security != value) { m_Security = value; RaisePropertyChangedEvent(nameof(Security)); } } }

        /// <summary>
        /// The SSID.
        /// </summary>
        public string Ssid { get { return m_Ssid; } set { if (m_Ssid != value) { m_Ssid = value; RaisePropertyChangedEvent(nameof(Ssid)); } } }

        /// <summary>
        /// The BSSID.
        /// </summary>
        public Mac Bssid
        {
            get => m_Bssid;
            set
            {
                if (m_Bssid != value)
                {
                    // Mac.Default means no BSSID, so there is no group membership to carry over.
                    if (m_Bssid != Mac.Default)
                    {
                        // Only the first access point group of the snapshot that lists the old
                        // BSSID is updated: the old value is removed and the new one added in its
                        // place, so the group follows the band; setting Default just drops the
                        // band from that group.
                        AccessPointGroup deviceGroupContained = m_Parent?.Parent.AccessPointGroups.FirstOrDefault(b => b.Bssids.Contains(m_Bssid));
                        if (deviceGroupContained != null)
                        {
                            deviceGroupContained.Bssids.Remove(m_Bssid);
                            if (value != Mac.Default)
                            {
                                deviceGroupContained.Bssids.Add(value);
                            }
                        }
                    }

                    m_Bssid = value;
                    RaisePropertyChangedEvent(nameof(Bssid));
                }
            }
        }

        /// <summary>
        /// The vendor name.
        /// </summary>
        public string Vendor { get { return m_Vendor; } set { if (m_Vendor != value) { m_Vendor = value; RaisePropertyChangedEvent(nameof(Vendor)); } } }

        /// <summary>
        /// The device model.
        /// </summary>
        public string Model { get { return m_Model; } set { if (m_Model != value) { m_Model = value; RaisePropertyChangedEvent(nameof(Model)); } } }

        /// <summary>
        /// The transmit power.
        /// </summary>
        public double TransmitPower { get { return m_TransmitPower; } set { if (m_TransmitPower != value) { m_TransmitPower = value; RaisePropertyChangedEvent(nameof(TransmitPower)); } } }

        /// <summary>
        /// The channel width.
        /// </summary>
        public int ChannelWidth { get { return m_ChannelWidth; } set { if (m_ChannelWidth != value) { m_ChannelWidth = value; RaisePropertyChangedEvent(nameof(ChannelWidth)); } } }

        /// <summary>
        /// True if the 2.4GHz channel side is upper.
        /// </summary>
        public bool Is24ChannelSideUpper { get { return m_Is24ChannelSideUpper; } set { if (m_Is24ChannelSideUpper != value) { m_Is24ChannelSideUpper = value; RaisePropertyChangedEvent(nameof(Is24ChannelSideUpper)); } } }

        /// <summary>
        /// The network channel struct.
        /// </summary>
        public Channel ChannelStruct
        {
            get
            {
                // The channel number is first turned into a frequency for this band type; if that
                // fails an empty Channel is returned.
                if (!global::LorlaTo.Base.Entities.Channel.TryConvertNumberToFrequency(m_Channel, m_Type, out var secondaryFrequency))
                {
                    return new Channel();
                }

                // The primary frequency needs the channel width and the side flag; if it cannot be
                // found only the converted frequency is kept.
                if (!global::LorlaTo.Base.Entities.Channel.TryGetPrimaryFrequency(secondaryFrequency, m_ChannelWidth, m_Is24ChannelSideUpper, out var primary))
                {
                    return new Channel(secondaryFrequency);
                }

                return new Channel(secondaryFrequency, primary, 0);
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change event.
        /// </summary>
        public string DefaultSsid { get { return m_DefaultSsid; } set { m_DefaultSsid = value; } }

        /// <summary>
        /// The horizontal angle.
        /// </summary>
        public double HorizontalAngle { get { return m_HorizontalAngle; } set { if (m_HorizontalAngle != value) { m_HorizontalAngle = value; RaisePropertyChangedEvent(nameof(HorizontalAngle)); } } }

        /// <summary>
        /// The vertical angle.
        /// </summary>
        public double VerticalAngle { get { return m_VerticalAngle; } set { if (m_VerticalAngle != value) { m_VerticalAngle = value; RaisePropertyChangedEvent(nameof(VerticalAngle)); } } }

        /// <summary>
        /// The antenna type.
        /// </summary>
        public Antenna Antenna
        {
            get => m_Antenna;
            set
            {
                if (m_Antenna != value)
                {
                    // Stats are withdrawn for the old antenna before the swap and added for the
                    // new one after it, so totals move from one antenna to the other; both calls
                    // do nothing while the band is not contained.
                    UpdateAntennaStats(false);
                    m_Antenna = value;
                    UpdateAntennaStats(true);

                    // A default antenna imposes its direction type; it is set through the
                    // property, so the DirectionType event fires before the Antenna event.
                    if (m_Antenna != null && m_Antenna.IsDefault)
                    {
                        DirectionType = m_Antenna.DirectionType;
                    }

                    RaisePropertyChangedEvent(nameof(Antenna));
                }
            }
        }

        /// <summary>
        /// The direction type.
        /// </summary>
        public int DirectionType { get { return m_DirectionType; } set { if (m_DirectionType != value) { m_DirectionType = value; RaisePropertyChangedEvent(nameof(DirectionType)); } } }

        /// <summary>
        /// Creates a new router band.
        /// </summary>
        /// <param name="parent">The parent router.</param>
        /// <param name="type">The band type.</param>
        /// <param name="id">The ID of the band.</param>
        public RouterBand(Router parent, BandType type = BandType.Unknown, int id = 0)
        {
            if (parent == null) { throw new ParameterException(nameof(parent), parent); }
            // Only values defined in BandType are accepted.
            if (!Enum.IsDefined(typeof(BandType), type)) { throw new ParameterException(nameof(type), type); }

            m_IsDisposed = false;

            m_Parent = parent;
            m_IsContained = false;

            // m_Parent must be set before this line because GetMaxIdRouterBand reads it. An id of
            // 0 means automatic: with existing band IDs 3 and 7 in the snapshot, the new band gets
            // 8.
            m_Id = id == 0 ? GetMaxIdRouterBand() + 1 : id;
            // New bands start checked.
            m_IsChecked = true;
            m_PhyTypes = 0;
            m_Type = type;
            m_Security = SecurityType.Unknown;
            m_Ssid = "";
            m_Bssid = new Mac();
            m_Vendor = "";
            m_Model = "";
            m_TransmitPower = -1;
            // Defaults are channel 1 with a width of 20.
            m_Channel = 1;
            m_ChannelWidth = 20;
            m_Is24ChannelSideUpper = false;
            m_DefaultSsid = "";
            m_HorizontalAngle = 0;
            m_VerticalAngle = 0;
            m_Antenna = null;
            m_DirectionType = 0; // default
        }

        /// <summary>
        /// Creates a new router band from the existing one.
        /// </summary>
        /// <param name="parent">The parent router.</param>
        /// <param name="prototype">The prototype.</param>
        /// <param name="id">The ID of the band.</param>
        public RouterBand(Router parent, RouterBand prototype, int id = 0)
        {
            if (parent == null) { throw new ParameterException(nameof(parent), parent); }
            if (prototype == null) { throw new ParameterException(nameof(prototype), prototype); }

            m_IsDisposed = false;

            m_Parent = parent;
            m_IsContained = false;

            // Same automatic ID rule as the other constructor; an explicit nonzero id is used as
            // given.
            m_Id = id == 0 ? GetMaxIdRouterBand() + 1 : id;
            m_IsChecked = prototype.m_IsChecked;
            m_PhyTypes = prototype.m_PhyTypes;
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

            UpdateAntennaStats(true);
        }

        /// <summary>
        /// Releases the antenna of this band.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls do nothing after the first.
            if (!m_IsDisposed)
            {
                // Stats are withdrawn before the antenna reference is cleared, while the band
                // still knows which antenna to subtract.
                UpdateAntennaStats(false);

                m_Antenna = null;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Returns 0 when no band exists, so the first automatic ID is 1.
        /// </summary>
        private int GetMaxIdRouterBand()
        {
            if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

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

            // A router not yet in the snapshot's list has its own bands counted here, so bands
            // created for it in sequence still get distinct IDs.
            if (!m_Parent.Parent.Routers.Contains(m_Parent))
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
        /// Gets the default BSSID.
        /// </summary>
        /// <param name="removedBssids">List of removed BSSIDs.</param>
        /// <param name="bssids">List of other BSSIDs.</param>
        /// <param name="bssidVendor">The BSSID vendor part.</param>
        /// <returns>the default BSSID.</returns>
        public Mac GetDefaultBssid(Mac bssidVendor, List<Mac> bssids = null, List<Mac> removedBssids = null)
        {
            // Builds a BSSID from the vendor's first three bytes plus the smallest free local ID,
            // 1 or higher.
            if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

            // Bands whose BSSID appears in bssids are skipped in this scan; their IDs are added
            // from the list itself further down.
            List<int> usedIds = GetIdsAllProject(bssidVendor, bssids);

            // When the parent router is not yet in the snapshot, its other bands are counted
            // again, this time skipping removedBssids; duplicate IDs are harmless because the list
            // is only searched.
            if (!m_Parent.Parent.Routers.Contains(m_Parent))
            {
                usedIds.AddRange(GetIds(m_Parent, bssidVendor, removedBssids));
            }

            if (bssids != null)
            {
                foreach (Mac bssid in bssids)
                {
                    // Only BSSIDs sharing the vendor's first three bytes can collide with the
                    // result.
                    if (bssid.B0 == bssidVendor.B0 && bssid.B1 == bssidVendor.B1 && bssid.B2 == bssidVendor.B2)
                    {
                        int localId = GetId(bssid);
                        usedIds.Add(localId);
                    }
                }
            }

            Mac bssidDefault = new Mac();
            bssidDefault.B0 = bssidVendor.B0;
            bssidDefault.B1 = bssidVendor.B1;
            bssidDefault.B2 = bssidVendor.B2;

            // The first free ID is split into bytes with B5 taking the lowest, matching GetId: i =
            // 258 gives B5 = 2, B4 = 1, B3 = 0. The search stops below 255 cubed, 16,581,375; if
            // all of those are used, the last three bytes stay as new Mac() left them.
            for (int i = 1; i < Math.Pow(255, 3); i++)
            {
                if (!usedIds.Contains(i))
                {
                    byte[] intBytes = BitConverter.GetBytes(i);
                    bssidDefault.B5 = intBytes[0];
                    bssidDefault.B4 = intBytes[1];
                    bssidDefault.B3 = intBytes[2];
                    break;
                }
            }

            return bssidDefault;
        }

        /// <summary>
        /// Check the BSSID so that to prevent duplicates
        /// </summary>
        public Mac CheckBssid()
        {
            return CheckBssid(m_Bssid);
        }

        /// <summary>
        /// Check the BSSID so that to prevent duplicates
        /// </summary>
        public Mac CheckBssid(Mac bssid)
        {
            // GetIds skips this band, so its own current BSSID never counts as a duplicate of
            // itself.
            List<int> usedIds = GetIdsAllProject(bssid);

            int localIdCurrent = GetId(bssid);

            // Only when the local ID is taken are the last three bytes replaced by the smallest
            // free ID; the first three bytes are kept. The result is only returned, not written to
            // Bssid.
            if (usedIds.Contains(localIdCurrent))
            {
                for (var i = 1; i < Math.Pow(255, 3); i++)
                {
                    if (!usedIds.Contains(i))
                    {
                        byte[] intBytes = BitConverter.GetBytes(i);
                        bssid.B5 = intBytes[0];
                        bssid.B4 = intBytes[1];
                        bssid.B3 = intBytes[2];
                        break;
                    }
                }
            }

            return bssid;
        }

        /// <summary>
        /// Collects local IDs of the router's bands other than this one whose BSSID has the
        /// vendor's first three bytes.
        /// </summary>
        private List<int> GetIds(Router router, Mac bssidVendor, List<Mac> removedBssids = null)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            List<int> intIds = new List<int>(router.Bands.Count);

            foreach (RouterBand band in router.Bands)
            {
                if (band != this)
                {
                    if (band.Bssid.B0 == bssidVendor.B0 && band.Bssid.B1 == bssidVendor.B1 && band.Bssid.B2 == bssidVendor.B2)
                    {
                        // With a null list the comparison is not true, so nothing is excluded.
                        if (removedBssids?.Contains(band.Bssid) != true)
                        {
                            int localId = GetId(band.Bssid);
                            intIds.Add(localId);
                        }
                    }
                }
            }

            return intIds;
        }

        private int GetId(Mac bssid)
        {
            // Reads B5 as the lowest byte and B3 as the highest of three, with a zero top byte: B3
            // = 0, B4 = 1, B5 = 2 gives 258. Results lie from 0 to 16,777,215, and the same byte
            // order is used by BitConverter.GetBytes when writing IDs back.
            return BitConverter.ToInt32(new byte[] { bssid.B5, bssid.B4, bssid.B3, 0 }, 0);
        }

        private List<int> GetIdsAllProject(Mac bssidVendor, List<Mac> removedBssids = null)
        {
            List<int> usedIds = new List<int>();
            // The floor is the zone holding the router's snapshot; its parent supplies every zone
            // of the project.
            Zone currentFloor = m_Parent.Parent.Parent;

            foreach (Zone zone in currentFloor.Parent.Zones)
            {
                foreach (Snapshot snapshot in zone.Snapshots)
                {
                    foreach (Router router in snapshot.Routers)
                    {
                        usedIds.AddRange(GetIds(router, bssidVendor, removedBssids));
                    }
                }
            }

            // The next three checks add the floor, snapshot and router themselves when they are
            // not yet in their parent's list, so a band set up before insertion still sees its
            // siblings.
            if (!currentFloor.Parent.Zones.Contains(currentFloor))
            {
                usedIds.AddRange(GetIdsFromZone(currentFloor, bssidVendor, removedBssids));
            }

            if (!currentFloor.Snapshots.Contains(m_Parent.Parent))
            {
                usedIds.AddRange(GetIdsFromSnapshot(m_Parent.Parent, bssidVendor, removedBssids));
            }

            if (!m_Parent.Parent.Routers.Contains(m_Parent))
            {
                usedIds.AddRange(GetIds(m_Parent, bssidVendor, removedBssids));
            }

            return usedIds;
        }

        /// <summary>
        /// Gathers local IDs from every router in every snapshot of one zone.
        /// </summary>
        private List<int> GetIdsFromZone(Zone zone, Mac bssidVendor, List<Mac> removedBssids)
        {
            List<int> usedIds = new List<int>();

            foreach (Snapshot snapshot in zone.Snapshots)
            {
                usedIds.AddRange(GetIdsFromSnapshot(snapshot, bssidVendor, removedBssids));
            }

            return usedIds;
        }

        /// <summary>
        /// Gathers local IDs from every router in one snapshot.
        /// </summary>
        private List<int> GetIdsFromSnapshot(Snapshot snapshot, Mac bssidVendor, List<Mac> removedBssids)
        {
            List<int> usedIds = new List<int>();

            foreach (Router router in snapshot.Routers)
            {
                usedIds.AddRange(GetIds(router, bssidVendor, removedBssids));
            }

            return usedIds;
        }

        /// <summary>
        /// Updates information all antennae of the snapshot, project and building this router is in.
        /// </summary>
        /// <param name="contained">True if the bands are being added to the folders, false if they are being removed.</param>
        public void UpdateAntennaStats(bool contained)
        {
            // The router forwards only if it is itself contained, so stats change only for bands
            // attached all the way up.
            if (IsContained)
            {
                Parent.UpdateAntennaStats(new[] { this }, contained);
            }
        }

        /// <summary>
        /// Clear all heatmap values for this access point
        /// </summary>
        public void ClearAllHeatmapValuesForAccessPoint(bool isClearClassicHeatmap = true)
        {
            // Other floors of the same building are cleared first, then this band's own snapshot;
            // when the floor has no building only the own snapshot is touched. Classic values are
            // keyed by BSSID, raster and ray values by the band.
            Zone currentFloor = Parent.Parent.Parent;
            if (currentFloor.Building != null)
            {
                foreach (Zone floor in currentFloor.Building.Floors)
                {
                    if (floor != currentFloor)
                    {
                        foreach (Snapshot snapshot in floor.Snapshots)
                        {
                            if (isClearClassicHeatmap)
                            {
                                snapshot.ClearClassicHeatmapValuesForAccessPoint(Bssid);
                            }
                            snapshot.ClearRasterHeatmapValuesForAccessPoint(this);
                            snapshot.ClearRaysHeatmapValuesForAccessPoint(this);
                        }
                    }
                }
            }
            // Passing false keeps the classic values and clears only raster and ray values.
            if (isClearClassicHeatmap)
            {
                Parent.Parent.ClearClassicHeatmapValuesForAccessPoint(Bssid);
            }
            Parent.Parent.ClearRasterHeatmapValuesForAccessPoint(this);
            Parent.Parent.ClearRaysHeatmapValuesForAccessPoint(this);
        }

        /// <summary>
        /// Mark the heatmap for this access point as not modified
        /// </summary>
        public void ResetRasterHeatmapModified()
        {
            // Walks the same floors as the clearing method, but the snapshot call takes no band,
            // so every snapshot on those floors is reset, not just this band's values.
            Zone currentFloor = Parent.Parent.Parent;
            if (currentFloor.Building != null)
            {
                foreach (Zone floor in currentFloor.Building.Floors)
                {
                    if (floor != currentFloor)
                    {
                        // Items are iterated as SnapshotBase and cast to Snapshot; any other kind
                        // would throw InvalidCastException.
                        foreach (SnapshotBase snapshot in floor.Snapshots)
                        {
                            ((Snapshot)snapshot).ResetRasterHeatmapModified();
                        }
                    }
                }
            }
            Parent.Parent.ResetRasterHeatmapModified();
        }
    }
}
