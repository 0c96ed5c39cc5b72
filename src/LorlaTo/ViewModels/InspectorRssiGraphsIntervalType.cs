using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	// ReSharper disable once InconsistentNaming
	public enum InspectorRssiGraphsIntervalType
	{
		/// <summary>
		/// The time span levels for RSSI graphs.
		/// </summary>
		Small,
		Medium,
		Large
	}
}
