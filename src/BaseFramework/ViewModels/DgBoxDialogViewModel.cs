namespace BaseFramework.ViewModels
{
    /// <summary>
    /// Result reported for a dialog button.
    /// </summary>
    public enum DgBoxButtonResult
    {
        Confirm, Ignore, Abort, Custom,
        /// <summary>
        /// The third button of <see cref="DgBoxCreator.ConfirmIgnoreAbort"/>, and a box closed
        /// without pressing a button.
        /// </summary>
        Cancel,

        // The names callers give these results. The first, confirming button:
        Yes = Confirm, YES = Confirm, OK = Confirm, Ok = Confirm, Okay = Confirm, YesOrOk = Confirm,
        Accept = Confirm, Affirmative = Confirm, Positive = Confirm, Primary = Confirm, First = Confirm,
        Button1 = Confirm, Left = Confirm, BtnLeft = Confirm, Default = Confirm, Retry = Confirm,
        // the second, negative button (the ignore button of DgBoxCreator):
        No = Abort, Second = Abort, Secondary = Abort, Alternative = Abort, Middle = Abort, BtnCenter = Abort,
        // the third button of DgBoxCreator:
        Right = Cancel, Button3 = Cancel,
        // a button for another way out (send a log, activate offline, exclude the network):
        Tertiary = Ignore, MiddleRight = Ignore, Yes1 = Ignore, Custom1 = Ignore
    }
    /// <summary>
    /// Role of a dialog button, as in the Default and Cancel keys.
    /// </summary>
    public enum DgBoxButtonType
    {
        Normal, Default, Cancel,
        // The names callers give these roles.
        Suggest = Default, Ignore = Normal
    }
}
