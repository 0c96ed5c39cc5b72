using System.Threading;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Class that manages and calls <see cref="ProgressEventHandler"/> delegate
    /// </summary>
    public sealed class Progress
    {
        /// <summary>
        /// The handler is not null-checked here; Report invokes it directly.
        /// </summary>
        private readonly ProgressEventHandler m_Handler;
        private readonly CancellationToken m_Token;
        private readonly object m_Context;

        /// <summary>
        /// Token that may be used for task cancellation
        /// </summary>
        public CancellationToken Token
        {
            get { return m_Token; }
        }

        /// <summary>
        /// Context object
        /// </summary>
        public object Context
        {
            get { return m_Context; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handler">Event handler that is called periodically by one of the worker threads</param>
        /// <param name="token">Token that may be used for task cancellation</param>
        /// <param name="context">Any context object</param>
        public Progress(ProgressEventHandler handler, CancellationToken token, object context = null)
        {
            m_Handler = handler;
            m_Token = token;
            m_Context = context;
        }

        /// <summary>
        /// Raise the <see cref="ProgressEventHandler"/> event 
        /// </summary>
        /// <param name="total">Number of all tasks to be completed</param>
        /// <param name="done">Number of done tasks</param>
        public void Report(int total, int done)
        {
            // Report arguments pass through ProgressEventArgs validation, so total below zero or
            // done outside 0..total throws before the handler runs.
            ProgressEventArgs e = new ProgressEventArgs(total, done, m_Context);
            // Invoked on the calling thread, which is a worker thread when used as documented, so
            // UI handlers must marshal themselves.
            m_Handler(this, e);
        }
    }
}
