/*
 * Declares one enum whose default zero value, None, is marked as implicitly used.
 */
using JetBrains.Annotations;

namespace LorlaTo.Views.Controls;

public enum WallTransformType
{
    [UsedImplicitly]
    None,

    Creation,

    Selection,

    Location,

    LocationBeginPoint,
    LocationEndPoint
}
