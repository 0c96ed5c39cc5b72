/*
 * Builds a list of every connected screen with its device name, bounds, primary flag and DPI. For
 * each screen the DPI comes first from Shcore's per-monitor query, through a monitor handle found
 * from a point inside that screen. If that gives an empty value, it falls back to the DPI of a
 * Graphics object from the first open form on the screen. If both fail, Dpi stays at (0,0).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LorlaTo.Reporter
{
    public static class ScreenInfoProvider
    {
        /// <summary>
        /// Snapshot of one screen; Dpi holds horizontal and vertical DPI, or (0,0) when no source
        /// could supply it.
        /// </summary>
        public struct Info
        {
            public string Description { get; set; }
            public Rectangle Bounds { get; set; }
            public PointF Dpi { get; set; }
            public bool IsPrimary { get; set; }
        }
        /// <summary>
        /// Flags for MonitorFromPoint that choose what it returns when the point lies on no
        /// monitor; only the nearest-monitor flag is used.
        /// </summary>
        private const uint MONITOR_DEFAULTTONULL = 0;
        private const uint MONITOR_DEFAULTTOPRIMARY = 1;
        private const uint MONITOR_DEFAULTTONEAREST = 2;

        /// <summary>
        /// Determines the handle to the display monitor that contains a specified point
        /// </summary>
        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd145062(v=vs.85).aspx
        /// </remarks>
        /// <returns>
        /// If the function succeeds, the return value is an HMONITOR to the display monitor that contains a specified point.
        /// </returns>
        [DllImport("User32.dll")]
        private static extern IntPtr MonitorFromPoint(
            [In] Point point,
            [In] uint flags);

        /// <summary>
        /// Queries the dots per inch (dpi) of a display.
        /// </summary>
        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dn280510(v=vs.85).aspx
        /// </remarks>
        /// <returns>
        /// If the function succeeds, the return value is S_OK.
        /// Otherwise, it is E_INVALIDARG.
        /// </returns>
        [DllImport("Shcore.dll")]
        private static extern IntPtr GetDpiForMonitor(
            [In] IntPtr hmonitor,
            [In] DpiType dpiType,
            out uint dpiX,
            out uint dpiY);

        public static IEnumerable<Info> GetScreenParameters()
        {
            var screens = Screen.AllScreens;
            var result = new List<Info>(screens.Length);

            foreach (var screen in screens)
            {
                var dpi = GetDpiAdvanced(screen, DpiType.Effective);

                // An empty result from the native path means failure, so the form-based fallback
                // is tried.
                if (dpi == Point.Empty)
                {
                    dpi = GetDpiByForms(screen);
                }

                var item = new Info()
                {
                    Description = screen.DeviceName,
                    Bounds = screen.Bounds,
                    Dpi = dpi,
                    IsPrimary = screen.Primary
                };

                result.Add(item);
            }

            return result;
        }

        private static PointF GetDpiAdvanced(this Screen screen, DpiType dpiType)
        {
            try
            {
                // The point sits one pixel in from the screen's top-left corner, and
                // DEFAULTTONEAREST still returns a monitor if the point falls outside every
                // monitor.
                var point = new Point(screen.Bounds.Left + 1, screen.Bounds.Top + 1);
                var hmonitor = MonitorFromPoint(point, MONITOR_DEFAULTTONEAREST);
                uint dpiX, dpiY;

                // The native return is an HRESULT where S_OK is zero, so IntPtr.Zero means
                // success; for example 144 and 144 give PointF(144, 144).
                if (GetDpiForMonitor(hmonitor, dpiType, out dpiX, out dpiY) == IntPtr.Zero)
                {
                    return new PointF(dpiX, dpiY);
                }

                return PointF.Empty;
            }
            catch (DllNotFoundException)
            {
                // Raised when Shcore.dll is absent, which makes the caller fall back to the
                // form-based path.
                return PointF.Empty;
            }
            catch (Exception)
            {
                return PointF.Empty;
            }
        }

        private static PointF GetDpiByForms(this Screen screen)
        {
            var result = PointF.Empty;

            // The first form whose top-left corner lies on this screen supplies the DPI; with no
            // such form the result stays empty.
            foreach (var form in Application.OpenForms.OfType<Form>())
            {
                if (Screen.FromPoint(form.Location).Equals(screen))
                {
                    result = GetDpiFromGraphics(form);
                    break;
                }
            }

            return result;
        }

        private static PointF GetDpiFromGraphics(Form form)
        {
            // Handle and Graphics must be used on the form's own thread, so Invoke runs this same
            // method there and blocks until it returns.
            if (form.InvokeRequired)
            {
                Func<Form, PointF> action = GetDpiFromGraphics;
                return (PointF)form.Invoke(action, form);
            }
            using (var g = Graphics.FromHwnd(form.Handle))
            {
                return new PointF(g.DpiX, g.DpiY);
            }
        }

        /// <summary>
        /// Numeric values are passed straight to GetDpiForMonitor, so they must match the native
        /// enumeration.
        /// </summary>
        private enum DpiType
        {
            Effective = 0,
            Angular = 1,
            Raw = 2,
            Default = Effective
        }
    }
}
