namespace BaseFramework.ViewModels
{
    /// <summary>
    /// Result reported for a dialog button.
    /// </summary>
    public enum DgBoxButtonResult
    {
        Confirm, Ignore, Abort, Custom
    }
    /// <summary>
    /// Role of a dialog button, as in the Default and Cancel keys.
    /// </summary>
    public enum DgBoxButtonType
    {
        Normal, Default, Cancel
    }
}
