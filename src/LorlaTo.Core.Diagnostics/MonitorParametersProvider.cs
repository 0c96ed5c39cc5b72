namespace LorlaTo.Core.Diagnostics
{
    #region - Using -

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// The additional output monitors parameters provider.
    /// </summary>
    public static class MonitorParametersProvider
    {
        #region - Enumerations -

        /// <summary>
        /// The enumeration value for specifying the type of the DPI we would like to receive.
        /// </summary>
        /// <remarks>
        /// More information can be found <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/dn280511(v=vs.85).aspx">here</see>.
        /// </remarks>
        private enum MonitorDpiType
        {
            /// <summary>
            /// The value for specifying the type of DPI we would like to receive.
            /// </summary>
            Default = 0x0,

            /// <summary>
            /// The effective DPI. This value should be always the same as <see cref="MonitorDpiType.Default"/>.
            /// </summary>
            Effective = 0x0,

            /// <summary>
            /// The angular DPI. This DPI ignores any effects from the display's native resolution, as well any software zooms, and instead calculates the DPI from the perspective of the user of the device.
            /// </summary>
            Angular = 0x1,

            /// <summary>
            /// The raw DPI. This value is the linear DPI of the display itself, as measured on a ruler.
            /// </summary>
            Raw = 0x2
        }

        /// <summary>
        /// The enumeration value for specifying the monitor's return value when the search fails and the function is unable to locate a matching display monitor (<see cref="IntPtr.Zero"/>).
        /// </summary>
        /// <remarks>
        /// More information can be found <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/dd145064(v=vs.85).aspx">here</see>.
        /// </remarks>
        private enum MonitorResultFlag : uint
        {
            /// <summary>
            /// Return <see cref="IntPtr.Zero"/>.
            /// </summary>
            ToNull = 0x0,

            /// <summary>
            /// Return a handle to the primary display monitor.
            /// </summary>
            ToPrimary = 0x1,

            /// <summary>
            /// Return a handle to the display monitor that is nearest to the point.
            /// </summary>
            ToNearest = 0x2
        }

        #endregion

        #region - Interface -

        #region - Classes -

        /// <summary>
        /// The class that contains all output monitor parameters.
        /// </summary>
        public sealed class Parameters
        {
            #region - Variables -

            /// <summary>
            /// The monitor description.
            /// </summary>
            private readonly String m_Description;

            /// <summary>
            /// The monitor bounds.
            /// </summary>
            private readonly Rectangle m_Bounds;

            /// <summary>
            /// The monitor DPI.
            /// </summary>
            private readonly PointF m_Dpi;

            /// <summary>
            /// The value that defines the necessity to set the particular monitor as primary.
            /// </summary>
            private readonly Boolean m_IsPrimary;

            #endregion

            #region - Constructors -

            /// <summary>
            /// Initializes a new instance of the <see cref="Parameters"/> class.
            /// </summary>
            /// <param name="description">
            /// The <see cref="String"/> object that contains the monitor description value.
            /// </param>
            /// <param name="bounds">
            /// The <see cref="Rectangle"/> object that contains monitor bounds.
            /// </param>
            /// <param name="dpi">
            /// The <see cref="PointF"/> object that contains the monitor's DPI.
            /// </param>
            /// <param name="isPrimary">
            /// The value that defines the necessity to set the particular monitor as primary.
            /// </param>
            public Parameters(String description, Rectangle bounds, PointF dpi, Boolean isPrimary)
            {
                #region - Parameters -

                m_Description = description;
                m_Bounds = bounds;
                m_Dpi = dpi;
                m_IsPrimary = isPrimary;

                #endregion
            }

            #endregion

            #region - Properties -

            /// <summary>
            /// Gets the monitor description value.
            /// </summary>
            /// <value>The monitor description <see cref="String"/>.</value>
            public String Description
            {
                get
                {
                    #region - Implementation -

                    return this.m_Description;

                    #endregion
                }
            }

            /// <summary>
            /// Gets the monitor bounds.
            /// </summary>
            /// <value>The monitor bounds <see cref="Rectangle"/>.</value>
            public Rectangle Bounds
            {
                get
                {
                    #region - Implementation -

                    return this.m_Bounds;

                    #endregion
                }
            }

            /// <summary>
            /// Gets the monitor's DPI value.
            /// </summary>
            /// <value>The monitor's DPI <see cref="PointF"/>.</value>
            public PointF Dpi
            {
                get
                {
                    #region - Implementation -

                    return this.m_Dpi;

                    #endregion
                }
            }

            /// <summary>
            /// Gets the value that indicates that the monitor is primary or not.
            /// </summary>
            /// <value>The value that defines the necessity to set the particular monitor as primary.</value>
            public Boolean IsPrimary
            {
                get
                {
                    #region - Implementation -

                    return this.m_IsPrimary;

                    #endregion
                }
            }

            #endregion
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// Retrieves all available screen parameters.
        /// </summary>
        /// <returns>
        /// The value of multiple <see cref="Parameters"/>.
        /// </returns>
        public static IEnumerable<Parameters> GetScreenParameters()
        {
            #region - Implementation -

            // The screens are read once, and the list is sized to that count, so there is one
            // entry per screen in the same order.
            Screen[] screens = Screen.AllScreens;
            List<Parameters> result = new List<Parameters>(screens.Length);
            foreach (Screen screen in screens)
            {
                PointF dpi = screen.GetDpiAdvanced(MonitorDpiType.Default);
                // A zero pair is the failure marker from GetDpiAdvanced. The PointF is compared
                // against Point.Empty, which is also (0, 0).
                if (dpi == Point.Empty)
                {
                    // The fallback can still return empty when no open form lies on this screen.
                    // The entry then carries a zero DPI.
                    dpi = screen.GetDpiByForms();
                }

                // The device name is used as the description.
                result.Add(new Parameters(description: screen.DeviceName, bounds: screen.Bounds, dpi: dpi, isPrimary: screen.Primary));
            }

            return result;

            #endregion
        }

        #endregion

        #endregion

        #region - Implementation -

        #region - Methods -

        /// <summary>
        /// The WinAPI type that checks if the monitor is located within a point, or if the value is <see cref="IntPtr.Zero"/>, specify a default.
        /// </summary>
        /// <param name="point">
        /// The point whose monitor we would like to check.
        /// </param>
        /// <param name="flag">
        /// The <see cref="MonitorResultFlag"/> enumeration value for specifying the monitor's return value when the search fails and the function is unable to locate a matching display monitor (<see cref="IntPtr.Zero"/>).
        /// </param>
        /// <returns>
        /// If the point was not located on any monitors <see cref="IntPtr.Zero"/>.
        /// </returns>
        /// <remarks>
        /// More information can be found <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/dd145064(v=vs.85).aspx">here</see>.
        /// </remarks>
        [DllImport("User32.dll")]
        private static extern IntPtr MonitorFromPoint([In] Point point, [In] MonitorResultFlag flag);

        /// <summary>
        /// The WinAPI type that gets the DPI for the specified monitor.
        /// </summary>
        /// <param name="handle">
        /// The monitor's handler.
        /// </param>
        /// <param name="type">
        /// The value for specifying the type of DPI we would like to receive.
        /// </param>
        /// <param name="x">
        /// The horizontal DPI value.
        /// </param>
        /// <param name="y">
        /// The vertical DPI value.
        /// </param>
        /// <returns>
        /// The HRESULT value.
        /// </returns>
        /// <remarks>
        /// More information can be found <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/dn280510.aspx">here</see>.
        /// </remarks>
        [DllImport("Shcore.dll")]
        private static extern IntPtr GetDpiForMonitor([In] IntPtr handle, [In] MonitorDpiType type, out UInt32 x, out UInt32 y);

        /// <summary>
        /// Gets the <see cref="PointF"/> value of the provided <see cref="Screen"/> object.
        /// </summary>
        /// <param name="screen">
        /// The <see cref="Screen"/> object that should be examined for DPI value.
        /// </param>
        /// <param name="type">
        /// The value for specifying the type of DPI we would like to receive.
        /// </param>
        /// <returns>
        /// The <see cref="PointF"/> value of the provided <see cref="Screen"/> object or <see cref="Point.Empty"/>.
        /// </returns>
        private static PointF GetDpiAdvanced(this Screen screen, MonitorDpiType type)
        {
            #region - Implementation -

            try
            {
                // Probe a point one pixel inside this screen's top-left corner so it falls on this
                // monitor. ToNearest means the handle is never zero. GetDpiForMonitor returns an
                // HRESULT, and x and y are used only when it is zero (S_OK).
                if (GetDpiForMonitor(MonitorFromPoint(new Point(screen.Bounds.Left + 1, screen.Bounds.Top + 1), MonitorResultFlag.ToNearest), type, out UInt32 x, out UInt32 y) == IntPtr.Zero)
                {
                    return new PointF(x, y);
                }
            }
            catch (DllNotFoundException)
            {
                // Shcore.dll exists only on Windows 8.1 and later. Returning an empty value makes
                // the caller fall back to the form-based reading.
                return PointF.Empty;
            }
            catch (Exception)
            {
                // Any other interop failure, such as a missing entry point, also gives an empty
                // value instead of throwing.
                return PointF.Empty;
            }

            // Reached when the call returned a failure HRESULT.
            return PointF.Empty;

            #endregion
        }

        /// <summary>
        /// Gets the <see cref="PointF"/> value of the provided <see cref="Screen"/> object based on obtaining from graphics.
        /// </summary>
        /// <param name="screen">
        /// The <see cref="Screen"/> object that should be examined for DPI value.
        /// </param>
        /// <returns>
        /// The <see cref="PointF"/> value of the provided <see cref="Screen"/> object or <see cref="Point.Empty"/>.
        /// </returns>
        private static PointF GetDpiByForms(this Screen screen)
        {
            #region - Implementation -

            PointF result = PointF.Empty;
            // The first open form whose top-left Location lies on this screen supplies the DPI.
            // Forms placed elsewhere are ignored.
            foreach (Form form in Application.OpenForms)
            {
                if (Screen.FromPoint(form.Location).Equals(screen))
                {
                    result = GetDpiFromGraphics(form);
                    break;
                }
            }

            return result;

            #endregion
        }

        /// <summary>
        /// Gets the <see cref="PointF"/> value of the provided <see cref="Form"/> object based on obtaining from graphics.
        /// </summary>
        /// <param name="form">
        /// The <see cref="Form"/> object that should be examined for DPI value.
        /// </param>
        /// <returns>
        /// The <see cref="PointF"/> dpi value.
        /// </returns>
        private static PointF GetDpiFromGraphics(Form form)
        {
            #region - Implementation -

            // The window handle and its Graphics must be used on the form's UI thread, so calls
            // from other threads are marshalled.
            if (form.InvokeRequired)
            {
                // Invoke blocks until the UI thread runs this method again, where InvokeRequired
                // is false.
                return (PointF) form.Invoke(new Func<Form, PointF>(GetDpiFromGraphics), form);
            }

            // Disposing the Graphics releases the device context obtained from the handle.
            using (Graphics graphics = Graphics.FromHwnd(form.Handle))
            {
                return new PointF(x: graphics.DpiX, y: graphics.DpiY);
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
