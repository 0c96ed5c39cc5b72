using System;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Discover
{
    /// <summary>
    /// describes something is happened with record
    /// </summary>
    public class RecordEventArgs : EventArgs
    {
        #region Variables

        /// <summary>
        /// The record.
        /// </summary>
        private readonly Record m_Record;

        #endregion

        #region Properties

        /// <summary>
        /// record
        /// </summary>
        public Record Record => m_Record;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordEventArgs"/> class.
        /// </summary>
        /// <param name="record">
        /// The record.
        /// </param>
        public RecordEventArgs(Record record)
        {
            // The record is required, so handlers may read Record without a null check.
            if (record == null)
            {
                throw new ParameterException(nameof(record), record);
            }

            // The reference is kept as given, not copied.
            m_Record = record;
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
            // The text depends on the record's own ToString.
            var res = $"{nameof(RecordEventArgs)}: " +
                      $"{nameof(Record)} = {m_Record}";

            return res;
        }

        #endregion Override -- Object
    }
}
