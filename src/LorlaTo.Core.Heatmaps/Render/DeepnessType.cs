namespace LorlaTo.Core.Heatmaps.Render
{
	/// <summary>
	/// Represents deepnesses of spots' inner levels.
	/// </summary>
	public enum DeepnessType
	{
		/// <summary>
		/// Spots are deepened by small level sequence.
		/// </summary>
		Primary,

		/// <summary>
		/// Spots are deepened by medium level sequence.
		/// </summary>
		Secondary,

		/// <summary>
		/// Spots are deepened by big level sequence.
		/// </summary>
		Tertiary,

		/// <summary>
		/// Spots are deepened by custom level sequence.
		/// </summary>
		Quaternary
	}
}
