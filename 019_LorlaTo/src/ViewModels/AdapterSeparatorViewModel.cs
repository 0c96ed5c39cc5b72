using BaseFramework.ViewModels;
using LorlaTo.Core.Base.Models;
using LorlaTo.Core.Base.Windows;
using LorlaTo.Models.Survey.Serialization;
using LorlaTo.Core.Base.ViewModels;
using LorlaTo.Core.Base.Serialization;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Has no members of its own. Only its type marks a divider among the adapter list entries.
    /// </summary>
    public class AdapterSeparatorViewModel : ViewModel
    {
        public AdapterSeparatorViewModel()
        {
        }
    }
}
