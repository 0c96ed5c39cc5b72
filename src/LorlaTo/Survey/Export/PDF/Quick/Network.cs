/*
 * Holds one network's display values for the quick report table, all as preformatted strings. The
 * constructor fills every field with placeholder text, and the string setters refuse null but
 * accept any other text. Report.Add links the network to its report and overwrites Mark with the
 * network's position in the list. DataLayer picks which of the four maximum values to show, based
 * on the report's visualization type.
 */
namespace LorlaTo.Survey.Export.PDF.Quick {
  using Core.Exceptions;

  public class Network {
    /// <summary>
    /// Report.Add refuses a network while this field is non-null, and then sets it to the report
    /// that added the network.
    /// </summary>
    Report m_ParentReport;
    string m_Mark;
    string m_Name;
    string m_Bssid;
    string m_Channel;
    string m_PhysicalLayerMode;
    string m_SecurityMode;
    string m_MaxSignalLevel;
    string m_MaxSignalToInterferenceRatio;
    string m_MaxDownloadSpeed;
    string m_MaxUploadSpeed;
    string m_MaxWirelessTransmitRate;

    public Report ParentReport {
      get { return m_ParentReport; }
      set { m_ParentReport = value; }
    }

    /// <summary>
    /// Shown in the index column. Report.Add sets it to the one-based position, for example "3" for
    /// the third network added.
    /// </summary>
    public string Mark {
      get { return m_Mark; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(Mark));
        }
        m_Mark = value;
      }
    }

    public string Name {
      get { return m_Name; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(Name));
        }
        m_Name = value;
      }
    }

    public string Bssid {
      get { return m_Bssid; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(Bssid));
        }
        m_Bssid = value;
      }
    }

    public string Channel {
      get { return m_Channel; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(Channel));
        }
        m_Channel = value;
      }
    }

    public string PhysicalLayerMode {
      get { return m_PhysicalLayerMode; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(PhysicalLayerMode));
        }
        m_PhysicalLayerMode = value;
      }
    }

    public string SecurityMode {
      get { return m_SecurityMode; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(SecurityMode));
        }
        m_SecurityMode = value;
      }
    }

    /// <summary>
    /// The Max values go into the last table column exactly as given; no unit or number format is
    /// applied here.
    /// </summary>
    public string MaxSignalLevel {
      get { return m_MaxSignalLevel; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(MaxSignalLevel));
        }
        m_MaxSignalLevel = value;
      }
    }

    public string MaxSignalToInterferenceRatio {
      get { return m_MaxSignalToInterferenceRatio; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(MaxSignalToInterferenceRatio));
        }
        m_MaxSignalToInterferenceRatio = value;
      }
    }

    public string MaxDownloadSpeed {
      get { return m_MaxDownloadSpeed; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(MaxDownloadSpeed));
        }
        m_MaxDownloadSpeed = value;
      }
    }

    public string MaxUploadSpeed {
      get { return m_MaxUploadSpeed; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(MaxUploadSpeed));
        }
        m_MaxUploadSpeed = value;
      }
    }

    public string MaxWirelessTransmitRate {
      get { return m_MaxWirelessTransmitRate; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(MaxWirelessTransmitRate));
        }
        m_MaxWirelessTransmitRate = value;
      }
    }

    public Network() {
      // The network belongs to no report until it is added, and Mark stays "0" until Add assigns
      // the network's number.
      m_ParentReport = null;
      m_Mark = "0";
      // If a caller never sets these properties, this text appears verbatim in the table.
      m_Name = "NETWORK_NAME";
      m_Bssid = "NETWORK_BSSID";
      m_Channel = "NETWORK_CHANNEL";
      m_PhysicalLayerMode = "NETWORK_PHYSICAL_LAYER_MODE";
      m_SecurityMode = "NETWORK_SECURITY_MODE";
      m_MaxSignalLevel = "NETWORK_MAX_SIGNAL_LEVEL";
      m_MaxSignalToInterferenceRatio = "NETWORK_MAX_SIGNAL_TO_INTERFERENCE_RATIO";
      m_MaxDownloadSpeed = "NETWORK_MAX_DOWNLOAD_SPEED";
      m_MaxUploadSpeed = "NETWORK_MAX_UPLOAD_SPEED";
      m_MaxWirelessTransmitRate = "NETWORK_MAX_WIRELESS_TRANSMIT_RATE";
    }
  }
}
