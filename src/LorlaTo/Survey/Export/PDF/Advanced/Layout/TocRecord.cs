#region The Code

using System;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	/// <summary>
	/// The data class that represents an indepented TOC item.
	/// </summary>
	public class TocRecord
	{
		/// <summary>
		/// The TocRecord indentation type.
		/// </summary>
		public enum Indentation
		{
			/// <summary>
			/// Root zone.
			/// </summary>
			Main,

			/// <summary>
			/// Child snapshot.
			/// </summary>
			Sub,
		}

		private readonly string m_Caption;
		private readonly Indentation m_Indent;
		/// <summary>
		/// The page is the only mutable field. It is set after layout, once the record's page is
		/// known.
		/// </summary>
		private int m_Page;

		/// <summary>
		/// Gets the TocRecord caption string.
		/// </summary>
		public string Caption => m_Caption;

		/// <summary>
		/// Gets or sets the TocRecord page mark.
		/// </summary>
		public int Page
		{
			get
			{
				return m_Page;
			}
			set
			{
				m_Page = value;
			}
		}

		/// <summary>
		/// Gets the TocRecord indentation.
		/// </summary>
		public Indentation Indent => m_Indent;

		/// <summary>
		/// The TocRecord instance constructor.
		/// </summary>
		/// <param name="caption">The TocRecord caption string.</param>
		/// <param name="indent">The TocRecord indentation.</param>
		public TocRecord(string caption, Indentation indent)
		{
			if (caption == null) throw new Core.Exceptions.ParameterException(nameof(caption), caption);
			// Undefined enum values are rejected so that only Main or Sub can reach the layout
			// code.
			if (!Enum.IsDefined(typeof(Indentation), indent)) throw new Core.Exceptions.ParameterException(nameof(indent), indent);

			m_Caption = caption;
			// Every record starts on page 1 until a real page is assigned.
			m_Page = 1;
			m_Indent = indent;
		}
	}
}

#endregion
