/*
 * Declares a sorting-rule data grid specialized to InspectorSortingType.
 */
using BaseFramework.Controls;
using LorlaTo.ViewModels;

namespace LorlaTo.Views.Controls
{
    public class InspectorSortingRuleDataGrid : SortingRuleDataGrid<InspectorSortingType>
    {
    }
}
