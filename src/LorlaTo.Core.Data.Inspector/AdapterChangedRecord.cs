/*
 * A record carrying an adapter description with its time. AccessPointDescription zeroes its RSSI
 * averaging when the description differs, and the exporter writes "adapter change" in the non-time
 * columns.
 */
using System;
using LorlaTo.Core.Data.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    public class AdapterChangedRecord : Record
    {
        private readonly AdapterDescription m_AdapterDescription;

        public AdapterDescription AdapterDescription
        {
            get { return m_AdapterDescription; }
        }

        public AdapterChangedRecord(DateTime time, AdapterDescription description)
            : base(time)
        {
            m_AdapterDescription = description;
        }

        public override string ToString()
        {
            return String.Format("{0}: {1} :: {2}", "AdapterChangedRecord", Time, m_AdapterDescription);
        }
    }
}
