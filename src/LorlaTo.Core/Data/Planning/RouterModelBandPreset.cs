using System;

using LorlaTo.Base.Enums;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Data.Planning
{
	/// <summary>
	/// Preset settings of one band of a router model: network name, power, channel, width, security
	/// and antenna.
	/// </summary>
	public class RouterModelBandPreset
	{
		// Private fields
		private readonly RouterModelBand m_Parent;
		/// <summary>
		/// Unlike RouterModelBand.Type, this type can be reassigned later and then need not match
		/// the parent band's type.
		/// </summary>
		private BandType m_Type;
		private string m_Ssid;

		private bool m_IsChecked;
		private double m_Power;
		private PhyType m_PhyTypes;
		private int m_Channel;
		private int m_ChannelWidth;
		private int m_ChannelCenter;
		private SecurityType m_Security;
		private double m_HorizontalAngle;
		private double m_VerticalAngle;
		private string m_Antenna;
		private int m_AntennaType;

		/// <summary>
		/// Parent band availability info.
		/// </summary>
		public RouterModelBand Parent
		{
			get { return m_Parent; }
		}

		public string Ssid
		{
			get { return m_Ssid; }
			set { m_Ssid = value; }
		}

		/// <summary>
		/// Band type.
		/// </summary>
		public BandType Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public bool IsChecked
		{
			get { return m_IsChecked; }
			set { m_IsChecked = value; }
		}

		/// <summary>
		/// Power.
		/// </summary>
		public double Power
		{
			get { return m_Power; }
			set { m_Power = value; }
		}

		/// <summary>
		/// Supported phy types for router model.
		/// </summary>
		public PhyType PhyTypes
		{
			get { return m_PhyTypes; }
			set { m_PhyTypes = value; }
		}

		/// <summary>
		/// Channel number.
		/// </summary>
		public int Channel
		{
			get { return m_Channel; }
			set { m_Channel = value; }
		}

		/// <summary>
		/// Channel width.
		/// </summary>
		public int ChannelWidth
		{
			get { return m_ChannelWidth; }
			set { m_ChannelWidth = value; }
		}

		/// <summary>
		/// Channel center number.
		/// </summary>
		public int ChannelCenter
		{
			get { return m_ChannelCenter; }
			set { m_ChannelCenter = value; }
		}

		/// <summary>
		/// Security type.
		/// </summary>
		public SecurityType Security
		{
			get { return m_Security; }
			set { m_Security = value; }
		}

		/// <summary>
		/// Horizontal angle.
		/// </summary>
		public double HorizontalAngle
		{
			get { return m_HorizontalAngle; }
			set { m_HorizontalAngle = value; }
		}

		/// <summary>
		/// Vertical angle.
		/// </summary>
		public double VerticalAngle
		{
			get { return m_VerticalAngle; }
			set { m_VerticalAngle = value; }
		}

		public int AntennaType
		{
			get { return m_AntennaType; }
			set { m_AntennaType = value; }
		}

		public string Antenna
		{
			get { return m_Antenna; }
			set { m_Antenna = value; }
		}

		public RouterModelBandPreset(RouterModelBand parent, BandType type)
		{
			// Check arguments.
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}

			// Same check as in RouterModelBand: an undefined integer cast to BandType is rejected.
			if (!Enum.IsDefined(typeof(BandType), type))
			{
				throw new ParameterException("type", type);
			}

			// Store parent and type.
			m_Parent = parent;
			m_Type = type;

			// Instantiate.
			m_IsChecked = true;

			// Copy default settings for the band.
			m_PhyTypes = PhyType.Unknown;
			// Repeats the assignment made above; both store the same value.
			m_Type = type;
			// A preset defaults to WPA2Personal, while RouterBandCopier defaults to no security.
			m_Security = SecurityType.Wpa2Personal;
			m_Ssid = string.Empty;
			// A real default of 20 dBm, unlike the -1 unset marker in RouterBandCopier.
			m_Power = 20; // dBm
			m_Channel = 1;
			m_ChannelWidth = 20;
			// With a 20 MHz width the center equals the channel, so channel 1 gives center 1.
			// Changing Channel later does not update this value.
			m_ChannelCenter = m_Channel;
			m_HorizontalAngle = 0.0;
			m_VerticalAngle = 0.0;
			m_AntennaType = 0;
			// Null, as in RouterBandCopier, so that an antenna never set can be told apart from a
			// named one.
			m_Antenna = null;
		}
	}
}
