/*
 * Enum describing an explorer selection's size and whether the selected items are not imported.
 */
namespace LorlaTo.ViewModels
{
	public enum ExplorerElementSelectionType
	{
		None,
		Single,
		Multiple,
		SingleNotImported,
		MultipleNotImported
	}
}
