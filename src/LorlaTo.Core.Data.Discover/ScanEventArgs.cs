/*
 * Carries a scan's error kind to event handlers; the error is fixed at construction, while the
 * retry flag starts false and stays writable.
 */
namespace LorlaTo.Core.Data.Discover
{
    using System;

    using BaseFramework.Core.Exceptions;

    public class ScanEventArgs : EventArgs
    {
        private readonly ScanErrorType m_Error;
        private bool m_IsRetryRequested;

        public ScanErrorType Error => m_Error;

        public bool IsRetryRequested
        {
            get{ return m_IsRetryRequested; }
            set{ m_IsRetryRequested = value; }
        }

        public ScanEventArgs(ScanErrorType error = ScanErrorType.Unknown)
        {
            // Rejects integers cast to ScanErrorType that match no declared member, which the
            // parameter type alone would accept.
            if (!Enum.IsDefined(typeof(ScanErrorType), error))
            {
                throw new ParameterException(nameof(error), error);
            }

            m_Error = error;
            m_IsRetryRequested = false;
        }

        public override string ToString() => $"{nameof(ScanEventArgs)}: {nameof(Error)} = {m_Error}";
    }
}
