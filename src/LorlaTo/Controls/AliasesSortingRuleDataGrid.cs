/*
 * Specializes the generic SortingRuleDataGrid for AliasesSortingType and adds no members.
 */
using LorlaTo.ViewModels;
using BaseFramework.Controls;

namespace LorlaTo.Controls
{
    public class AliasesSortingRuleDataGrid : SortingRuleDataGrid<AliasesSortingType>
    {
    }
}
