/*
 * Enum of predictive workflow steps: project list, calibrating or project.
 */
namespace LorlaTo.ViewModels.Planning
{
	public enum PredictiveStepType
	{
		ProjectList,

		Calibrating,

		Project
	}
}
