namespace LorlaTo.ViewModels
{
	// ReSharper disable once InconsistentNaming
	public enum MapType
	{
		/// <summary>
		/// Whether the map is loaded from a file or drawn.
		/// </summary>
		Load,
		Draw
	}
}
