namespace LorlaTo.Views.Controls;

/// <summary>
/// Wall tool modes.
/// </summary>
public enum MapViewWallToolModeType
{
    Move,

    Wall,

    Door,

    Window,

    Shelf,

    WallSquare,

    Ruler
}
