/*
 * Describes one table column over row items of type T: a caption, a width, and delegates that turn
 * an item into its cell text and, optionally, a page number.
 */
using LorlaTo.Core.Exceptions;
using System;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	public class Column<T>
	{
		private readonly string m_Caption;
		private readonly float m_Width;
		private readonly Func<T, string> m_DataSelector;
		private readonly Func<T, int> m_PageSelector;

		public string Caption { get { return m_Caption; } }
		public float Width { get { return m_Width; } }

		public Func<T, string> DataSelector { get { return m_DataSelector; } }
		public Func<T, int> PageSelector { get { return m_PageSelector; } }

		public Column(string caption, float width, Func<T, string> data, Func<T, int> page = null)
		{
			if (caption == null)
				throw new ParameterException(nameof(caption), caption);
			// Zero and negative widths throw ParameterException.
			if (width <= 0)
				throw new ParameterException(nameof(width), width);
			if (data == null)
				throw new ParameterException(nameof(data), data);

			m_Caption = caption;
			m_Width = width;
			m_DataSelector = data;
			// May stay null because page is optional, so callers check PageSelector before
			// invoking it.
			m_PageSelector = page;
		}
	}
}
