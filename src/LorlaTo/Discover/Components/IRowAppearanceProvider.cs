using System.Drawing;

namespace LorlaTo.Discover.Components
{
    /// <summary>
    /// Defines interface for dealing with appearance of grid's rows.
    /// </summary>
    public interface IRowAppearanceProvider
    {
        /// <summary>
        /// Gets a flag which indicates whether the row has been discarded
        /// </summary>
        /// <param name="index">Index of a row</param>
        /// <returns>True if the row has been discarded, False otherwise</returns>
        bool IsRowDiscarded(int index);

        /// <summary>
        /// Gets modified color for the row
        /// </summary>
        /// <param name="index">Index of the row</param>
        /// <param name="original">Original color</param>
        /// <returns>Modified color</returns>
        Color GetModifiedForegroundColorForRow(int index, Color original);
    }
}
