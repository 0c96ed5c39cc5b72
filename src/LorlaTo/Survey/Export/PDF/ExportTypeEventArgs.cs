/*
 * Wraps an ExportType as event data. The constructor rejects any value that is not a named member
 * of the enum.
 */
namespace LorlaTo.Survey.Export.PDF {
  using System;
  using Core.Exceptions;

  public class ExportTypeEventArgs : EventArgs {
    readonly ExportType m_Type;

    public ExportType Type { get { return m_Type; } }

    public ExportTypeEventArgs(ExportType type) {
      if (!Enum.IsDefined(typeof(ExportType), type)) {
        throw new ParameterException(nameof(type), type);
      }
      m_Type = type;
    }
  }
}
