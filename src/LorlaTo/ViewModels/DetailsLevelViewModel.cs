/*
 * Groups one zone view model and its overlap view model under one tree node. The node's name is
 * built from the zone's floor, and its expansion flag is tracked here. Items yields both children
 * for a hierarchical view.
 */
using System.Collections.Generic;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
	public sealed class DetailsLevelViewModel : ViewModel
	{
		private readonly DetailsZoneViewModel m_Zone;
		private readonly DetailsOverlapViewModel m_Overlap;
		private bool m_IsExpanded;

		public string Name => string.Format(Doc.LevelNameDefault, m_Zone.Floor);

		public DetailsZoneViewModel Zone => m_Zone;

		public DetailsOverlapViewModel Overlap => m_Overlap;

		/// <summary>
		/// A new two-element array is built on each read, with the zone first and the overlap
		/// second.
		/// </summary>
		public IEnumerable<ViewModel> Items => new ViewModel[] { m_Zone, m_Overlap };

		public bool IsExpanded
		{
			get => m_IsExpanded;
			set
			{
				if (m_IsExpanded != value)
				{
					m_IsExpanded = value;
					RaisePropertyChangedEvent(nameof(IsExpanded));
				}
			}
		}

		public DetailsLevelViewModel(DetailsZoneViewModel zone, DetailsOverlapViewModel overlap)
		{
			if (zone == null)
				throw new ParameterException(nameof(zone), zone);
			if (overlap == null)
				throw new ParameterException(nameof(overlap), overlap);
			m_Zone = zone;
			m_Overlap = overlap;
			// The expansion state is copied from the zone only once. Later changes on either side
			// are not propagated by this class.
			m_IsExpanded = zone.IsExpanded;
		}
	}
}
