/*
 * Carries one non-null Record to handlers of the registry's RecordInserted and RecordRemoved
 * events; because the constructor rejects null, handlers can use Record without checking it.
 */
using System;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// Class containing information about a record entity.
	/// </summary>
	public class RecordEventArgs : EventArgs
	{
		private readonly Record m_Record;

		/// <summary>
		/// Gets a record entity.
		/// </summary>
		public Record Record
		{
			get
			{
				return m_Record;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordEventArgs"/> class.
		/// </summary>
		/// <param name="record">Record entity.</param>
		/// <exception cref="ParameterException"><paramref name="record"/> is <b>null</b>.</exception>
		public RecordEventArgs(Record record)
		{
			// Enforces the non-null rule that the Record property relies on.
			if (record == null) {
				throw new ParameterException(nameof(record), record);
			}

			m_Record = record;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return this.GetDebugName()
				.AndNamed(nameof(Record), m_Record);
		}
	}
}
