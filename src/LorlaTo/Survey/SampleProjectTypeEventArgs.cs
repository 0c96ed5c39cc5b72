using System;

namespace LorlaTo.Survey
{
    /// <summary>
    /// Event data that carries a chosen sample project type.
    /// </summary>
    public class SampleProjectTypeEventArgs : EventArgs
    {
        /// <summary>
        /// The sample project chosen.
        /// </summary>
        public SampleProjectType ProjectType { get; }

        public SampleProjectTypeEventArgs(SampleProjectType projectType)
        {
            ProjectType = projectType;
        }
    }
}
