namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Signature wrapper.
    /// </summary>
    public delegate void MapViewElementEventHandler(object sender, MapViewElementEventArgs args);
}
