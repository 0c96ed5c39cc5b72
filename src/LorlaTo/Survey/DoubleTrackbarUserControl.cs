using LorlaTo.Controls;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;
using System;
using System.Windows.Forms;

namespace LorlaTo.Survey
{
  /// <summary>
  /// This is a horizontal double-slider <see cref="UserControl"/> based on <see cref="TrackBar"/>
  /// that is able to fix fresh values.
  /// </summary>
  public partial class DoubleTrackBarUserControl : UserControl
  {
    #region Members

    /// <summary>Backigg field for <see cref="MinLabelText"/> property, textual lable of an internal control.</summary>
    /// <remarks>
    /// See also: <see cref="OnMinValueChanged"/>, <see cref="MinBegin"/>, <see cref="MinEnd"/>, <see cref="MinValue"/>.
    /// </remarks>
    private string m_MinLabelText;

    /// <summary>Backigg field for <see cref="MinUnits"/> property, units of an internal control.</summary>
    /// <remarks>
    /// See also: <see cref="OnMinValueChanged"/>, <see cref="MinBegin"/>, <see cref="MinEnd"/>, <see cref="MinValue"/>.
    /// </remarks>
    private string m_MinUnits;

    /// <summary>Backigg field for <see cref="MinBegin"/> property, a lowest value of near to user slider.</summary>
    /// <remarks>
    /// See also: <see cref="OnMinValueChanged"/>, <see cref="MinLabelText"/>, <see cref="MinUnits"/>, <see cref="MinValue"/>.
    /// </remarks>
    private int m_MinBegin;

    /// <summary>Backigg field for <see cref="MinEnd"/> property, a highest value of near to user slider.</summary>
    /// <remarks>
    /// See also: <see cref="OnMinValueChanged"/>, <see cref="MinLabelText"/>, <see cref="MinUnits"/>, <see cref="MinValue"/>.
    /// </remarks>
    private int m_MinEnd;

    /// <summary>Backigg field for <see cref="MinValue"/> property, current choice of a slider.</summary>
    /// <remarks>
    /// See also: <see cref="OnMinValueChanged"/>, <see cref="MinLabelText"/>, <see cref="MinUnits"/>, <see cref="MinBegin"/>, <see cref="MinEnd"/>.
    /// </remarks>
    private int m_MinValue;

    /// <summary>Backigg field for <see cref="MaxLabelText"/> property, textual lable of an internal control.</summary>
    /// <remarks>
    /// See also: <see cref="OnMaxValueChanged"/>, <see cref="MaxBegin"/>, <see cref="MaxEnd"/>, <see cref="MaxValue"/>.
    /// </remarks>
    private string m_MaxLabelText;

    /// <summary>Backigg field for <see cref="MaxUnits"/> property, units of an internal control.</summary>
    /// <remarks>
    /// See also: <see cref="OnMaxValueChanged"/>, <see cref="MaxBegin"/>, <see cref="MaxEnd"/>, <see cref="MaxValue"/>.
    /// </remarks>
    private string m_MaxUnits;

    /// <summary>Backigg field for <see cref="MaxBegin"/> property, a lowest value of near to user slider.</summary>
    /// <remarks>
    /// See also: <see cref="OnMaxValueChanged"/>, <see cref="MaxLabelText"/>, <see cref="MaxUnits"/>, <see cref="MaxValue"/>.
    /// </remarks>
    private int m_MaxBegin;

    /// <summary>Backigg field for <see cref="MaxEnd"/> property, a highest value of near to user slider.</summary>
    /// <remarks>
    /// See also: <see cref="OnMaxValueChanged"/>, <see cref="MaxLabelText"/>, <see cref="MaxUnits"/>, <see cref="MaxValue"/>.
    /// </remarks>
    private int m_MaxEnd;

    /// <summary>Backigg field for <see cref="MaxValue"/> property, current choice of a slider.</summary>
    /// <remarks>
    /// See also: <see cref="OnMaxValueChanged"/>, <see cref="MaxLabelText"/>, <see cref="MaxUnits"/>, <see cref="MaxBegin"/>, <see cref="MaxEnd"/>.
    /// </remarks>
    private int m_MaxValue;

    #endregion

    #region Events

    /// <summary>Fires in course of a minimal slider fixed by user by click, wheel scroll frm or keystroke.</summary>
    public event EventHandler MinValueFixed;

    /// <summary>Fires in course of a maximal slider fixed by user by click, wheel scroll frm or keystroke.</summary>
    public event EventHandler MaxValueFixed;

    #endregion

    #region Properties

    #region Minimal limit

    /// <summary>Minimal slider text label presented on the GUI control near to it.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public string MinLabelText
    {
      get
      {
        return m_MinLabelText;
      }
      set
      {
        // Only null is rejected. An empty string is accepted and shown as is.
        if (value == null)
        {
          throw new PropertyAssignmentException(value, nameof(MinLabelText));
        }

        // The equality guard skips reformatting the label when the same text is assigned again.
        if (m_MinLabelText != value)
        {
          m_MinLabelText = value;
          AdjustMinLabel();
        }
      }
    }

    /// <summary>Minimal slider units presented on the GUI control near to it.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public string MinUnits
    {
      get
      {
        return m_MinUnits;
      }
      set
      {
        if (value == null)
        {
          throw new PropertyAssignmentException(value, nameof(MinUnits));
        }

        if (m_MinUnits != value)
        {
          m_MinUnits = value;
          AdjustMinLabel();
        }
      }
    }

    /// <summary>Minimal slider minimum value.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public int MinBegin
    {
      get
      {
        return m_MinBegin;
      }
      set
      {
        if (m_MinBegin != value)
        {
          m_MinBegin = value;
          m_MinValue_TrackBar.Minimum = value;
          // MinEnd is widened first, so the MinValue range check below sees the new bounds. The
          // MinBegin assignment nested inside MinEnd does nothing, because m_MinBegin already
          // holds value.
          MinEnd = Math.Max(m_MinEnd, value);
          // Pulls the minimum slider's value up into its new range. For example, with 0..100 at
          // 10, setting MinBegin to 20 gives MinValue 20.
          MinValue = Math.Max(Math.Min(m_MinValue, m_MinEnd), value);
          // Ticks at both ends and the midpoint. A range of 0..100 gives 50, and a span of 1 gives
          // 0.
          m_MinValue_TrackBar.TickFrequency = (m_MinEnd - value) / 2;
        }
      }
    }

    /// <summary>Minimal slider maximum value.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public int MinEnd
    {
      get
      {
        return m_MinEnd;
      }
      set
      {
        if (m_MinEnd != value)
        {
          m_MinEnd = value;
          m_MinValue_TrackBar.Maximum = value;
          // This mirrors MinBegin. MinBegin is narrowed before MinValue, so its range check
          // passes.
          MinBegin = Math.Min(m_MinBegin, value);
          MinValue = Math.Min(Math.Max(m_MinValue, m_MinBegin), value);
          m_MinValue_TrackBar.TickFrequency = (value - m_MinBegin) / 2;
        }
      }
    }

    /// <summary>Minimal slider current value.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public int MinValue
    {
      get
      {
        return m_MinValue;
      }
      set
      {
        // Bounds are inclusive and checked only against this slider's own range, not against
        // MaxValue.
        if (value < m_MinBegin || m_MinEnd < value)
        {
          throw new PropertyAssignmentException(value, nameof(MinValue));
        }

        // This guard ends the round trip when MinTrackBar_ValueChanged writes the same value back.
        if (m_MinValue != value)
        {
          m_MinValue = value;
          m_MinValue_TrackBar.Value = value;
          AdjustMinLabel();
        }
      }
    }

    #endregion

    #region Maximal limit

    /// <summary>Maximal slider text label presented on the GUI control near to it.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public string MaxLabelText
    {
      get
      {
        return m_MaxLabelText;
      }
      set
      {
        if (value == null)
        {
          throw new PropertyAssignmentException(value, nameof(MaxLabelText));
        }

        if (m_MaxLabelText != value)
        {
          m_MaxLabelText = value;
          AdjustMaxLabel();
        }
      }
    }

    /// <summary>Maximal slider units presented on the GUI control near to it.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public string MaxUnits
    {
      get
      {
        return m_MaxUnits;
      }
      set
      {
        if (value == null)
        {
          throw new PropertyAssignmentException(value, nameof(MaxUnits));
        }

        if (m_MaxUnits != value)
        {
          m_MaxUnits = value;
          AdjustMaxLabel();
        }
      }
    }

    /// <summary>Maximal slider minimum value.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public int MaxBegin
    {
      get
      {
        return m_MaxBegin;
      }
      set
      {
        if (m_MaxBegin != value)
        {
          m_MaxBegin = value;
          m_MaxValue_TrackBar.Minimum = value;
          // MaxEnd is widened before MaxValue is clamped, so MaxValue's range check sees the new
          // bounds.
          MaxEnd = Math.Max(m_MaxEnd, value);
          MaxValue = Math.Max(Math.Min(m_MaxValue, m_MaxEnd), value);
          // The same half-span rule as the minimum slider: 0..100 gives 50.
          m_MaxValue_TrackBar.TickFrequency = (m_MaxEnd - value) / 2;
        }
      }
    }

    /// <summary>Maximal slider maximum value.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public int MaxEnd
    {
      get
      {
        return m_MaxEnd;
      }
      set
      {
        if (m_MaxEnd != value)
        {
          m_MaxEnd = value;
          m_MaxValue_TrackBar.Maximum = value;
          // This mirrors MaxBegin. MaxBegin is narrowed before MaxValue.
          MaxBegin = Math.Min(m_MaxBegin, value);
          MaxValue = Math.Min(Math.Max(m_MaxValue, m_MaxBegin), value);
          m_MaxValue_TrackBar.TickFrequency = (value - m_MaxBegin) / 2;
        }
      }
    }

    /// <summary>Maximal slider current value.</summary>
    /// <exception cref="PropertyAssignmentException">If arbitrary sets an undefined value to it.</exception>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    public int MaxValue
    {
      get
      {
        return m_MaxValue;
      }
      set
      {
        // Bounds are inclusive and checked only against this slider's own range, not against
        // MinValue.
        if (value < m_MaxBegin || m_MaxEnd < value)
        {
          throw new PropertyAssignmentException(value, nameof(MaxValue));
        }

        // This guard ends the round trip when MaxTrackBar_ValueChanged writes the same value back.
        if (m_MaxValue != value)
        {
          m_MaxValue = value;
          m_MaxValue_TrackBar.Value = value;
          AdjustMaxLabel();
        }
      }
    }

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// <para>Accomodates a pair of sliders being embedded into a pop-up menu in Modify. </para>
    /// </summary>
    /// <seealso cref="SingleTrackBarUserControl"/>
    public DoubleTrackBarUserControl()
    {
      m_MinLabelText = "Minimum";
      m_MinUnits = "unit(s)";
      m_MinBegin = 0;
      m_MinEnd = 100;
      m_MinValue = 0;
      m_MaxLabelText = "Maximum";
      m_MaxUnits = "unit(s)";
      m_MaxBegin = 0;
      m_MaxEnd = 100;
      // The pair starts at opposite ends, 0 and 100, which matches the designer's trackbar values.
      // This leaves room for the one-step gap the ValueChanged handlers keep.
      m_MaxValue = 100;

      InitializeComponent();

      // The trackbars are written directly because the property setters would skip these writes,
      // as the fields already hold the values.
      m_MinValue_TrackBar.Minimum = m_MinBegin;
      m_MinValue_TrackBar.Maximum = m_MinEnd;
      m_MinValue_TrackBar.Value = m_MinValue;
      m_MinValue_TrackBar.SmallChange = 1;
      // LargeChange is 1, so page keys move each slider one step.
      m_MinValue_TrackBar.LargeChange = 1;
      m_MinValue_TrackBar.TickFrequency = (m_MinEnd - m_MinBegin) / 2;

      m_MaxValue_TrackBar.Minimum = m_MaxBegin;
      m_MaxValue_TrackBar.Maximum = m_MaxEnd;
      m_MaxValue_TrackBar.Value = m_MaxValue;
      m_MaxValue_TrackBar.SmallChange = 1;
      m_MaxValue_TrackBar.LargeChange = 1;
      m_MaxValue_TrackBar.TickFrequency = (m_MaxEnd - m_MaxBegin) / 2;

      // Both labels are formatted here to replace the designer placeholders.
      AdjustMinLabel();
      AdjustMaxLabel();
    }

    /// <summary>Regenerates label text containing <see cref="MinValue"/> and <see cref="MinUnits"/> values.</summary>
    /// <seealso cref="DoubleTrackBarUserControl"/>
    private void AdjustMinLabel()
    {
      // Arguments are passed in the order name, value, units, the same order the single slider
      // uses.
      m_MinValue_Label.Text = string.Format(
        Lang.SRV_TRACKBAR_MENU_ITEM_FORMAT,
        m_MinLabelText,
        m_MinValue,
        m_MinUnits);
    }

    /// <summary>Regenerates label text containing <see cref="MaxValue"/> and <see cref="MaxUnits"/> values.</summary>
    /// <seealso cref="DoubleTrackBarUserControl"/>
    private void AdjustMaxLabel()
    {
      m_MaxValue_Label.Text = string.Format(
        Lang.SRV_TRACKBAR_MENU_ITEM_FORMAT,
        m_MaxLabelText,
        m_MaxValue,
        m_MaxUnits);
    }

    #region Event handlers and invokators

    /// <summary>Invokes an <see cref="EventHandler"/> triggered on <see cref="MinValue"/> change.</summary>
    /// <remarks>
    /// The overall execution flow is the following:
    /// <list type="bullet">
    /// <item><see cref="MinTrackBar_ValueChanged"/>;</item>
    /// <item><see cref="MinTrackBar_ValueFixed"/>;</item>
    /// <item><see cref="OnMinValueChanged"/>.</item>
    /// </list>
    /// </remarks>
    /// <exception cref="ParameterException">
    /// If <paramref name="args"/> is <c>null</c>.
    /// </exception>
    /// <seealso cref="OnMinValueChanged"/>
    /// <seealso cref="OnMaxValueChanged"/>
    /// <seealso cref="EventArgs"/>
    /// <seealso cref="EventArgs.Empty"/>
    protected virtual void OnMinValueChanged(EventArgs args)
    {
      // A null args is rejected; MinTrackBar_ValueFixed always passes EventArgs.Empty.
      if (args == null)
      {
        throw new ParameterException(nameof(args), args);
      }

      // This raises MinValueFixed, not a change event. Plain movement only reaches
      // MinTrackBar_ValueChanged.
      MinValueFixed?.Invoke(this, args);
    }

    /// <summary>Invokes an <see cref="EventHandler"/> triggered on <see cref="MaxValue"/> change.</summary>
    /// <remarks>
    /// The overall execution flow is the following:
    /// <list type="bullet">
    /// <item><see cref="MaxTrackBar_ValueChanged"/>;</item>
    /// <item><see cref="MaxTrackBar_ValueFixed"/>;</item>
    /// <item><see cref="OnMaxValueChanged"/>.</item>
    /// </list>
    /// </remarks>
    /// <exception cref="ParameterException">
    /// If <paramref name="args"/> is <c>null</c>.
    /// </exception>
    /// <seealso cref="OnMinValueChanged"/>
    /// <seealso cref="OnMaxValueChanged"/>
    /// <seealso cref="EventArgs"/>
    /// <seealso cref="EventArgs.Empty"/>
    protected virtual void OnMaxValueChanged(EventArgs args)
    {
      if (args == null)
      {
        throw new ParameterException(nameof(args), args);
      }

      // This raises MaxValueFixed. With no subscribers it does nothing.
      MaxValueFixed?.Invoke(this, args);
    }

    /// <summary>
    /// <para>Handles any movement form <see cref="TrackBar"/> triggering
    /// <see cref="LorlaTo.Controls.TrackBar.ValueChanged"/>.</para>
    /// <para>In case of data field will have less available values that trackbar range,
    /// forces <see cref="m_MinValue_TrackBar"/> value to be adjusted if needed.</para>
    /// </summary>
    /// <param name="sender">Whatever object,no one cares.</param>
    /// <param name="args">Whatever arguments, no one cares.</param>
    private void MinTrackBar_ValueChanged(object sender, EventArgs args)
    {
      // The minimum slider is held at least one step below the maximum slider. For example, with
      // the maximum at 40, dragging the minimum to 45 forces it to 39.
      int maxMinTrackBarValue = m_MaxValue_TrackBar.Value - 1;
      if (maxMinTrackBarValue < m_MinValue_TrackBar.Value)
      {
        // this will trigger this event again and will jump into else block with valid value
        m_MinValue_TrackBar.Value = maxMinTrackBarValue;
        // Returning here keeps MinValue from ever taking the rejected position.
        return;
      }

      // The MinValue setter still checks MinBegin..MinEnd, so the trackbar range must stay in step
      // with those properties.
      MinValue = m_MinValue_TrackBar.Value;
    }

    /// <summary>
    /// <para>Handles a value fixed on <see cref="TrackBar"/> and is followed by
    /// <see cref="OnMinValueChanged"/>.</para>
    /// </summary>
    /// <param name="sender">Whatever object,no one cares.</param>
    /// <param name="args">Whatever arguments, no one cares.</param>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    private void MinTrackBar_ValueFixed(object sender, EventArgs args)
    {
      // Always passes EventArgs.Empty, which satisfies the null check in OnMinValueChanged.
      OnMinValueChanged(EventArgs.Empty);
    }

    /// <summary>
    /// <para>Handles any movement form <see cref="TrackBar"/> triggering
    /// <see cref="LorlaTo.Controls.TrackBar.ValueChanged"/>.</para>
    /// <para>In case of data field will have less available values that trackbar range,
    /// forces <see cref="m_MaxValue_TrackBar"/> value to be adjusted if needed.</para>
    /// </summary>
    /// <param name="sender">Whatever object,no one cares.</param>
    /// <param name="args">Whatever arguments, no one cares.</param>
    private void MaxTrackBar_ValueChanged(object sender, EventArgs args)
    {
      // The maximum slider is held at least one step above the minimum slider. For example, with
      // the minimum at 60, dragging the maximum to 55 forces it to 61.
      int minMaxTrackBarValue = m_MinValue_TrackBar.Value + 1;
      if (m_MaxValue_TrackBar.Value < minMaxTrackBarValue)
      {
        // this will trigger this event again and will jump into else block with valid value
        m_MaxValue_TrackBar.Value = minMaxTrackBarValue;
        // Returning here keeps MaxValue from ever taking the rejected position.
        return;
      }

      // The MaxValue setter still checks MaxBegin..MaxEnd.
      MaxValue = m_MaxValue_TrackBar.Value;
    }

    /// <summary>
    /// <para>Handles a value fixed on <see cref="TrackBar"/> and is followed by 
    ///  <see cref="OnMaxValueChanged"/>.</para>
    /// </summary>
    /// <param name="sender">Whatever object,no one cares.</param>
    /// <param name="args">Whatever arguments, no one cares.</param>
    /// <seealso cref="DoubleTrackBarUserControl.DoubleTrackBarUserControl"/>
    private void MaxTrackBar_ValueFixed(object sender, EventArgs args)
    {
      OnMaxValueChanged(EventArgs.Empty);
    }
    /// <summary>
    /// <para>Handles mouse left button up. Intended to be triggered on GUI control movement form <see cref="TrackBar"/>
    /// triggering <see cref="LorlaTo.Controls.TrackBar.MouseUp"/>.</para>
    /// </summary>
    /// <param name="sender">Whatever object,no one cares.</param>
    /// <param name="args">Whatever arguments, no one cares.</param>
    /// <remarks>
    /// Superclass <see cref="TrackBar"/> is not focusable in mouse wheel scrolling cases,
    /// but popupMenu (its parent) is in focus,.
    /// </remarks>
    private void TrackBar_MouseUp(object sender, MouseEventArgs args)
    {
      // Both sliders share this handler. It does nothing when the control has no parent.
      Parent?.Focus();
    }

    #endregion

    #region Miscellaneous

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

    #endregion
  }
}
