/*
 * Marks each progress event as belonging to either the active measurement phase or passive
 * probing.
 */
namespace LorlaTo.Core.Data.Concept
{
    public class ScanProgressDetails
    {
        private readonly bool m_IsActiveScanBegins;

        public bool IsActiveScanBegins { get { return m_IsActiveScanBegins; } }

        #region Constructors

        public ScanProgressDetails(bool isActiveScanBegins)
        {
            m_IsActiveScanBegins = isActiveScanBegins;
        }

        #endregion
    }
}
