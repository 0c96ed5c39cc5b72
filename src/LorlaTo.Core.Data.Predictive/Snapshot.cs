/*
 * Represents one snapshot of a zone: the routers placed in it, an action history, and heatmap data
 * whose surface is rebuilt on request. Routers live in a notifying list whose Changed event marks
 * each added or removed router as contained or not, then forwards its bands to the parent zone's
 * antenna statistics. RecreateRectangularSurface turns a weight map and a triangulation into a
 * surface built from the bssids of checked bands. TryGetWeightDescriptionForPoint then queries
 * that surface through the heatmap engine. Lookups by id, bssid and alias walk the routers in list
 * order and return the first match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;

using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.HeatmapEngine;


namespace LorlaTo.Core.Data.Predictive
{
    public class Snapshot : SnapshotBase, IHasParent<Zone>
    {
        /// <summary>
        /// Set by Dispose; ActionHistory and the lookup and surface methods check it, but the other
        /// properties do not.
        /// </summary>
        private                                               bool                                               m_IsDisposed;

        private                                               bool                                               m_IsMerged;
        private readonly NotifyingList<Router, Snapshot> m_Routers;
        private                                               SnapshotActionHistory                              m_ActionHistory;
        private                                               ITriangulation                                               m_Triangulation;
        private                                               Router                                               m_RouterCurrent;
        /// <summary>
        /// Only RecreateRectangularSurface builds this and only TryGetWeightDescriptionForPoint
        /// reads it; it stays null until the first successful rebuild.
        /// </summary>
        private                                               RectangularSurface                                 m_RectangularSurface;
        private                                               Dictionary<Point, Dictionary<Mac, double>>         m_HeatmapDataPoints;
        private                                               Dictionary<Point, WgPack>                        m_HeatmapPointWeights;


        public    Zone                                 Parent
        {
            get => base.Parent as Zone;
        }

        public    bool                                 IsMerged
        {
            get => m_IsMerged;
            set => m_IsMerged = value;
        }

        public NotifyingList<Router, Snapshot> Routers
        {
            get => m_Routers;
        }

        public SnapshotActionHistory                   ActionHistory
        {
            get
            {
                if(m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_ActionHistory;
            }
        }

        public ITriangulation                                Triangulation
        {
            get => m_Triangulation;
            set => m_Triangulation = value;
        }

        /// <summary>Gets the number of the checked router bands.</summary>
        public int                                     CheckedRoutersBandsCount
        {
            // Recomputed on every read. It walks all routers, skips those whose model is Custom,
            // and counts their checked bands: two non-custom routers with two checked bands each
            // plus one Custom router give 4.
            get
            {
                int retVal = 0;

                foreach(Router iRouter in m_Routers)
                {
                    if(iRouter.Model != Router.RouterModel.Custom)
                    {
                        foreach(RouterBand iBand in iRouter.Bands)
                        {
                            if(iBand.IsChecked)
                            {
                                retVal++;
                            }
                        }
                    }
                }

                return retVal;
            }
        }
        public int                                     RoutersBandsCount
        {
            // Counts all bands, checked or not, of routers whose model is not Custom, and is also
            // recomputed on each read.
            get
            {
                int retVal = 0;

                foreach(Router iRouter in m_Routers)
                {
                    if(iRouter.Model != Router.RouterModel.Custom)
                    {
                        retVal += iRouter.Bands.Count;
                    }
                }

                return retVal;
            }
        }
        /// <summary>Gets TRUE if there is at least one router band checked, FALSE otherwise.</summary>
        public bool                                    IsAnyChecked
        {
            // Runs the full count on each read, so bands of Custom routers never make this true.
            get => (this.CheckedRoutersBandsCount > 0);
        }

        /// <summary>Gets or sets the currently selected router.</summary>
        public Router                                  RouterCurrent
        {
            get => m_RouterCurrent;

            set
            {
                // The event is raised on every assignment, even when the same router is assigned
                // again.
                m_RouterCurrent = value;
                this.RaisePropertyChangedEvent("RouterCurrent");
            }
        }

        public Dictionary<Point, Dictionary<Mac, double>> HeatmapDataPoints
        {
            get => m_HeatmapDataPoints;
            set => m_HeatmapDataPoints = value;
        }

        public Dictionary<Point, WgPack> HeatmapPointWeights
        {
            get=>m_HeatmapPointWeights; 
            set=>m_HeatmapPointWeights=value;
        }

        public Snapshot(Zone parent) : base(parent)
        {
            m_IsDisposed = false;

            m_Triangulation     = null;

            // The list gets this snapshot as its owner, and the handler is attached last, after
            // all fields are set.
            m_Routers       = new NotifyingList<Router, Snapshot>(this);
            m_IsMerged      = false;
            m_ActionHistory = new SnapshotActionHistory(this);
            m_RouterCurrent = null;

            m_RectangularSurface = null;
            m_HeatmapPointWeights  = null;
            m_HeatmapDataPoints  = null;

            m_Routers.Changed += Routers_Changed;
        }

        public Snapshot(Zone parent, Snapshot prototype) : base(parent, prototype)
        {
            m_IsDisposed = false;

            // The triangulation, current router, surface and heatmap data are not taken from the
            // prototype; only the merged flag and copies of the routers are.
            m_Triangulation     = null;

            m_Routers = new NotifyingList<Router, Snapshot>(this);
            m_IsMerged      = prototype.m_IsMerged;
            m_ActionHistory = new SnapshotActionHistory(this);
            m_RouterCurrent = null;
            m_RectangularSurface = null;
            m_HeatmapDataPoints = null;
            m_HeatmapPointWeights = null;

            foreach(Router iRouter in prototype.m_Routers)
            {
                // The third argument is the list count plus one, so the copies receive 1, 2, 3 and
                // so on in the prototype's order.
                Router tempRouter = new Router(this, iRouter, m_Routers.Count + 1);
                m_Routers.Add(tempRouter);
            }

            // Because the handler is attached only after the loop, the copies added above do not
            // pass through Routers_Changed. It therefore neither sets their IsContained flag nor
            // reports them to UpdateAntennaStats.
            m_Routers.Changed += Routers_Changed;
        }

        public override void Dispose()
        {
            if(!m_IsDisposed)
            {
                // Detaching first keeps the removals below from marking routers as not contained
                // and from sending their bands to UpdateAntennaStats.
                m_Routers.Changed -= Routers_Changed;

                // Walking from the end keeps indices valid as RemoveAt shortens the list: with
                // three routers, indices 2, 1 and 0 are disposed and removed in that order.
                for(int i = m_Routers.Count - 1; 0 <= i; i--)
                {
                    m_Routers[i].Dispose();
                    m_Routers.RemoveAt(i);
                }

                m_RouterCurrent = null;

                if(m_ActionHistory != null)
                {
                    m_ActionHistory.Dispose();
                }

                m_ActionHistory = null;
                m_Triangulation = null;
                m_RectangularSurface = null;
                m_HeatmapDataPoints = null;
                m_HeatmapPointWeights = null;

                m_IsDisposed    = true;
            }

            // This call sits outside the guard, so the base class is asked to dispose on every
            // call.
            base.Dispose();
        }

        /// <summary>
        /// This method find <seealso cref="RouterBand"/> in this snapshot by its id.
        /// </summary>
        /// <param name="id">Id of a band to look for.</param>
        /// <param name="band">An instance of <seealso cref="RouterBand"/>. NULL if there is no such instance.</param>
        /// <returns>True if instance was found, false otherwise.</returns>
        public bool TryGetBand(int id, out RouterBand band)
        {
            if(m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Band ids are matched across all routers, Custom ones included. The inner break ends
            // the band loop and the check below ends the router loop, so the first match in router
            // order wins.
            band = null;
            foreach(Router iRouter in m_Routers)
            {
                foreach(RouterBand iBand in iRouter.Bands)
                {
                    if(iBand.Id == id)
                    {
                        band = iBand;
                        break;
                    }
                }
                if(band != null)
                {
                    break;
                }
            }

            return band != null;
        }
        /// <summary>
        /// This method find <seealso cref="RouterBand"/> in this snapshot by its MAC address.
        /// </summary>
        /// <param name="bssid">Bssid of a band to look for.</param>
        /// <param name="band">An instance of <seealso cref="RouterBand"/>. NULL if there is no such instance.</param>
        /// <returns>True if instance was found, false otherwise.</returns>
        public bool TryGetBand(Mac bssid, out RouterBand band)
        {
            if(m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            band = null;
            foreach(Router iRouter in m_Routers)
            {
                foreach(RouterBand iBand in iRouter.Bands)
                {
                    // Compares with Mac's == operator; as in the id lookup, the first band with an
                    // equal bssid is returned.
                    if(iBand.Bssid == bssid)
                    {
                        band = iBand;
                        break;
                    }
                }
                if(band != null)
                {
                    break;
                }
            }

            return band != null;
        }

        /// <summary>
        /// This method find <seealso cref="Router"/> in this snapshot by its id.
        /// </summary>
        /// <param name="id">Id of a router to look for.</param>
        /// <param name="router">An instance of <seealso cref="Router"/>. NULL if there is no such instance.</param>
        /// <returns>True if instance was found, false otherwise.</returns>
        public bool TryGetRouter(int id, out Router router)
        {
            if(m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            router = null;
            foreach(Router iRouter in m_Routers)
            {
                if(iRouter.Id == id)
                {
                    router = iRouter;
                    break;
                }
            }

            return router != null;
        }
        /// <summary>
        /// This method find <seealso cref="Router"/> in this snapshot by its alias.
        /// </summary>
        /// <param name="alias">Alias of a router to look for.</param>
        /// <param name="router">An instance of <seealso cref="Router"/>. NULL if there is no such instance.</param>
        /// <returns>True if instance was found, false otherwise.</returns>
        public bool TryGetRouter(string alias, out Router router)
        {
            if(m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            router = null;
            foreach(Router iRouter in m_Routers)
            {
                // The first router whose Alias equals the given text is returned; with duplicate
                // aliases, later routers are never reached.
                if(iRouter.Alias == alias)
                {
                    router = iRouter;
                    break;
                }
            }

            return router != null;
        }

        public void RecreateRectangularSurface(Dictionary<Point, WgPack> weights, ITriangulation triangulation)
        {
            if(m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // If either argument is null, nothing happens and any earlier surface stays in place.
            if((weights != null) && (triangulation != null))
            {
                // Takes the bssids of checked bands from every router, Custom ones included, at
                // this moment. Checking or unchecking a band later has no effect until the surface
                // is rebuilt.
                List<Mac> listBssids = m_Routers
                                             .SelectMany(o => o.Bands)
                                             .Where(o => o.IsChecked)
                                             .Select(o => o.Bssid)
                                             .ToList();
                ReadOnlyCollection<Mac> tempBssids  = new ReadOnlyCollection<Mac>(listBssids);
                // ReadOnlyDictionary wraps the caller's dictionary rather than copying it, so
                // later changes to weights remain visible through this wrapper.
                ReadOnlyDictionary<Point, WgPack> tempWeights = new ReadOnlyDictionary<Point, WgPack>(weights);

                // Uses the triangulation argument; the Triangulation property is neither read nor
                // updated here.
                m_RectangularSurface = new RectangularSurface(tempBssids, tempWeights, triangulation);
            }
        }

        public bool TryGetWeightDescriptionForPoint(Point position, out WgPack weight)
        {
            if(m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            weight = null;

            bool retVal = false;

            // Before any successful rebuild, the method returns false with weight left null.
            if(m_RectangularSurface != null)
            {
                retVal = HeatmapEngine.TryGetWeightForPosition(m_RectangularSurface, position, out weight);
            }

            return retVal;
        }

        public void UpdateAntennaStats(IEnumerable<RouterBand> bands, bool contained)
        {
            // When this snapshot is not contained, the update is dropped; otherwise it goes to the
            // parent zone with the same flag.
            if(IsContained)
            {
                Parent.UpdateAntennaStats(bands, contained);
            }
        }

        private void Routers_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Router> args)
        {
            // Reset events are ignored, so clearing the list through a reset changes no
            // IsContained flags and no stats.
            if(sender is NotifyingList<Router, Snapshot> &&
               args.Type != NotifyingCollectionChangeType.Reset)
            {
                // Old elements are processed before new ones, so a router that appears in both
                // ends up contained.
                foreach(NotifyingElement<int, Router> iElm in args.OldElements)
                {
                    iElm.Element.IsContained = false;
                }
                foreach(NotifyingElement<int, Router> iElm in args.NewElements)
                {
                    iElm.Element.IsContained = true;
                }

                // The bands of removed routers are reported with false and those of added ones
                // with true, each as one deferred sequence handed to UpdateAntennaStats.
                UpdateAntennaStats(args.OldElements.Select(o => o.Element).SelectMany(o => o.Bands), false);
                UpdateAntennaStats(args.NewElements.Select(o => o.Element).SelectMany(o => o.Bands), true);
            }
        }
    }
}
