/*
 * Drives the adapter menu's element view models over a WlanServiceManagement built on the debug
 * provider: one adapter that is present plus a saved one that is not plugged in. Choosing the
 * present adapter makes it current and unchecks the automatic entry with one property change. The
 * saved adapter cannot be chosen, and checking automatic again unchecks the adapter.
 */
using System;
using System.Linq;
using LorlaTo.Core.Scan;
using LorlaTo.Core.Scan.Debugs;
using LorlaTo.ViewModels;
using Xunit;

namespace LorlaTo.Tests.ViewModels
{
    public class AdapterMenuTests
    {
        [Fact]
        public void ScansUseTheAdapterChosenInTheMenu()
        {
            // After UpdateAdapterServiceManagements exactly one management exists, as Single()
            // requires.
            var wlan = new WlanServiceManagement(new WlanServiceProviderDebug(1));
            wlan.UpdateAdapterServiceManagements();
            var present = wlan.AdapterServiceManagements.Single().AdapterDescription;
            // an adapter saved in the settings that is not plugged in
            wlan.AddAdapterServiceManagement(new AdapterDescription(Guid.NewGuid(), "Saved"));

            // as the adapter menu lists them: automatic switching first
            var auto = new AdapterElementViewModel(wlan, default, true);
            var items = wlan.AdapterServiceManagements.Select(o => new AdapterElementViewModel(wlan, o.AdapterDescription, o.IsActive)).ToList();
            var changed = 0;
            auto.PropertyChanged += (s, e) => changed++;
            Assert.True(auto.IsChecked);

            // items[1] is the saved adapter that is not plugged in, so its command cannot run.
            Assert.False(items[1].CheckCommand.CanExecute(null));
            items[0].CheckCommand.Execute(null);
            Assert.Equal(present, wlan.AdapterServiceManagementCurrent.AdapterDescription);
            Assert.Equal(new[] { false, true, false }, new[] { auto, items[0], items[1] }.Select(o => o.IsChecked));
            // Exactly one PropertyChanged event reached the automatic entry when the adapter was
            // chosen.
            Assert.Equal(1, changed);

            auto.CheckCommand.Execute(null);
            Assert.True(auto.IsChecked);
            Assert.False(items[0].IsChecked);
        }
    }
}
