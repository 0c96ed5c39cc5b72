/*
 * Stateless view model for a separator entry, shown in the debugger by a fixed label.
 */
using System.Diagnostics;

using BaseFramework.ViewModels;
using LorlaTo.Core.Data;


namespace LorlaTo.ViewModels
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class SeparatorViewModel : ViewModel
    {
        private string GetDebuggerDisplay()
        {
            return "SeparatorViewModel";
        }

    }
}
