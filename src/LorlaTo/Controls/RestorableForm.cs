/*
 * Saves the form's position, size and window state into a FormStateInfo when closing and applies
 * it again when loading, fitting the saved bounds to a screen's working area. FormState is
 * settings-bindable and raises PropertyChanged. The nested converter turns a FormStateInfo into
 * the text "left; top; width; height; state" and back, so the state can be bound to a setting
 * stored as a string.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace LorlaTo.Controls
{
	public class RestorableForm : Form, INotifyPropertyChanged
	{
		[TypeConverter(typeof(FormStateInfoTypeConverter))]
		[SettingsSerializeAs(SettingsSerializeAs.String)]
		public class FormStateInfo
		{
			private Rectangle m_Bounds;
			private FormWindowState m_WindowState;

			public Rectangle Bounds
			{
				get { return m_Bounds; }
				set { m_Bounds = value; }
			}

			public FormWindowState WindowState
			{
				get { return m_WindowState; }
				set { m_WindowState = value; }
			}

			public FormStateInfo()
			{
				m_Bounds = Rectangle.Empty;
				m_WindowState = FormWindowState.Normal;
			}

			/// <summary>
			/// For example, this gives "10; 20; 800; 600; Normal", which is the exact form
			/// ConvertFrom accepts.
			/// </summary>
			public override string ToString()
			{
				return string.Format("{0}; {1}; {2}; {3}; {4}", m_Bounds.Left, m_Bounds.Top,
					m_Bounds.Width, m_Bounds.Height, m_WindowState);
			}
		}

		public class FormStateInfoTypeConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type source)
			{
				return (source == typeof(string));
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destination)
			{
				return (destination == typeof(string));
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string s;
				FormStateInfo formStateInfo;
				int left, top, width, height;
				FormWindowState windowState;
				Match match;

				s = value as string;

				if (s != null)
				{
					// Left and top may be negative, but width and height may not. Any other
					// spacing, extra text or state name makes the match fail and the result null.
					// Digit runs too large for Int32 make Int32.Parse throw.
					match = Regex.Match(s, @"\A(?<Left>-?\d+); (?<Top>-?\d+); (?<Width>\d+); (?<Height>\d+); (?<State>Normal|Minimized|Maximized)\z");

					if (match.Success)
					{
						left = Int32.Parse(match.Groups["Left"].Value);
						top = Int32.Parse(match.Groups["Top"].Value);
						width = Int32.Parse(match.Groups["Width"].Value);
						height = Int32.Parse(match.Groups["Height"].Value);
						windowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), match.Groups["State"].Value);

						formStateInfo = new FormStateInfo();
						formStateInfo.Bounds = new Rectangle(left, top, width, height);
						formStateInfo.WindowState = windowState;
					}
					else
					{
						formStateInfo = null;
					}
				}
				else
				{
					formStateInfo = null;
				}

				return formStateInfo;
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destination)
			{
				string result;
				FormStateInfo formStateInfo;

				formStateInfo = value as FormStateInfo;

				// Values that are not a FormStateInfo, or other target types, convert to null.
				if (formStateInfo != null && destination == typeof(string))
				{
					result = formStateInfo.ToString();
				}
				else
				{
					result = null;
				}

				return result;
			}
		}

		private FormStateInfo m_FormState;

		public event PropertyChangedEventHandler PropertyChanged;

		[Browsable(false)]
		[SettingsBindable(true)]
		public FormStateInfo FormState
		{
			get { return m_FormState; }
			set
			{
				// The comparison is by reference, so assigning a new instance always raises
				// PropertyChanged.
				if (m_FormState != value)
				{
					m_FormState = value;

					PropertyChangedEventArgs args = new PropertyChangedEventArgs("FormState");
					OnPropertyChanged(args);
				}
			}
		}

		public RestorableForm()
		{
			m_FormState = new FormStateInfo();
		}

		private Rectangle FitToScreen(Rectangle bounds)
		{
			// The screen is picked from the saved bounds. Width and height are capped to its
			// working area, then left and top are clamped so the window fits. For a working area
			// of 0,0,1920,1040, bounds of 1800,100,400,300 become 1520,100,400,300.
			Screen screen = Screen.FromRectangle(FormState.Bounds);
			Rectangle workingArea = screen.WorkingArea;
			int width = Math.Min(bounds.Width, workingArea.Width);
			int height = Math.Min(bounds.Height, workingArea.Height);
			int left = Math.Min(workingArea.Right - width, Math.Max(bounds.Left, workingArea.Left));
			int top = Math.Min(workingArea.Bottom - height, Math.Max(bounds.Top, workingArea.Top));

			bounds = new Rectangle(left, top, width, height);

			return bounds;
		}

		protected override void OnClosing(CancelEventArgs args)
		{
            FormStateInfo state = new FormStateInfo();
            // When the form is maximized or minimized, Bounds describes that state, so
            // RestoreBounds is stored to keep the normal size.
            state.Bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            state.WindowState = WindowState;
            this.FormState = state;

			base.OnClosing(args);
		}

		protected override void OnLoad(EventArgs args)
		{
			base.OnLoad(args);

			// FormState can be null if a null value was assigned, for example from a string the
			// converter could not parse.
			if (FormState != null)
			{
                Bounds = FitToScreen(FormState.Bounds);
                // The bounds are set before the window state, so a saved maximized form keeps the
                // fitted normal bounds for when it is restored.
                WindowState = this.FormState.WindowState;
            }
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			if (args == null) { throw new ArgumentNullException("args", "The parameter value is null."); }

			if (PropertyChanged != null) { PropertyChanged(this, args); }
		}
	}
}
