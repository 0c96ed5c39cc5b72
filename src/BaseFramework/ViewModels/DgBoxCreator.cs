/*
 * Builds dialog view models whose buttons have no callback, so a press always sets that button's
 * result on the box and closes the window passed to its command. Button labels, null included,
 * become the buttons' Text unchanged.
 */
namespace BaseFramework.ViewModels
{
    /// <summary>
    /// Builds the usual dialog boxes of one, two or three buttons. The first button answers
    /// <see cref="DgBoxButtonResult.Yes"/>, the ignore button <see cref="DgBoxButtonResult.No"/>
    /// and the abort button <see cref="DgBoxButtonResult.Cancel"/>.
    /// </summary>
    public static class DgBoxCreator
    {
        public static DgBoxViewModel Confirm(string caption, string message, string explanation = null, string yes = null)
        {
            return new DgBoxViewModel(caption, message, explanation,
                new DgBoxButtonViewModel(yes, DgBoxButtonType.Default, DgBoxButtonResult.Yes));
        }

        public static DgBoxViewModel ConfirmIgnore(string caption, string message, string explanation = null,
            string yes = null, string ignore = null)
        {
            // The ignore button has the Cancel type but answers No, so pressing it can be told
            // apart from closing the box, which leaves Cancel.
            return new DgBoxViewModel(caption, message, explanation,
                new DgBoxButtonViewModel(yes, DgBoxButtonType.Default, DgBoxButtonResult.Yes),
                new DgBoxButtonViewModel(ignore, DgBoxButtonType.Cancel, DgBoxButtonResult.No));
        }

        public static DgBoxViewModel ConfirmIgnoreAbort(string caption, string message, string explanation = null,
            string yes = null, string ignore = null, string abort = null)
        {
            // Here pressing abort and closing the box without a press both answer Cancel.
            return new DgBoxViewModel(caption, message, explanation,
                new DgBoxButtonViewModel(yes, DgBoxButtonType.Default, DgBoxButtonResult.Yes),
                new DgBoxButtonViewModel(ignore, DgBoxButtonType.Normal, DgBoxButtonResult.No),
                new DgBoxButtonViewModel(abort, DgBoxButtonType.Cancel, DgBoxButtonResult.Cancel));
        }
    }
}
