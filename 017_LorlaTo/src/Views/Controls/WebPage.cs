using System;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Web Browser static class
    /// </summary>
    public static class WebPage
    {
        /// <summary>
        /// Using a DependencyProperty as the backing store for "Source".
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.RegisterAttached("Source", typeof(Uri), typeof(WebPage), new PropertyMetadata(null, SourcePropertyChanged));

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The source</returns>
        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetSource(DependencyObject obj)
        {
            // The stored value is a Uri but it is exposed as a string. An unset value gives null.
            return (obj.GetValue(SourceProperty) as Uri)?.ToString();
        }

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetSource(DependencyObject obj, string value)
        {
            // RelativeOrAbsolute lets relative paths through as well as absolute addresses. Text
            // that cannot be parsed as a Uri throws here, before anything is stored.
            obj.SetValue(SourceProperty, value == null ? null : new Uri(value, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Sources the property changed.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void SourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // On any element other than a WebBrowser, the value is stored but nothing happens.
            if (obj is WebBrowser webBrowser)
            {
                // Clearing the value to null does not navigate anywhere, so the browser keeps
                // showing the last page.
                if (args.NewValue is Uri uri)
                {
                    webBrowser.Navigate(uri);
                }
            }
        }
    }
}
