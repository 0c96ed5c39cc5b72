/*
 * Two-value enum selecting either a survey report or a planning report.
 */
namespace LorlaTo.Models.Reports.Options
{
	public enum ReportType
	{
		Survey,
		Planning
	}
}
