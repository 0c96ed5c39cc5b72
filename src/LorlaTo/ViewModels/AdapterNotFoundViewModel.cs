/*
 * A view model with no state or logic of its own; all behaviour comes from the ViewModel base.
 */
using BaseFramework.ViewModels;
using LorlaTo.Properties;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.ViewModels
{
    public class AdapterNotFoundViewModel : ViewModel
    {
        public AdapterNotFoundViewModel()
        {

        }
    }
}
