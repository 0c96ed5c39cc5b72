using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Represents an access point description (typically returned by WiFi scan operation).
	/// </summary>
	/// <remarks>
	/// <para>
	/// Instances of this type perform <see cref="Freezable.Freeze()"/> when needed.
	/// See remarks in the base class to get the detailed information about this feature.
	/// </para>
	/// </remarks>
	[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
	public sealed class AccessPointScanResult: Freezable
	{ 
		#region fields
		/// <summary>
		/// <para>
		/// The <see cref="Bssid"/> property storage.
		/// </para>
		/// <para>
		/// The field is initialized only once using the public constructor parameters.
		/// There is no public property setter, and the actual field does not need <see cref="M:Freezable.AssertNotFrozen()"/>check.
		/// </para>
		/// </summary>
		private readonly Mac m_Bssid;

		/// <summary>
		/// The <see cref="Ssid"/> property storage.
		/// </summary>
		private string m_Ssid;

		/// <summary>
		/// The <see cref="Type"/> property storage.
		/// </summary>
		private AccessPointType m_Type;

		/// <summary>
		/// The <see cref="Channel"/> property storage.
		/// </summary>
		private Channel m_Channel;

		/// <summary>
		/// The <see cref="PhyTypes"/> property storage.
		/// </summary>
		private PhyType m_PhyTypes;

		/// <summary>
		/// The <see cref="SecurityTypes"/> property storage.
		/// </summary>
		private SecurityType m_SecurityTypes;

		/// <summary>
		/// The <see cref="IeData"/> property storage.
		/// </summary>
		private byte[]? m_IeData;

		/// <summary>
		/// The <see cref="Rssi"/> property storage.
		/// </summary>
		private double m_Rssi;

		/// <summary>
		/// The <see cref="Noise"/> property storage.
		/// </summary>
		private double m_Noise;

		/// <summary>
		/// The <see cref="Transmit"/> property storage.
		/// </summary>
		private double m_Transmit;

		/// <summary>
		/// The <see cref="HttpDownload"/> property storage.
		/// </summary>
		private double m_HttpDownload;

		/// <summary>
		/// The <see cref="HttpUpload"/> property storage.
		/// </summary>
		private double m_HttpUpload;

		/// <summary>
		/// The <see cref="IperfTcpDownload"/> property storage.
		/// </summary>
		private double m_IperfTcpDownload;

		/// <summary>
		/// The <see cref="IperfTcpUpload"/> property storage.
		/// </summary>
		private double m_IperfTcpUpload;

		/// <summary>
		/// The <see cref="IperfUdpDownloadLimit"/> property storage.
		/// </summary>
		private double m_IperfUdpDownloadLimit;

		/// <summary>
		/// The <see cref="IperfUdpDownload"/> property storage.
		/// </summary>
		private double m_IperfUdpDownload;

		/// <summary>
		/// The <see cref="IperfUdpUploadLimit"/> property storage.
		/// </summary>
		private double m_IperfUdpUploadLimit;

		/// <summary>
		/// The <see cref="IperfUdpUpload"/> property storage.
		/// </summary>
		private double m_IperfUdpUpload;

		/// <summary>
		/// The <see cref="IperfUdpJitter"/> property storage.
		/// </summary>
		private double m_IperfUdpJitter;

		/// <summary>
		/// The <see cref="Tag"/> property storage.
		/// </summary>
		private object? m_Tag;
		#endregion

		#region properties
		/// <summary>
		/// Gets the BSSID.
		/// </summary>
		/// <remarks>
		/// <para>
		/// BSSID uniquely identifies a Wi-Fi access point - it's a MAC address of an access point.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="Mac"/>.</value>
		public Mac Bssid
		{
			get
			{
				return m_Bssid;
			}
		}

		/// <summary>
		/// Gets or sets the SSID.
		/// </summary>
		/// <remarks>
		/// <para>
		/// SSID represents a network name.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="string"/>. May be empty for hidden networks.</value>
		/// <exception cref="ArgumentNullException">can be thrown by setter.</exception>
		/// <exception cref="ObjectFrozenException">can be thrown by setter.</exception>
		/// <seealso cref="IsHidden"/>
		public string Ssid
		{
			get
			{
				return m_Ssid;
			}
			set
			{
				// A null SSID is refused outright, so hidden networks are stored as an empty
				// string and IsHidden only ever sees an empty value, never null.
				if (value == null) {
					throw new PropertyAssignmentException(value, nameof(Ssid));
				}
				// The value check runs before the frozen check, so a frozen instance given null
				// reports the bad value rather than the frozen state.
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Ssid = value;
			}
		}

		/// <summary>
		/// Gets a value indicating if the access point is hidden or public.
		/// </summary>
		/// <value>The value is <c>true</c> if <see cref="Ssid"/> is an empty string; otherwise, <c>false</c>.</value>
		public bool IsHidden
		{
			get
			{
				// Since the setter never stores null, this is true only for an empty SSID, which
				// is what the constructor starts with.
				return String.IsNullOrEmpty(m_Ssid);
			}
		}

		/// <summary>
		/// Gets or sets the access point type.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Access point type identifies if an access point is a base station or an adoc mode station.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="AccessPointType"/>.</value>
		/// <exception cref="PropertyAssignmentException">thrown by setter if the value is not defined.</exception>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		public AccessPointType Type
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Enum.IsDefined rejects any value not named in AccessPointType, including
				// combined flags, so casts from raw integers must map to a named member.
				if (!Enum.IsDefined(typeof (AccessPointType), value)) {
					throw new PropertyAssignmentException(value, nameof(Type));
				}
				// As in the other setters, validation comes first and the frozen check second, so
				// the exception type depends on both the value and the state.
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Type = value;
			}
		}

		/// <summary>
		/// Gets or sets the channel on which the access point is transmitting.
		/// </summary>
		/// <value>
		/// <para>Some <see cref="Channel"/>.</para>
		/// <para>The default value is <see cref="Channel.Default"/>.</para>
		/// </value>
		/// <exception cref="ObjectFrozenException">can be thrown by setter.</exception>
		public Channel Channel
		{
			get
			{
				return m_Channel;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Channel = value;
			}
		}

		/// <summary>
		/// Gets or sets the 802.11 PHY types (number of modulation).
		/// </summary>
		/// <remarks>
		/// <para>
		/// 802.11 PHY types identifies the supported 802.11 standards for the wireless LAN.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="PhyType"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		public PhyType PhyTypes
		{
			get
			{
				return m_PhyTypes;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_PhyTypes = value;
			}
		}

		/// <summary>
		/// Gets or sets the security types.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This value consists of one or a combination of the <see cref="SecurityType"/> enumeration values defined for device attributes.
		/// These attributes are the:
		/// </para>
		/// <list type="bullet">
		/// <item>
		/// <term>
		/// <see cref="SecurityType.Open"/>
		/// </term>
		/// <description>
		/// Indicates that the wireless device has open authentication set as its authentication algorithm.
		/// </description>
		/// </item>
		/// <item>
		/// <term>
		/// <see cref="SecurityType.WEP"/>
		/// </term>
		/// <description>
		/// Indicates that the wireless device has wired equivalent privacy encryption.
		/// </description>
		/// </item>
		/// </list>
		/// </remarks>
		/// <value>Some <see cref="SecurityType"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		public SecurityType SecurityTypes
		{
			get
			{
				return m_SecurityTypes;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_SecurityTypes = value;
			}
		}

		/// <summary>
		/// Gets or sets IE data.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This value is an array of bytes. The array contains raw, uninterpreted, 802.11 information elements from the beacon or probe response frames for the access point advertisement.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="byte"/>[].</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		public byte[]? IeData
		{
			get
			{   
				// The field is read into a local once, so the null test and the clone act on the
				// same array.
				byte[]? i = m_IeData;
				// A copy is returned so a caller cannot change the stored bytes, which keeps a
				// frozen instance unchanged through its array.
				return (i == null ? null : (byte[])i.Clone());
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				byte[]? i = value;
				// The incoming array is copied so later edits by the caller do not reach into this
				// instance; null is kept as null and an empty array stays empty.
				m_IeData = (i == null ? null : (byte[])i.Clone());
			}
		}

		/// <summary>
		/// Gets or sets received signal strength indicator (RSSI) measurement in dBm.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Represents the received signal strength indicator (RSSI) measurement in dBm.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double Rssi
		{
			get
			{
				return m_Rssi;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Rssi = value;
			}
		}

		/// <summary>
		/// Gets or sets the noise in dBm.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Represents the noise in dBm.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double Noise
		{
			get
			{
				return m_Noise;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Noise = value;
			}
		}

		/// <summary>
		/// Gets or sets the transmit rate in megabits per second (Mbps).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double Transmit
		{
			get
			{
				return m_Transmit;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Transmit = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed measured in megabits per second (Mbps) for downloading a file via HTTP.
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double HttpDownload
		{
			get
			{
				return m_HttpDownload;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_HttpDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed measured in megabits per second (Mbps) for uploading a file via HTTP.
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double HttpUpload
		{
			get
			{
				return m_HttpUpload;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_HttpUpload = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed measured in megabits per second (Mbps) for downloading a file via Iperf (TCP).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double IperfTcpDownload
		{
			get
			{
				return m_IperfTcpDownload;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfTcpDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed measured in megabits per second (Mbps) for uploading a file via Iperf (TCP).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double IperfTcpUpload
		{
			get
			{
				return m_IperfTcpUpload;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfTcpUpload = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximal (theoretical) speed measured in megabits per second (Mbps) for downloading a file via Iperf (UDP).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double IperfUdpDownloadLimit
		{
			get
			{
				return m_IperfUdpDownloadLimit;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfUdpDownloadLimit = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed measured in megabits per second (Mbps) for downloading a file via Iperf (UDP).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double IperfUdpDownload
		{
			get
			{
				return m_IperfUdpDownload;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfUdpDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximal (theoretical) speed measured in megabits per second (Mbps) for uploading a file via Iperf (UDP).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double IperfUdpUploadLimit
		{
			get
			{
				return m_IperfUdpUploadLimit;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfUdpUploadLimit = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed measured in megabits per second (Mbps) for uploading a file via Iperf (UDP).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double IperfUdpUpload
		{
			get
			{
				return m_IperfUdpUpload;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfUdpUpload = value;
			}
		}

		/// <summary>
		/// Gets or sets the jitter in milliseconds measured while uploading a file via Iperf (UDP).
		/// </summary>
		/// <value>Some <see cref="double"/>.</value>
		/// <exception cref="ObjectFrozenException">thrown by setter.</exception>
		/// <seealso cref="AccessPointParameters">Method AccessPointParameters.GetDefaultValue for details.</seealso>
		public double IperfUdpJitter
		{
			get
			{
				return m_IperfUdpJitter;
			}
			set
			{
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfUdpJitter = value;
			}
		}

		/// <summary>
		/// Gets or sets an arbitrary object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Use this field to update the atteibutes of a WiFi netwrok which is not a real one.
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="object"/>.</value>
		public object? Tag
		{
			get
			{
				return m_Tag;
			}
			set
			{   
				// Tag has no frozen check, so it can still be changed after Freeze, unlike every
				// other settable member.
				m_Tag = value;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AccessPointScanResult"/> class.
		/// </summary>
		/// <param name="bssid">Some <see cref="Mac"/>.</param>
		public AccessPointScanResult(Mac bssid) : base()
		{   
			// no assert is required: we cannot be frozen yet
			m_Bssid = bssid;
			// An empty SSID makes a new result count as hidden until a name is assigned.
			m_Ssid = String.Empty;
			// default here is the zero value of AccessPointType, which the Type setter would
			// reject if zero is not a named member.
			m_Type = default;
			m_Channel = Channel.Default;
			m_PhyTypes = default;
			m_SecurityTypes = default;
			m_IeData = null;
			// Every measurement starts at the shared default from AccessPointParameters, so an
			// unmeasured value can be told apart the same way for every result.
			m_Rssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);
			m_Noise = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Noise);
			m_Transmit = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Transmit);
			m_HttpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Download);
			m_HttpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Upload);
			m_IperfTcpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpDownload);
			m_IperfTcpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpUpload);
			// The limit fields take the defaults of the matching speed parameters, because there
			// is no separate parameter type for a limit.
			m_IperfUdpDownloadLimit = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload);
			m_IperfUdpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload);
			// The same rule holds for the upload limit: it starts equal to the IperfUdpUpload
			// default.
			m_IperfUdpUploadLimit = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload);
			m_IperfUdpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload);
			m_IperfUdpJitter = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpJitter);
			m_Tag = null;
		}

		/// <summary>
		/// Generates text that is shown when viewing object instances in the debugger.
		/// </summary>
		/// <returns>The formatted text.</returns>
		private string GetDebuggerDisplay()
		{   return DebuggerDisplayHelper.GetDebugName(this)
				.And(Bssid, newLine: false, quotes: true)
				.And(Ssid, newLine: true, quotes: true); 
		}
	} // class AccessPointScanResult
} // namespace LorlaTo.Core.Scan
