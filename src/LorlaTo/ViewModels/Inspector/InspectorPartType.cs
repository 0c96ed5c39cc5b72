/*
 * Two-value enum of inspector parts: tabular data or charts.
 */
using LorlaTo.Properties;

namespace LorlaTo.ViewModels.Inspector
{
	public enum InspectorPartType
	{
		TabularData,

		Charts
	}
}
