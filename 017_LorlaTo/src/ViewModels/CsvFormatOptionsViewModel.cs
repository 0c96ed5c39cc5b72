/*
 * Backs a dialog where the user picks the CSV line delimiter, value delimiter and escape
 * character, each as a type plus an optional custom string, and turns that choice into
 * CsvFormatOptions. Each type setter checks the enum value first. It then raises change for the
 * type, its display name and its custom string, so the custom field's error is re-evaluated
 * whenever the type moves to or from Custom. OnDataErrorInfoProperty flags a custom string only
 * while its type is Custom and the string is null or empty. SelectCommand sets a positive dialog
 * result only when none of the registered properties has an error.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Formats.Csv;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;

namespace LorlaTo.ViewModels
{
    public class CsvFormatOptionsViewModel : DataErrorInfoViewModel
    {
        /// <summary>
        /// Only chooses the caption text.
        /// </summary>
        private readonly bool m_IsImport;
        /// <summary>
        /// Affects only the line delimiter: whether Auto is offered and whether it is the initial
        /// choice. Value delimiter and escape character never offer Auto.
        /// </summary>
        private readonly bool m_IsAutoAvailable;
        /// <summary>
        /// A single flag governs whether Custom is offered for all three settings.
        /// </summary>
        private readonly bool m_IsCustomAvailable;

        public string Caption => m_IsImport ? LorlaTo.Resources.Strings.Doc.CsvFormatOptions_Caption_Import : LorlaTo.Resources.Strings.Doc.CsvFormatOptions_Caption_Export;

        private CsvFormatLineDelimiterType m_LineDelimiterTypeCurrent;
        public CsvFormatLineDelimiterType LineDelimiterTypeCurrent
        {
            get { return m_LineDelimiterTypeCurrent; }
            set
            {
                // An undefined value, such as a cast integer, is rejected before any state
                // changes. Setting the same value again raises nothing.
                if (!Enum.IsDefined(typeof(CsvFormatLineDelimiterType), value))
                    throw new PropertyAssignmentException(value, "LineDelimiterTypeCurrent");
                if (m_LineDelimiterTypeCurrent != value)
                {
                    m_LineDelimiterTypeCurrent = value;
                    RaisePropertyChangedEvent("LineDelimiterTypeCurrent");
                    RaisePropertyChangedEvent("LineDelimiterTypeCurrentName");
                    // Raised even though the string itself did not change, so the validation bound
                    // to the custom field runs again against the new type.
                    RaisePropertyChangedEvent("CustomLineDelimiter");
                }
            }
        }

        public string LineDelimiterTypeCurrentName
        {
            get
            {
                // Maps the current type to its localized menu text. A value without a case yields
                // an empty string.
                switch (m_LineDelimiterTypeCurrent)
                {
                    case CsvFormatLineDelimiterType.Auto: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_Auto;
                    case CsvFormatLineDelimiterType.CaretReturn: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_LineDelimiterCaretReturn;
                    case CsvFormatLineDelimiterType.NewLine: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_LineDelimiterNewLine;
                    case CsvFormatLineDelimiterType.Both: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_LineDelimiterBoth;
                    case CsvFormatLineDelimiterType.Custom: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_Custom;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        public bool IsLineDelimiterTypeAutoAvailable => m_IsAutoAvailable;
        public bool IsLineDelimiterTypeCustomAvailable => m_IsCustomAvailable;

        private string m_CustomLineDelimiter;
        public string CustomLineDelimiter
        {
            get { return m_CustomLineDelimiter; }
            set
            {
                // Plain string equality, so assigning the same text or null over null raises
                // nothing. No check happens here: an empty string is stored and only reported
                // through OnDataErrorInfoProperty.
                if (m_CustomLineDelimiter != value)
                {
                    m_CustomLineDelimiter = value;
                    RaisePropertyChangedEvent("CustomLineDelimiter");
                }
            }
        }

        private CsvFormatValueDelimiterType m_ValueDelimiterTypeCurrent;
        public CsvFormatValueDelimiterType ValueDelimiterTypeCurrent
        {
            get { return m_ValueDelimiterTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(CsvFormatValueDelimiterType), value))
                    throw new PropertyAssignmentException(value, "ValueDelimiterTypeCurrent");
                if (m_ValueDelimiterTypeCurrent != value)
                {
                    m_ValueDelimiterTypeCurrent = value;
                    RaisePropertyChangedEvent("ValueDelimiterTypeCurrent");
                    RaisePropertyChangedEvent("ValueDelimiterTypeCurrentName");
                    RaisePropertyChangedEvent("CustomValueDelimiter");
                }
            }
        }

        public string ValueDelimiterTypeCurrentName
        {
            get
            {
                switch (m_ValueDelimiterTypeCurrent)
                {
                    case CsvFormatValueDelimiterType.Auto: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_Auto;
                    case CsvFormatValueDelimiterType.Comma: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_ValueDelimiterComma;
                    case CsvFormatValueDelimiterType.Semicolon: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_ValueDelimiterSemiColon;
                    case CsvFormatValueDelimiterType.Tab: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_ValueDelimiterTabulation;
                    case CsvFormatValueDelimiterType.Custom: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_Custom;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Auto is never offered for the value delimiter, unlike the line delimiter.
        /// </summary>
        public bool IsValueDelimiterTypeAutoAvailable => false;
        public bool IsValueDelimiterTypeCustomAvailable => m_IsCustomAvailable;

        private string m_CustomValueDelimiter;
        public string CustomValueDelimiter
        {
            get { return m_CustomValueDelimiter; }
            set
            {
                if (m_CustomValueDelimiter != value)
                {
                    m_CustomValueDelimiter = value;
                    RaisePropertyChangedEvent("CustomValueDelimiter");
                }
            }
        }

        private CsvFormatEscapeCharacterType m_EscapeCharacterTypeCurrent;
        public CsvFormatEscapeCharacterType EscapeCharacterTypeCurrent
        {
            get { return m_EscapeCharacterTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(CsvFormatEscapeCharacterType), value))
                    throw new PropertyAssignmentException(value, "EscapeCharacterTypeCurrent");
                if (m_EscapeCharacterTypeCurrent != value)
                {
                    m_EscapeCharacterTypeCurrent = value;
                    RaisePropertyChangedEvent("EscapeCharacterTypeCurrent");
                    RaisePropertyChangedEvent("EscapeCharacterTypeCurrentName");
                    RaisePropertyChangedEvent("CustomEscapeCharacter");
                }
            }
        }

        public string EscapeCharacterTypeCurrentName
        {
            get
            {
                switch (m_EscapeCharacterTypeCurrent)
                {
                    case CsvFormatEscapeCharacterType.Auto: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_Auto;
                    case CsvFormatEscapeCharacterType.DoubleQuote: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote;
                    case CsvFormatEscapeCharacterType.SingleQuote: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote;
                    case CsvFormatEscapeCharacterType.Custom: return LorlaTo.Resources.Strings.Doc.CsvFormatOptions_MenuItem_Custom;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        public bool IsEscapeCharacterTypeAutoAvailable => false;
        public bool IsEscapeCharacterTypeCustomAvailable => m_IsCustomAvailable;

        private string m_CustomEscapeCharacter;
        public string CustomEscapeCharacter
        {
            get { return m_CustomEscapeCharacter; }
            set
            {
                if (m_CustomEscapeCharacter != value)
                {
                    m_CustomEscapeCharacter = value;
                    RaisePropertyChangedEvent("CustomEscapeCharacter");
                }
            }
        }

        /// <summary>
        /// A new command object is built on every read. The window arrives as the command
        /// parameter. The condition disables the command while any registered property has an
        /// error, and the operation checks the same rule again before acting.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                Operation<Window> operation = new Operation<Window>((window) =>
                {
                    // Setting DialogResult to true on a window shown modally closes it with a
                    // positive result.
                    if (window != null && !HasDataErrors())
                        window.DialogResult = true;
                });

                Condition<Window> condition = new Condition<Window>((window) => { return window != null && !HasDataErrors(); });

                return Cmd.Create(operation, condition);
            }
        }

        public CsvFormatOptionsViewModel(bool isImport, bool isAutoAvailable = true, bool isCustomAvailable = true)
        {
            m_IsImport = isImport;
            m_IsAutoAvailable = isAutoAvailable;
            m_IsCustomAvailable = isCustomAvailable;
            // Without Auto, the line delimiter starts at Both. The value delimiter starts at Comma
            // and the escape character at DoubleQuote whatever the flags are, so a new instance
            // starts with no errors.
            m_LineDelimiterTypeCurrent = isAutoAvailable ? CsvFormatLineDelimiterType.Auto : CsvFormatLineDelimiterType.Both;
            m_CustomLineDelimiter = null;
            m_ValueDelimiterTypeCurrent = CsvFormatValueDelimiterType.Comma;
            m_CustomValueDelimiter = null;
            m_EscapeCharacterTypeCurrent = CsvFormatEscapeCharacterType.DoubleQuote;
            m_CustomEscapeCharacter = null;
            // Only the three custom strings take part in validation. The type properties never
            // carry an error themselves.
            RegisterDataErrorInfoProperty("CustomLineDelimiter");
            RegisterDataErrorInfoProperty("CustomValueDelimiter");
            RegisterDataErrorInfoProperty("CustomEscapeCharacter");
        }

        /// <summary>
        /// Example: with ValueDelimiterTypeCurrent at Custom and CustomValueDelimiter empty, the
        /// name "CustomValueDelimiter" returns the message. Switching the type to Comma makes the
        /// same empty string valid, and null is returned. Any other name falls through to null.
        /// </summary>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string message = null;

            switch (name)
            {
                case "CustomLineDelimiter":
                    message = m_LineDelimiterTypeCurrent == CsvFormatLineDelimiterType.Custom && string.IsNullOrEmpty(m_CustomLineDelimiter) ? "Illegal custom line delimiter specified." : null;
                    break;
                case "CustomValueDelimiter":
                    message = m_ValueDelimiterTypeCurrent == CsvFormatValueDelimiterType.Custom && string.IsNullOrEmpty(m_CustomValueDelimiter) ? "Illegal custom value delimiter specified." : null;
                    break;
                case "CustomEscapeCharacter":
                    message = m_EscapeCharacterTypeCurrent == CsvFormatEscapeCharacterType.Custom && string.IsNullOrEmpty(m_CustomEscapeCharacter) ? "Illegal custom escape character specified." : null;
                    break;
                default:
                    break;
            }

            return message;
        }

        /// <summary>
        /// Copies the current state as it stands. Custom strings are passed even when their type is
        /// not Custom, and no error check is made here.
        /// </summary>
        public CsvFormatOptions CreateCsvFormatOptions()
        {
            return new CsvFormatOptions()
            {
                 LineDelimiterType = m_LineDelimiterTypeCurrent,
                 CustomLineDelimiter = m_CustomLineDelimiter,
                 ValueDelimiterType = m_ValueDelimiterTypeCurrent,
                 CustomValueDelimiter = m_CustomValueDelimiter,
                 EscapeCharacterType = m_EscapeCharacterTypeCurrent,
                 CustomEscapeCharacter = m_CustomEscapeCharacter
            };
        }
    }
}
