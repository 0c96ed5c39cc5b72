/*
 * User control code-behind that only loads its markup-defined layout through InitializeComponent,
 * with no logic of its own.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LorlaTo.Views;

public partial class PrefsSurveyUserControl : UserControl
{
    public PrefsSurveyUserControl()
    {
        InitializeComponent();
    }
}
