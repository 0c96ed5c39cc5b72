/*
 * Base for every timestamped inspector record. The constructor accepts only UTC times, and
 * instances are ordered by that time alone. The registry subtracts record times from
 * DateTime.UtcNow when it forgets old records, and the exporter converts them with ToLocalTime, so
 * both depend on the UTC rule kept here.
 */
using System;
using BaseFramework;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// Base inspector record class.
	/// </summary>
	public abstract class Record : IComparable<Record>
	{
		private readonly DateTime m_Time;

		/// <summary>
		/// Gets UTC date and time.
		/// </summary>
		public DateTime Time
		{
			get
			{
				return m_Time;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Record"/> class.
		/// </summary>
		/// <param name="time">UTC date and time.</param>
		/// <exception cref="ParameterException">Partameter <paramref name="time"/> has an invalid value.</exception>
		protected Record(DateTime time)
		{
			// Kind must be Utc. A Local or Unspecified value is rejected even when it stands for
			// the same instant.
			if (time.Kind != DateTimeKind.Utc) {
				throw new ParameterException(nameof(time), time);
			}

			m_Time = time;
		}

		/// <summary>
		/// Perform comparison between this instance and another object.
		/// </summary>
		/// <param name="instance">Another object of Record.</param>
		/// <returns>And integer value representing the result of comparison.</returns>
		/// <exception cref="ParameterException"><paramref name="instance"/> is <b>null</b>.</exception>
		public int CompareTo(object instance)
		{
			// A null argument or an object that is not a Record both throw here, unlike the typed
			// overload, which accepts null.
			Record record = instance as Record;

			if (record == null) {
				throw new ParameterException(nameof(instance), instance);
			}

			return CompareTo(record);
		}

		/// <summary>
		/// Perform comparison between this instance and another Record object.
		/// </summary>
		/// <param name="record">Another Record object.</param>
		/// <returns>And integer value representing the result of comparison.</returns>
		public int CompareTo(Record record)
		{
			// A null record sorts before every record, so any instance compares greater than null.
			if (record == null) {
				return 1;
			}

			// Only Time decides the order. Two records with equal times compare as 0 whatever
			// their subtype.
			return m_Time.CompareTo(record.m_Time);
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
				.And(m_Time);
		}
	}
}
