using System.ComponentModel;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Represents base interface for classes that are used in ProjectExplorer.
    /// </summary>
    public interface IExplorerProjectElementViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the name of the project element
        /// </summary>
        string Name { get; }
    }
}
