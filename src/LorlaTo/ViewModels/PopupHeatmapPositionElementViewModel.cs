/*
 * Holds one name and value row of a heatmap position popup, with a sort key and a grayed-out flag.
 * Name and Value reject null and, like IsGrayedOut, raise a change only when the value really
 * differs.
 */
using BaseFramework.ViewModels;
using BaseFramework.Exceptions;

namespace LorlaTo.ViewModels
{
  public class PopupHeatmapPositionElementViewModel : ViewModel
  {
    private string m_Name;
    private string m_Value;
    private double m_Order;
    private bool m_IsGrayedOut;

    public string Name
    {
      get => m_Name;
      set
      {
        // Null is refused, so the constructor starts both strings as empty instead of null.
        if (value == null)
          throw new PropertyAssignmentException(value, nameof(Name));
        if (m_Name != value)
        {
          m_Name = value;
          RaisePropertyChangedEvent(nameof(Name));
        }
      }
    }
    public string Value
    {
      get => m_Value;
      set
      {
        if (value == null)
          throw new PropertyAssignmentException(value, nameof(Value));
        if (m_Value != value)
        {
          m_Value = value;
          RaisePropertyChangedEvent(nameof(Value));
        }
      }
    }
    public double Order
    {
      get => m_Order;
      // Unlike the other properties, this setter raises no property change, so a bound view is not
      // told when Order changes.
      set => m_Order = value;
    }
    public bool IsGrayedOut
    {
      get => m_IsGrayedOut;
      set
      {
        if (m_IsGrayedOut != value)
        {
          m_IsGrayedOut = value;
          RaisePropertyChangedEvent(nameof(IsGrayedOut));
        }
      }
    }

    public PopupHeatmapPositionElementViewModel()
    {
      m_Name = string.Empty;
      m_Value = string.Empty;
      m_Order = 0.0;
      m_IsGrayedOut = false;
    }

  }
}
