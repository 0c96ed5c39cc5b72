using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Represents active scanning options (that is to check the attributes by request to a host).
	/// </summary>
	/// <remarks>
	/// <para>
	/// Instances of this type perform <see cref="Freezable.Freeze()"/> when needed.
	/// See remarks in the base class to get the detailed information about this feature.
	/// </para>
	/// </remarks>
	[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
	public sealed class ActiveScanOptions: Freezable
	{   
		#region fields
		/// <summary>
		/// The <see cref="Target"/> property storage.
		/// </summary>
		private ActiveScanTarget m_Target;

		/// <summary>
		/// The <see cref="Delay"/> property storage.
		/// </summary>
		private TimeSpan m_Delay;

		/// <summary>
		/// The <see cref="HttpDownload"/> property storage.
		/// </summary>
		private HttpSpeedTestOptions m_HttpDownload;

		/// <summary>
		/// The <see cref="HttpUpload"/> property storage.
		/// </summary>
		private HttpSpeedTestOptions m_HttpUpload;

		/// <summary>
		/// The <see cref="IperfTcpDownload"/> property storage.
		/// </summary>
		private IperfTcpSpeedTestOptions m_IperfTcpDownload;

		/// <summary>
		/// The <see cref="IperfTcpUpload"/> property storage.
		/// </summary>
		private IperfTcpSpeedTestOptions m_IperfTcpUpload;

		/// <summary>
		/// The <see cref="IperfUdpDownload"/> property storage.
		/// </summary>
		private IperfUdpSpeedTestOptions m_IperfUdpDownload;

		/// <summary>
		/// The <see cref="IperfUdpUpload"/> property storage.
		/// </summary>
		private IperfUdpSpeedTestOptions m_IperfUdpUpload;
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the active scan target,
		/// </summary>
		/// <value>Some <see cref="ActiveScanTarget"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public ActiveScanTarget Target
		{
			get
			{
				return m_Target;
			}
			set
			{
				// Target is never null; the empty state is ActiveScanTarget.Disabled, which the
				// constructor sets.
				if (value == null) {
					throw new PropertyAssignmentException(value, nameof(Target));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Target = value;
			}
		}

		/// <summary>
		/// Gets or sets the delay before a host is contacted by requested channel/network.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Set a non-zero value before switching wifi channel (on the wifi card) and a host to accomodate the changes
		/// and minimize an amount of errors associated with network speed checks
		/// </para>
		/// </remarks>
		/// <value>Some <see cref="TimeSpan"/>.</value>
		/// <exception cref="ArgumentException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public TimeSpan Delay
		{
			get
			{
				return m_Delay;
			}
			set
			{
				// Only negative delays are refused; zero is allowed and means no wait before a
				// host is contacted.
				if (value < TimeSpan.Zero) {
					throw new PropertyAssignmentException(value, nameof(Delay));
				}
				// The range check comes before the frozen check, so a frozen instance given a
				// negative delay reports the value, not the frozen state.
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Delay = value;
			}
		}

		/// <summary>
		/// Gets or sets the HTTP download active scan options,
		/// </summary>
		/// <value>Some <see cref="HttpSpeedTestOptions"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public HttpSpeedTestOptions HttpDownload
		{
			get
			{
				return m_HttpDownload;
			}
			set
			{
				// The cast to object makes this a reference test even if the options type defines
				// its own equality operators.
				if ((object)value == null) {
					throw new PropertyAssignmentException(value, nameof(HttpDownload));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_HttpDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets the HTTP upload active scan options,
		/// </summary>
		/// <value>Some <see cref="HttpSpeedTestOptions"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public HttpSpeedTestOptions HttpUpload
		{
			get
			{
				return m_HttpUpload;
			}
			set
			{
				if ((object)value == null) {
					throw new PropertyAssignmentException(value, nameof(HttpUpload));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_HttpUpload = value;
			}
		}

		/// <summary>
		/// Gets or sets the Iperf (TCP) download active scan options,
		/// </summary>
		/// <value>Some <see cref="IperfTcpSpeedTestOptions"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public IperfTcpSpeedTestOptions IperfTcpDownload
		{
			get
			{
				return m_IperfTcpDownload;
			}
			set
			{
				if ((object)value == null) {
					throw new PropertyAssignmentException(value, nameof(IperfTcpDownload));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfTcpDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets the Iperf (TCP) upload active scan options,
		/// </summary>
		/// <value>Some <see cref="IperfTcpSpeedTestOptions"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public IperfTcpSpeedTestOptions IperfTcpUpload
		{
			get
			{
				return m_IperfTcpUpload;
			}
			set
			{
				if ((object)value == null) {
					throw new PropertyAssignmentException(value, nameof(IperfTcpUpload));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfTcpUpload = value;
			}
		}

		/// <summary>
		/// Gets or sets the Iperf (UDP) download active scan options,
		/// </summary>
		/// <value>Some <see cref="IperfUdpSpeedTestOptions"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public IperfUdpSpeedTestOptions IperfUdpDownload
		{
			get
			{
				return m_IperfUdpDownload;
			}
			set
			{
				if ((object)value == null) {
					throw new PropertyAssignmentException(value, nameof(IperfUdpDownload));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfUdpDownload = value;
			}
		}

		/// <summary>
		/// Gets or sets the Iperf (UDP) upload active scan options,
		/// </summary>
		/// <value>Some <see cref="IperfUdpSpeedTestOptions"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public IperfUdpSpeedTestOptions IperfUdpUpload
		{
			get
			{
				return m_IperfUdpUpload;
			}
			set
			{
				if ((object)value == null) {
					throw new PropertyAssignmentException(value, nameof(IperfUdpUpload));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IperfUdpUpload = value;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ActiveScanOptions"/> class.
		/// </summary>
		public ActiveScanOptions(): base()
		{   
			// no assert is required: we cannot be frozen yet
			m_Target = ActiveScanTarget.Disabled;
			m_Delay = TimeSpan.Zero;
			// Each direction gets its own options instance so download and upload settings can be
			// changed on their own and frozen with the parent.
			m_HttpDownload = new HttpSpeedTestOptions();
			m_HttpUpload = new HttpSpeedTestOptions();
			m_IperfTcpDownload = new IperfTcpSpeedTestOptions();
			m_IperfTcpUpload = new IperfTcpSpeedTestOptions();
			m_IperfUdpDownload = new IperfUdpSpeedTestOptions();
			m_IperfUdpUpload = new IperfUdpSpeedTestOptions();
		}

		/// <summary>
		/// See the base method for more details.
		/// </summary>
		/// <seealso cref="Freezable.OnFreeze()"/>
		protected override void OnFreeze()
		{
			// The base freeze runs first so this instance is frozen before its children are.
			base.OnFreeze();
			// The nested option objects are frozen too, so a frozen ActiveScanOptions cannot be
			// changed through its HttpDownload or other option properties.
			m_HttpDownload.Freeze();
			m_HttpUpload.Freeze();
			m_IperfTcpDownload.Freeze();
			m_IperfTcpUpload.Freeze();
			m_IperfUdpDownload.Freeze();
			m_IperfUdpUpload.Freeze();
		}

		/// <summary>
		/// Generates text that is shown when viewing object instances in the debugger.
		/// </summary>
		/// <returns>The formatted text.</returns>
		private string GetDebuggerDisplay()
		{   return DebuggerDisplayHelper.GetDebugName(this)
				.AndNamed(nameof(Delay), Delay, newLine: false, quotes: true);
		}
	} // class ActiveScanOptions
} // namespace LorlaTo.Core.Scan
