/*
 * Factory contract creating a ReporterViewModel for a given diagnostics Report.
 */
using LorlaTo.Core.Diagnostics;

namespace LorlaTo.ViewModels
{
	public interface IReporterViewModelFactory
	{
		ReporterViewModel Create (Report report);
	}
}
