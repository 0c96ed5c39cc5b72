/*
 * Carries the one record that Registry inserted or removed to RecordInserted and RecordRemoved
 * handlers; construction refuses a null record with ParameterException, so Record is never null.
 */
using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Inspector
{
    public class RecordEventArgs : EventArgs
    {
        private readonly Record m_Record;

        public Record Record => this.m_Record;

        public RecordEventArgs(
            Record record)
        {
            if (record == null)
            {
                throw new ParameterException(nameof(record), record);
            }

            this.m_Record = record;
        }

        public override string ToString() => $"{nameof(RecordEventArgs)}: {nameof(Record)} = {this.m_Record}";
    }
}
