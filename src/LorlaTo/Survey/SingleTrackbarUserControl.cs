using LorlaTo.Controls;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;
using System;
using System.Windows.Forms;

namespace LorlaTo.Survey
{
	/// <summary>Accommodates a <see cref="TrackBar"/>-based bidden facility to fix appropriate settings.</summary>
	public partial class SingleTrackBarUserControl : UserControl
	{
		#region Members

		/// <summary>Backigg field for <see cref="LabelText"/> property, textual lable of an internal control.</summary>
		/// <remarks>
		/// See also: <see cref="OnValueFixed"/>, <see cref="Begin"/>, <see cref="End"/>, <see cref="Value"/>.
		/// </remarks>
		private string m_LabelText;

		/// <summary>Backigg field for <see cref="Units"/> property, units of an internal control.</summary>
		/// <remarks>
		/// See also: <see cref="OnValueFixed"/>, <see cref="Begin"/>, <see cref="End"/>, <see cref="Value"/>.
		/// </remarks>
		private string m_Units;

		/// <summary>Backigg field for <see cref="Begin"/> property, a lowest value of near to user slider.</summary>
		/// <remarks>
		/// See also: <see cref="OnValueFixed"/>, <see cref="LabelText"/>, <see cref="Units"/>, <see cref="Value"/>.
		/// </remarks>
		private int m_Begin;

		/// <summary>Backigg field for <see cref="End"/> property, a highest value of near to user slider.</summary>
		/// <remarks>
		/// See also: <see cref="OnValueFixed"/>, <see cref="LabelText"/>, <see cref="Units"/>, <see cref="Value"/>.
		/// </remarks>
		private int m_End;

		/// <summary>Backigg field for <see cref="Value"/> property, current choice of a slider.</summary>
		/// <remarks>
		/// See also: <see cref="OnValueFixed"/>, <see cref="LabelText"/>, <see cref="Units"/>, <see cref="Begin"/>, <see cref="End"/>.
		/// </remarks>
		private int m_Value;

		#endregion

		#region Events

		/// <summary>Fires in course of a slider fixed by user by click, wheel scroll frm or keystroke.</summary>
		public event EventHandler ValueFixed;

		#endregion

		#region Properties

		/// <summary>Slider text label presented on the GUI control near to it.</summary>
		/// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
		/// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
		public string LabelText
		{
			get
			{
				return m_LabelText;
			}
			set
			{
				// Only null is rejected. An empty string is accepted and formatted into the label
				// as is.
				if (value == null)
				{
					throw new PropertyAssignmentException(value, nameof(LabelText));
				}

				// The equality guard skips reformatting the label when the same text is assigned
				// again.
				if (m_LabelText != value)
				{
					m_LabelText = value;
					AdjustValueLabel();
				}
			}
		}

		/// <summary>Slider units presented on the GUI control near to it.</summary>
		/// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
		/// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
		public string Units
		{
			get
			{
				return m_Units;
			}
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value, nameof(Units));
				}

				if (m_Units != value)
				{
					m_Units = value;
					AdjustValueLabel();
				}
			}
		}

		/// <summary>Slider minimum value.</summary>
		/// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
		/// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
		public int Begin
		{
			get
			{
				return m_Begin;
			}
			set
			{
				if (m_Begin != value)
				{
					m_Begin = value;
					m_Value_TrackBar.Minimum = value;
					// End is widened first, so the range check in Value below already sees the new
					// bounds. The Begin assignment nested inside End does nothing, because m_Begin
					// already holds value.
					End = Math.Max(m_End, value);
					// Pulls the current value up into the new range. For example, with 0..100 at
					// 10, setting Begin to 20 moves Value to 20.
					Value = Math.Max(Math.Min(m_Value, m_End), value);
					// Ticks fall at both ends and the midpoint. A range of 0..100 gives 50. The
					// integer division gives 0 for a span of 1.
					m_Value_TrackBar.TickFrequency = (m_End - value) / 2;
				}
			}
		}

		/// <summary>Slider maximum value.</summary>
		/// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
		/// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
		public int End
		{
			get
			{
				return m_End;
			}
			set
			{
				if (m_End != value)
				{
					m_End = value;
					m_Value_TrackBar.Maximum = value;
					// This mirrors Begin. Begin is narrowed before Value, so Value's range check
					// passes.
					Begin = Math.Min(m_Begin, value);
					Value = Math.Min(Math.Max(m_Value, m_Begin), value);
					m_Value_TrackBar.TickFrequency = (value - m_Begin) / 2;
				}
			}
		}

		/// <summary>Slider current value.</summary>
		/// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
		/// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
		public int Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				// Both bounds are inclusive. An out-of-range value throws instead of being
				// clamped.
				if (value < m_Begin || m_End < value)
				{
					throw new PropertyAssignmentException(value, nameof(Value));
				}

				// When the trackbar reports the write back through ValueTrackBar_ValueChanged, the
				// assigned value is equal, so this guard ends the round trip.
				if (m_Value != value)
				{
					m_Value = value;
					m_Value_TrackBar.Value = value;
					AdjustValueLabel();
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// <para>Accomodates a slider facility being embedded into a pop-up menu in Modify. </para>
		/// </summary>
		/// <seealso cref="DoubleTrackBarUserControl"/>
		public SingleTrackBarUserControl()
		{
			// These defaults match the designer's trackbar settings: range 0..100 and tick
			// frequency 50.
			m_LabelText = "Value";
			m_Units = "unit(s)";
			m_Begin = 0;
			m_End = 100;
			m_Value = 0;

			InitializeComponent();

			// The trackbar is written directly because the property setters would skip the write,
			// since the fields already hold these values.
			m_Value_TrackBar.Minimum = m_Begin;
			m_Value_TrackBar.Maximum = m_End;
			m_Value_TrackBar.Value = m_Value;
			m_Value_TrackBar.SmallChange = 1;
			// LargeChange is also 1, so page keys move the slider one step, the same as arrow
			// keys.
			m_Value_TrackBar.LargeChange = 1;
			m_Value_TrackBar.TickFrequency = (m_End - m_Begin) / 2;

			// This replaces the designer's placeholder text with the formatted label.
			AdjustValueLabel();
		}

		/// <summary>
		/// <para>Assuming at least one of these happend:</para>
		/// <para>- <see cref="LabelText"/> changed;</para>
		/// <para>- <see cref="Units"/> changed;</para>
		/// <para>- <see cref="Value"/> changed.</para>
		/// <para>Method is called each time when one of the events above happens in order to
		/// re-configure a GUI <see cref="TrackBar"/>-related internal appearance part.</para>
		/// </summary>
		private void AdjustValueLabel()
		{
			// Arguments are passed in the order name, value, units, so the localized format must
			// use that order.
			m_Value_Label.Text = string.Format(
			  Lang.SRV_TRACKBAR_MENU_ITEM_FORMAT,
			  m_LabelText,
			  m_Value,
			  m_Units);
		}

		/// <summary>Invokes an <see cref="EventHandler"/> triggered on <see cref="Value"/> fix.</summary>
		/// <remarks>
		/// The overall execution flow is the following:
		/// <list type="bullet">
		/// <item><see cref="ValueTrackBar_ValueChanged"/>;</item>
		/// <item><see cref="ValueTrackBar_ValueFixed"/>;</item>
		/// <item><see cref="OnValueFixed"/>.</item>
		/// </list>
		/// </remarks>
		/// <exception cref="ParameterException">
		/// If <paramref name="args"/> is <c>null</c>.
		/// </exception>
		/// <seealso cref="OnValueFixed"/>
		/// <seealso cref="EventArgs"/>
		/// <seealso cref="EventArgs.Empty"/>
		protected virtual void OnValueFixed(EventArgs args)
		{
			// A null args is rejected; ValueTrackBar_ValueFixed always passes EventArgs.Empty.
			if (args == null)
			{
				throw new ParameterException(nameof(args), args);
			}

			// With no subscribers this does nothing.
			ValueFixed?.Invoke(this, args);
		}

		/// <summary>
		/// <para>Handles any movement form <see cref="TrackBar"/> triggering
		/// <see cref="LorlaTo.Controls.TrackBar.ValueChanged"/>.</para>
		/// </summary>
		/// <param name="sender">Whatever object,no one cares.</param>
		/// <param name="args">Whatever arguments, no one cares.</param>
		private void ValueTrackBar_ValueChanged(object sender, EventArgs args)
		{
			// The Begin and End setters keep the trackbar range equal to Begin..End, so this
			// assignment stays within Value's range check.
			Value = m_Value_TrackBar.Value;
		}

		/// <summary>
		/// <para>Handles a value fixed on <see cref="TrackBar"/> and is followed by
		/// <see cref="OnValueFixed"/>.</para>
		/// </summary>
		/// <param name="sender">Whatever object,no one cares.</param>
		/// <param name="args">Whatever arguments, no one cares.</param>
		private void ValueTrackBar_ValueFixed(object sender, EventArgs args)
		{
			OnValueFixed(EventArgs.Empty);
		}

		/// <summary>
		/// <para>Handles mouse left button up. Intended to be triggered on GUI control movement form <see cref="TrackBar"/>
		/// triggering <see cref="LorlaTo.Controls.TrackBar.MouseUp"/>.</para>
		/// </summary>
		/// <param name="sender">Whatever object,no one cares.</param>
		/// <param name="args">Whatever arguments, no one cares.</param>
		private void ValueTrackBar_MouseUp(object sender, MouseEventArgs args)
		{
			// Hands focus back to the parent after a mouse release. This does nothing when the
			// control has no parent.
			Parent?.Focus();
		}

		/// <summary>
		/// <para>
		/// Clean Dispose interface implementation. Yet, no our own resources to be free here.
		/// </para>
		/// </summary>
		/// <param name="disposing">Trying to release list of resources in here.</param>
		protected override void Dispose(bool disposing)
		{
			// components is null when the designer created no container-held components.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
