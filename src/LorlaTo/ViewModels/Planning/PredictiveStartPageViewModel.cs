/*
 * Start-page view model for planning projects that passes opening, legacy import, combining and
 * detail saving on to the owning PredictiveViewModel and its static helpers. Combining happens in
 * two steps: CombineProjects builds a project and returns a tuple of view model, detection flag
 * and file bytes, and TryLoadCombinedProject unpacks that tuple to apply wall materials and open
 * the project.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveStartPageViewModel : StartPageViewModel
    {
        private readonly PredictiveViewModel m_Parent;

        public PredictiveStartPageViewModel(PredictiveViewModel parent, Action creation)
            : base(AppearanceType.Planning, App.PlanningProjectManagement, creation)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            m_Parent = parent;
        }

        /// <summary>
        /// Analytics are recorded, sample or regular, before the project loads for editing. opening
        /// holds the project's last opening time on success and the default DateTime otherwise.
        /// </summary>
        protected override bool TryLoadProject(ExplorerElementViewModel element, out DateTime opening)
        {
            var stating = false;
            var master = new Action<ProjectViewModel>((m) =>
            {
                if (m.Prototype.IsSample)
                {
                    App.Analytics.SampleProjectView(m.Prototype.Name);
                }
                else
                {
                    App.Analytics.ProjectView();
                }
                m_Parent.LoadProjectForEdit(m);
            });
            opening = default(DateTime);

            if (m_Parent.TryOpenProject(element, master, out var data))
            {
                opening = data.Prototype.LastOpeningTime;
                stating = true;
            }
            return stating;
        }

        protected override void TryLoadLegacyProject(ExplorerElementViewModel element)
        {
            m_Parent.ImportProject(element.FilePath);

            // The imported entry leaves the explorer list only when this feature check returns
            // true.
            if (App.Features.ProjectView(false, AppearanceTypeCurrent, false))
            {
                ExplorerElements.Remove(element);
                ExplorerElements.Refresh();
            }
        }

        protected override object CombineProjects(string name, IEnumerable<(ProjectBase, IEnumerable<string>, IEnumerable<string>)> list, bool merging, string filepath, CancellationToken token)
        {
            // On success the project takes the target file path and is marked changed, and wall
            // materials and router models are loaded; on failure a tuple with a null view model is
            // returned, which TryLoadCombinedProject rejects.
            var project = App.PlanningProjectManagement.CombineProjects(name, list, merging, token) as Core.Data.Planning.Project;

            if (project != null)
            {
                project.FilePath = filepath;
                project.MarkAsChanged(DateTime.UtcNow);
                var version = new Version();
                var detected = PredictiveViewModel.LoadingWallMaterials(project, ref version, out var file, true);
                PredictiveViewModel.LoadingRouterModels(project, true);
                var viewmodel = new ProjectViewModel(project);
                return (viewmodel, detected, file);
            }

            return (default(ProjectViewModel), false, default(byte[]));
        }

        protected override bool TryLoadCombinedProject(object o)
        {
            bool result;

            // All three slots must have the expected types and the view model must be non-null;
            // otherwise the result is false.
            if ((o is ITuple tuple) && (tuple.Length == 3) && (tuple[0] is ProjectViewModel viewmodel) && (tuple[1] is bool detected) && (tuple[2] is byte[] file) && (viewmodel != null))
            {
                var version = new Version();

                if (detected)
                {
                    // version is passed by reference and stored as WallMaterialInfoSkipped even
                    // when no update runs.
                    PredictiveViewModel.UpdatedWallMaterials(viewmodel, file, ref version);
                }
                viewmodel.Prototype.WallMaterialInfoSkipped = version;
                m_Parent.LoadProjectForEdit(viewmodel);
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        protected override bool TryOpenProjectForDetails(ExplorerElementViewModel element, out ProjectBase project)
        {
            return m_Parent.TryOpenProjectForDetails(element, out project);
        }

        protected override bool TrySaveProjectForDetails(ProjectBase instance)
        {
            bool result;

            // Projects with deferred scan data save only their details metadata; all others get a
            // full save.
            if (instance.HasDeferredScanData)
            {
                result = PredictiveViewModel.TrySaveProjectDetailsMetadata(instance);
            }
            else
            {
                result = PredictiveViewModel.TrySaveProject(instance, false);
            }
            return result;
        }

        protected override void CheckForUpdates()
        {
            m_Parent.Parent.Updater.CheckForUpdatesCommand?.Execute(null);
        }

    }
}
