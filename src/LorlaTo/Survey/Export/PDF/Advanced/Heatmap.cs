/*
 * Models one heatmap in the PDF export tree, where a Report owns Zones, a Zone owns Snapshots and
 * a Snapshot owns Heatmaps. Snapshot.Add sets ParentSnapshot and replaces Mark with the heatmap's
 * 1-based position; until then Mark is "0" and the parent is null.
 */
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Survey;
using System.Collections.Generic;
using System.Drawing;

namespace LorlaTo.Survey.Export.PDF.Advanced
{
	// Holds everything related to the selected Heatmap.
	// Contains the heatmap name, mark, image and information for each network with its own visualization.
	public class Heatmap
	{
		private Snapshot m_ParentSnapshot;
		private string m_Mark;
		private string m_Name;
		private Image m_Map;
		private Image m_Legend;
		private VisualizationType m_Type;
		private bool m_HasPerNetworkImages;
		private readonly List<Property> m_Properties;
		private readonly List<Network> m_Networks;

		public Snapshot ParentSnapshot
		{
			get { return m_ParentSnapshot; }
			set { m_ParentSnapshot = value; }
		}
		public string Mark
		{
			get { return m_Mark; }
			// Null is rejected with PropertyAssignmentException and the old value is kept; an
			// empty string is accepted.
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Mark)); m_Mark = value; }
		}
		public string Name
		{
			get { return m_Name; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Name)); m_Name = value; }
		}
		public VisualizationType Type
		{
			get { return m_Type; }
			// Rejects any numeric cast that is not a named VisualizationType member, so the field
			// always holds a declared value.
			set { if (!System.Enum.IsDefined(typeof(VisualizationType), value)) throw new PropertyAssignmentException(value, nameof(Type)); m_Type = value; }
		}

		public Image Map
		{
			get { return m_Map; }
			set { m_Map = value; }
		}
		public Image Legend
		{
			get { return m_Legend; }
			set { m_Legend = value; }
		}
		public bool HasPerNetworkImages
		{
			get { return m_HasPerNetworkImages; }
			set { m_HasPerNetworkImages = value; }
		}

		public IReadOnlyList<Property> Properties
		{
			get { return m_Properties; }
		}
		public IReadOnlyList<Network> Networks
		{
			get { return m_Networks; }
		}

		public Heatmap()
		{
			m_ParentSnapshot = null;
			m_Mark = "0";
			m_Name = "HEATMAP_NAME";
			m_Type = VisualizationType.Signal;
			m_Map = null;
			m_Legend = null;
			m_HasPerNetworkImages = false;
			m_Properties = new List<Property>();
			m_Networks = new List<Network>();
		}

		public void AddProperties(IEnumerable<Property> properties)
		{
			if (properties == null)
				throw new ParameterException(nameof(properties), properties);

			// Appends in the given order; only the sequence itself is checked for null, not its
			// elements, and duplicates are kept.
			m_Properties.AddRange(properties);
		}
		public void Add(Network network)
		{
			if (network == null)
				throw new ParameterException(nameof(network), network);

			// Only appends: unlike Snapshot.Add, the network's ParentSnapshot and Mark are left
			// unchanged.
			m_Networks.Add(network);
		}
	}
}
