using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Represents basic scanning options.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Instances of this type perform <see cref="Freezable.Freeze()"/> when needed.
	/// See remarks in the base class to get the detailed information about this feature.
	/// </para>
	/// </remarks>
	[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
	public sealed class BaseScanOptions: Freezable
	{   
		#region fields
		/// <summary>
		/// The <see cref="ProbeCount"/> property storage.
		/// </summary>
		private int m_ProbeCount;

		/// <summary>
		/// The <see cref="IsHiddenIncluded"/> property storage.
		/// </summary>
		private bool m_IsHiddenIncluded;
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets number times to probe when Wi-Fi scanning.
		/// </summary>
		/// <value>Some <see cref="int"/>.</value>
		/// <exception cref="ArgumentException">by setter if the value is un-acceptable.</exception>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public int ProbeCount
		{
			get
			{
				return m_ProbeCount;
			}
			set
			{   
				// Zero probes is allowed and is the initial value; only negative counts are
				// refused.
				if (value < 0) {
					throw new PropertyAssignmentException(value, nameof(ProbeCount));
				}
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_ProbeCount = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if hidden networks should be scanned.
		/// </summary>
		/// <value>Some <see cref="bool"/>.</value>
		/// <exception cref="ObjectFrozenException">by setter.</exception>
		public bool IsHiddenIncluded
		{
			get
			{
				return m_IsHiddenIncluded;
			}
			set
			{   
				if (IsFrozen) {
					throw new ObjectFrozenException();
				}
				m_IsHiddenIncluded = value;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseScanOptions"/> class.
		/// </summary>
		public BaseScanOptions(): base()
		{    
			// no assert is required: we cannot be frozen yet
			m_ProbeCount = 0;
			// Hidden networks are left out of scans unless this is turned on.
			m_IsHiddenIncluded = false;
		}

		/// <summary>
		/// Generates text that is shown when viewing object instances in the debugger.
		/// </summary>
		/// <returns>The formatted text.</returns>
		private string GetDebuggerDisplay()
		{   return DebuggerDisplayHelper.GetDebugName(this)
				.AndNamed(nameof(ProbeCount), ProbeCount, newLine: false, quotes: true)
				.AndNamed(nameof(IsHiddenIncluded), IsHiddenIncluded, newLine: false, quotes: true);
		}
	} // class BaseScanOptions
} // namespace LorlaTo.Core.Scan
