/*
 * Defines the handler delegate and argument type used to pass a SurveyProject with an event. The
 * arguments only hold the project given at construction, which is not checked for null.
 */
using System;

namespace LorlaTo.ViewModels
{
    public delegate void SurveyProjectEventHandler(object sender, SurveyProjectEventArgs args);

    public class SurveyProjectEventArgs : EventArgs
    {
        private readonly SurveyProject m_Project;

        public SurveyProject Project
        {
            get
            {
                return m_Project;
            }
        }

        public SurveyProjectEventArgs(SurveyProject project)
        {
            m_Project = project;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", "SurveyProjectEventArgs", m_Project);
        }
    }
}
