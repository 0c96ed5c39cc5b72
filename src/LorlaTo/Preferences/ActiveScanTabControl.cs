/*
 * Shows and edits the HTTP speed-test settings: two script addresses and two package sizes in KB.
 * The constructor builds the controls, replaces their captions with localized strings and calls
 * Reload to fill them from AppSettings. Each change handler then writes its one setting and saves,
 * and the reset button restores the four settings, saves and reloads.
 */
using LorlaTo.Localization;
using LorlaTo.Properties;
using System;
using System.Windows.Forms;

namespace LorlaTo.Preferences
{
    public partial class ActiveScanTabControl : UserControl
    {
        public ActiveScanTabControl()
        {
            // Must run first, because it creates the controls whose captions are set below.
            InitializeComponent();

            //- Setting localized UI strings:
            m_Http_GroupBox.Text = Lang.PREF_ACS_HTTP_SETTINGS;

            m_HttpDownloadScript_Label.Text = Lang.PREF_ACS_DOWNLOAD_TEST_SCRIPT_URI;
            m_HttpDownloadPackage_Label.Text = Lang.PREF_ACS_DOWNLOAD_PACKAGE_SIZE;
            m_HttpDownloadPackageUnits_Label.Text = Lang.GLOB_KB;

            m_HttpUploadScript_Label.Text = Lang.PREF_ACS_UPLOAD_TEST_SCRIPT_URI;
            m_HttpUploadPackage_Label.Text = Lang.PREF_ACS_UPLOAD_PACKAGE_SIZE;
            m_HttpUploadPackageUnits_Label.Text = Lang.GLOB_KB;

            m_Reset_Button.Text = Lang.PREF_ACS_BTN_RESET;

            // Runs last so the boxes show the stored settings rather than the designer's starting
            // values.
            Reload();
        }
        public void
        Reload()
        {
            // A null Uri gives null text, which leaves the box empty.
            m_HttpDownloadScript_TextBox.Text = AppSettings.Default.HttpsDownloadTestUri?.ToString();
            // Settings hold sizes in KB, as the boxes show them.
            m_HttpDownloadPackage_NumericUpDown.Value = AppSettings.Default.HttpsDownloadTestPackageSize;
            m_HttpUploadScript_TextBox.Text = AppSettings.Default.HttpsUploadTestUri?.ToString();
            m_HttpUploadPackage_NumericUpDown.Value = AppSettings.Default.HttpsUploadTestPackageSize;
        }
        private void
        HttpDownloadScript_TextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // This runs on every text change, so each keystroke that leaves a whole address (the
            // setting holds a Uri) writes and saves the setting.
            if (Uri.TryCreate(textBox.Text, UriKind.Absolute, out Uri uri))
                AppSettings.Default.HttpsDownloadTestUri = uri;
            // Saves even when the text is not an absolute address. In that case the setting keeps
            // its last valid value, so clearing the box leaves the old address in place.
            Settings.Default.Save();
        }
        private void
        HttpDownloadPackage_NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numericUpDown = (NumericUpDown)sender;

            // Stores KB, as the box shows them.
            AppSettings.Default.HttpsDownloadTestPackageSize = (int)numericUpDown.Value;
            // The designer gives this box a range of 32 to 32768.
            Settings.Default.Save();
        }
        private void
        HttpUploadScript_TextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // Follows the same rule as the download handler: only an absolute address replaces the
            // setting.
            if (Uri.TryCreate(textBox.Text, UriKind.Absolute, out Uri uri))
                AppSettings.Default.HttpsUploadTestUri = uri;
            Settings.Default.Save();
        }
        private void
        HttpUploadPackage_NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numericUpDown = (NumericUpDown)sender;

            // The int cast drops any fractional part of the decimal value.
            AppSettings.Default.HttpsUploadTestPackageSize = (int)numericUpDown.Value;
            Settings.Default.Save();
        }
        private void
        Reset_Button_Click(object sender, EventArgs e)
        {
            // The settings' own defaults: the test addresses and 8192 KB and 2048 KB, the same
            // sizes the designer gives the two boxes.
            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsDownloadTestUri));
            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsDownloadTestPackageSize));

            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsUploadTestUri));
            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsUploadTestPackageSize));

            Settings.Default.Save();

            // Comes after the reset so the boxes pick up the restored values. Assigning each box
            // can raise the change handlers above, which write the same values back.
            Reload();
        }
    }
}
