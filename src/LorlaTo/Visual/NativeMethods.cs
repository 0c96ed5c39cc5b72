using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LorlaTo.Visual
{
    /// <summary>
    /// The user32 functions the Windows Forms screens call: dragging a borderless form (FormHelper)
    /// and passing the mouse wheel to the window under the pointer (MainForm).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(Point point);
    }
}
