/*
 * Holds one band's editable settings (SSID, security, channel, power, antenna and angles), with
 * every property a plain pass-through to its field, with no checks or change events. The
 * constructor alone sets the defaults, and RouterCopier keeps an array of these objects in its
 * Bands property.
 */
using System;

using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Data.Planning
{
	/// <summary>
	/// The type has no parent link and no argument checks, so any value, including an undefined
	/// enum value or a negative channel, is stored as given.
	/// </summary>
	public class RouterBandCopier
	{
		// Private fields
		private bool m_IsChecked;
		private PhyType m_PhyTypes;
		private int m_Channel;
		private BandType m_Type;
		private SecurityType m_Security;
		private string m_Ssid;
		private double m_TransmitPower;
		private int m_ChannelWidth;
		private bool m_Is24ChannelSideUpper;
		private double m_HorizontalAngle;
		private double m_VerticalAngle;
		private string m_Antenna;
		private int m_AntennaType;


		public bool IsChecked
		{
			get { return m_IsChecked; }
			set { m_IsChecked = value; }
		}

		public PhyType PhyTypes
		{
			get { return m_PhyTypes; }
			set { m_PhyTypes = value; }
		}

		public int Channel
		{
			get { return m_Channel; }
			set { m_Channel = value; }
		}

		public BandType Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public SecurityType Security
		{
			get { return m_Security; }
			set { m_Security = value; }
		}

		public string Ssid
		{
			get { return m_Ssid; }
			set { m_Ssid = value; }
		}

		public double TransmitPower
		{
			get { return m_TransmitPower; }
			set { m_TransmitPower = value; }
		}

		public int ChannelWidth
		{
			get { return m_ChannelWidth; }
			set { m_ChannelWidth = value; }
		}

		public bool Is24ChannelSideUpper
		{
			get { return m_Is24ChannelSideUpper; }
			set { m_Is24ChannelSideUpper = value; }
		}

		public double HorizontalAngle
		{
			get { return m_HorizontalAngle; }
			set { m_HorizontalAngle = value; }
		}

		public double VerticalAngle
		{
			get { return m_VerticalAngle; }
			set { m_VerticalAngle = value; }
		}

		public string Antenna
		{
			get { return m_Antenna; }
			set { m_Antenna = value; }
		}

		public int AntennaType
		{
			get { return m_AntennaType; }
			set { m_AntennaType = value; }
		}

		public RouterBandCopier()
		{
			m_IsChecked = true;
			m_PhyTypes = PhyType.Unknown;
			m_Type = BandType.Band24;
			m_Security = SecurityType.Open;
			// Ssid starts as an empty string, unlike Antenna, so it is non-null after construction
			// unless a caller assigns null.
			m_Ssid = "";
			// This default of -1 differs from the 20 that RouterModelBandPreset starts with, so
			// the two types' default powers do not match.
			m_TransmitPower = -1; // dBm
			// Channel 1 and width 20 match the RouterModelBandPreset defaults, but no channel
			// center is stored here.
			m_Channel = 1;
			m_ChannelWidth = 20;
			m_Is24ChannelSideUpper = false;
			m_HorizontalAngle = 0.0;
			m_VerticalAngle = 0.0;
			m_Antenna = null; // Use null because this value may not be present in settings file, to make easier detect custom settings
			m_AntennaType = 0;
		}
	}
}
