using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using BaseFramework.Controls;

namespace LorlaTo.Views;

public class ProjectCreationWindow : Window, IComponentConnector
{
    internal AdvancedTextBox NameTextBox;
    internal Button DefaultButton;
    private bool _contentLoaded;

    public ProjectCreationWindow()
    {
        InitializeComponent();
    }

    private void RadioButton_MouseDoubleClick(object sender, MouseButtonEventArgs args)
    {
        if (args.ChangedButton == MouseButton.Left)
        {
            DefaultButton.Command?.Execute(DefaultButton.CommandParameter);
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.11.0")]
    public void InitializeComponent()
    {
        if (_contentLoaded)
        {
            return;
        }

        _contentLoaded = true;
        var resourceLocater = new Uri("/LorlaTo;component/views/projectcreationwindow.xaml", UriKind.Relative);
        Application.LoadComponent(this, resourceLocater);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.11.0")]
    internal Delegate _CreateDelegate(Type delegateType, string handler)
    {
        return Delegate.CreateDelegate(delegateType, this, handler);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.11.0")]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        switch (connectionId)
        {
            case 1:
                NameTextBox = (AdvancedTextBox)target;
                break;
            case 2:
                ((RadioButton)target).MouseDoubleClick += RadioButton_MouseDoubleClick;
                break;
            case 3:
                ((RadioButton)target).MouseDoubleClick += RadioButton_MouseDoubleClick;
                break;
            case 4:
                DefaultButton = (Button)target;
                break;
            default:
                _contentLoaded = true;
                break;
        }
    }
}
