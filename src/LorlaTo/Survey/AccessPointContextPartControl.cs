/*
 * Shows one access point's details as key and value label pairs and turns the "Position manually"
 * checkbox and the Show button into two events for the host. Each text property reads and writes
 * its value label directly, so the labels hold the only copy. The constructor replaces the key
 * captions set in the designer with localized strings.
 */
using System;
using System.Windows.Forms;
using LorlaTo.Localization;

namespace LorlaTo.Survey
{
  /// <summary>
  /// This class represents a Access Point context partial panel content.
  /// </summary>
  public partial class AccessPointContextPartControl : UserControl
  {
    /// <summary>
    /// Raised only from the Show button's click, always with EventArgs.Empty.
    /// </summary>
    public event EventHandler HighlightRequested;
    public event EventHandler ManualPositioningChanged;

    /// <summary>
    /// Value labels start as "-" until a caller sets them. Long text is cut with an ellipsis rather
    /// than widening the panel.
    /// </summary>
    public string Bssid
    {
      get { return m_BssidValue_Label.Text; }
      set { m_BssidValue_Label.Text = value; }
    }

    public string Ssid
    {
      get { return m_SsidValue_Label.Text; }
      set { m_SsidValue_Label.Text = value; }
    }

    public string Alias
    {
      get { return m_AliasValue_Label.Text; }
      set { m_AliasValue_Label.Text = value; }
    }

    public string Vendor
    {
      get { return m_VendorValue_Label.Text; }
      set { m_VendorValue_Label.Text = value; }
    }

    public string Channel
    {
      get { return m_ChannelValue_Label.Text; }
      set { m_ChannelValue_Label.Text = value; }
    }
    public string PhyMode
    {
      get { return m_PhyModeValue_Label.Text; }
      set { m_PhyModeValue_Label.Text = value; }
    }
    public string Security
    {
      get { return m_SecurityValue_Label.Text; }
      set { m_SecurityValue_Label.Text = value; }
    }

    public bool IsShowInListButtonEnabled
    {
      get { return m_ShowInList_Button.Enabled; }
      set { m_ShowInList_Button.Enabled = value; }
    }

    /// <summary>
    /// Setting a value different from the current one fires CheckedChanged. The hint label and
    /// ManualPositioningChanged then follow, just as for a user click. Setting the same value does
    /// neither.
    /// </summary>
    public bool IsManualPositionEnabled
    {
      get { return m_ManualPosition_CheckBox.Checked; }
      set { m_ManualPosition_CheckBox.Checked = value; }
    }

    public AccessPointContextPartControl()
    {
      // Must run first because it creates the labels that the lines below overwrite.
      InitializeComponent();

      m_BssidKey_Label.Text = Lang.SRV_POP_BSSID;
      m_SsidKey_Label.Text = Lang.SRV_POP_SSID;
      m_AliasKey_Label.Text = Lang.SRV_POP_ALIAS;
      m_VendorKey_Label.Text = Lang.SRV_POP_VENDOR;
      m_ChannelKey_Label.Text = Lang.SRV_POP_CHANNEL;
      m_PhyModeKey_Label.Text = Lang.SRV_POP_PHY_MODE;
      m_SecurityKey_Label.Text = Lang.SRV_POP_SECURITY_MODE;

      m_ManualPosition_CheckBox.Text = Lang.SRV_POP_CB_ENABLE_MANUAL_POSITION;
      m_ManualPositionEnabled_Label.Text = Lang.SRV_POP_DRAG_HINT;
      m_ShowInList_Button.Text = Lang.SRV_POP_BTN_SHOW;
    }

    private void OnHighlightRequested(EventArgs args)
    {
      HighlightRequested?.Invoke(this, args);
    }

    private void OnManualPositioningChanged(EventArgs args)
    {
      ManualPositioningChanged?.Invoke(this, args);
    }

    private void ManualPosition_CheckBox_CheckedChanged(object sender, EventArgs args)
    {
      // The cast relies on this handler being wired only to the checkbox.
      var checkBox = (CheckBox)sender;
      m_ManualPositionEnabled_Label.Visible = checkBox.Checked;
      OnManualPositioningChanged(EventArgs.Empty);
    }

    private void ShowInList_Button_Click(object sender, EventArgs args)
    {
      OnHighlightRequested(EventArgs.Empty);
    }
  }
}
