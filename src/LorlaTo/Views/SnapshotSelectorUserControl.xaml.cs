using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BaseFramework.Composition;
using BaseFramework.Diagnostics;
using LorlaTo.Core.Scan;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// A UI control that allows to select a <see cref="ScanSnapshot"/> used by other controls.
    /// </summary>
    public partial class SnapshotSelectorUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotSelectorUserControl"/> class.
        /// </summary>
        public SnapshotSelectorUserControl()
        {
            // Builds the visual tree from the XAML; no selection logic lives in this class, so the
            // selected snapshot comes from the bound data context.
            InitializeComponent();
        }
    }
}
