using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Represents HTTP download/upload active scanning options.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Instances of this type perform <see cref="Freezable.Freeze()"/> when needed.
	/// See remarks in the base class to get the detailed information about this feature.
	/// </para>
	/// </remarks>
	[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
	public sealed class HttpSpeedTestOptions: Freezable
	{  
		#region fields
		/// <summary>
		/// The <see cref="IsEnabled"/> property storage.
		/// </summary>
		private bool m_IsEnabled;

		/// <summary>
		/// The <see cref="Host"/> property storage.
		/// </summary>
		private string m_Host;

		/// <summary>
		/// The <see cref="ByteCount"/> property storage.
		/// </summary>
		private int m_ByteCount;
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets a value indicating if a test should be performed.
		/// </summary>
		/// <value>Some <see cref="bool"/>.</value>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public bool IsEnabled
		{
			get
			{
				return m_IsEnabled;
			}
			set
			{   
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IsEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the target host to be checked.
		/// </summary>
		/// <value>Some <see cref="string"/>.</value>
		/// <exception cref="ArgumentNullException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public string Host
		{
			get
			{
				return m_Host;
			}
			set
			{   
				// Host is never null; the unset state is the empty string from the constructor,
				// and no further format check is made here.
				if (value == null) {
					throw new PropertyAssignmentException(value, nameof(Host));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_Host = value;
			}
		}

		/// <summary>
		/// Gets or sets a file size in bytes to be checked.
		/// </summary>
		/// <value>Some <see cref="int"/>.</value>
		/// <exception cref="ArgumentException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public int ByteCount
		{
			get
			{
				return m_ByteCount;
			}
			set
			{   
				// Zero is allowed and is the initial value; only negative sizes are refused.
				if (value < 0) {
					throw new PropertyAssignmentException(value, nameof(ByteCount));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_ByteCount = value;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="HttpSpeedTestOptions"/> class.
		/// </summary>
		public HttpSpeedTestOptions(): base()
		{   
			// no assert is required: we cannot be frozen yet
			m_IsEnabled = false;
			// New options start disabled with no host and zero bytes, so they must be filled in
			// before a test can do anything useful.
			m_Host = String.Empty;
			m_ByteCount = 0;
		}

		/// <summary>
		/// Generates text that is shown when viewing object instances in the debugger.
		/// </summary>
		/// <returns>The formatted text.</returns>
		private string GetDebuggerDisplay()
		{   
			return DebuggerDisplayHelper.GetDebugName(this)
				.AndNamed(nameof(IsEnabled), IsEnabled, newLine: false, quotes: true)
				.AndNamed(nameof(Host), Host, newLine: false, quotes: true)
				.AndNamed(nameof(ByteCount), ByteCount, newLine: false, quotes: true);
		}
	} // class HttpSpeedTestOptions
} // namespace LorlaTo.Core.Scan
