using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary> 
    /// Event arguments for <see cref="ProgressEventHandler"/> delegate
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        private readonly Object m_Context;
        private readonly Int32 m_Total;
        private readonly Int32 m_Done;

        /// <summary>
        /// Total work items
        /// </summary>
        public Int32 Total
        {
            get { return m_Total; }
        }

        /// <summary>
        /// Done tasks
        /// </summary>
        public Int32 Done
        {
            get { return m_Done; }
        }

        /// <summary>
        /// Percentage of done work
        /// </summary>
        public Double Percentage
        {
            // Range is 0..100 given the constructor checks. With total 0 and done 0 this yields
            // NaN (0/0 in double), not an exception.
            get { return 100.0 * m_Done / m_Total; }
        }

        /// <summary>
        /// Context object
        /// </summary>
        public Object Context
        {
            get { return m_Context; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="total"/> is less than 0</exception>
        /// <exception cref="ParameterException"><paramref name="done"/> is less than 0 or greater than <paramref name="total"/></exception>
        /// <param name="total">Number of all work items</param>
        /// <param name="done">Number of done work items</param>
        /// <param name="context">Any context object</param>
        public ProgressEventArgs(Int32 total, Int32 done, Object context)
        {
            if (total < 0) throw new ParameterException(nameof(total), total);
            // Also rejects done greater than total, keeping Percentage at or below 100.
            if (done < 0 || total < done) throw new ParameterException(nameof(done), done);

            m_Total = total;
            m_Done = done;
            m_Context = context;
        }
    }
}
