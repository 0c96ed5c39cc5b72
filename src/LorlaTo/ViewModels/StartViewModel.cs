/*
 * Declares a view model with no members beyond its ViewModel base class.
 */
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// StartViewModel
    /// </summary>
    public class StartViewModel : ViewModel
    {
        public StartViewModel()
        {
        }
    }
}
