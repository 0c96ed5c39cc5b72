/*
 * Enum telling the new-project dialog whether it creates a project or a building.
 */
namespace LorlaTo.ViewModels
{
	public enum NewProjectDialogSubjectType
	{
		Project,
		Building
	}
}
