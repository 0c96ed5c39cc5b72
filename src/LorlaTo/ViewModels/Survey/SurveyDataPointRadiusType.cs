/*
 * Enum of six survey data point radius sizes, from tiny to extra.
 */
using LorlaTo.Properties;

namespace LorlaTo.ViewModels.Survey
{
	public enum SurveyDataPointRadiusType
	{
		Tiny,
		Small,
		Medium,
		Large,
		VeryLarge,
		Extra
	}
}
