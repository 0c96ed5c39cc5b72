/*
 * Window code-behind where a left-button double-click on a radio button runs the default button's
 * command, as if that button were pressed.
 */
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

public partial class ProjectCreationWindow : Window
{
    public ProjectCreationWindow()
    {
        InitializeComponent();
    }

    private void RadioButton_MouseDoubleClick(object sender, MouseButtonEventArgs args)
    {
        // Double-clicks with other mouse buttons are ignored.
        if (args.ChangedButton == MouseButton.Left)
        {
            // When no command is bound, nothing runs.
            DefaultButton.Command?.Execute(DefaultButton.CommandParameter);
        }
    }
}
