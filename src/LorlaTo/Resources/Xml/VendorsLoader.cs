/*
 * Loads the vendor definitions embedded as an application resource and imports them into the
 * shared Vendors.Default instance. The optional debug logger is passed to the import and is also
 * used to report failures.
 */
using System;
using System.Windows;
using LorlaTo.Base.Services;
using BaseFramework.Diagnostics;

namespace LorlaTo.Resources.Xml
{
    public class VendorsLoader
    {
        private readonly IDebug m_Debug;

        public VendorsLoader(IDebug debug = null)
        {
            m_Debug = debug;
        }

        public void Reload()
        {
            try
            {
                var resourceStream = Application.GetResourceStream(new Uri("/Resources/Xml/Vendors.xml", UriKind.Relative));
                Vendors.Default.Import(resourceStream.Stream, m_Debug);
            }
            catch(Exception ex)
            {
                // Every exception is caught here, so a failed reload never propagates. It is only
                // logged when a logger was supplied, and leaves no trace otherwise.
                if(m_Debug != null)
                    m_Debug.Log(ImportanceType.Error, ex, "Unable to load embedded vendors definitions.");
            }
        }
    }
}
