/*
 * View contract with item strings, the current selection, and an event raised when the selection
 * changes.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Discover
{
    public interface IExportSelectorView
    {
        event EventHandler SelectedItemsChanged;

        IList<string> Items { get; set; }
        IReadOnlyList<string> SelectedItems { get; set; }
    }
}
