namespace LorlaTo.Core.Scan
{
    using System.Diagnostics;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;

    /// <summary>
    /// <para>Provides the details of scan progress.</para>
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScanDetails
    {
        /// <summary>
        /// Both fields are readonly, so the details are fixed once constructed.
        /// </summary>
        private readonly ScanProgress m_Progress;
        private readonly object m_Context;

        /// <summary>
        /// <para>Gets the progress details.</para>
        /// </summary>
        public ScanProgress Progress
        {
            get
            {
                return this.m_Progress;
            }
        }

        /// <summary>
        /// <para>Gets the context of the scan.</para>
        /// </summary>
        public object Context
        {
            get
            {
                return this.m_Context;
            }
        }

        /// <summary>
        /// <para>Initializes a new instance of the <see cref="ScanDetails" /> class.</para>
        /// </summary>
        /// <param name="progress">The progress details.</param>
        /// <param name="context">The context of the scan.</param>
        /// <exception cref="ParameterException">Argument <paramref name="progress" /> is null.</exception>
        public ScanDetails(ScanProgress progress, object context)
        {
            // Progress is required; context may be null and is stored as given.
            if (progress == null)
                throw new ParameterException(nameof (progress), progress);

            this.m_Progress = progress;
            this.m_Context = context;
        }


        private string GetDebuggerDisplay()
        {
            return (string) DebuggerDisplayHelper.GetDebugName(this);
        }
    }
}
