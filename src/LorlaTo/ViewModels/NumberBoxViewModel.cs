/*
 * Keeps one numeric input field as both text and a double. It converts with the current culture
 * whenever either side is set and raises a change for each side that moves. The validation message
 * is not computed here: it comes from the parent view model's indexer under the field's name, so
 * the parent decides what is valid.
 */
#region Usings
using System;
using System.Globalization;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
#endregion

namespace LorlaTo.ViewModels {

	#region Private & internal types
	public sealed class NumberBoxViewModel : DataErrorInfoViewModel, IDisposable {

		#region Private fields
		private bool m_IsDisposed;
		private DataErrorInfoViewModel m_Parent;
		private readonly string m_Name;
		private string m_TextValue;
		private double m_Value;
		#endregion

		#region Public & internal properties
		/// <summary>Field value</summary>
		public string TextValue {
			get => m_TextValue;
			set {
				if (value == null) throw new PropertyAssignmentException(value, nameof(TextValue));
				if (m_TextValue != value) {
					m_TextValue = value;
					RaisePropertyChangedEvent(nameof(TextValue));

					// update value
					var newValue = double.TryParse(m_TextValue, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowExponent, CultureInfo.CurrentCulture, out var outValue) ? outValue : double.NaN;
					// Parsing allows a sign, a decimal point and an exponent but not thousands
					// separators. In an en-US culture "1,000" fails and "-1.5e3" gives -1500.
					// Failed text becomes NaN, and because NaN never equals itself, each failing
					// edit raises a Value change again.
					if (m_Value != newValue) {
						m_Value = newValue;
						RaisePropertyChangedEvent(nameof(Value));
					}
				}
			}
		}

		/// <summary>Field value</summary>
		public double Value {
			get => m_Value;
			set {
				// Text input can yield NaN, but direct assignment must be a finite number.
				if (double.IsNaN(value) || double.IsInfinity(value)) throw new PropertyAssignmentException(value, nameof(Value));
				if (m_Value != value) {
					m_Value = value;
					RaisePropertyChangedEvent(nameof(Value));

					// update text value
					var newTextValue = m_Value.ToString(CultureInfo.CurrentCulture);
					if (m_TextValue != newTextValue) {
						m_TextValue = newTextValue;
						RaisePropertyChangedEvent(nameof(TextValue));
					}
				}
			}
		}
		#endregion

		#region Constructor/destructor
		public NumberBoxViewModel(DataErrorInfoViewModel parent, string name, double value) {

			// check params
			if (parent == null) throw new ParameterException(nameof(parent), parent);
			if (name == null) throw new ParameterException(nameof(name), name);
			if (double.IsNaN(value) || double.IsInfinity(value)) throw new ParameterException(nameof(value), value);

			m_IsDisposed = false;
			m_Parent = parent;
			m_Name = name;
			m_TextValue = value.ToString(CultureInfo.CurrentCulture);
			m_Value = value;

			RegisterDataErrorInfoProperty(nameof(TextValue));
		}
		#endregion

		#region DataErrorInfoViewModel
		protected override string OnDataErrorInfoProperty(string name) {

			if (name == nameof(TextValue)) {
				return m_Parent[m_Name];
			}

			// Other property names get an empty string rather than null.
			return string.Empty;
		}
		#endregion

		#region IDisposable
		public void Dispose() {
			if (!m_IsDisposed) {
				m_IsDisposed = true;
				// Drops the parent reference so this object no longer keeps the parent reachable.
				m_Parent = null;
			}
		}
		#endregion
	}
	#endregion
}
