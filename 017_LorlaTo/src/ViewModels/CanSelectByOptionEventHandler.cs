namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Signature wrapper.
    /// </summary>
    public delegate void CanSelectByOptionEventHandler(object sender, CanSelectByOptionEventArgs args);
}
