using System.ComponentModel;

namespace LorlaTo.Discover.Components
{
    /// <summary>
    /// Defines interface for dealing with behavior of grid's columns.
    /// </summary>
    public interface IColumnBehaviorProvider
    {
        /// <summary> Gets default sort column</summary>
        /// <returns> Column name </returns>
        string GetDefaultSortColumn();

        /// <summary> Gets default sort direction</summary>
        /// <returns> Sort direction</returns>
        ListSortDirection GetDefaultSortDirection();

        /// <summary> Gets a flag which indicates whether sort column is visible</summary>
        /// <returns> True if visible, False otherwise</returns>
        bool IsSortColumnVisible();

        /// <summary> Gets a flag which indicates whether sorted column can be sorted</summary>
        /// <param name="column"> Column name </param>
        /// <returns> True if column can be sorted, False otherwise </returns>
        bool CanSortByColumn(string column);

        /// <summary>
        /// Sorts grid by column and direction
        /// </summary>
        /// <param name="column"> Column name</param>
        /// <param name="direction"> Sort direction</param>
        void SortByColumn(string column, ListSortDirection direction);

        /// <summary> Gets a flag which indicates whether the column can be resized</summary>
        /// <param name="column"> Column name </param>
        /// <returns> True if the column can be resized, False otherwise</returns>
        bool CanResizeColumn(string column);

        /// <summary> Gets a flag which indicates whether the column can be reordered</summary>
        /// <param name="column"> Column name </param>
        /// <returns> True if the column can be reordered, False otherwise</returns>
        bool CanReorderColumn(string column);

        /// <summary> Gets a flag which indicates whether the column can be replaced with others</summary>
        /// <param name="column"> Column name </param>
        /// <returns> True if the column can be replaced, False otherwise</returns>
        bool CanReplaceColumn(string column);

        /// <summary> Gets a flag which indicates whether an action menu can be opened for the column</summary>
        /// <param name="column"> Column name </param>
        /// <returns> True if action menu can be opened, False otherwise</returns>
        bool CanOpenContextMenuOnColumn(string column);

        /// <summary> Gets a flag which indicates whether the column can be shown in action menu</summary>
        /// <param name="column"> Column name </param>
        /// <returns> True if the column can be shown in the action menu, False otherwise</returns>
        bool CanBeColumnShownInContextMenu(string column);

        /// <summary> Gets a flag which indicates whether the column can be shown in the grid.</summary>
        /// <param name="column">Column name</param>
        /// <returns>True if the column can be shown in the grid, False otherwise</returns>
        bool CanHideColumn(string column);
    }
}
