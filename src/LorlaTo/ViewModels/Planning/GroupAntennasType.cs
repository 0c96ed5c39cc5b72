namespace LorlaTo.ViewModels.Planning
{
	// ReSharper disable once InconsistentNaming
	public enum GroupAntennasType
	{
		/// <summary>
		/// The values start at 1, so the default value 0 is not a defined member.
		/// </summary>
		Default = 1,
		Project = 2
	}
}
