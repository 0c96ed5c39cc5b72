using System;

namespace LorlaTo.Survey
{
    /// <summary>
    /// Carries the sample project type the user asked for.
    /// </summary>
    public class SampleProjectTypeEventArgs : EventArgs
    {
        private readonly SampleProjectType m_Type;

        public SampleProjectType Type { get { return m_Type; } }

        public SampleProjectTypeEventArgs(SampleProjectType type) { m_Type = type; }
    }
}
