/*
 * Defines an IsClosed attached property for windows. Setting it to true calls Close on the window,
 * so a bound value can close the view.
 */
using System;
using System.Windows;

namespace LorlaTo.Deployment.Views.Controls
{
    public static class View
    {
        #region Constructors

        static View()
        {
			PropertyMetadata propertyMetadata = new PropertyMetadata(false, IsClosedChanged);
			IsClosedProperty = DependencyProperty.RegisterAttached("IsClosed", typeof(Boolean), typeof(View), propertyMetadata);
        }

        #endregion

        #region Properties

        public static readonly DependencyProperty IsClosedProperty;

        #endregion

        #region Methods

        public static void SetIsClosed(Window view, Boolean value)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view), "The value of the parameter is null.");
            }

            view.SetValue(IsClosedProperty, value);
        }

		private static void IsClosedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// Targets that are not windows are ignored, and so is a change to false. Only a new
			// value of true calls Close.
			if (obj is Window)
			{
				Window window = (Window)obj;

				if ((Boolean)e.NewValue == true)
				{
					window.Close();
				}
			}
		}

		#endregion

	}
}
