using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	// ReSharper disable once InconsistentNaming
	public enum SurveyDataPointMarkerType
	{
		/// <summary>
		/// The detail levels for survey data point markers.
		/// </summary>
		None,
		Simple,
		Detailed
	}
}
