/*
 * Enum of survey calibration tools: measuring with a segment or with a rectangle.
 */
using LorlaTo.Base.Entities;
using LorlaTo.Configuration;
using LorlaTo.Properties;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;
using LorlaTo.Infrastructure.Activation;
using LorlaTo.Infrastructure.IeDataParser;

namespace LorlaTo.ViewModels.Survey
{
	public enum SurveyCalibrationToolType
	{
		Segment,

		Rectangle
	}
}
