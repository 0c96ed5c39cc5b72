namespace LorlaTo.Preferences
{
    public partial class HeatmapUserControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private LorlaTo.Controls.Label m_AccessPointsDetection_Label;
        private LorlaTo.Controls.TrackBar m_AccessPointsDetection_TrackBar;
        private LorlaTo.Controls.Label m_AccessPointsDetectionValue_Label;
        private LorlaTo.Controls.Label m_Heatmap_Label;
        private LorlaTo.Controls.Label m_FirstParam_Label;
        private LorlaTo.Controls.TrackBar m_FirstParam_TrackBar;
        private LorlaTo.Controls.Label m_SecondParam_Label;
        private LorlaTo.Controls.TrackBar m_SecondParam_TrackBar;
        private LorlaTo.Visual.Controls.ImageButton m_Reset_Button;
        private LorlaTo.Controls.Label m_FirstParamValue_Label;
        private LorlaTo.Controls.Label m_SecondParamValue_Label;

        private System.Windows.Forms.GroupBox m_Common_GroupBox;        
        private System.Windows.Forms.TableLayoutPanel m_Common_TableLayoutPanel;
        private System.Windows.Forms.GroupBox m_Heatmap_GroupBox;
        private System.Windows.Forms.TableLayoutPanel m_Heatmap_TableLayoutPanel;

        private LorlaTo.Controls.Button m_Heatmap_Button;
        private System.Windows.Forms.ContextMenuStrip m_Heatmap_ContextMenuStrip;
        private LorlaTo.Controls.MenuItem m_Rssi_MenuItem;
        private LorlaTo.Controls.MenuItem m_Sir_MenuItem;
        private LorlaTo.Controls.MenuItem m_AccessPointQuantity_MenuItem;
        private LorlaTo.Controls.MenuItem m_BandCoverage_MenuItem;
        private LorlaTo.Controls.MenuItem m_PhyCoverage_MenuItem;
        private LorlaTo.Controls.MenuItem m_HttpDownload_MenuItem;
        private LorlaTo.Controls.MenuItem m_HttpUpload_MenuItem;
        private LorlaTo.Controls.MenuItem m_TransmitRate_MenuItem;
    }
}
