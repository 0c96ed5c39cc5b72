using System;

namespace LorlaTo.Survey
{
    /// <summary>
    /// Delegate for sample project's event(s).
    /// </summary>
    public delegate void SampleProjectEventHandler(object sender, SampleProjectEventArgs args);
}
