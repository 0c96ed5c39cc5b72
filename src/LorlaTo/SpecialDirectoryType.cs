/*
 * Enum naming the application's special directories, such as root, logs, autosaves, backups and
 * projects.
 */
namespace LorlaTo
{
	public enum SpecialDirectoryType
	{
		Root,

		RootOld,

		Temporary,

		Logs,

		Autosaves,

		Updates,

		SurveyProjectCards,

		PlanningProjectCards,

		Backups,

		SurveyBackups,

		PlanningBackups,

		PlanningParameters,

		Projects,

		WebView
	}
}
