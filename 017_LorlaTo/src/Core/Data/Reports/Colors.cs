using system = System;
using BaseColor = iTextSharp.text.BaseColor;

namespace LorlaTo.Core.Data.Reports
{
	/// <summary>
	/// Contains various styles for the advanced reports.
	/// </summary>
	static class Colors
	{
		/// <summary>
		/// The fourth argument is alpha; zero gives a fully transparent fill, whereas the
		/// three-argument colours below are opaque.
		/// </summary>
		public static BaseColor Transparent { get; } = new BaseColor(0, 0, 0, 0);
		public static BaseColor Black { get; } = new BaseColor(0, 0, 0);
		/// <summary>
		/// Channels are 0 to 255 in red, green, blue order.
		/// </summary>
		public static BaseColor DarkGray { get; } = new BaseColor(60, 60, 60);
		public static BaseColor LightGray { get; } = new BaseColor(200, 200, 200);
		public static BaseColor Blue { get; } = new BaseColor(60, 120, 255);
		public static BaseColor Green { get; } = new BaseColor(60, 200, 20);
		public static BaseColor Red { get; } = new BaseColor(255, 50, 50);
		public static BaseColor Violet { get; } = new BaseColor(180, 90, 200);
	}
	
	/// <summary>
	/// A column of the advanced report table based on the data source.
	/// </summary>
	/// <typeparam name="T">The data type for the column.</typeparam>
	class Column<T>
	{
		private readonly string m_Caption;
		private readonly float m_Width;
		private readonly system.Func<T, object> m_DataSelector;
		private readonly system.Func<T, string> m_PageSelector;

		/// <summary>
		/// Gets the column caption shown in the first row.
		/// </summary>
		public string Caption => m_Caption;

		/// <summary>
		/// Gets the column relative width.
		/// </summary>
		public float Width => m_Width;

		/// <summary>
		/// Returns a column data when the row item specified.
		/// </summary>
		public system.Func<T, object> DataSelector => m_DataSelector;

		/// <summary>
		/// Returns a column data when the row item specified.
		/// This method is used to print the page numbers only.
		/// </summary>
		public system.Func<T, string> PageSelector => m_PageSelector;

		/// <summary>
		/// Initializes a new instance of the <see cref="Column{T}"/> class.
		/// </summary>
		public Column(string caption, float width, system.Func<T, object> data, system.Func<T, string> page = null)
		{
			if (caption == null)
				throw new BaseFramework.Core.Exceptions.ParameterException(nameof(caption), caption);
			
			// Widths are relative to the other columns, so 2 beside 1 makes a column twice as
			// wide; zero or negative widths are rejected.
			if (width <= 0)
				throw new BaseFramework.Core.Exceptions.ParameterException(nameof(width), width);
			
			if (data == null)
				throw new BaseFramework.Core.Exceptions.ParameterException(nameof(data), data);

			m_Caption = caption;
			m_Width = width;
			m_DataSelector = data;
			m_PageSelector = page;
		}
	}
}
