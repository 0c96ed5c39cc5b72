namespace LorlaTo.ViewModels
{
    /// <summary>
    /// The specification for the dialog box button.
    /// </summary>
    public enum DialogBoxButtonType
    {
        /// <summary>
        /// Standard behavior for the dialog box button.
        /// </summary>
        Normal,
        /// <summary>
        /// The behavior is when a user clicks "Enter".
        /// </summary>
        Default,
        /// <summary>
        /// The behavior is when a user clicks "Esc" or when a dialog is closed by the system.
        /// </summary>
        Cancel
    }
}
