/*
 * Provides the survey version of the start page by plugging survey behaviour into
 * StartPageViewModel's hooks. It passes the Survey appearance and the survey project management to
 * the base class. Opening, importing, detail loading and combined loading are delegated to the
 * parent SurveyViewModel, while saving goes through SurveyViewModel's static methods. The scan
 * options factory and display settings are kept only to wrap combined projects in ProjectViewModel
 * instances.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;
using LorlaTo.Base;
using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Models;
using LorlaTo.ViewModels;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.ViewModels.Survey
{
    public class SurveyStartPageViewModel : StartPageViewModel
    {
        #region Private Fields

        private readonly SurveyViewModel m_Parent;
        private readonly SurveyScanOptionsFactory m_ScanOptionsFactory;
        private readonly ISurveyDisplaySettings m_DisplaySettings;

        #endregion

        #region Ctors

        public SurveyStartPageViewModel(SurveyViewModel parent, Action creation, SurveyScanOptionsFactory scanOptionsFactory, ISurveyDisplaySettings displaySettings) : base(AppearanceType.Survey, App.SurveyProjectManagement, creation)
        {
            // All three dependencies are checked and rejected with ParameterException; the
            // creation action is passed to the base constructor as it is.
            if (parent is null)
                throw new ParameterException(nameof(parent), parent);

            if (scanOptionsFactory is null)
                throw new ParameterException(nameof(scanOptionsFactory), scanOptionsFactory);

            if (displaySettings is null)
                throw new ParameterException(nameof(displaySettings), displaySettings);

            m_Parent = parent;
            m_ScanOptionsFactory = scanOptionsFactory;
            m_DisplaySettings = displaySettings;
        }

        #endregion

        #region Protected Methods

        protected override bool TryLoadProject(ExplorerElementViewModel element, out DateTime opening)
        {
            var rc = false;
            // Records a sample-project view by name or a plain project view, then opens the
            // project for editing with both flags false. Combined projects use true, true instead.
            var callback = new Action<ProjectViewModel>(m =>
            {
                if (m.Prototype.IsSample)
                    App.Analytics.SampleProjectView(m.Prototype.Name);

                else
                    App.Analytics.ProjectView();

                m_Parent.LoadProjectForEdit(m, false, false);
            });

            // Stays DateTime's default value when opening fails, so callers must check the return
            // value before using it.
            opening = default;
            if (m_Parent.TryOpenProject(element, callback, out var project))
            {
                opening = project.Prototype.LastOpeningTime;
                rc = true;
            }

            return rc;
        }

        protected override void TryLoadLegacyProject(ExplorerElementViewModel element)
        {
            m_Parent.ImportProject(element.FilePath);

            // The entry is removed from the explorer list and the list refreshed only when this
            // feature check passes; otherwise the legacy entry remains listed after the import.
            if (App.Features.ProjectView(false, this.AppearanceTypeCurrent, false))
            {
                this.ExplorerElements.Remove(element);
                this.ExplorerElements.Refresh();
            }
        }

        protected override object CombineProjects(string name,
            IEnumerable<(ProjectBase Origin, IEnumerable<string> Levels, IEnumerable<string> Areas)> list, bool merging, string filepath, System.Threading.CancellationToken token)
        {
            ProjectViewModel viewModel = null;
            // Only a survey Project result is wrapped; any other result, including none, makes
            // this method return null.
            if (((ProjectManagementBase)App.SurveyProjectManagement).CombineProjects(name, list, merging, token) is LorlaTo.Core.Data.Survey.Project result)
            {
                // The target path is set on the core project before it is wrapped.
                result.FilePath = filepath;
                viewModel = new ProjectViewModel(result, m_ScanOptionsFactory, m_DisplaySettings);
            }

            return viewModel;
        }

        protected override bool TryLoadCombinedProject(object o)
        {
            // A null or non-ProjectViewModel argument is rejected with false.
            if (o is ProjectViewModel viewModel)
            {
                m_Parent.LoadProjectForEdit(viewModel, true, true);
                return true;
            }

            return false;
        }

        protected override bool TryOpenProjectForDetails(ExplorerElementViewModel element, out LorlaTo.Core.Data.Projects.ProjectBase project)
        {
            return m_Parent.TryOpenProjectForDetails(element, out project);
        }

        protected override bool TrySaveProjectForDetails(LorlaTo.Core.Data.Projects.ProjectBase instance)
        {
            var rc = false;
            // Projects with deferred scan data save only their details metadata; all others go
            // through a full save with the false flag.
            if (instance.HasDeferredScanData)
                rc = SurveyViewModel.TrySaveProjectDetailsMetadata(instance);
            else
                rc = SurveyViewModel.TrySaveProject(instance, false);
            return rc;
        }

        protected override void CheckForUpdates()
        {
            // When the updater exposes no command, the null-conditional call skips the check
            // silently.
            m_Parent.Parent.Updater.CheckForUpdatesCommand?.Execute(null);
        }

        #endregion
    }
}
