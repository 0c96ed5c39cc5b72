/*
 * Two-value enum separating tabular-data and chart parts of a discover view.
 */
namespace LorlaTo.ViewModels
{
	public enum DiscoverPartType
	{
		TabularData,
		Charts
	}
}
