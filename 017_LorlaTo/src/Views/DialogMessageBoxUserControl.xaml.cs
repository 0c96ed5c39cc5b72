/*
 * Code-behind for a message box control whose DataContext is either a new default
 * DialogMessageBoxViewModel or one the caller supplies; a null supplied model is rejected before
 * the component loads.
 */
using LorlaTo.Core.Exceptions;
using LorlaTo.ViewModels;
using System.Windows.Controls;

namespace LorlaTo.Views
{
    public partial class DialogMessageBoxUserControl : UserControl
    {
        public DialogMessageBoxUserControl() : base()
        {
            this.InitializeComponent();
            this.DataContext = new DialogMessageBoxViewModel();
        }
        public DialogMessageBoxUserControl(DialogMessageBoxViewModel model) : base()
        {
            if (model == null) throw new ParameterException(nameof(model), model);
            this.InitializeComponent();
            this.DataContext = model;
        }
    }
}
