using System;

namespace LorlaTo.ViewModels.Inspector
{
    /// <summary>
    /// Records of an access point, newest first: new records are inserted at the top, history
    /// batches appended below, and old records removed from the bottom.
    /// </summary>
    public class InspectorRecordCollection : InspectorChartElementCollection<RecordViewModel>
    {
        /// <summary>
        /// Removes the records made at or before the given time.
        /// </summary>
        public void RemoveThrough(DateTime time)
        {
            CheckReentrancy();
            var count = Items.Count;
            while (0 < Items.Count && Items[Items.Count - 1].Prototype.Time <= time)
            {
                Items.RemoveAt(Items.Count - 1);
            }

            if (count != Items.Count)
            {
                RaiseReset();
            }
        }
    }
}
