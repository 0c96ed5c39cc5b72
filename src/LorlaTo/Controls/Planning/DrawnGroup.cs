using System.Collections.Generic;

namespace LorlaTo.Controls.Planning
{
	/// <summary>
	/// Represents a router group that is drawn on the map.
	/// </summary>
	internal sealed class DrawnGroup
	{
        private readonly List<MapViewRouterElement> m_Routers;
        private readonly MapViewAccessPointClusterHit m_Hit;

		/// <summary>
		/// Gets the list of routers in group.
		/// </summary>
		public List<MapViewRouterElement> Routers
		{
			get { return m_Routers; }
		}

		/// <summary>
		/// Gets the hit test data.
		/// </summary>
		public MapViewAccessPointClusterHit Hit
		{
			get { return m_Hit; }
		}

		/// <summary>
		/// Initializes a new instance of <b>DrawnGroup</b> class.
		/// </summary>
		/// <param name="routers">Routers that belongs to group.</param>
		/// <param name="hit">Hit test result.</param>
		public DrawnGroup(List<MapViewRouterElement> routers, MapViewAccessPointClusterHit hit)
		{
			// The list is kept as passed, not copied, so later changes by the caller show up in
			// Routers.
			m_Routers = routers;
			m_Hit = hit;
		}
	}
}
