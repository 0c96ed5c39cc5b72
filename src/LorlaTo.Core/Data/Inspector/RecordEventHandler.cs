namespace LorlaTo.Core.Data.Inspector
{
    #region Delegate RecordEventHandler

    /// <summary>
    /// An delegate implementation for the AccessPointRecordChanged event.
    /// </summary>
    public delegate void RecordEventHandler(object sender, RecordEventArgs args);

    #endregion
}
