/*
 * Declares the delegate type for events that carry a UriEventArgs.
 */
using System.Windows;

namespace LorlaTo.Views.Controls
{
    public delegate void UriEventHandler(object sender, UriEventArgs args);
}
