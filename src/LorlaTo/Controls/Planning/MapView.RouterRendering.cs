using System;
using System.Collections.Generic;
using System.Windows;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Identity of a cluster: a snapshot compared by reference plus an alias compared ordinally.
    /// </summary>
    internal sealed class RouterClusterKey
    {
        private readonly object m_Snapshot;
        private readonly string m_Alias;

        public RouterClusterKey(object snapshot, string alias)
        {
            m_Snapshot = snapshot;
            // A null alias becomes an empty string so equality and hashing never see null.
            m_Alias = alias ?? string.Empty;
        }

        public override bool Equals(object obj)
        {
            var other = obj as RouterClusterKey;
            // Two keys match only for the same snapshot instance; equal but separate snapshot
            // objects give different clusters.
            return other != null && ReferenceEquals(m_Snapshot, other.m_Snapshot) && string.Equals(m_Alias, other.m_Alias, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            // The identity hash is used to match the reference comparison in Equals; a null
            // snapshot hashes as 0.
            return (m_Snapshot == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_Snapshot)) ^ StringComparer.Ordinal.GetHashCode(m_Alias);
        }
    }

    /// <summary>
    /// One combined router marker: the router it represents, whether a floor claims it, the band
    /// elements that contributed, the representative element and the label footprint.
    /// </summary>
    internal sealed class RouterMarker
    {
        private readonly MapViewRouterElement m_Router;
        private readonly bool m_BelongsToFloor;
        private readonly List<MapViewAccessPointElement> m_Bands;
        private readonly MapViewAccessPointElement m_Representative;
        private readonly MapViewAccessPointFootprint m_Footprint;

        public MapViewRouterElement Router => m_Router;

        public bool BelongsToFloor => m_BelongsToFloor;

        public List<MapViewAccessPointElement> Bands => m_Bands;

        public MapViewAccessPointElement Representative => m_Representative;

        public MapViewAccessPointFootprint Footprint => m_Footprint;

        public RouterMarker(MapViewRouterElement router, bool belongsToFloor, List<MapViewAccessPointElement> bands, MapViewAccessPointElement representative, MapViewAccessPointFootprint footprint)
        {
            m_Router = router;
            m_BelongsToFloor = belongsToFloor;
            // Stores the caller's list without copying, so later changes to that list show through
            // Bands.
            m_Bands = bands;
            m_Representative = representative;
            m_Footprint = footprint;
        }
    }
}
