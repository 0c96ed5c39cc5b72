/*
 * Dialog code-behind: Cancel ends it with a false result, and each activation focuses the value
 * box with the caret after its text.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BaseFramework.Controls;

namespace LorlaTo.Views.Planning;

public partial class PredictiveNameEditorWindow : Window
{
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
        // Putting the caret at Text.Length lets typing extend the existing value.
        ValueTextBox.CaretIndex = ValueTextBox.Text.Length;
    }
}
