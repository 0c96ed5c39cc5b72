using System;
using LorlaTo.Discover.Components;

namespace LorlaTo.Discover
{
    /// <summary>
    /// Delegate for handling events associated with the row
    /// </summary>
    /// <param name="sender"> The instance from which the event was raised. </param>
    /// <param name="args"> A RowEventArgs that contain the event data. </param>
    public delegate void RowEventHandler(object sender, RowEventArgs args);
}
