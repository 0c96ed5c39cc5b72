using System;

namespace LorlaTo.Survey
{
    /// <summary> Delegate for handling the DataChanged event of a Data. </summary>
    /// <param name="sender"> Event raiser </param>
    /// <param name="args"> Event arguments </param>
    public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs args);
}
