namespace LorlaTo.ViewModels.Planning
{
	// ReSharper disable once InconsistentNaming
	public enum PredictiveRouterManagementType
	{
		/// <summary>
		/// The values start at 1, so the default value 0 is not a defined member.
		/// </summary>
		Settings = 1,
		ModelList = 2,
		AntennaList = 3
	}
}
