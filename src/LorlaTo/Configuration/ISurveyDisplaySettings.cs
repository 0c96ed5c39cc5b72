using System.ComponentModel;
using BaseFramework.Controls;
using LorlaTo.Base.Enums;

namespace LorlaTo.Configuration
{
	/// <summary>
	/// Survey map display preferences.
	/// </summary>
	public interface ISurveyDisplaySettings : INotifyPropertyChanged
	{
		#region Public Properties

		/// <summary>
		/// AccessPoints' grouping type.
		/// </summary>
		AccessPointGroupingType SurveyAccessPointGroupingType { get; set; }

		/// <summary>
		/// AccessPoints' sorting type.
		/// </summary>
		AccessPointSortingType SurveyAccessPointSortingType { get; set; }

		/// <summary>
		/// AccessPoints' sorting direction.
		/// </summary>
		SortingDirectionType SurveyAccessPointSortingDirectionType { get; set; }

		/// <summary>
		/// DataPoints' visualization type.
		/// </summary>
		VisualizationType SurveyVisualizationTypeCurrent { get; set; }

		/// <summary>
		/// Indicates whether or not the map layer is visible.
		/// </summary>
		bool IsMapVisible { get; set; }

		/// <summary>
		/// Indicates whether or not the path is visible.
		/// </summary>
		bool IsPathVisible { get; set; }

		/// <summary>
		/// Indicates whether or not the unmeasured region is visible.
		/// </summary>
		bool IsUnmeasuredRegionVisible { get; set; }

		/// <summary>
		/// Indicates whether or not the interpolated region is visible.
		/// </summary>
		bool IsInterpolatedRegionVisible { get; set; }

		/// <summary>
		/// Indicates whether or not values below the minimum are hidden.
		/// </summary>
		bool IsHideBelowMinimum { get; set; }

		#endregion
	}
}
