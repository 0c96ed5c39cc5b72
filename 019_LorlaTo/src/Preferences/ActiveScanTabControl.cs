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

            Reload();
        }
        public void
        Reload()
        {
            m_HttpDownloadScript_TextBox.Text = Settings.Default.DownloadSpeedTestUrl;
            // Settings hold sizes in bytes but the boxes show KB, so integer division truncates
            // any remainder; 8388608 bytes shows as 8192.
            m_HttpDownloadPackage_NumericUpDown.Value = Settings.Default.DownloadPackageSize / 1024;
            m_HttpUploadScript_TextBox.Text = Settings.Default.UploadSpeedTestUrl;
            m_HttpUploadPackage_NumericUpDown.Value = Settings.Default.UploadPackageSize / 1024;
        }
        private void
        HttpDownloadScript_TextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // This runs on every text change, so each keystroke writes and saves the setting.
            Settings.Default.DownloadSpeedTestUrl = textBox.Text;
            Settings.Default.Save();
        }
        private void
        HttpDownloadPackage_NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numericUpDown = (NumericUpDown)sender;

            // Stores bytes, not KB. Even the 32768 KB maximum is 33554432 bytes, which fits in an
            // int.
            Settings.Default.DownloadPackageSize = (int)(1024 * numericUpDown.Value);
            Settings.Default.Save();
        }
        private void
        HttpUploadScript_TextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            Settings.Default.UploadSpeedTestUrl = textBox.Text;
            Settings.Default.Save();
        }
        private void
        HttpUploadPackage_NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numericUpDown = (NumericUpDown)sender;

            Settings.Default.UploadPackageSize = (int)(1024 * numericUpDown.Value);
            Settings.Default.Save();
        }
        private void
        Reset_Button_Click(object sender, EventArgs e)
        {
            Settings.Default.DownloadSpeedTestUrl = "https://www.speedtest-host.example/speed/speed03.php";
            // 8388608 bytes is 8192 KB and 2097152 bytes is 2048 KB, the same values the designer
            // gives the two boxes.
            Settings.Default.DownloadPackageSize = 8388608;

            Settings.Default.UploadSpeedTestUrl = "https://www.speedtest-host.example/speed/speed02.php";
            Settings.Default.UploadPackageSize = 2097152;

            Settings.Default.Save();

            // Without this, the boxes would keep showing the old values after the reset.
            Reload();
        }
    }
}
