/*
 * One-way value converter that maps a MainViewState to the taskbar item's progress state.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Shell;
using LorlaTo.Deployment.ViewModels.Main;

namespace LorlaTo.Deployment.Views.Converters
{
    internal class MainViewStateToTaskbarItemProgressStateConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other input type or target type yields DependencyProperty.UnsetValue, which
            // tells the binding to use its fallback value.
            if ((value is MainViewState) && (targetType == typeof(TaskbarItemProgressState)))
            {
                MainViewState state = (MainViewState)value;

                switch (state)
                {
                    case MainViewState.Preparation:
                        return TaskbarItemProgressState.Indeterminate;

                    case MainViewState.Deployment:
                        return TaskbarItemProgressState.Normal;
                }

                // States other than Preparation and Deployment clear the taskbar progress
                // indicator.
                return TaskbarItemProgressState.None;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so the binding always receives UnsetValue.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
