/*
 * Adds no state, and its parameterless constructor only runs the inherited ViewModel base
 * constructor.
 */
using BaseFramework.ViewModels;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.ViewModels
{
    public class AdapterSeparatorViewModel : ViewModel
    {
        public AdapterSeparatorViewModel()
        {
        }
    }
}
