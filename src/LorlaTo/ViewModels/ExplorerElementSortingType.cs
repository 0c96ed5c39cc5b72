/*
 * Enum of explorer sort keys: name, one of three timestamps, or zone count.
 */
namespace LorlaTo.ViewModels
{
	public enum ExplorerElementSortingType
	{
		Name,

		CreationTime,

		ChangingTime,

		LastOpeningTime,

		ZoneCount
	}
}
