namespace LorlaTo.Core.Heatmaps.Render
{
	/// <summary>
	/// Represents an indication of smoothing strength level.
	/// </summary>
	public enum SmoothingStrength
	{
		/// <summary>
		/// Smoothing with normal strength.
		/// </summary>
		Normal,

		/// <summary>
		/// Smoothing with strong strength.
		/// </summary>
		Strong,

		/// <summary>
		/// Smoothing with extra strong strength.
		/// </summary>
		ExtraStrong
	}
}
