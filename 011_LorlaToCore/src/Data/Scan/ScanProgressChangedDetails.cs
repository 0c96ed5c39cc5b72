/*
 * Carries a scan progress value together with an optional caller-supplied context object; both are
 * fixed at construction and exposed read-only.
 */
using System;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScanProgressChangedDetails
    {
        private readonly ScanProgress m_Progress;
        private readonly object m_Context = null;
        
        public ScanProgress Progress
        {
            get
            {
                return m_Progress;
            }
        }
        public object Context
        {
            get
            {
                return m_Context;
            }
        }

        public ScanProgressChangedDetails(ScanProgress progress, object context)
        {
            // Progress must be non-null; context may be null.
            if (progress == null)
            {
                throw new ParameterException("progress", progress);
            }

            m_Progress = progress;
            m_Context = context;
        }
         
        private string GetDebuggerDisplay()
        {
            return "ScanProgressChangedDetails";
        }
    }
}
