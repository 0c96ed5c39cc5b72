/*
 * Base class for pages owned by a MainViewModel. It holds a required parent, a CanChangeActivity
 * flag that starts true, and a caption postfix that starts empty; both raise change notifications
 * when set. Every project, export, zoom and activity member is virtual and does nothing or returns
 * a fixed default (false, true or an empty sequence). A derived page therefore overrides only the
 * operations it supports.
 */
using System.Collections.Generic;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    public abstract class MainPageViewModel : ViewModel
    {
        private readonly MainViewModel m_Parent;
        private bool m_CanChangeActivity;
        private string m_CaptionPostfix;

        public MainViewModel Parent
        {
            get { return m_Parent; }
        }

        public bool CanChangeActivity
        {
            get { return m_CanChangeActivity; }
            protected set
            {
                if (m_CanChangeActivity != value)
                {
                    m_CanChangeActivity = value;
                    RaisePropertyChangedEvent(nameof(CanChangeActivity));
                }
            }
        }

        public string CaptionPostfix
        {
            get { return m_CaptionPostfix; }
            protected set
            {
                if (m_CaptionPostfix != value)
                {
                    m_CaptionPostfix = value;
                    RaisePropertyChangedEvent(nameof(CaptionPostfix));
                }
            }
        }

        public virtual bool IsProjectSupportEnabled
        {
            get { return false; }
        }

        public virtual bool HasLoadedProject
        {
            get { return false; }
        }

        public virtual bool CanSaveProject
        {
            get { return false; }
        }

        public virtual bool CanExportProject
        {
            get { return false; }
        }

        public virtual bool CanExportMap
        {
            get { return false; }
        }

        public virtual bool CanExportReport
        {
            get { return false; }
        }

        public virtual bool CanOpenProjectDetails
        {
            get { return false; }
        }

        public virtual bool IsBusy
        {
            get { return false; }
        }

        /// <summary>
        /// A null parent throws ParameterException. The constructor writes the fields directly, so
        /// no change notifications are raised for the initial values.
        /// </summary>
        protected MainPageViewModel(MainViewModel parent)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            m_Parent = parent;

            m_CanChangeActivity = true;
            m_CaptionPostfix = string.Empty;
        }

        /// <summary>
        /// Returns an empty sequence rather than null, so callers can enumerate it without a null
        /// check.
        /// </summary>
        public virtual IEnumerable<string> GetSupportedExtensions()
        {
            yield break;
        }

        public virtual void OpenProjectDetails()
        {
        }

        public virtual void CreateProject()
        {
        }

        public virtual void ImportProject(string filepath)
        {
        }

        public virtual void SaveProject()
        {
        }

        public virtual void ExportProject()
        {
        }

        public virtual void ExportMap()
        {
        }

        public virtual void ExportReport()
        {
        }

        /// <summary>
        /// Returns true by default; an override can return false.
        /// </summary>
        public virtual bool CloseProject()
        {
            return true;
        }

        public virtual void ZoomIn()
        {
        }

        public virtual void ZoomOut()
        {
        }

        public virtual void Fit()
        {
        }

        public virtual void ChangeActivityState(bool active)
        {
        }

        /// <summary>
        /// Appends an asterisk when there are unsaved changes. Example: ("Site", true) gives
        /// "Site*" and ("Site", false) gives "Site". A null name returns null whatever the flag.
        /// </summary>
        protected string BuildCaptionPostfixForProjectParameters(string name, bool hasChanges = false)
        {
            return name != null && hasChanges ? name + "*" : name;
        }
    }
}
