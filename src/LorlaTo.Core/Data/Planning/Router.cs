using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Data.Planning
{
    /// <summary>
    /// The router or the access point.
    /// </summary>
    public class Router : Notifying, IDisposable
    {
        /// <summary>
        /// The default router height.
        /// </summary>
        public const double HEIGHT_DEFAULT = 1;

        private bool m_IsDisposed;

        private readonly Snapshot m_Parent;

        private bool m_IsContained;

        private int m_Id;

        private int m_Model;

        private string m_Alias;

        private string m_Description;

        private readonly NotifyingList<RouterBand> m_Bands;

        private double m_Height;

        private Point m_Position;

        private Vector m_TemporaryPositionOffset;

        private RouterBand m_BandCurrent;

        /// <summary>
        /// The snapshot that contains this router.
        /// </summary>
        public Snapshot Parent { get { return m_Parent; } }

        /// <summary>
        /// True if this router is contained by a snapshot.
        /// </summary>
        public bool IsContained { get { return m_IsContained; } internal set { if (m_IsContained != value) { m_IsContained = value; RaisePropertyChangedEvent(nameof(IsContained)); } } }

        /// <summary>
        /// The router ID.
        /// </summary>
        public int Id { get { return m_Id; } set { m_Id = value; } }

        /// <summary>
        /// The router model.
        /// </summary>
        public int Model { get { return m_Model; } set { if (m_Model != value) { m_Model = value; RaisePropertyChangedEvent(nameof(Model)); } } }

        /// <summary>
        /// The router alias.
        /// </summary>
        public string Alias { get { return m_Alias; } set { if (!Naming.IsLegal(value)) { throw new PropertyAssignmentException(value, nameof(Alias)); } if (m_Alias != value) { m_Alias = value; RaisePropertyChangedEvent(nameof(Alias)); } } }

        /// <summary>
        /// The description.
        /// </summary>
        public string Description { get { return m_Description; } set { if (m_Description != value) { m_Description = value; RaisePropertyChangedEvent(nameof(Description)); } } }

        /// <summary>
        /// True if any band in this router is checked.
        /// </summary>
        public bool IsChecked { get { return m_Bands.Any(o => o.IsChecked); } }

        /// <summary>
        /// The position of the router.
        /// </summary>
        public Point Position { get { return m_Position; } set { if (m_Position != value) { m_Position = value; RaisePropertyChangedEvent(nameof(Position)); } } }

        /// <summary>
        /// The temporary postion of the router.
        /// </summary>
        public Vector TemporaryPositionOffset { get { return m_TemporaryPositionOffset; } set { if (m_TemporaryPositionOffset != value) { m_TemporaryPositionOffset = value; RaisePropertyChangedEvent(nameof(TemporaryPositionOffset)); } } }

        /// <summary>
        /// The collection of bands for this router.
        /// </summary>
        public NotifyingList<RouterBand> Bands { get { return m_Bands; } }

        /// <summary>
        /// The bands which is selected.
        /// </summary>
        public RouterBand BandCurrent { get { return m_BandCurrent; } set { if (m_BandCurrent != value) { m_BandCurrent = value; RaisePropertyChangedEvent(nameof(BandCurrent)); } } }

        /// <summary>
        /// The height of the router above the floorplan surface in meters.
        /// </summary>
        public double Height { get { return m_Height; } set { if (m_Height != value) { m_Height = value; RaisePropertyChangedEvent(nameof(Height)); } } }

        /// <summary>
        /// Creates a new router.
        /// </summary>
        /// <param name="parent">The parent snapshot.</param>
        public Router(Snapshot parent)
        {
            if (parent == null) { throw new ParameterException(nameof(parent), parent); }

            m_IsDisposed = false;

            m_Parent = parent;
            m_IsContained = false;

            m_Id = 0;

            m_Model = 0;

            m_Alias = null;

            m_Description = null;

            m_Bands = new NotifyingList<RouterBand>();

            m_Height = HEIGHT_DEFAULT;

            m_Position = Point.Default;
            m_TemporaryPositionOffset = Vector.Default;

            m_BandCurrent = null;

            // The handler is attached only after construction, so building the router never fires
            // containment or statistics updates.
            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Creates a new router from the existing one.
        /// </summary>
        /// <param name="parent">The parent snapshot.</param>
        /// <param name="prototype">The prototype.</param>
        public Router(Snapshot parent, Router prototype)
        {
            if (parent == null) { throw new ParameterException(nameof(parent), parent); }
            if (prototype == null) { throw new ParameterException(nameof(prototype), prototype); }

            m_IsDisposed = false;

            m_Parent = parent;
            m_IsContained = false;

            m_Id = prototype.Id;

            m_Model = prototype.m_Model;

            m_Alias = prototype.m_Alias;

            m_Description = prototype.m_Description;

            m_Bands = new NotifyingList<RouterBand>();

            m_Height = prototype.m_Height;

            m_Position = prototype.m_Position;
            m_TemporaryPositionOffset = prototype.m_TemporaryPositionOffset;

            m_BandCurrent = null;

            // Each copy is created with this router as parent. Its constructor first assigns a
            // fresh ID, which is then overwritten so the copied bands keep the prototype's band
            // IDs.
            foreach (RouterBand band in prototype.m_Bands)
            {
                RouterBand newBand = new RouterBand(this, band);
                newBand.Id = band.Id;
                m_Bands.Add(newBand);
            }

            // The handler is attached after the copies are added, so copied bands stay with
            // IsContained false and are not counted in antenna statistics here.
            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Creates a new router.
        /// </summary>
        /// <param name="parent">The parent snapshot.</param>
        /// <param name="id">The ID of the router.</param>
        public Router(Snapshot parent, int id)
        {
            if (parent == null) { throw new ParameterException(nameof(parent), parent); }
            // This overload requires a positive ID. The prototype overload below also accepts
            // zero.
            if (id <= 0) { throw new ParameterException(nameof(id), id); }

            m_IsDisposed = false;

            m_Parent = parent;
            m_IsContained = false;

            m_Id = id;

            m_Model = 0;

            m_Alias = null;

            m_Description = null;

            m_Bands = new NotifyingList<RouterBand>();

            m_Height = HEIGHT_DEFAULT;

            m_Position = Point.Default;
            m_TemporaryPositionOffset = Vector.Default;

            m_BandCurrent = null;

            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Creates a new router from the existing one.
        /// </summary>
        /// <param name="parent">The parent snapshot.</param>
        /// <param name="prototype">The prototype.</param>
        /// <param name="id">The ID of the router.</param>
        public Router(Snapshot parent, Router prototype, int id)
        {
            if (parent == null) { throw new ParameterException(nameof(parent), parent); }
            if (prototype == null) { throw new ParameterException(nameof(prototype), prototype); }
            // Zero is allowed here and means the copied bands get band ID zero.
            if (id < 0) { throw new ParameterException(nameof(id), id); }

            m_IsDisposed = false;

            m_Parent = parent;
            m_IsContained = false;

            m_Id = id;

            m_Model = prototype.m_Model;

            m_Alias = prototype.m_Alias;

            m_Description = prototype.m_Description;

            m_Bands = new NotifyingList<RouterBand>();

            m_Height = prototype.m_Height;

            m_Position = prototype.m_Position;
            m_TemporaryPositionOffset = prototype.m_TemporaryPositionOffset;

            m_BandCurrent = null;

            foreach (RouterBand band in prototype.m_Bands)
            {
                RouterBand newBand = new RouterBand(this, band);
                // Otherwise each copy keeps the fresh ID its constructor computed from the
                // snapshot, not the prototype band's ID.
                if (id == 0)
                {
                    newBand.Id = 0;
                }
                m_Bands.Add(newBand);
               
            }

            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Releases the bands of this router.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The handler is detached first, so the removals below do not go through
                // Bands_Changed. Each band's own Dispose takes it out of the statistics instead.
                m_Bands.Changed -= Bands_Changed;

                // Walks backwards so that RemoveAt does not shift the indices still to be visited.
                for (int index = m_Bands.Count - 1; index >= 0; index--)
                {
                    m_Bands[index].Dispose();
                    m_Bands.RemoveAt(index);
                }

                m_BandCurrent = null;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Updates information all antennae of the snapshot, project and building this router is in.
        /// </summary>
        /// <param name="bands">The bands to account.</param>
        /// <param name="contained">True if the bands are being added to the folders, false if they are being removed.</param>
        public void UpdateAntennaStats(IEnumerable<RouterBand> bands, bool contained)
        {
            // Statistics are forwarded to the snapshot only while this router is contained by it.
            // Otherwise the call does nothing.
            if (IsContained)
            {
                Parent.UpdateAntennaStats(bands, contained);
            }
        }

        /// <summary>
        /// Clear all heatmap values for this router
        /// </summary>
        public void ClearAllHeatmapValuesForRouter(bool isClearClassicHeatmap = true)
        {
            // Parent.Parent is the floor zone. When it belongs to a building, the snapshots on
            // every other floor are cleared first, then this router's own snapshot.
            Zone currentFloor = Parent.Parent;
            if (currentFloor.Building != null)
            {
                foreach (Zone floor in currentFloor.Building.Floors)
                {
                    // The current floor is skipped here. Of its snapshots, only Parent is cleared,
                    // below.
                    if (floor != currentFloor)
                    {
                        foreach (Snapshot snapshot in floor.Snapshots)
                        {
                            foreach (RouterBand band in Bands)
                            {
                                // Classic values are keyed by the band's BSSID, while raster and
                                // ray values are keyed by the band object itself.
                                if (isClearClassicHeatmap)
                                {
                                    snapshot.ClearClassicHeatmapValuesForAccessPoint(band.Bssid);
                                }
                                snapshot.ClearRasterHeatmapValuesForAccessPoint(band);
                                snapshot.ClearRaysHeatmapValuesForAccessPoint(band);
                            }
                        }
                    }
                }
            }

            // This runs even when the floor has no building, so the owning snapshot is always
            // cleared.
            foreach (RouterBand band in Bands)
            {
                if (isClearClassicHeatmap)
                {
                    Parent.ClearClassicHeatmapValuesForAccessPoint(band.Bssid);
                }
                Parent.ClearRasterHeatmapValuesForAccessPoint(band);
                Parent.ClearRaysHeatmapValuesForAccessPoint(band);
            }
        }

        /// <summary>
        /// Keeps band containment and antenna statistics in step with list edits. Reset changes are
        /// skipped, so a reset neither flags bands nor adjusts statistics.
        /// </summary>
        private void Bands_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        {
            if (sender is NotifyingList<RouterBand> && args.Type != NotifyingCollectionChangeType.Reset)
            {
                foreach (RouterBand oldBand in args.OldElements)
                {
                    oldBand.IsContained = false;
                }

                foreach (RouterBand newBand in args.NewElements)
                {
                    newBand.IsContained = true;
                }

                // Removed bands are counted out before added bands are counted in, so a replace
                // moves the statistics from the old band to the new one.
                UpdateAntennaStats(args.OldElements.Select(o => o.Element), false);
                UpdateAntennaStats(args.NewElements.Select(o => o.Element), true);
            }
        }
    }
}
