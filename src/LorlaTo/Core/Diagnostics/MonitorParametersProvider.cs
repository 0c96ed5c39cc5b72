/*
 * Builds a snapshot list of every screen's device name, bounds, DPI and primary flag. DPI comes
 * first from a native per-monitor query at a point just inside the screen. When that yields an
 * empty point, the DPI is read instead from a Graphics object of the first open form found on that
 * screen. If neither source works, the DPI stays empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTo.Core.Diagnostics
{
    public static class MonitorParametersProvider
    {
        #region Nested types
        /// <summary>
        /// Immutable description of one screen, filled once by GetScreenParameters.
        /// </summary>
        public sealed class Parameters
        {
            #region Fields
            private readonly string m_Description;
            private readonly Rectangle m_Bounds;
            private readonly PointF m_Dpi;
            private readonly bool m_IsPrimary;
            #endregion Fields

            #region Properties
            public string Description => m_Description;

            public Rectangle Bounds => m_Bounds;

            public PointF Dpi => m_Dpi;

            public bool IsPrimary => m_IsPrimary;
            #endregion Properties

            #region Construction
            public Parameters(string description, Rectangle bounds, PointF dpi, bool isPrimary)
            {
                m_Description = description;
                m_Bounds = bounds;
                m_Dpi = dpi;
                m_IsPrimary = isPrimary;
            }
            #endregion Construction
        }
        #endregion Nested types

        #region Public methods
        public static IEnumerable<Parameters> GetScreenParameters()
        {
            Screen[] screens = Screen.AllScreens;
            List<Parameters> list = new List<Parameters>(screens.Length);
            PointF dpi;
            foreach (Screen screen in screens)
            {
                dpi = screen.GetDpiAdvanced(NativeMethods.MonitorDpiType.Default);
                // A (0,0) result is how both lookup paths signal failure. The fallback can also
                // leave it empty when no open form sits on this screen.
                if (dpi == Point.Empty)
                    dpi = screen.GetDpiByForms();
                list.Add(new Parameters(screen.DeviceName, screen.Bounds, dpi, screen.Primary));
            }
            return list;
        }
        #endregion Public methods

        #region Auxiliary
        private static PointF GetDpiAdvanced(this Screen screen, NativeMethods.MonitorDpiType type)
        {
            PointF dpi;
            try
            {
                NativeMethods.MonitorResultFlag param = NativeMethods.MonitorResultFlag.ToNearest;
                // The point is one pixel inside the screen's top-left corner so that it lies on
                // this monitor. For example, bounds starting at (1920,0) give (1921,1).
                Point point = new Point(screen.Bounds.Left + 1, screen.Bounds.Top + 1);
                IntPtr mon = NativeMethods.MonitorFromPoint(point, param);
                // A zero return code is treated as success. Any other code, or any exception
                // below, yields an empty point so that the caller falls back to the form-based
                // lookup.
                if (NativeMethods.GetDpiForMonitor(mon, type, out uint x, out uint y) == IntPtr.Zero)
                    dpi = new PointF(x, y);
                else
                    dpi = PointF.Empty;
            }
            catch (DllNotFoundException)
            {
                dpi = PointF.Empty;
            }
            catch (Exception)
            {
                dpi = PointF.Empty;
            }
            return dpi;
        }

        private static PointF GetDpiByForms(this Screen screen)
        {
            PointF dpi = PointF.Empty;
            // Takes the first open form whose top-left corner lies on this screen. Forms on other
            // screens are skipped.
            foreach (Form form in Application.OpenForms)
                if (Screen.FromPoint(form.Location).Equals(screen))
                {
                    dpi = GetDpiFromGraphics(form);
                    break;
                }
            return dpi;
        }

        private static PointF GetDpiFromGraphics(Form form)
        {
            PointF dpi;
            // When called off the form's thread, the read is marshalled onto that thread, where
            // the recursive call takes the else branch.
            if (form.InvokeRequired)
                dpi = (PointF)form.Invoke(new Func<Form, PointF>(GetDpiFromGraphics), form);
            else
            {
                // The Graphics object is created from the form's window handle and disposed as
                // soon as DpiX and DpiY have been read.
                using (Graphics graphics = Graphics.FromHwnd(form.Handle))
                {
                    dpi = new PointF(graphics.DpiX, graphics.DpiY);
                }
            }
            return dpi;
        }
        #endregion Auxiliary
    }
}
