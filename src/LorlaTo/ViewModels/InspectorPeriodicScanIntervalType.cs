/*
 * Enum of periodic scan interval choices: small, medium or large.
 */
using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	public enum InspectorPeriodicScanIntervalType
	{
		Small,

		Medium,

		Large
	}
}
