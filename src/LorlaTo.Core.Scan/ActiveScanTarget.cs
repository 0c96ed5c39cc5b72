using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Misc;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Represents an active scan target (that is to check the attributes by request to a host).
	/// </summary>
	/// <remarks>
	/// <para>
	/// There are three constant values describing a concrete host for a test.
	/// </para>
	/// <list type="bullet">
	/// <item>
	/// <term>
	/// <see cref="ActiveScanTarget.Disabled"/>
	/// </term>
	/// <description>
	/// Indicates that active scan is disabled. The instance returned by the identical property.
	/// </description>
	/// </item>
	/// <item>
	/// <term>
	/// <see cref="ActiveScanTarget.ForCurrent"/>
	/// </term>
	/// <description>
	/// Indicates that an active scan should work with current connection only.
	/// The instance returned by the identical property.
	/// </description>
	/// </item>
	/// <item>
	/// <term>
	/// <see cref="ActiveScanTarget.TryCreateForSelected"/> static method returns a non-<c>NULL</c> reference
	/// </term>
	/// <description>
	/// An active scan should work with listed wifi networks only.
	/// A newly created instance is returned by the identical method.
	/// </description>
	/// </item>
	/// </list>
	/// <para>
	/// Use the named constants and the static method to set the property value.
	/// </para>
	/// <hr/>
	/// <para>
	/// Instances of this type are immutable.
	/// </para>
	/// </remarks>
	[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
	public sealed class ActiveScanTarget
	{   
		#region fields
		/// <summary>
		/// Represents a <c>NULL</c> instance.
		/// </summary>
		public static readonly ActiveScanTarget Disabled = new ActiveScanTarget(ActiveScanTargetType.Disabled, new List<string>());

		/// <summary>
		/// Represents an instance describing a current connection.
		/// </summary>
		public static readonly ActiveScanTarget ForCurrent = new ActiveScanTarget(ActiveScanTargetType.ForCurrent, new List<string>());

		/// <summary>
		/// The <see cref="Type"/> property storage.
		/// </summary>
		private readonly ActiveScanTargetType m_Type;

		/// <summary>
		/// The <see cref="Ssids"/> property storage.
		/// </summary>
		private readonly ReadOnlyCollection<string> m_Ssids;
		#endregion

		#region properties
		/// <summary>
		/// Gets the active scan target type.
		/// </summary>
		/// <value>Some <see cref="ActiveScanTargetType"/>.</value>
		public ActiveScanTargetType Type
		{
			get
			{
				return m_Type;
			}
		}

		/// <summary>
		/// Gets a list of selected network names for an active scan process.
		/// </summary>
		/// <value>Some <see cref="ReadOnlyCollection{T}"/>.</value>
		public ReadOnlyCollection<string> Ssids
		{
			get
			{
				return m_Ssids;
			}
		}
		#endregion

		/// <summary>
		/// Initializes the internal state of the <see cref="ActiveScanTarget"/> class.
		/// </summary>
		/// <param name="type">Some <see cref="ActiveScanTargetType"/>.</param>
		/// <param name="ssids">Some <see cref="List{T}">List&lt;String&gt;</see>.</param>
		private ActiveScanTarget(ActiveScanTargetType type, List<string> ssids)
		{
			m_Type = type;
			// The wrapper is read-only, but it is built over the list passed in, so the list must
			// not be changed later by the code that created it.
			m_Ssids = new ReadOnlyCollection<string>(ssids);
		}

		/// <summary>
		/// Generates text that is shown when viewing object instances in the debugger.
		/// </summary>
		/// <returns>The formatted text.</returns>
		private string GetDebuggerDisplay()
		{   return DebuggerDisplayHelper.GetDebugName(this)
				.AndNamed(nameof(Type), Type, newLine: false, quotes: true)
				.And(String.Format("{0} has {1} element(s)", nameof(Ssids), Ssids.Count),
					newLine: false, quotes: true); 
		}

		/// <summary>
		/// Creates a concrete active scan target.
		/// </summary>
		/// <param name="ssids">Some <see cref="IEnumerable{T}">IEnumerable&lt;String&gt;</see>.</param>
		/// <returns>A newly created instance, or an existing one if nothing is selected.</returns>
		/// <exception cref="ParameterException">if <paramref name="ssids"/> is <c>NULL</c>.</exception>
		public static ActiveScanTarget TryCreateForSelected(IEnumerable<string> ssids)
		{
			if (ssids == null) {
				throw new ParameterException(nameof(ssids), ssids);
			}
			// Nulls are dropped, duplicates removed using current-culture comparison, and the rest
			// sorted alphanumerically and case-sensitively, so the same selection in any order
			// gives the same list; for example "b", null, "a", "b" gives "a", "b".
			List<string> ids = ssids
				.Where(p => (p != null))
				.Distinct(StringComparer.CurrentCulture)
				.OrderBy(p => p, AlphaNumericStringComparer.CaseSensitiveComparer)
				.ToList()
				;
			// An empty or all-null selection returns the shared Disabled instance instead of a
			// ForSelected target with no SSIDs.
			if (ids.Count == 0) { // no items selected?
				return Disabled;
			}
			// OK, we should create a concrete target instance here.
			return new ActiveScanTarget(ActiveScanTargetType.ForSelected, ids);
		}
	} // class ActiveScanTarget
} // namespace LorlaTo.Core.Scan
