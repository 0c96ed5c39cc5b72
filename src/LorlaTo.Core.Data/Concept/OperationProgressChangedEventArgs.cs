/*
 * Immutable event data for the progress of a long operation: the total step count, the steps done,
 * their ratio and an optional tag object. The constructor rejects a negative total and a done
 * count outside 0 to total. The debugger shows all three figures.
 */
using System;
using System.Diagnostics;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Data.Concept
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class OperationProgressChangedEventArgs<TObject> : EventArgs where TObject : class
    {
        private readonly int m_Total;
        private readonly int m_Done;
        private readonly double m_ProgressPercentage;
        private readonly TObject m_Tag;

        public int Total { get { return m_Total; } }
        public int Done { get { return m_Done; } }
        public double ProgressPercentage { get { return m_ProgressPercentage; } }
        public TObject Tag { get { return m_Tag; } }

        #region Constructors

        public OperationProgressChangedEventArgs(int total, int done, TObject tag = null)
        {
            if ( total < 0 )
            {
                throw new ParameterException(nameof(total), total);
            }
            if ( done < 0 || total < done )
            {
                throw new ParameterException(nameof(done), done);
            }

            m_Total = total;
            m_Done = done;
            // This is a fraction, not a percentage: 3 of 4 gives 0.75, which the debugger display
            // formats to one decimal as 0.8.
            m_ProgressPercentage = (double)m_Done / m_Total;
            m_Tag = tag;
        }

        #endregion

        #region Service methods

        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: {1} = {2} :: {3} = {4} :: {5} = {6:#0.#}",
                nameof(OperationProgressChangedEventArgs<TObject>),
                nameof(Total), Total,
                nameof(Done), Done,
                nameof(ProgressPercentage), ProgressPercentage
                );
        }

        #endregion
    }
}
