/*
 * Offers a fixed set of Wi-Fi scan intervals in a drop-down and keeps the stored setting and the
 * scanner in step with the selection. The constructor builds a map from localized labels to
 * intervals, replaces the designer's items with those labels and calls Reload, which selects the
 * label of the stored interval. Each selection change looks the interval up by its label, passes
 * it to the scanner in seconds and saves the setting.
 */
using LorlaTo.Controls;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.WLAN;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LorlaTo.Preferences
{
  public partial class DiscoverTabControl : UserControl
  {
    private Dictionary<string, TimeSpan> m_ScanTimeSpanDictionary;

    public DiscoverTabControl()
    {
      m_ScanTimeSpanDictionary = new Dictionary<string, TimeSpan>(4)
      {
        { string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 5,  Lang.GLOB_SEC), TimeSpan.FromSeconds(5) },
        { string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 10, Lang.GLOB_SEC), TimeSpan.FromSeconds(10) },
        { string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 30, Lang.GLOB_SEC), TimeSpan.FromSeconds(30) },
        { string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 1,  Lang.GLOB_MIN), TimeSpan.FromMinutes(1) }
      };

      InitializeComponent();
      
      m_ScanTimeSpan_Label.Text = Lang.PREF_DSCV_SCAN_INTERVAL;
      m_ScanTimeSpan_ComboBox.Items.Clear();
      m_ScanTimeSpan_ComboBox.Items.AddRange(m_ScanTimeSpanDictionary.Keys.ToArray());

      Reload();
    }

    public void Reload()
    {
      var timespan = Settings.Default.DiscoverScanTimeSpan;
      // Single throws unless exactly one entry matches, so a stored interval outside the four
      // offered values makes this fail.
      var item = m_ScanTimeSpanDictionary.Single(o => o.Value == timespan).Key;
      m_ScanTimeSpan_ComboBox.SelectedItem = item;
    }

    private void ScanTimeSpan_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      var comboBox = (ComboBox)sender;
      var item = (string)comboBox.Items[comboBox.SelectedIndex];
      var timespan = m_ScanTimeSpanDictionary[item];
      // The interval reaches the scanner as whole seconds; one minute, for example, is passed as
      // 60.
      WlanScanner.Current.TicksPerScan = (int)timespan.TotalSeconds;
      Settings.Default.DiscoverScanTimeSpan = timespan;
      Settings.Default.Save();
    }

  }
}
