using System;

using BaseFramework.Core.Exceptions;
using BaseFramework.Formats.Csv;



namespace BaseFramework.Core.Formats.Csv {
  /// <summary>
  ///   Provides options that controls the markup of .csv format.
  /// </summary>
  public class CsvFormatOptions {
    #region Private Fields
    /// <summary>
    ///   The line delimiter type.
    ///   The default value is <see cref="CsvFormatLineDelimiterType.Auto"/>.
    /// </summary>
    private CsvFormatLineDelimiterType m_LineDelimiterType;

    /// <summary>
    ///   The custom line delimiter.
    ///   The default value is <c>null</c>.
    /// </summary>
    private String m_CustomLineDelimiter;

    /// <summary>
    ///   The value delimiter type.
    ///   The default value is <see cref="CsvFormatValueDelimiterType.Auto"/>.
    /// </summary>
    private CsvFormatValueDelimiterType m_ValueDelimiterType;

    /// <summary>
    ///   The custom value delimiter.
    ///   The default value is <c>null</c>.
    /// </summary>
    private String m_CustomValueDelimiter;

    /// <summary>
    ///   The escape character type.
    ///   The default value is <see cref="CsvFormatEscapeCharacterType.Auto"/>.
    /// </summary>
    private CsvFormatEscapeCharacterType m_EscapeCharacterType;

    /// <summary>
    ///   The custom escape character.
    ///   The default value is <c>null</c>.
    /// </summary>
    private String m_CustomEscapeCharacter;
    #endregion Private Fields

    #region Public Properties
    /// <summary>
    ///   Gets or sets the line delimiter type.
    /// </summary>
    /// <value>
    ///   The line delimiter type.
    /// </value>
    /// <exception cref="PropertyAssignmentException">
    ///   The specified value isn't a defined
    ///   <see cref="CsvFormatLineDelimiterType"/> value.
    /// </exception>
    public CsvFormatLineDelimiterType LineDelimiterType {
      get {
        return m_LineDelimiterType;
      }
      set {
        // Every Auto/custom pair works the same way: the type chooses the mode and the custom
        // string is set on its own.
        if(!Enum.IsDefined(typeof(CsvFormatLineDelimiterType), value)) {
          throw new PropertyAssignmentException(
            value);
        }

        m_LineDelimiterType = value;
      }
    }

    /// <summary>
    ///   Gets or sets the custom line delimiter.
    /// </summary>
    /// <value>
    ///   The custom line delimiter.
    /// </value>
    public String CustomLineDelimiter {
      get {
        return m_CustomLineDelimiter;
      }
      set {
        // Not checked: null or empty strings are accepted, and whether the value is used with a
        // non-custom type is left to the code that reads these options.
        m_CustomLineDelimiter = value;
      }
    }

    /// <summary>
    ///   Gets or sets the value delimiter type.
    /// </summary>
    /// <value>
    ///   The value delimiter type.
    /// </value>
    /// <exception cref="PropertyAssignmentException">
    ///   The specified value isn't a defined
    ///   <see cref="CsvFormatValueDelimiterType"/> value.
    /// </exception>
    public CsvFormatValueDelimiterType ValueDelimiterType {
      get {
        return m_ValueDelimiterType;
      }
      set {
        if(!Enum.IsDefined(typeof(CsvFormatValueDelimiterType), value)) {
          throw new PropertyAssignmentException(
            value);
        }

        m_ValueDelimiterType = value;
      }
    }

    /// <summary>
    ///   Gets or sets the custom value delimiter.
    /// </summary>
    /// <value>
    ///   The custom value delimiter.
    /// </value>
    public String CustomValueDelimiter {
      get {
        return m_CustomValueDelimiter;
      }
      set {
        // Not checked, like the other custom strings.
        m_CustomValueDelimiter = value;
      }
    }

    /// <summary>
    ///   Gets or sets the escape character type.
    /// </summary>
    /// <value>
    ///   The escape character type.
    /// </value>
    /// <exception cref="PropertyAssignmentException">
    ///   The specified value isn't a defined
    ///   <see cref="CsvFormatEscapeCharacterType"/> value.
    /// </exception>
    public CsvFormatEscapeCharacterType EscapeCharacterType {
      get {
        return m_EscapeCharacterType;
      }
      set {
        if(!Enum.IsDefined(typeof(CsvFormatEscapeCharacterType), value)) {
          throw new PropertyAssignmentException(
            value);
        }

        m_EscapeCharacterType = value;
      }
    }

    /// <summary>
    ///   Gets or sets the custom escape character.
    /// </summary>
    /// <value>
    ///   The custom escape character.
    /// </value>
    public String CustomEscapeCharacter {
      get {
        return m_CustomEscapeCharacter;
      }
      set {
        // A string, not a char, so a multi-character value can be stored; length isn't checked
        // here.
        m_CustomEscapeCharacter = value;
      }
    }
    #endregion Public Properties

    #region Constructor
    /// <summary>
    ///   Initializes a new instance of the <see cref="CsvFormatOptions"/>
    ///   class.
    /// </summary>
    public CsvFormatOptions() {
      // These explicit assignments only repeat what the fields would default to if Auto is the
      // zero member. They keep the defaults correct if the enum order changes.
      m_LineDelimiterType      = CsvFormatLineDelimiterType     .Auto;
      m_CustomLineDelimiter    = null;
      m_ValueDelimiterType     = CsvFormatValueDelimiterType    .Auto;
      m_CustomValueDelimiter   = null;
      m_EscapeCharacterType    = CsvFormatEscapeCharacterType   .Auto;
      m_CustomEscapeCharacter  = null;
    }
    #endregion Constructor
  }
}
