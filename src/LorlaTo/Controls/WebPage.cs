/*
 * Attached Source property that points a WebBrowser at an address from markup or a binding.
 * SetSource turns the string into a relative-or-absolute Uri, and the change callback navigates
 * whenever the new value is a non-null Uri on a WebBrowser.
 */
namespace LorlaTo.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public static class WebPage
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.RegisterAttached(
                "Source",
                typeof(Uri),
                typeof(WebPage),
                new PropertyMetadata(null, SourcePropertyChanged));

        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetSource(DependencyObject obj)
        {
            return obj.GetValue(SourceProperty) as string;
        }

        public static void SetSource(DependencyObject obj, string value)
        {
            // A malformed string makes the Uri constructor throw before the property changes. A
            // null value clears the property without navigating.
            obj.SetValue(SourceProperty, value == null ? null : new Uri(value, UriKind.RelativeOrAbsolute));
        }

        private static void SourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var webBrowser = obj as WebBrowser;
            // On element types other than WebBrowser, the value is stored but nothing happens.
            if (webBrowser != null)
            {
                var uri = args.NewValue as Uri;
                if (uri != null)
                {
                    webBrowser.Navigate(uri);
                }
            }
        }
            
    }
}
