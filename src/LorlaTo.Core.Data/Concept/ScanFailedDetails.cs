/*
 * Immutable details of a failed scan step, handed to OperationFailed handlers. They say whether an
 * adapter existed and whether the active phase had begun, and, when known, give the network, the
 * test name and the error message. The three strings default to null when not given.
 */
namespace LorlaTo.Core.Data.Concept
{
    public class ScanFailedDetails
    {
        private readonly bool m_IsAdapterExists;
        private readonly bool m_IsActiveScanBegins;
        private readonly string m_Network;
        private readonly string m_Test;
        private readonly string m_ErrorDetails;

        public bool IsAdapterExists { get { return m_IsAdapterExists; } }
        public bool IsActiveScanBegins { get { return m_IsActiveScanBegins; } }
        public string Network { get { return m_Network; } }
        public string Test { get { return m_Test; } }
        public string ErrorDetails { get { return m_ErrorDetails; } }

        #region Constructors

        public ScanFailedDetails(bool isAdapterExists, bool isActiveScanBegins, string network = null, string test = null, string error = null)
        {
            m_IsAdapterExists = isAdapterExists;
            m_IsActiveScanBegins = isActiveScanBegins;
            m_Network = network;
            m_Test = test;
            m_ErrorDetails = error;
        }

        #endregion
    }
}
