/*
 * Event data that carries one ProjectViewModel and shows it in its ToString for debugging.
 */
using System;
using BaseFramework.Diagnostics;

namespace LorlaTo.ViewModels.Planning
{
    public class ProjectViewModelEventArgs : EventArgs
    {
        private readonly ProjectViewModel m_Project;

        public ProjectViewModel Project => m_Project;


        public ProjectViewModelEventArgs(ProjectViewModel project)
        {
            m_Project = project;
        }

        public override string ToString()
        {
            // Appends the project to the debug name of this event data.
            return DebuggerDisplayHelper.GetDebugName(this).And(m_Project);
        }
    }
}
