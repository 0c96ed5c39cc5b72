/*
 * Bit flags that combine, so Wall | Door has the value 3.
 */
using System;

namespace LorlaTo.Core.Data.Projects
{
    [Flags]
    public enum MaterialType
    {
        None = 0,
        Wall = 1,
        Door = 2,
        Window = 4,
        Shelf = 8,
        Overlap = 16
    }
}
