using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	// ReSharper disable once InconsistentNaming
	public enum InspectorRecordRemovingIntervalType
	{
		/// <summary>
		/// Never disables removal of records.
		/// </summary>
		Never,
		Small,
		Large
	}
}
