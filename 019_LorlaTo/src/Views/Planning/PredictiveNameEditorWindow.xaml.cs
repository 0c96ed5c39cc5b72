using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BaseFramework.Controls;

namespace LorlaTo.Views.Planning;

public class PredictiveNameEditorWindow : Window, IComponentConnector
{
    internal AdvancedTextBox ValueTextBox;
    private bool _contentLoaded;

    public PredictiveNameEditorWindow()
    {
        InitializeComponent();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs args)
    {
        DialogResult = false;
    }

    private void Window_Activated(object sender, EventArgs args)
    {
        ValueTextBox.Focus();
        ValueTextBox.CaretIndex = ValueTextBox.Text.Length;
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
        var resourceLocater = new Uri("/LorlaTo;component/views/planning/predictivenameeditorwindow.xaml",
            UriKind.Relative);
        Application.LoadComponent(this, resourceLocater);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.11.0")]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        switch (connectionId)
        {
            case 1:
                ((PredictiveNameEditorWindow)target).Activated += Window_Activated;
                break;
            case 2:
                ValueTextBox = (AdvancedTextBox)target;
                break;
            case 3:
                ((Button)target).Click += CancelButton_Click;
                break;
            default:
                _contentLoaded = true;
                break;
        }
    }
}
