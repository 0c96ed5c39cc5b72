/*
 * Records the UTC time at which a writing session was closed with a pause and adds no data of its
 * own; Registry.WritePaused appends it only when the session already produced records.
 */
using System;
using System.Diagnostics;
using BaseFramework;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// Class containing information about a device pause.
	/// </summary>
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class PausedRecord : Record
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PausedRecord"/> class.
		/// </summary>
		/// <param name="time">UTC date and time.</param>
		public PausedRecord(DateTime time)
			: base(time)
		{
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The text carries only the inherited time, because this record has no other state.
			return this.GetDebugName()
				.And(Time);
		}
	}
}
