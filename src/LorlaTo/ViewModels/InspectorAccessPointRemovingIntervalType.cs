using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	// ReSharper disable once InconsistentNaming
	public enum InspectorAccessPointRemovingIntervalType
	{
		/// <summary>
		/// Never disables removal of access points.
		/// </summary>
		Never,
		Small,
		Medium,
		Large
	}
}
