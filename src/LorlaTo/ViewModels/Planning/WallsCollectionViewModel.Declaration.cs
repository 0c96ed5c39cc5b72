using System;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    ///     A <see cref="ViewModel" /> class for the walls.
    /// </summary>
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
    }
}
