using System;
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Discover
{
    /// <summary>
    /// describes how new record is added
    /// </summary>
    public class RecordAddedEventArgs : EventArgs
    {
        #region Variables

        /// <summary>
        /// The record.
        /// </summary>
        private readonly Record m_Record;

        /// <summary>
        /// The new access point descriptions.
        /// </summary>
        private readonly List<IAccessPointDescription> m_NewAccessPointDescriptions;

        /// <summary>
        /// The old bssids.
        /// </summary>
        private readonly List<Mac> m_OldBssids;

        #endregion

        #region Properties

        /// <summary>
        /// record
        /// </summary>
        public Record Record => m_Record;

        /// <summary>
        /// access points, added to record
        /// </summary>
        public IReadOnlyCollection<IAccessPointDescription> NewAccessPointDescriptions
            => m_NewAccessPointDescriptions;

        /// <summary>
        /// access points' bssids, whom information is changed
        /// </summary>
        public IReadOnlyCollection<Mac> OldBssids => m_OldBssids;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordAddedEventArgs"/> class.
        /// </summary>
        /// <param name="record">
        /// The record.
        /// </param>
        /// <param name="descriptions">
        /// The descriptions.
        /// </param>
        /// <param name="removed">
        /// The removed.
        /// </param>
        /// <exception cref="ParameterException">
        /// </exception>
        public RecordAddedEventArgs(
            Record record, IReadOnlyCollection<IAccessPointDescription> descriptions, IReadOnlyCollection<Mac> removed)
        {
            // Every argument is required; empty collections are accepted, but null ones are
            // rejected before any field is set.
            if (record == null)
            {
                throw new ParameterException(nameof(record), record);
            }

            if (descriptions == null)
            {
                throw new ParameterException(nameof(descriptions), descriptions);
            }

            if (removed == null)
            {
                throw new ParameterException(nameof(removed), removed);
            }

            m_Record = record;
            // Elements are copied into a private list, so later changes to the caller's collection
            // don't reach subscribers. The capacity is taken from the incoming count.
            m_NewAccessPointDescriptions = new List<IAccessPointDescription>(descriptions.Count);

            foreach (var description in descriptions)
            {
                // A null element rejects the whole set. The exception names the collection, not
                // the element's position.
                if (description == null)
                {
                    throw new ParameterException(nameof(descriptions), descriptions);
                }

                m_NewAccessPointDescriptions.Add(description);
            }

            // Unlike the descriptions, the removed addresses are copied without a per-element null
            // check.
            m_OldBssids = new List<Mac>(removed);
        }

        #endregion Constructor

        #region Override -- Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Only counts are printed for the collections, so the text stays short however many
            // access points a scan finds.
            var res = $"{nameof(RecordAddedEventArgs)}: " +
                      $"{nameof(Record)} = {m_Record} :: " +
                      $"{m_NewAccessPointDescriptions.Count} new description(s) :: " +
                      $"{m_OldBssids.Count} old bssid(s)";

            return res;
        }

        #endregion Override -- Object
    }
}
