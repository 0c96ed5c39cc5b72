using System;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core
{
    /// <summary>
    /// A delegate that specifies a handler to handle PropertyChanged event.
    /// </summary>
    /// <param name="sender">Reference to the object that invokes the event.</param>
    /// <param name="args">A structure that contains event arguments.</param>
    public delegate void PropertyChangedEventHandler(Object sender, PropertyChangedEventArgs args);
}
