namespace LorlaTo.Discover.Details
{
    /// <summary> Event handler for scroll changed event. </summary>
    /// <param name="sender">The instance from which the event was raised.</param>
    /// <param name="e">A ScrollEventArgs that contain the event data.</param>
    public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);
}
