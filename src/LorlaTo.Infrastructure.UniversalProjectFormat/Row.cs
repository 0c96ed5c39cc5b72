/*
 * Stores one record as column-name to value pairs and returns them as typed values, giving back
 * the caller's default when a column is missing or its value has another runtime type. Pairs go in
 * through Add, which refuses new pairs once IsFrozen reports true, and the getters only read the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;

namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
	public class Row : Freezable
	{
		private readonly Dictionary<string, object> m_Values;

		public Row(int capacity)
		{
			m_Values = new Dictionary<string, object>(capacity);
		}

		/// <summary>
		/// A repeated key makes Dictionary.Add throw ArgumentException, so each column can be added
		/// only once.
		/// </summary>
		public void Add(string key, object value)
		{
			if (IsFrozen)
				throw new ObjectFrozenException();

			m_Values.Add(key, value);
		}

		public string GetStringOrDefault(string column, string unknown = null)
		{
			return m_Values.TryGetValue(column, out object value) && value is string valueString
				? valueString
				: unknown;
		}

		/// <summary>
		/// The match is on the exact boxed type: a column holding a boxed int 5 is not a long, so
		/// this returns the default.
		/// </summary>
		public long GetLongOrDefault(string column, long unknown = default)
		{
			return m_Values.TryGetValue(column, out object value) && value is long valueLong
				? valueLong
				: unknown;
		}

		public double GetDoubleOrDefault(string column, double unknown = default)
		{
			return m_Values.TryGetValue(column, out object value) && value is double valueDouble
				? valueDouble
				: unknown;
		}

		public bool GetBooleanOrDefault(string column, bool unknown = default)
		{
			// Boolean columns are expected to hold a long; Convert.ToBoolean turns 0 into false
			// and any other value, such as 1 or -1, into true.
			return m_Values.TryGetValue(column, out object value) && value is long valueLong
					? Convert.ToBoolean(valueLong)
					: unknown;
		}

		public byte[] GetBlobOrDefault(string column, byte[] unknown = null)
		{
			return m_Values.TryGetValue(column, out object value) && value is byte[] valueBlob
				? valueBlob
				: unknown;
		}

		public DateTime GetDateTimeOrDefault(string column, DateTime unknown = default)
		{
			// SpecifyKind only relabels the value as UTC without shifting its ticks, so 10:00 with
			// Unspecified kind comes back as 10:00 UTC.
			return m_Values.TryGetValue(column, out object value) && value is DateTime valueDateTime
				? DateTime.SpecifyKind(valueDateTime, DateTimeKind.Utc)
				: unknown;
		}

		public Guid GetGuidOrDefault(string column, Guid unknown = default)
		{
			return m_Values.TryGetValue(column, out object value) && value is string valueString
				&& Guid.TryParse(valueString, out Guid result)
					? result
					: unknown;
		}

		public Mac GetMacOrDefault(string column, Mac unknown = default)
		{
			Mac result = default;
			return m_Values.TryGetValue(column, out object value) && value is string valueString
				&& Mac.TryParse(valueString, out result)
					? result
					: unknown;
		}
	}
}
