using System;
using System.Collections.Generic;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Spectrum;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Provides the full description of a device.
	/// </summary>
	public class AccessPointDescription
	{
		#region Data members.

		/// <summary>
		/// BSSID.
		/// </summary>
		readonly Mac m_Bssid;

		/// <summary>
		/// SSID string.
		/// </summary>
		string m_Ssid;

		/// <summary>
		/// Whether occupied SSID is hidden or not.
		/// </summary>
		bool m_IsHidden;

		/// <summary>
		/// Preferred channel.
		/// </summary>
		Channel m_Channel;

		/// <summary>
		/// PHY types.
		/// </summary>
		PhyType m_PhyTypes;

		/// <summary>
		/// Security types.
		/// </summary>
		SecurityType m_SecurityTypes;

		/// <summary>
		/// Last UTC time, when occupied SSID was detected.
		/// </summary>
		DateTime m_Time;

		/// <summary>
		/// Maximum values.
		/// </summary>
		Dictionary<AccessPointParameterType, double> m_MaxValues;

		/// <summary>
		/// Automatic position of device on the map.
		/// </summary>
		Point m_AutoPosition;

		/// <summary>
		/// Manual position of device on the map.
		/// </summary>
		Point m_Position;

		/// <summary>
		/// It is for autolocator.
		/// </summary>
		int m_DataPointCount;

		#endregion

		#region Properties.

		/// <summary>
		/// Gets the BSSID, which stands for AccessPointDescription.
		/// </summary>
		public Mac Bssid
		{
			get { return this.m_Bssid; }
		}

		/// <summary>
		/// Gets or sets the SSID, which stands for AccessPointDescription, or null if it is removed or hidden.
		/// </summary>
		public string Ssid
		{
			get { return this.m_Ssid; }
			set { this.m_Ssid = value; }
		}

		/// <summary>
		/// Gets or sets whether AccessPointDescription is hidden or not.
		/// </summary>
		public bool IsHidden
		{
			get { return this.m_IsHidden; }
			set { this.m_IsHidden = value; }
		}

		/// <summary>
		/// Gets or sets the channel, which the AccessPointDescription occupies.
		/// </summary>
		public Channel Channel
		{
			get { return this.m_Channel; }
			set { this.m_Channel = value; }
		}

		/// <summary>
		/// Gets or sets the PHY types.
		/// </summary>
		public PhyType PhyTypes
		{
			get { return this.m_PhyTypes; }
			set { this.m_PhyTypes = value; }
		}

		/// <summary>
		/// Gets or sets the security types.
		/// </summary>
		public SecurityType SecurityTypes
		{
			get { return this.m_SecurityTypes; }
			set { this.m_SecurityTypes = value; }
		}

		/// <summary>
		/// Gets or sets the UTC time when SSID was last seen, or <see cref="DateTime.MinValue"/>
		/// if it was not seen during the last day or it was cached.
		/// </summary>
		public DateTime Time
		{
			get { return this.m_Time; }
			set { this.m_Time = value; }
		}

		/// <summary>
		/// Gets the dictionary of <see cref="AccessPointParameterType"/>-to-value pairs,
		/// containing maximum values of the parameters, detected to this instance.
		/// </summary>
		public Dictionary<AccessPointParameterType, double> MaxValues
		{
			get { return this.m_MaxValues; }
		}

		/// <summary>
		/// Gets or sets the position of access point, calculated automatically.
		/// </summary>
		public Point AutoPosition
		{
			get { return this.m_AutoPosition; }
			set { this.m_AutoPosition = value; }
		}

		/// <summary>
		/// Gets or sets the position of access point relatively to the map.
		/// The position may be set manually or automatically calculated.
		/// </summary>
		public Point Position
		{
			get { return this.m_Position; }
			set { this.m_Position = value; }
		}

		/// <summary>
		/// Gets or sets the count of data points with detected access point. For autolocator.
		/// </summary>
		public int DataPointCount
		{
			get { return this.m_DataPointCount; }
			set { this.m_DataPointCount = value; }
		}

		#endregion

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="bssid">BSSID.</param>
		public AccessPointDescription(Mac bssid)
		{
			// The BSSID is fixed for the instance's lifetime. Every other field starts at an
			// "unknown" or empty default and is filled in later.
			this.m_Bssid = bssid;
			this.m_Ssid = null;
			this.m_IsHidden = false;
			this.m_Channel = Channel.Default;
			this.m_PhyTypes = PhyType.Unknown;
			this.m_SecurityTypes = SecurityType.Unknown;
			// DateTime.MinValue marks the time as not seen or cached, as the Time property
			// documents. Code comparing times should treat it as absent, not as a real timestamp.
			this.m_Time = DateTime.MinValue;
			// The dictionary is created once and exposed without a setter. Callers change its
			// entries but never replace it, so it is never null.
			this.m_MaxValues = new Dictionary<AccessPointParameterType, double>();
			// The zero default point cannot be told apart from a real position at the map origin.
			this.m_AutoPosition = default(Point);
			this.m_Position = default(Point);
			// The count starts at zero and is changed only through the setter. Nothing here keeps
			// it in line with actual data points.
			this.m_DataPointCount = 0;
		}
	}
}
