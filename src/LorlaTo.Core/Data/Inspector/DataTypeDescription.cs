/*
 * Holds one immutable export column: an enum member that picks which value to show, the header
 * text for that column and an enabled flag, all checked once in the constructor. The Exporter
 * keeps only enabled descriptions, writes Header into the optional first CSV row and uses Type to
 * choose each cell's value.
 */
using System;
using System.Diagnostics;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// A data type description for inspector usage.
	/// </summary>
	/// <typeparam name="TEnum">Type of enumeration type this data type is defined with.</typeparam>
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public sealed class DataTypeDescription<TEnum>
		where TEnum : Enum
	{
		/// <summary>
		/// Set only in the constructor, so a description never changes after it has been checked.
		/// </summary>
		private readonly TEnum m_Type;
		private readonly string m_Header;
		private readonly bool m_IsEnabled;

		/// <summary>
		/// Gets a type of data.
		/// </summary>
		public TEnum Type
		{
			get
			{
				return m_Type;
			}
		}

		/// <summary>
		/// Gets a header for data text description.
		/// </summary>
		public string Header
		{
			get
			{
				return m_Header;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this data type is enabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return m_IsEnabled;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataTypeDescription{TEnum}"/> class.
		/// </summary>
		/// <param name="type">Type of data.</param>
		/// <param name="header">Header for data text description.</param>
		/// <param name="enabled">Value indicating whether this data type is enabled.</param>
		/// <exception cref="ParameterException">Parameter <paramref name="type"/> has an invalid value. -or-
		/// Parameter <paramref name="header"/> is <b>null</b>.</exception>
		public DataTypeDescription(TEnum type, string header, bool enabled = true) {
			// Enum.IsDefined accepts only values declared on TEnum, so an integer cast to TEnum
			// that matches no member is rejected here instead of reaching the exporter's switch.
			if (!Enum.IsDefined(typeof(TEnum), type)) {
				throw new ParameterException(nameof(type), type);
			}

			// Only null is rejected; an empty header is allowed and yields an empty header cell.
			if (header == null) {
				throw new ParameterException(nameof(header), header);
			}

			m_Type = type;
			m_Header = header;
			m_IsEnabled = enabled;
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
				.And(m_Type)
				.And(m_Header)
				.And(m_IsEnabled);
		}
	}
}
