using System;
using System.Threading;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render {

    /// <summary>
    /// Passes a context object along with each report; the handler must not be null because Report
    /// calls it directly.
    /// </summary>
    public sealed class Progress {
        private readonly ProgressEventHandler m_Handler;
        private readonly CancellationToken m_Token;
        private readonly Object m_Context;

        public CancellationToken Token => m_Token;

        public Object Context => m_Context;

        public Progress(ProgressEventHandler handler, CancellationToken token, Object context = null) {
            m_Handler = handler;
            m_Token = token;
            m_Context = context;
        }

        /// <summary>
        /// Total must be at least zero and done must lie between zero and total, or the event args
        /// constructor throws.
        /// </summary>
        public void Report(Int32 total, Int32 done) {
            ProgressEventArgs e = new ProgressEventArgs(total, done, m_Context);
            m_Handler(this, e);
        }
    }

    public class ProgressEventArgs : EventArgs {
        private readonly Object m_Context;
        private readonly Int32 m_Total;
        private readonly Int32 m_Done;

        /// <summary>
        /// Gets the total count of steps.
        /// </summary>
        /// <value>The total count of steps.</value>
        public Int32 Total => m_Total;

        /// <summary>
        /// Gets the done count of steps.
        /// </summary>
        /// <value>The done count of steps.</value>
        public Int32 Done => m_Done;

        /// <summary>
        /// Gets the percentage of done steps.
        /// </summary>
        /// <value>The percentage of done steps.</value>
        public Double Percentage => 100d * m_Done / m_Total;

        /// <summary>
        /// Gets the context object.
        /// </summary>
        /// <value>The context object.</value>
        public Object Context => m_Context;

        #region Construction
        public ProgressEventArgs(Int32 total, Int32 done, Object context) {
            if (total < 0)
                throw new ParameterException(nameof(total), total);
            if (done < 0 || total < done)
                throw new ParameterException(nameof(done), done);
            m_Total = total;
            m_Done = done;
            m_Context = context;
        }
        #endregion
    }
}
