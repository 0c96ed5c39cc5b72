/*
 * Holds the displayed attributes of one network in a snapshot of the PDF export. Every measured
 * value, including signal level, interference ratio, speeds and transmit rate, is kept as
 * ready-formatted text, so any number formatting happens before assignment. Snapshot.Add sets
 * ParentSnapshot and replaces Mark with the network's 1-based position, while Heatmap.Add only
 * lists the network and leaves both alone.
 */
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Survey;

namespace LorlaTo.Survey.Export.PDF.Advanced
{
	// Contains the attributes of a single network.
	public class Network
	{
		/// <summary>
		/// Null until Snapshot.Add claims the network; Snapshot.Add refuses a network whose parent
		/// is already set, so assigning this by hand blocks that call.
		/// </summary>
		private Snapshot m_ParentSnapshot;
		/// <summary>
		/// Decimal text of the network's position in its owning snapshot, or "0" while it is
		/// unowned.
		/// </summary>
		private string m_Mark;
		private string m_Name;
		private string m_Bssid;
		private string m_Channel;
		private string m_PhysicalLayerMode;
		private string m_SecurityMode;
		private string m_Vendor;
		private string m_MaxSignalLevel;
		private string m_MaxSignalToInterferenceRatio;
		private string m_MaxDownloadSpeed;
		private string m_MaxUploadSpeed;
		private string m_MaxWirelessTransmitRate;
		/// <summary>
		/// A plain flag with no check against Channel; the two values are set independently.
		/// </summary>
		private bool m_Is5GHz;

		public Snapshot ParentSnapshot
		{
			get { return m_ParentSnapshot; }
			set { m_ParentSnapshot = value; }
		}
		public string Mark
		{
			get { return m_Mark; }
			// Like the other string setters here, null throws PropertyAssignmentException and
			// leaves the old value, while empty strings pass.
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Mark)); m_Mark = value; }
		}
		public string Name
		{
			get { return m_Name; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Name)); m_Name = value; }
		}
		public string Bssid
		{
			get { return m_Bssid; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Bssid)); m_Bssid = value; }
		}
		public string Channel
		{
			get { return m_Channel; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Channel)); m_Channel = value; }
		}
		public string PhysicalLayerMode
		{
			get { return m_PhysicalLayerMode; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(PhysicalLayerMode)); m_PhysicalLayerMode = value; }
		}
		public string SecurityMode
		{
			get { return m_SecurityMode; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(SecurityMode)); m_SecurityMode = value; }
		}
		public string Vendor
		{
			get { return m_Vendor; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Vendor)); m_Vendor = value; }
		}
		public string MaxSignalLevel
		{
			get { return m_MaxSignalLevel; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(MaxSignalLevel)); m_MaxSignalLevel = value; }
		}
		public string MaxSignalToInterferenceRatio
		{
			get { return m_MaxSignalToInterferenceRatio; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(MaxSignalToInterferenceRatio)); m_MaxSignalToInterferenceRatio = value; }
		}
		public string MaxDownloadSpeed
		{
			get { return m_MaxDownloadSpeed; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(MaxDownloadSpeed)); m_MaxDownloadSpeed = value; }
		}
		public string MaxUploadSpeed
		{
			get { return m_MaxUploadSpeed; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(MaxUploadSpeed)); m_MaxUploadSpeed = value; }
		}
		public string MaxWirelessTransmitRate
		{
			get { return m_MaxWirelessTransmitRate; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(MaxWirelessTransmitRate)); m_MaxWirelessTransmitRate = value; }
		}
		public bool Is5GHz
		{
			get { return m_Is5GHz; }
			set { m_Is5GHz = value; }
		}

		/// <summary>
		/// Gives every string field fixed non-null text, so the getters never return null, even for
		/// fields the caller never sets.
		/// </summary>
		public Network()
		{
			m_ParentSnapshot = null;
			m_Mark = "0";
			m_Name = "NETWORK_NAME";
			m_Bssid = "NETWORK_BSSID";
			m_Channel = "NETWORK_CHANNEL";
			m_PhysicalLayerMode = "NETWORK_PHYSICAL_LAYER_MODE";
			m_SecurityMode = "NETWORK_SECURITY_MODE";
			m_Vendor = "NETWORK_VENDOR";
			m_MaxSignalLevel = "NETWORK_MAX_SIGNAL_LEVEL";
			m_MaxSignalToInterferenceRatio = "NETWORK_MAX_SIGNAL_TO_INTERFERENCE_RATIO";
			m_MaxDownloadSpeed = "NETWORK_MAX_DOWNLOAD_SPEED";
			m_MaxUploadSpeed = "NETWORK_MAX_UPLOAD_SPEED";
			m_MaxWirelessTransmitRate = "NETWORK_MAX_WIRELESS_TRANSMIT_RATE";
			m_Is5GHz = false;
		}
	}
}
