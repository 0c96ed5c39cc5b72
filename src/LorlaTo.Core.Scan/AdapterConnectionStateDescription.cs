using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Represents an Wi-Fi adapter connection state description.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The standard text representation is:
	///
	/// <c>"&lt;SSID&gt;", &lt;BSSID&gt;, &lt;Rate&gt; Mb/s</c>
	///
	/// where <c>SSID</c> – the network name, <c>BSSID</c> – MAC of the access point, <c>Rate</c> – transmission speed
	/// in megabits per second. The value to be shown is retrieved from the adapter and is rounded to 1 decimal
	/// sign after the comma. Shows <c>0</c> for none connection.
	/// </para>
	/// <hr/>
	/// <para>
	/// Instances of this type are immutable.
	/// </para>
	/// </remarks>
	public sealed class AdapterConnectionStateDescription
	{ 
		#region fields
		/// <summary>
		/// Gets an empty <see cref="AdapterConnectionStateDescription"/> - indicating a state when connection is down.
		/// </summary>
		public static readonly AdapterConnectionStateDescription Default = new AdapterConnectionStateDescription();

		/// <summary>
		/// The <see cref="Ssid"/> property storage.
		/// </summary>
		private readonly string? m_Ssid;

		/// <summary>
		/// The <see cref="Bssid"/> property storage.
		/// </summary>
		private readonly Mac m_Bssid;

		/// <summary>
		/// The <see cref="ConnectionDataTransferRate"/> property storage.
		/// </summary>
		private readonly double m_ConnectionDataTransferRate;
		#endregion

		#region properties
		/// <summary>
		/// Gets value indicating whether this instance is connected and has all values set.
		/// </summary>
		/// <value>
		/// If <c>false</c> instance most probably is created with <see cref="Default"/> value.
		/// </value>
		public bool IsConnected
		{
			get
			{
				// Connection is judged by the SSID alone: only the private constructor leaves it
				// null, and the public one refuses null, so an empty SSID still counts as
				// connected.
				return (m_Ssid != null);
			}
		}

		/// <summary>
		/// Gets the ssid.
		/// </summary>
		/// <value>The ssid.</value>
		public string? Ssid
		{
			get
			{
				return m_Ssid;
			}
		}

		/// <summary>
		/// Gets the bssid.
		/// </summary>
		/// <value>The bssid.</value>
		public Mac Bssid
		{
			get
			{
				return m_Bssid;
			}
		}

		/// <summary>
		/// Gets the connection data transfer rate.
		/// </summary>
		/// <value>The connection data transfer rate.</value>
		public double ConnectionDataTransferRate
		{
			get
			{
				return m_ConnectionDataTransferRate;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AdapterConnectionStateDescription"/> class.
		/// </summary>
		private AdapterConnectionStateDescription()
		{   
            // private constructor
			m_Ssid = null;
			// The disconnected state uses Mac.Default and a zero rate, so ToString shows 0 Mb/s
			// for no connection.
			m_Bssid = Mac.Default;
			m_ConnectionDataTransferRate = 0.0;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdapterConnectionStateDescription"/> class.
		/// </summary>
		/// <param name="ssid">Some <see cref="String"/>.</param>
		/// <param name="bssid">Some <see cref="Mac"/> instance.</param>
		/// <param name="rate">Some <see cref="double"/> value greater or equal to zero.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="ssid"/> is <c>NULL</c>.</exception>
		/// <exception cref="ArgumentException">if <paramref name="rate"/> is not acceptable.</exception>
		public AdapterConnectionStateDescription(string ssid, Mac bssid, double rate = 0.0)
		{   
			if (ssid == null) {
				throw new ParameterException(nameof(ssid), ssid);
			}
			// Rates are checked with the same public rule that callers can use before
			// constructing.
			if (!IsDataTransferRateValid(rate)) {
				throw new ParameterException(nameof(rate), rate);
			}
			m_Ssid = ssid;
			m_Bssid = bssid;
			m_ConnectionDataTransferRate = rate;
		}

		/// <summary>
		/// Converts to a human-readable string.
		/// </summary>
		/// <returns>A string that represents this instance.</returns>
		[SuppressMessage("Style", "MA0104:Do not call ToString implicitly in string concatenation.",
			Justification = "The performance is not important here.")]
		public override string ToString()
		{
			return (DebuggerDisplayHelper.GetDebugName(this)
				.And(m_Ssid, newLine: false, quotes: true)
				.And(m_Bssid, newLine: false, quotes: true)
				.And(String.Format(CultureInfo.CurrentCulture, "{0:#0.#} Mb/s", m_ConnectionDataTransferRate),
					newLine: false, quotes: true));
		}

		/// <summary>
		/// Determines whether a specified speed in megabits per second (Mbps) is acceptable as an instance parameter.
		/// </summary>
		/// <param name="value">Some <see cref="Double"/> value.</param>
		/// <returns>
		/// <c>True</c> - the parameter can be used to create a new instance, <c>false</c> - the parameter must not be used.
		/// </returns>
		public static bool IsDataTransferRateValid(double value)
		{
			// NaN and both infinities are refused, as are negatives, so a stored rate is always a
			// finite value of zero or more.
			return ((!Double.IsNaN(value)) && (!Double.IsInfinity(value)) && (0.0 <= value));
		}
	} // class AdapterConnectionStateDescription
} // namespace LorlaTo.Core.Scan
