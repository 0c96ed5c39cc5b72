/*
 * Tracks checked and pinned flags per access point BSSID: Initialize prepares the store, IsChecked
 * and IsPinned query it, and Save writes a list of tuples.
 */
using System.Collections.Generic;
using LorlaTo.Base.Entities;
using LorlaTo.ViewModels;

namespace LorlaTo.Configuration
{
	public interface IInspectorAccessPointSelectionSettings
	{
		#region Public Methods

		void Initialize ();

		bool IsChecked (Mac bssid);

		bool IsPinned (Mac bssid);

		void Save (IReadOnlyList<(Mac AccessPointBssid, bool IsChecked, bool IsPinned)> accessPoints);

		#endregion
	}
}
