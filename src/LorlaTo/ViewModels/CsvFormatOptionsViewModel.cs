using System;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Represents the ViewModel of the CSV Format Options of LorlaTo.
	/// </summary>
	/// <inheritdoc />
	public class CsvFormatOptionsViewModel :
		DataErrorInfoViewModel
	{

		/// <summary>
		/// The flag indicating whether the model is for import (<i>true</i>) or not for import (<i>false</i>).
		/// </summary>
		private readonly bool m_IsImport;
		
		/// <summary>
		/// These flags are fixed at construction. The Auto flag only affects the line delimiter,
		/// because Auto is never available for the value delimiter or the escape character.
		/// </summary>
		private readonly bool m_IsAutoAvailable;
		private readonly bool m_IsCustomAvailable;
		
		/// <summary>
		/// The current mode of CSV formatting that Line Delimiter is used.
		/// </summary>
		private CsvFormatLineDelimiterType m_LineDelimiterTypeCurrent;
		
		/// <summary>
		/// The custom Line Delimiter as string.
		/// </summary>
		private string m_CustomLineDelimiter;
		
		/// <summary>
		/// The current mode of CSV formatting that is Value Delimiter used.
		/// </summary>
		private CsvFormatValueDelimiterType m_ValueDelimiterTypeCurrent;
			
		/// <summary>
		/// The custom Value Delimiter as string.
		/// </summary>
		private string m_CustomValueDelimiter;
		
		/// <summary>
		/// The current mode of CSV formatting that is Escape Character used.
		/// </summary>
		private CsvFormatEscapeCharacterType m_EscapeCharacterTypeCurrent;

		/// <summary>
		/// The custom Escape Character as string.
		/// </summary>
		private string m_CustomEscapeCharacter;
		
		
		/// <summary>
		/// Gets the caption of the dialog, depending on whether the model is for import or not.
		/// </summary>
		public string Caption => (m_IsImport) ? Doc.Caption_CsvImport : Doc.Caption_CsvExport;


		#region On Line Delimiter model

		/// <summary>
		/// Gets or sets the type of the current Line Delimiter.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">
		/// Thrown if value is not a defined value of CsvFormatLineDelimiterType enumeration.
		/// </exception>
		public CsvFormatLineDelimiterType LineDelimiterTypeCurrent
		{
			get => m_LineDelimiterTypeCurrent;
			set
			{
				// Enum.IsDefined rejects integer values that were cast to the enum type but are
				// not among its defined members.
				if (!Enum.IsDefined(typeof(CsvFormatLineDelimiterType), value))
					throw new PropertyAssignmentException(value, nameof(LineDelimiterTypeCurrent));

				if (m_LineDelimiterTypeCurrent != value)
				{
					m_LineDelimiterTypeCurrent = value;
					RaisePropertyChangedEvent(nameof(LineDelimiterTypeCurrent));
					RaisePropertyChangedEvent(nameof(LineDelimiterTypeCurrentName));
					// CustomLineDelimiter is raised as well because its validation error depends
					// on whether the type is Custom. Without this, a stale error or a missing one
					// could stay bound in the view.
					RaisePropertyChangedEvent(nameof(CustomLineDelimiter));
				}
			}
		}

		/// <summary>
		/// Gets the name of the current Line Delimiter.
		/// </summary>
		public string LineDelimiterTypeCurrentName
		{
			get
			{
				string name;
				switch (m_LineDelimiterTypeCurrent)
				{
					case CsvFormatLineDelimiterType.Auto:
						name = Doc.MenuItem_AutoFormat;
						break;
					case CsvFormatLineDelimiterType.CaretReturn:
						name = Doc.MenuItem_LineDelimiterCaretReturn;
						break;
					case CsvFormatLineDelimiterType.NewLine:
						name = Doc.MenuItem_LineDelimiterNewLine;
						break;
					case CsvFormatLineDelimiterType.Both:
						name = Doc.MenuItem_LineDelimiterBoth;
						break;
					case CsvFormatLineDelimiterType.Custom:
						name = Doc.MenuItem_CustomFormat;
						break;
					// Only reachable if the enum gains a member that has no case here; the bound
					// text then shows as empty.
					default:
						name = string.Empty;
						break;
				}
				return name;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Auto format mode of Line Delimiter is available.
		/// </summary>
		public bool IsLineDelimiterTypeAutoAvailable => m_IsAutoAvailable;

		/// <summary>
		/// Gets a value indicating whether the Custom format mode of Line Delimiter is available.
		/// </summary>
		public bool IsLineDelimiterTypeCustomAvailable => m_IsCustomAvailable;

		/// <summary>
		/// Gets or sets the current custom Line Delimiter as string.
		/// </summary>
		public string CustomLineDelimiter
		{
			get => m_CustomLineDelimiter;
			set
			{
				if (m_CustomLineDelimiter != value)
				{
					m_CustomLineDelimiter = value;
					RaisePropertyChangedEvent(nameof(CustomLineDelimiter));
				}
			}
		}

		#endregion


		#region On Value Delimiter model

		/// <summary>
		/// Gets or sets the type of the current Value Delimiter.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">
		/// Thrown if value is not a defined value of CsvFormatValueDelimiterType enumeration.
		/// </exception>
		public CsvFormatValueDelimiterType ValueDelimiterTypeCurrent
		{
			get => m_ValueDelimiterTypeCurrent;
			set
			{
				if (!Enum.IsDefined(typeof(CsvFormatValueDelimiterType), value))
					throw new PropertyAssignmentException(value, nameof(ValueDelimiterTypeCurrent));
				
				if (m_ValueDelimiterTypeCurrent != value)
				{
					m_ValueDelimiterTypeCurrent = value;
					RaisePropertyChangedEvent(nameof(ValueDelimiterTypeCurrent));
					RaisePropertyChangedEvent(nameof(ValueDelimiterTypeCurrentName));
					// Raising CustomValueDelimiter makes the view re-query its validation, which
					// depends on the current type.
					RaisePropertyChangedEvent(nameof(CustomValueDelimiter));
				}
			}
		}

		/// <summary>
		/// Gets the name of the current Value Delimiter.
		/// </summary>
		public string ValueDelimiterTypeCurrentName
		{
			get
			{
				string name;
				switch (m_ValueDelimiterTypeCurrent)
				{
					case CsvFormatValueDelimiterType.Auto:
						name = Doc.MenuItem_AutoFormat;
						break;
					case CsvFormatValueDelimiterType.Comma:
						name = Doc.MenuItem_ValueDelimiterComma;
						break;
					case CsvFormatValueDelimiterType.SemiColon:
						name = Doc.MenuItem_ValueDelimiterSemiColon;
						break;
					case CsvFormatValueDelimiterType.Tabulation:
						name = Doc.MenuItem_ValueDelimiterTabulation;
						break;
					case CsvFormatValueDelimiterType.Custom:
						name = Doc.MenuItem_CustomFormat;
						break;
					default:
						name = string.Empty;
						break;
				}
				return name;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Auto format mode of Value Delimiter is available.
		/// </summary>
		public bool IsValueDelimiterTypeAutoAvailable => false;

		/// <summary>
		/// Gets a value indicating whether the Custom format mode of Value Delimiter is available.
		/// </summary>
		public bool IsValueDelimiterTypeCustomAvailable => m_IsCustomAvailable;

		/// <summary>
		/// Gets or sets the current custom Value Delimiter as string.
		/// </summary>
		public string CustomValueDelimiter
		{
			get => m_CustomValueDelimiter;
			set
			{
				if (m_CustomValueDelimiter != value)
				{
					m_CustomValueDelimiter = value;
					RaisePropertyChangedEvent(nameof(CustomValueDelimiter));
				}
			}
		}
		
		#endregion


		#region On Escape Character model

		/// <summary>
		/// Gets or sets the type of the current Escape Character.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">
		/// Thrown if value is not a defined value of CsvFormatEscapeCharacterType enumeration.
		/// </exception>
		public CsvFormatEscapeCharacterType EscapeCharacterTypeCurrent
		{
			get => m_EscapeCharacterTypeCurrent;
			set
			{
				if (!Enum.IsDefined(typeof(CsvFormatEscapeCharacterType), value))
					throw new PropertyAssignmentException(value, nameof(EscapeCharacterTypeCurrent));

				if (m_EscapeCharacterTypeCurrent != value)
				{
					m_EscapeCharacterTypeCurrent = value;
					RaisePropertyChangedEvent(nameof(EscapeCharacterTypeCurrent));
					RaisePropertyChangedEvent(nameof(EscapeCharacterTypeCurrentName));
					// Raising CustomEscapeCharacter makes the view re-query its validation, which
					// depends on the current type.
					RaisePropertyChangedEvent(nameof(CustomEscapeCharacter));
				}
			}
		}

		/// <summary>
		/// Gets the name of the current Escape Character.
		/// </summary>
		public string EscapeCharacterTypeCurrentName
		{
			get
			{
				string name;
				switch (m_EscapeCharacterTypeCurrent)
				{
					case CsvFormatEscapeCharacterType.Auto:
						name = Doc.MenuItem_AutoFormat;
						break;
					case CsvFormatEscapeCharacterType.DoubleQuotes:
						name = Doc.MenuItem_EscapeCharacterDoubleQuote;
						break;
					case CsvFormatEscapeCharacterType.SingleQuote:
						name = Doc.MenuItem_EscapeCharacterSingleQuote;
						break;
					case CsvFormatEscapeCharacterType.Custom:
						name = Doc.MenuItem_CustomFormat;
						break;
					default:
						name = string.Empty;
						break;
				}
				return name;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Auto format mode of Escape Character is available.
		/// </summary>
		public bool IsEscapeCharacterTypeAutoAvailable => false;

		/// <summary>
		/// Gets a value indicating whether the Custom format mode of Escape Character is available.
		/// </summary>
		public bool IsEscapeCharacterTypeCustomAvailable => m_IsCustomAvailable;
		
		/// <summary>
		/// Gets or sets the current custom Escape Character as string.
		/// </summary>
		public string CustomEscapeCharacter
		{
			get => m_CustomEscapeCharacter;
			set
			{
				if (m_CustomEscapeCharacter != value)
				{
					m_CustomEscapeCharacter = value;
					RaisePropertyChangedEvent(nameof(CustomEscapeCharacter));
				}
			}
		}
		
		#endregion


		/// <summary>
		/// Gets the command to select the current set of CSV formatting and close the dialog.
		/// </summary>
		public ICommand SelectCommand
		{
			get
			{
				// Setting DialogResult closes a window that was opened with ShowDialog and returns
				// true to the caller.
				void operation(Window window)
				{
					if ((window != null) && (!HasDataErrors()))
						window.DialogResult = true;
				}
				// The condition repeats the same check as the operation, so the button is disabled
				// while any registered custom field has an error.
				bool condition(Window window) => (window != null) && (!HasDataErrors());
				
				return Cmd.Create(new Operation<Window>(operation), new Condition<Window>(condition));
			}
		}
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CsvFormatOptionsViewModel" /> class. 
		/// </summary>
		/// <param name="isImport">
		/// The value which indicates whether the viewModel is for Import (<i>true</i>) or not (<i>false</i>).
		/// </param>
		/// <param name="isAutoAvailable">
		/// The value which indicates whether the Auto formatting function is allowed (<i>true</i>) or not (<i>false</i>)
		/// </param>
		/// <param name="isCustomAvailable">
		/// The value which indicates whether the Custom formatting function is allowed (<i>true</i>) or not (<i>false</i>).
		/// </param>
		public CsvFormatOptionsViewModel(bool isImport, bool isAutoAvailable = true, bool isCustomAvailable = true)
		{
			m_IsImport = isImport;
			m_IsAutoAvailable = isAutoAvailable;
			m_IsCustomAvailable = isCustomAvailable;
			
			// When Auto is not offered, the line delimiter starts as Both, so the starting choice
			// is always one the dialog can show.
			m_LineDelimiterTypeCurrent = (isAutoAvailable) ? CsvFormatLineDelimiterType.Auto : CsvFormatLineDelimiterType.Both;
			m_CustomLineDelimiter = null;

			// The value delimiter and escape character start on fixed choices, because Auto is
			// never offered for them.
			m_ValueDelimiterTypeCurrent = CsvFormatValueDelimiterType.Comma;
			m_CustomValueDelimiter = null;
			
			m_EscapeCharacterTypeCurrent = CsvFormatEscapeCharacterType.DoubleQuotes;
			m_CustomEscapeCharacter = null;
			
			// Only the three custom text fields are validated; the type properties are checked by
			// their setters instead.
			RegisterDataErrorInfoProperty(nameof(CustomLineDelimiter));
			RegisterDataErrorInfoProperty(nameof(CustomValueDelimiter));
			RegisterDataErrorInfoProperty(nameof(CustomEscapeCharacter));
		}


		/// <inheritdoc />
		protected override string OnDataErrorInfoProperty(string name)
		{
			string error = null;
			switch (name)
			{
				case nameof(CustomLineDelimiter):
					// A custom value counts as missing only when Custom is selected, so a null
					// left in an unused custom field raises no error. Whitespace alone is
					// accepted.
					error = ((m_LineDelimiterTypeCurrent == CsvFormatLineDelimiterType.Custom) &&
					         string.IsNullOrEmpty(m_CustomLineDelimiter))
						? "Illegal custom line delimiter specified." : null;
					break;
				case nameof(CustomValueDelimiter):
					error = ((m_ValueDelimiterTypeCurrent == CsvFormatValueDelimiterType.Custom) &&
					         string.IsNullOrEmpty(m_CustomValueDelimiter))
						? "Illegal custom value delimiter specified." : null;
					break;
				case nameof(CustomEscapeCharacter):
					error = ((m_EscapeCharacterTypeCurrent == CsvFormatEscapeCharacterType.Custom) &&
					         string.IsNullOrEmpty(m_CustomEscapeCharacter))
						? "Illegal custom escape character specified." : null;
					break;
			}
			return error;
		}

		/// <summary>
		/// Creates a new instance of the selected CSV formatting options.
		/// </summary>
		/// <returns>
		/// The new instance of CsvFormatOptions.
		/// </returns>
		public CsvFormatOptions CreateCsvFormatOptions()
		{
			// The custom strings are copied whatever type is selected, so a non-Custom type may
			// still carry a leftover custom string.
			CsvFormatOptions options = new CsvFormatOptions
			{
				LineDelimiterType = m_LineDelimiterTypeCurrent,
				CustomLineDelimiter = m_CustomLineDelimiter,
				
				ValueDelimiterType = m_ValueDelimiterTypeCurrent,
				CustomValueDelimiter = m_CustomValueDelimiter,
				
				EscapeCharacterType = m_EscapeCharacterTypeCurrent,
				CustomEscapeCharacter = m_CustomEscapeCharacter
			};
			return options;
		}
	}
}
