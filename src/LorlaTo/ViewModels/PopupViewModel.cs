/*
 * Describes a popup by its open state, its location and the view model shown inside it. Each
 * setter raises a change only when the value differs.
 */
using System;
using System.Windows;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
  public class PopupViewModel : ViewModel
  {
    private Boolean m_IsOpen;
    private Point m_Location;
    private ViewModel m_ContentViewModel;

    public Boolean IsOpen
    {
      get { return m_IsOpen; }
      set
      {
        if (m_IsOpen != value)
        {
          m_IsOpen = value;
          RaisePropertyChangedEvent(nameof(IsOpen));
        }
      }
    }
    public Point Location
    {
      get { return m_Location; }
      set
      {
        if (m_Location != value)
        {
          m_Location = value;
          RaisePropertyChangedEvent(nameof(Location));
        }
      }
    }

    public ViewModel ContentViewModel
    {
      get { return m_ContentViewModel; }
      set
      {
        // Compared by reference, so assigning a different instance always notifies, even if it
        // holds the same data.
        if (!Object.ReferenceEquals(m_ContentViewModel, value))
        {
          m_ContentViewModel = value;
          RaisePropertyChangedEvent(nameof(ContentViewModel));
        }
      }
    }

    public PopupViewModel()
      : base()
    {
      m_IsOpen = false;
      m_Location = new Point(0.0, 0.0);
      // Null means no content until a view model is assigned.
      m_ContentViewModel = null;
    }

  }
}
