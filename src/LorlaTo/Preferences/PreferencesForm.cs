/*
 * Shows seven preference pages stacked in one panel and switches between them with a row of toggle
 * buttons. When a button is toggled on, its toggled-changed handler sets TabCurrent. TabCurrent
 * hides the old page and re-enables its button, then shows, raises and focuses the new page and
 * disables its button. Four buttons also have a toggled-changing handler that cancels the toggle
 * when the key activator does not report the feature as in use. Reload refreshes every page, and
 * it also runs when the shared-settings page raises Imported.
 */
using System;
using System.Windows.Forms;
using LorlaTo.Core.Policies;
using LorlaTo.Controls;
using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;
using RadioButton = LorlaTo.Controls.RadioButton;

namespace LorlaTo.Preferences
{
    /// <summary>
    /// This form is used to configure extended application options.
    /// </summary>
    public partial class PreferencesForm : Form
    {
         #region - Тypes -

        /// <summary>
        /// The values 0 to 6 follow the column each tab button takes in the inner layout and the
        /// TabIndex of its page. The TabCurrent setter rejects any value outside this set.
        /// </summary>
        public enum TabType
        {
            Discover = 0,
            Survey = 1,
            Heatmap = 2,
            Troubleshootings = 3,
            Aliases = 4,
            ActiveScan = 5,
            SharedSettings = 6
        }

        #endregion

        #region - Fields -

        /// <summary>
        /// This has to agree with the starting designer state, where only the Discover page is
        /// visible and its button is toggled and disabled. If it differed, the setter's first
        /// switch would hide the wrong page on the first change.
        /// </summary>
        private TabType m_TabCurrent = TabType.Discover;

        #endregion

        #region - Properties -

        /// <summary>
        /// The setter works in two passes: it tears down the old tab, stores the new value, and
        /// then brings up the new tab.
        /// </summary>
        public TabType TabCurrent
        {
            get { return m_TabCurrent; }
            set
            {
                // This check catches casts such as (TabType)7, which would otherwise match no case
                // and leave no page visible.
                if (!Enum.IsDefined(typeof(TabType), value))
                    throw new PropertyAssignmentException(value, "TabCurrent");

                // Returning early skips the needless hide and show of the same page. It also ends
                // any re-entrant call that passes the value just stored.
                if (m_TabCurrent == value)
                    return;

                // Hides the outgoing page and re-enables its button so the user can pick that tab
                // again.
                switch (m_TabCurrent)
                {
                    case TabType.Discover:
                        m_Discover_DiscoverUserControl.Visible = false;
                        m_DiscoverTab_Button.Enabled = true;
                        break;
                    case TabType.Survey:
                        m_Survey_SurveyUserControl.Visible = false;
                        m_SurveyTab_Button.Enabled = true;
                        break;
                    case TabType.Heatmap:
                        m_Heatmap_HeatmapUserControl.Visible = false;
                        m_HeatmapTab_Button.Enabled = true;
                        break;
                    case TabType.Troubleshootings:
                        m_Troubleshootings_TroubleshootingsUserControl.Visible = false;
                        m_TroubleshootingsTab_Button.Enabled = true;
                        break;
                    case TabType.Aliases:
                        m_Aliases_AliasesUserControl.Visible = false;
                        m_AliasesTab_Button.Enabled = true;
                        break;
                    case TabType.ActiveScan:
                        m_ActiveScan_ActiveScanUserControl.Visible = false;
                        m_ActiveScanTab_Button.Enabled = true;
                        break;
                    case TabType.SharedSettings:
                        m_SharedSettings_SharedSettingsUserControl.Visible = false;
                        m_SharedSettingsTab_Button.Enabled = true;
                        break;
                }

                // The field is stored before the new button's IsToggled is set. If that assignment
                // raises IsToggledChanged, the handler calls back in with the same value and stops
                // at the equality check.
                m_TabCurrent = value;

                switch (m_TabCurrent)
                {
                    case TabType.Discover:
                        // Each case follows the same pattern. It marks the button as toggled for
                        // programmatic changes, then disables it so the active tab cannot be
                        // clicked again.
                        m_DiscoverTab_Button.IsToggled = true;
                        m_DiscoverTab_Button.Enabled = false;
                        m_Discover_DiscoverUserControl.Visible = true;
                        // Every page docks Fill inside the same panel and covers the same area, so
                        // z-order decides which page is on top. Focus then moves the keyboard into
                        // the new page.
                        m_Discover_DiscoverUserControl.BringToFront();
                        m_Discover_DiscoverUserControl.Focus();
                        break;
                    case TabType.Survey:
                        m_SurveyTab_Button.IsToggled = true;
                        m_SurveyTab_Button.Enabled = false;
                        m_Survey_SurveyUserControl.Visible = true;
                        m_Survey_SurveyUserControl.BringToFront();
                        m_Survey_SurveyUserControl.Focus();
                        break;
                    case TabType.Heatmap:
                        m_HeatmapTab_Button.IsToggled = true;
                        m_HeatmapTab_Button.Enabled = false;
                        m_Heatmap_HeatmapUserControl.Visible = true;
                        m_Heatmap_HeatmapUserControl.BringToFront();
                        m_Heatmap_HeatmapUserControl.Focus();
                        break;
                    case TabType.Troubleshootings:
                        m_TroubleshootingsTab_Button.IsToggled = true;
                        m_TroubleshootingsTab_Button.Enabled = false;
                        m_Troubleshootings_TroubleshootingsUserControl.Visible = true;
                        m_Troubleshootings_TroubleshootingsUserControl.BringToFront();
                        m_Troubleshootings_TroubleshootingsUserControl.Focus();
                        break;
                    case TabType.Aliases:
                        m_AliasesTab_Button.IsToggled = true;
                        m_AliasesTab_Button.Enabled = false;
                        m_Aliases_AliasesUserControl.Visible = true;
                        m_Aliases_AliasesUserControl.BringToFront();
                        m_Aliases_AliasesUserControl.Focus();
                        break;
                    case TabType.ActiveScan:
                        m_ActiveScanTab_Button.IsToggled = true;
                        m_ActiveScanTab_Button.Enabled = false;
                        m_ActiveScan_ActiveScanUserControl.Visible = true;
                        m_ActiveScan_ActiveScanUserControl.BringToFront();
                        m_ActiveScan_ActiveScanUserControl.Focus();
                        break;
                    case TabType.SharedSettings:
                        m_SharedSettingsTab_Button.IsToggled = true;
                        m_SharedSettingsTab_Button.Enabled = false;
                        m_SharedSettings_SharedSettingsUserControl.Visible = true;
                        m_SharedSettings_SharedSettingsUserControl.BringToFront();
                        m_SharedSettings_SharedSettingsUserControl.Focus();
                        break;
                }
            }
        }

        #endregion

        #region - Constructors -

        /// <summary>
        /// Initializes the instance of type <see cref="PreferencesForm"/> by default values.
        /// </summary>
        public PreferencesForm()
        {
            InitializeComponent();

            // The localized strings replace the fixed texts the designer set, so they must be
            // assigned after InitializeComponent.
            Text = Lang.PREF_CAPT_NORMAL;

            m_DiscoverTab_Button.Text = Lang.PREF_TAB_DISCOVER;
            m_SurveyTab_Button.Text = Lang.PREF_TAB_SURVEY;
            m_HeatmapTab_Button.Text = Lang.PREF_TAB_HEATMAP;
            m_TroubleshootingsTab_Button.Text = Lang.PREF_TAB_TROUBLESHOOTING;
            m_AliasesTab_Button.Text = Lang.PREF_TAB_ALIASES;
            m_ActiveScanTab_Button.Text = Lang.PREF_TAB_ACTIVE_SCAN;
            m_SharedSettingsTab_Button.Text = Lang.PREF_TAB_SHARED_SETTINGS;

            // After an import, every page is reloaded, not only the shared-settings page.
            m_SharedSettings_SharedSettingsUserControl.Imported += SharedSettings_SharedSettingsUserControl_Imported;
        }

        #endregion

        #region - Public methods -

        /// <summary>
        /// Reloads the settings shown on every tab.
        /// </summary>
        public void Reload()
        {
            // The pages are reloaded one by one in tab order. If one Reload throws, the pages
            // after it keep their old values.
            m_Discover_DiscoverUserControl.Reload();
            m_Survey_SurveyUserControl.Reload();
            m_Heatmap_HeatmapUserControl.Reload();
            m_Troubleshootings_TroubleshootingsUserControl.Reload();
            m_Aliases_AliasesUserControl.Reload();
            m_ActiveScan_ActiveScanUserControl.Reload();
            m_SharedSettings_SharedSettingsUserControl.Reload();
        }

        #endregion

        #region - Protected methods -

        /// <summary>
        /// The designer sets KeyPreview, so the form sees Escape even while a child control has
        /// focus. Setting DialogResult closes the form when it is shown as a dialog.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            // The base call comes first so that KeyDown subscribers still run before the form
            // reacts.
            base.OnKeyDown(args);
            if (args.KeyCode == Keys.Escape) DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region - Event handlers -

        /// <summary>
        /// IsToggledChanged fires for both toggling on and toggling off, so only the toggled-on
        /// state changes the tab. The same pattern repeats in every toggled-changed handler below.
        /// </summary>
        private void DiscoverTabBtn_ToggledChanged(object sender, EventArgs args)
        {
            var button = sender as RadioButton;
            if (button == null) return;
            if (button.IsToggled) TabCurrent = TabType.Discover;
        }

        private void SurveyTabBtn_ToggledChanged(object sender, EventArgs args)
        {
            var button = sender as RadioButton;
            if (button == null) return;
            if (button.IsToggled) TabCurrent = TabType.Survey;
        }

        private void HeatmapTabBtn_ToggledChanged(object sender, EventArgs args)
        {
            var button = sender as RadioButton;
            if (button == null) return;
            if (button.IsToggled) TabCurrent = TabType.Heatmap;
        }

        /// <summary>
        /// Setting Cancel stops the toggle, so the toggled-changed handler never runs and the
        /// current tab stays. Unlike the other three checks, this one passes the Disabled
        /// troubleshooting value as an extra argument. Discover, Survey and Heatmap have no such
        /// check and can always be selected.
        /// </summary>
        private void TroubleshootingsTab_Button_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.Troubleshooting, (int)TroubleshootingType.Disabled))
                args.Cancel = true;
        }

        private void TroubleshootingsTabBtn_ToggledChanged(object sender, EventArgs args)
        {
            var button = sender as RadioButton;
            if (button == null) return;
            if (button.IsToggled) TabCurrent = TabType.Troubleshootings;
        }

        /// <summary>
        /// Cancels the switch to Aliases unless the Aliasing feature is reported as in use.
        /// </summary>
        private void AliasesTab_Button_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.Aliasing))
                args.Cancel = true;
        }

        private void AliasesTabBtn_ToggledChanged(object sender, EventArgs args)
        {
            var button = sender as RadioButton;
            if (button == null) return;
            if (button.IsToggled) TabCurrent = TabType.Aliases;
        }

        /// <summary>
        /// Cancels the switch to Active scan unless the ActiveScanning feature is reported as in
        /// use.
        /// </summary>
        private void ActiveScanTab_Button_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.ActiveScanning))
                args.Cancel = true;
        }

        private void ActiveScanTabBtn_ToggledChanged(object sender, EventArgs args)
        {
            var button = sender as RadioButton;
            if (button == null) return;
            if (button.IsToggled) TabCurrent = TabType.ActiveScan;
        }

        /// <summary>
        /// Cancels the switch to Shared settings unless the SharedSettings feature is reported as
        /// in use.
        /// </summary>
        private void SharedSettingsTab_Button_ToggledChanging(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.SharedSettings))
                args.Cancel = true;
        }

        private void SharedSettingsTabBtn_ToggledChanged(object sender, EventArgs args)
        {
            var button = sender as RadioButton;
            if (button == null) return;
            if (button.IsToggled) TabCurrent = TabType.SharedSettings;
        }

        /// <summary>
        /// Runs on the shared-settings page's Imported event, which the constructor subscribes to.
        /// It calls Reload so that every tab shows the imported values.
        /// </summary>
        private void SharedSettings_SharedSettingsUserControl_Imported(object sender, EventArgs args)
        {
            Reload();
        }

        #endregion
    }
}
