/*
 * Lists the two kinds of inspector part: tabular data and charts.
 */
namespace LorlaTo.ViewModels
{
    public enum InspectorPartType
    {
        TabularData, 
        Charts
    }
}
