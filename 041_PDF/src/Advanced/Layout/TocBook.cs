using System;
using System.Collections.Generic;

namespace PDF.Advanced.Layout
{
    /// <summary>
    /// The table of contents: one record for the general information, then each zone followed by
    /// its snapshots, in report order.
    /// </summary>
    internal class TocBook
    {
        private readonly List<TocRecord> Records = new List<TocRecord>();

        /// <summary>
        /// Records are found by the zone or snapshot they stand for, so equal captions don't clash.
        /// </summary>
        private readonly Dictionary<object, TocRecord> Owners = new Dictionary<object, TocRecord>();

        public TocBook(Report data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data), Errors.ARGUMENT_IS_NULL);

            Add(data, Lang.ADR_GEN_HEADER_NORMAL, TocRecord.Indentation.Main);

            foreach (var zone in data.Zones)
            {
                Add(zone, string.Format(Lang.ADR_ZN_HEADER_NORMAL, zone.Mark, zone.Name), TocRecord.Indentation.Main);

                foreach (var snapshot in zone.Snapshots)
                    Add(snapshot, string.Format(Lang.ADR_SN_HEADER_NORMAL, zone.Mark, snapshot.Mark, snapshot.Name), TocRecord.Indentation.Sub);
            }
        }

        public int Count => Records.Count;

        public TocRecord this[int index]
        {
            get
            {
                if (index < 0 || Records.Count <= index)
                    throw new ArgumentOutOfRangeException(nameof(index), Errors.INDEX_IS_OUT_OF_RANGE);

                return Records[index];
            }
        }

        public TocRecord GetForGeneral() => Records[0];

        public TocRecord GetForZone(Zone zone) => Get(zone);

        public TocRecord GetForSnapshot(Snapshot snapshot) => Get(snapshot);

        private void Add(object owner, string caption, TocRecord.Indentation indent)
        {
            var record = new TocRecord(caption, indent);
            Records.Add(record);
            Owners.Add(owner, record);
        }

        private TocRecord Get(object owner)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner), Errors.ARGUMENT_IS_NULL);

            TocRecord record;
            if (!Owners.TryGetValue(owner, out record))
                throw new ArgumentException(string.Format(Errors.RECORD_NOT_FOUND_ERROR, owner, Errors.INDEX_IS_OUT_OF_RANGE), nameof(owner));

            return record;
        }
    }
}
