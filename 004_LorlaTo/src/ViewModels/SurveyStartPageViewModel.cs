/*
 * Builds the survey start page on top of StartPageViewModel by overriding its hooks for opening,
 * importing and combining projects. Selected or combined projects are handed to the parent
 * SurveyViewModel for editing. CreateProjectCardFrom copies a survey project's prototype into a
 * card hierarchy of project, zones and snapshots. Each card object is created with its parent
 * passed to its constructor. CombineProjects wraps its result in a ProjectViewModel, which
 * TryLoadCombinedProject then accepts.
 */
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Localization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Media.Imaging;
using BaseFramework = BaseFramework.Core;

namespace LorlaTo.ViewModels
{
    public class SurveyStartPageViewModel : StartPageViewModel
    {
        /// <summary>
        /// Receives every project this page opens, imports or combines; the constructor guarantees
        /// it is never null.
        /// </summary>
        private readonly SurveyViewModel m_Parent;
        public SurveyStartPageViewModel(SurveyViewModel parent, Action creation)
            : base(AppearanceType.Survey, SurveyConfiguration.ProjectManagement, creation)
        {
            if (parent == null)
                throw new BaseFramework.Exceptions.ParameterException(nameof(parent), parent);
            m_Parent = parent;
        }

        /// <summary>
        /// Reads all data from model.Prototype. The optional element only supplies the favorite
        /// flag and preview seed; without it the card is not a favorite and gets a random seed.
        /// </summary>
        public LorlaTo.Core.Data.Cards.Project CreateProjectCardFrom(ProjectViewModel model, ExplorerElementViewModel element = null)
        {
            var project = new LorlaTo.Core.Data.Cards.Project(Storage);
            var prototype = model.Prototype;
            project.Name = prototype.Name;
            project.Description = prototype.Description;
            project.FilePath = prototype.FilePath;
            project.CreationTime = prototype.CreationTime;
            project.ChangingTime = prototype.ChangingTime;
            project.LastOpeningTime = prototype.LastOpeningTime;

            project.IsFavorite = element != null ? element.IsFavorite : false;
            // Random.Next(0, 100) yields 0 to 99. An element's seed is cast to int and then to
            // uint.
            project.PreviewLayoutTypeSeed = (uint)(element != null ? (int)element.PreviewLayoutTypeSeed : LorlaTo.Root.Default.Random.Next(0, 100));

            foreach (LorlaTo.Core.Data.Survey.Zone zone in prototype.Zones)
            {
                var newZone = new LorlaTo.Core.Data.Cards.Zone(project);
                newZone.Name = zone.Name;
                newZone.Description = zone.Description;
                newZone.CreationTime = zone.CreationTime;
                newZone.ChangingTime = zone.ChangingTime;
                newZone.MapGuid = zone.MapId;
                // The zone thumbnail is the map image fitted into a 500 by 500 box.
                newZone.Slot = new ImageSlot(CreateZoneImage(zone));
                // Map size is the image's pixel size divided by MapScale and rounded. For example,
                // 1000 px at scale 2 gives 500.
                newZone.MapWidth = (int)Math.Round(zone.Map.Image.PixelWidth / zone.MapScale);
                newZone.MapHeight = (int)Math.Round(zone.Map.Image.PixelHeight / zone.MapScale);
                foreach (LorlaTo.Core.Data.Survey.Snapshot snapshot in zone.Snapshots)
                {
                    var newSnapshot = new LorlaTo.Core.Data.Cards.Snapshot(newZone);
                    newSnapshot.Name = snapshot.Name;
                    newSnapshot.Description = snapshot.Description;
                    newSnapshot.CreationTime = snapshot.CreationTime;
                    newSnapshot.ChangingTime = snapshot.ChangingTime;
                    newSnapshot.BeginTime = snapshot.BeginTime;
                    newSnapshot.EndTime = snapshot.EndTime;
                    newSnapshot.DataPointCount = snapshot.DataPointCount;
                    // Each snapshot card is attached to its zone before the zone is added to the
                    // project.
                    newZone.Snapshots.Add(newSnapshot);

                }
                project.Zones.Add(newZone);
            }

            return project;
        }

        private static BitmapSource CreateZoneImage(LorlaTo.Core.Data.Survey.Zone zone)
        {
            return ImageManagement.FitImage(zone.Map.Image, 500, 500, true);
        }

        /// <summary>
        /// On success this reports the prototype's LastOpeningTime. Sample projects send an
        /// analytics event with their name, while other projects send a plain view event. On
        /// failure the base class gets default(DateTime).
        /// </summary>
        protected override bool TryLoadProject(ExplorerElementViewModel element, out DateTime opening)
        {
            if (SurveyViewModel.TryOpenProject(element, out var projectViewModel))
            {
                if (projectViewModel.Prototype.IsSample)
                {
                    Root.Default.Analytics.SampleProjectView(projectViewModel.Prototype.Name);
                }
                else
                {
                    Root.Default.Analytics.ProjectView();
                }
                // Passes false here, whereas combined projects are loaded with true.
                m_Parent.LoadProjectForEdit(projectViewModel, false);
                opening = projectViewModel.Prototype.LastOpeningTime;
                return true;
            }
            else
            {
                opening = default(DateTime);
                return false;
            }
        }

        /// <summary>
        /// The file is always imported. The explorer entry is removed and the list refreshed only
        /// when the feature check returns true.
        /// </summary>
        protected override void TryLoadLegacyProject(ExplorerElementViewModel element)
        {
            m_Parent.ImportProject(element.FilePath);
            
            if (Root.Default.Features.ProjectView(false, this.AppearanceTypeCurrent, false))
            {
                this.ExplorerElements.Remove(element);
                this.ExplorerElements.Refresh();
            }
        }

        protected override object CombineProjects(string name, List<(string, IEnumerable<string>)> list, bool merging, string filepath, CancellationToken token)
        {
            // The cast yields null for any result that is not a survey Project. A null result
            // skips setting the path and returns null.
            var combined = SurveyConfiguration.ProjectManagement.CombineProjects(name, list, merging, token) as LorlaTo.Core.Data.Survey.Project;
            if (combined != null)
            {
                combined.FilePath = filepath;
            }
            return combined == null ? null : new ProjectViewModel(combined);
        }

        protected override bool TryLoadCombinedProject(object o)
        {
            // Only a ProjectViewModel, as produced by CombineProjects, is loaded; any other object
            // returns false.
            if (o is ProjectViewModel viewModel)
            {
                m_Parent.LoadProjectForEdit(viewModel, true);
                return true;
            }
            return false;
        }
    }
}
