/*
 * Attached property used as a one-shot trigger: setting IsScrollingRequested to true on a
 * FrameworkElement passes that element to Helpers.ScrollTo. This happens at once if the element is
 * loaded, otherwise from its Loaded event. The property is then reset to false, so the next true
 * is again a change.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace BaseFramework.Controls
{
    public static class ScrollingHelper
    {
        #region IsScrollingRequested
        public static readonly DependencyProperty IsScrollingRequestedProperty = DependencyProperty.RegisterAttached("IsScrollingRequested", typeof(Boolean), typeof(ScrollingHelper), new PropertyMetadata(false, IsScrollingRequestedPropertyChanged));
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Boolean GetIsScrollingRequested(DependencyObject o) => (Boolean)o.GetValue(IsScrollingRequestedProperty);
        public static void SetIsScrollingRequested(DependencyObject o, Boolean value) => o.SetValue(IsScrollingRequestedProperty, value);

        private static void IsScrollingRequestedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is FrameworkElement element && (Boolean)args.NewValue)
            {
                if (element.IsLoaded)
                {
                    Helpers.ScrollTo(element);
                }
                else
                {
                    element.Loaded += FrameworkElement_Loaded;
                }
                // SetCurrentValue resets the flag without replacing a binding on it, so a later
                // true still raises the change callback.
                element.SetCurrentValue(IsScrollingRequestedProperty, false);
            }
        }

        private static void FrameworkElement_Loaded(object sender, RoutedEventArgs args)
        {
            if (sender is FrameworkElement element)
            {
                Helpers.ScrollTo(element);
                // The handler removes itself, so a deferred request scrolls on one Loaded event
                // only.
                element.Loaded -= FrameworkElement_Loaded;
            }
        }
        #endregion IsScrollingRequested
    }
}
