namespace LorlaTo.Core.Heatmaps.Render
{
	/// <summary>
	/// Represents trouble-shooting region type.
	/// </summary>
	public enum TroubleshootingRegionType
	{
		/// <summary>
		/// The region is colored in green.
		/// </summary>
		Good,

		/// <summary>
		/// The region is colored in yellow.
		/// </summary>
		Acceptable,

		/// <summary>
		/// The region is colored in red.
		/// </summary>
		Critical
	}
}
