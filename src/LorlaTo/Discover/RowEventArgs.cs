using System;

namespace LorlaTo.Discover
{
    /// <summary>Provides data for the events of a <see cref="Dashboard"/> row.</summary>
    public class RowEventArgs : EventArgs
    {
        /// <summary>Gets the row the event refers to.</summary>
        public Row Row { get; }

        /// <summary>Initializes a new instance of the <see cref="RowEventArgs"/> class.</summary>
        public RowEventArgs(Row row)
        {
            Row = row;
        }
    }
}
