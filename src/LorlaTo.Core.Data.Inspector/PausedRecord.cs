/*
 * A record that carries only its time; the exporter writes "pause" in its non-time columns.
 */
using System;

namespace LorlaTo.Core.Data.Inspector
{
    public class PausedRecord : Record
    {
        public PausedRecord(DateTime time) : base(time)
        {}

        public override string ToString()
        {
            return String.Format("{0}: {1}", "PausedRecord", Time);
        }
    }
}
