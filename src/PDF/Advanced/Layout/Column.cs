/*
 * Describes one table column for rows of type T. It holds a caption, a positive width, a function
 * that turns a row into cell text and an optional function that gives a page number for the row.
 * The constructor checks its arguments, so every column has a non-null caption and data selector.
 */
using System;

namespace PDF.Advanced.Layout
{
  /// <summary>
  /// Класс колонки вывода табличных данных.
  /// </summary>
  /// <typeparam name="T">Тип данных колонки.</typeparam>
  internal class Column<T>
  {
    public string Caption { get; }
    public float Width { get; }
    public Func<T, string> DataSelector { get; }
    public Func<T, int> PageSelector { get; }

    public Column(string caption, float width, Func<T, string> data, Func<T, int> page = null)
    {
      if (caption == null)
        throw new ArgumentNullException(nameof(caption), Errors.ARGUMENT_IS_NULL);
      if (width <= 0)
        throw new ArgumentOutOfRangeException(nameof(width), Errors.ARGUMENT_IS_OUT_OF_RANGE);
      if (data == null)
        throw new ArgumentNullException(nameof(data), Errors.ARGUMENT_IS_NULL);

      Caption = caption;
      Width = width;
      DataSelector = data;
      // PageSelector may stay null because the parameter defaults to null, so any code that calls
      // it must check for null first.
      PageSelector = page;
    }
  }
}
