/*
 * Marks a failed scan at a given time; TimeDiagram drops its line to the minimum when it reads
 * one.
 */
using System;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
    public class ScanErrorRecord : Record
    {
        public ScanErrorRecord(DateTime time)
            :base(time)
        {
        }

        public override string ToString()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(Time);
        }
    }
}
