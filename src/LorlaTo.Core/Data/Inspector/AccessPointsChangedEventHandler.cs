namespace LorlaTo.Core.Data.Inspector
{
    #region Delegate AccessPointsChangedEventHandler

    /// <summary>
    /// An delegate implementation for the AccessPointsChanged event.
    /// </summary>
    public delegate void AccessPointsChangedEventHandler(object sender, AccessPointsChangedEventArgs args);

    #endregion
}
