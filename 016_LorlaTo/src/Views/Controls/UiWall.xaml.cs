/*
 * Declares two enums whose first member, None, is the default zero value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using JetBrains.Annotations;
using LorlaTo.UI.Controls.Utils;

namespace LorlaTo.Views.Controls;

public enum JointType
{
    /// <summary>
    /// The annotation keeps code analysis from flagging this member as unreferenced.
    /// </summary>
    [JetBrains.Annotations.UsedImplicitly]
    None,
    Start,
    End
}

public enum WallElementType
{
    [JetBrains.Annotations.UsedImplicitly]
    None,

    Wall,

    Door,

    Window,

    Shelf
}
