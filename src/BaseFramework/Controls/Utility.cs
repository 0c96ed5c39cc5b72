/*
 * Small helpers: event arguments carrying a non-null Uri, and an attached IsClosingEnabled
 * property. Through user32 calls, that property enables or greys out the Close command in a
 * window's system menu.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace BaseFramework.Controls
{
    public delegate void UriEventHandler(Object sender, UriEventArgs args);
    public class UriEventArgs : EventArgs
    {
        private readonly Uri m_Uri;
        public Uri Uri => m_Uri;
        public UriEventArgs(Uri uri)
            : base()
        {
            // A null Uri is rejected with ParameterException, so Uri is never null for a
            // constructed instance.
            if (uri == default)
            {
                throw new Exceptions.ParameterException(nameof(uri), uri);
            }
            this.m_Uri = uri;
        }
    }

    #region WinHelper
    public static class WinHelper
    {
        /// <summary>
        /// Defaults to true, and the callback runs only on a change, so the menu is touched only
        /// once the value differs from the previous one.
        /// </summary>
        public static readonly DependencyProperty IsClosingEnabledProperty = DependencyProperty.RegisterAttached("IsClosingEnabled", typeof(Boolean), typeof(WinHelper), new PropertyMetadata(true, IsClosingEnabledPropertyChnaged));
        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static Boolean GetIsClosingEnabled(DependencyObject o) => (Boolean)o.GetValue(IsClosingEnabledProperty);
        public static void SetIsClosingEnabled(DependencyObject o, Boolean value) => o.SetValue(IsClosingEnabledProperty, value);

        private static void IsClosingEnabledPropertyChnaged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is Window window)
            {
                WindowInteropHelper helper = new WindowInteropHelper(window);
                // With bRevert false, GetSystemMenu returns the window's current system menu
                // rather than resetting it to the default.
                IntPtr hwnd = User32.GetSystemMenu(helper.Handle, false);

                // true enables the Close item; false greys it out.
                User32.EnableMenuItem(hwnd, User32.SC_CLOSE, (Boolean)args.NewValue == true ? User32.MF_ENABLED : User32.MF_GRAYED);
            }
        }
    }
    #endregion WinHelper

    #region User32
    /// <summary>
    /// Platform-invoke declarations for the two user32 menu functions and the flag and command
    /// constants used with them.
    /// </summary>
    public static class User32
    {
        public const UInt32 MF_GRAYED = 0x00000001U;
        public const UInt32 MF_ENABLED = 0x00000000U;

        public const UInt32 SC_CLOSE = 0xF060U;

        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, Boolean bRevert);

        [DllImport("user32.dll", EntryPoint = "EnableMenuItem")]
        public static extern Boolean EnableMenuItem(IntPtr hMenu, UInt32 uIDEnableItem, UInt32 uEnable);
    }
    #endregion User32
}
