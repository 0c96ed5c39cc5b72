/*
 * Marks a failed scan by its time alone; Registry adds it through WriteScanError when Scheduler
 * gets no result.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using System;
    using BaseFramework.Core.Exceptions;

    public class ScanErrorRecord : Record
    {
        public ScanErrorRecord(DateTime time) : base(time)
        {
        }

        public override string ToString() => $"{nameof(ScanErrorRecord)}: {this.Time}";
    }
}
