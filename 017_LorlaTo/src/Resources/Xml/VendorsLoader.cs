/*
 * Loads the vendor definitions embedded as Resources/Xml/Vendors.xml into the shared
 * Vendors.Default instance. Each Reload call opens the stream again and passes it to Import. Any
 * failure is logged as a warning through the optional debug sink instead of being thrown.
 */
using BaseFramework.Diagnostics;
using System;
using System.Windows;
using System.Windows.Resources;
using LorlaTo.Base.Services;

namespace LorlaTo.Resources.Xml {
    public class VendorsLoader {
        #region Fields

        /// <summary>
        /// May be null, in which case failures in Reload pass silently.
        /// </summary>
        private readonly IDebug m_Debug;

        #endregion

        #region Constructors

        public VendorsLoader(IDebug debug = null) {
            m_Debug = debug;
        }

        #endregion

        #region Methods

        public void Reload() {
            try {
                StreamResourceInfo resourceStream = Application.GetResourceStream(new Uri("pack://application:,,,/LorlaTo;component/Resources/Xml/Vendors.xml", UriKind.Absolute));
                Vendors.Default.Import(resourceStream.Stream, m_Debug);
            } catch (Exception e) {
                m_Debug?.Log(ImportanceType.Warning, e, "Unable to load embedded vendors definitions.");
            }
        }
        #endregion
    }
}
