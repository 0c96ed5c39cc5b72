/*
 * Imports aliases from a semicolon-separated temporary file through the preferences page, then
 * sorts, edits, removes and clears them, checking the AliasStorage behind the page after each
 * step. The context's delegates answer for the dialogs: the one given a filter returns the temp
 * file, the format dialog is set to a custom ';' delimiter and accepted, and every message box is
 * recorded and confirmed. Each change on the page is expected to reach the storage at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Formats.Csv;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Infrastructure.Preferences;
using LorlaTo.Resources.Strings;
using LorlaTo.ViewModels;
using Xunit;

namespace LorlaTo.Tests.ViewModels
{
    public class PrefsAliasesTests
    {
        [Fact]
        public void AliasesAreImportedInTheChosenCsvFormatSortedAndEdited()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "00:11:22:33:44:55;Office\r\n00:11:22:33:44:66;Hall\r\n");
            var storage = new AliasStorage();
            var alerts = new List<string>();
            // as CompositionRoot joins it; the dialogs answer as the user would
            var context = new PrefsAliasesViewModelContext(() => true, filter => file,
                options =>
                {
                    // a custom value delimiter needs one
                    options.ValueDelimiterTypeCurrent = CsvFormatValueDelimiterType.Custom;
                    Assert.NotNull(options[nameof(options.CustomValueDelimiter)]);
                    options.CustomValueDelimiter = ";";
                    Assert.Null(options[nameof(options.CustomValueDelimiter)]);
                    return true;
                },
                (name, filter) => null, path => { }, box => { alerts.Add(box.Message); return DgBoxButtonResult.Confirm; },
                new Debugger(ImportanceType.Info));
            var page = new PrefsAliasesViewModel(storage, context);

            page.ImportCommand.Execute(null);
            // The import has read the file by this point, so the file can be deleted before the
            // storage is checked.
            File.Delete(file);
            Assert.Equal("Office", storage.Get(new Mac("00:11:22:33:44:55")));

            page.AliasesSortingRuleCurrent = new SortingRule<AliasesSortingType>(AliasesSortingType.Bssid, SortingDirectionType.Descending);
            // Sorting descending by address puts ...:66 (Hall) before ...:55 (Office).
            Assert.Equal(new[] { "Hall", "Office" }, page.Aliases.Select(o => o.Alias));

            // an address another alias has is refused; a free one takes the alias with it
            var hall = page.Aliases[0];
            hall.BssidValue = "00:11:22:33:44:55";
            // Only the refused address raised an alert.
            Assert.Equal(new[] { Doc.Alert_IllegalBssid }, alerts);
            hall.BssidValue = "00:11:22:33:44:77";
            // A blank alias is not stored: the storage still maps the new address to Hall, and the
            // old address is gone.
            hall.Alias = " ";
            Assert.Equal("Hall", storage.Get(new Mac("00:11:22:33:44:77")));
            Assert.False(storage.Has(new Mac("00:11:22:33:44:66")));

            page.AliasCurrent = hall;
            page.RemoveCommand.Execute(null);
            Assert.Equal(1, storage.Count);
            // With Hall removed, the current alias moves to the one left.
            Assert.Same(page.Aliases.Single(), page.AliasCurrent);

            page.ClearCommand.Execute(null);
            Assert.Equal(0, storage.Count);
            Assert.Empty(page.Aliases);
        }
    }
}
