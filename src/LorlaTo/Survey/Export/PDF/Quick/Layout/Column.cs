/*
 * Describes one data-table column: its header text, a width that is shared out relative to the
 * other columns, and a function that turns a row item into the cell text.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using System;
  using Core.Exceptions;

  public class Column<T> {
    readonly string m_Caption;
    readonly float m_Width;
    readonly Func<T, string> m_DataSelector;

    public string Caption { get { return m_Caption; } }

    public float Width { get { return m_Width; } }

    public Func<T, string> DataSelector { get { return m_DataSelector; } }

    public Column(string caption, float width, Func<T, string> data) {
      if (caption == null) {
        throw new ParameterException(nameof(caption), caption);
      }
      // Width is a relative share of the table, so it must be positive.
      if (width <= 0) {
        throw new ParameterException(nameof(width), width);
      }
      if (data == null) {
        throw new ParameterException(nameof(data), data);
      }

      m_Caption = caption;
      m_Width = width;
      m_DataSelector = data;
    }
  }
}
