namespace LorlaTo.ViewModels.Planning
{
	// ReSharper disable once InconsistentNaming
	public enum PredictiveRouterModelType
	{
		/// <summary>
		/// The values start at 1, so the default value 0 is not a defined member.
		/// </summary>
		FromList = 1,
		Custom = 2
	}
}
