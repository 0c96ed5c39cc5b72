namespace LorlaTo.ViewModels.Planning
{
	// ReSharper disable once InconsistentNaming
	public enum PredictiveRouterSettingsType
	{
		/// <summary>
		/// The values start at 1, so the default value 0 is not a defined member.
		/// </summary>
		AccessPoint = 1,
		Antenna = 2
	}
}
