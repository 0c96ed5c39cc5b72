/*
 * Wraps one scan result with its time; TimeDiagram looks up its access point's BSSID in the
 * result's registry to get a value.
 */
using System;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    public class ScanResultRecord : Record
    {
        private readonly ScanResult m_Result;

        public ScanResult Result
        {
            get
            {
                return m_Result;
            }
        }

        public ScanResultRecord(DateTime time, ScanResult result)
            : base(time)
        {
            // A null result is rejected, so ToString and TimeDiagram can read Registry without a
            // null check.
            if (null == result)
            {
                throw new ParameterException("result", result);
            }
            m_Result = result;
        }

        public override string ToString()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(Time)
                .And(string.Format("{0} access point(s)", m_Result.Registry.Count));
        }
    }
}
