using System;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary>
    /// A delegate that specifies a handler to handle 'Log' event.
    /// </summary>
    /// <param name="sender">Reference to the object that invokes the event.</param>
    /// <param name="args">A structure that contains event arguments.</param>
    public delegate void LogEventHandler(Object sender, LogEventArgs args);
}
