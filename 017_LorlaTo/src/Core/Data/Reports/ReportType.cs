/*
 * Two report kinds, Survey and Predictive, numbered 0 and 1.
 */
namespace LorlaTo.Core.Data.Reports
{
    public enum ReportType
    {
        Survey,
        Predictive
    }
}
