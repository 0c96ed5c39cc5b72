/*
 * Builds the predictive start page's project cards and opens projects for editing. A card is a
 * lightweight copy of a loaded project: its metadata, plus one zone per map with a thumbnail and
 * scaled map size, plus a summary of each snapshot. Opening a normal or combined project ends by
 * handing the project's view model to the parent's LoadProjectForEdit; legacy projects go through
 * the parent's ImportProject. Combining takes two steps: CombineProjects returns a three-item
 * tuple (ProjectViewModel, bool, byte[]), and TryLoadCombinedProject accepts only that exact
 * shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Data.Projects;
using static LorlaTo.Core.ImageManagement;
using LorlaTo.Views.Controls;
using static System.Math;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// The view model for "Start Page: Predictive" view
    /// </summary>
    public class PredictiveStartPageViewModel : StartPageViewModel
    {
        /// <summary>
        /// Parent for ViewModel
        /// </summary>
        private readonly PredictiveViewModel m_Parent;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent for ViewModel</param>
        /// <param name="creation">Action which create new function</param>
        public PredictiveStartPageViewModel(PredictiveViewModel parent, Action creation)
            : base(AppearanceType.Predictive, PredictiveConfiguration.ProjectManagement, creation)
        {
            // The parent is stored for later use when opening and importing projects, so a null
            // parent is rejected at construction.
            if (parent == null)
                throw new ParameterException("parent", parent);

            this.m_Parent = parent;
        }

        /// <summary>
        /// Projet to card
        /// </summary>
        public Project CreateProjectCardFrom(ProjectViewModel model, ExplorerElementViewModel element = null)
        {
            // The favorite flag and the preview layout seed are kept from the explorer element
            // when one is given. Without an element the card is not a favorite and gets a random
            // seed; Random.Next(0, 100) excludes the upper bound, so the seed falls between 0 and
            // 99.
            Project project = new Project(this.Storage)
            {
                Name = model.Prototype.Name,
                Description = model.Prototype.Description,
                FilePath = model.Prototype.FilePath,
                CreationTime = model.Prototype.CreationTime,
                ChangingTime = model.Prototype.ChangingTime,
                LastOpeningTime = model.Prototype.LastOpeningTime,
                IsFavorite = element != null ? element.IsFavorite : false,
                PreviewLayoutTypeSeed = (element != null) ? element.PreviewLayoutTypeSeed : (uint)Root.Default.Random.Next(0, 100)
            };
            foreach (Core.Data.Predictive.Zone data in model.Prototype.Zones)
            {
                // The map size is the image's pixel size divided by MapScale, rounded to the
                // nearest integer. For example, a 2000×1500 pixel map at scale 4 gives 500×375.
                Zone zone = new Zone(project)
                {
                    Name = data.Name,
                    Description = data.Description,
                    CreationTime = data.CreationTime,
                    ChangingTime = data.ChangingTime,
                    MapGuid = data.MapId,
                    Slot = new ImageSlot(CreateZoneImage(data)),
                    MapWidth = (int)Round(data.Map.Image.PixelWidth / data.MapScale),
                    MapHeight = (int)Round(data.Map.Image.PixelHeight / data.MapScale)
                };
                // A card snapshot keeps only its metadata and the number of routers, which is
                // stored as AccessPointCount.
                foreach (Core.Data.Predictive.Snapshot snapshot in data.Snapshots)
                {
                    Core.Data.Cards.Snapshot cardSnapshot = new Core.Data.Cards.Snapshot(zone)
                    {
                        Name = snapshot.Name,
                        Description = snapshot.Description,
                        CreationTime = snapshot.CreationTime,
                        ChangingTime = snapshot.ChangingTime,
                        AccessPointCount = snapshot.Routers.Count
                    };
                    zone.Snapshots.Add(cardSnapshot);
                }

                project.Zones.Add(zone);
            }
            // If no wall-material version was skipped, an empty Version is stored, whose string
            // form is "0.0".
            project.ExtraParameters.Set("SkippingWallMaterialVersion", (model.WallMaterialInfoSkipped ?? new Version()).ToString());
            // This flag defaults to true when the prototype or its value is missing.
            project.ExtraParameters.Set("IsOpenWarningAddingBand", (model?.Prototype?.IsOpenWarningAddingBand ?? true).ToString());

            return project;
        }

        /// <summary>
        /// Method to create zone image
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource CreateZoneImage(Core.Data.Predictive.Zone zone)
        {
            // The thumbnail is the map fitted into a 500×500 box. Walls, if there are any, are
            // drawn over it.
            System.Windows.Media.Imaging.BitmapSource image = zone.Map.Image.FitImage(500, 500, true);
            if (zone.Walls.Count > 0)
            {
                // The ratio scales wall coordinates and widths to the thumbnail, relative to the
                // map's longer edge. For example, a 2000×1000 map at scale 1 gives a ratio of
                // 0.25, so a wall point at (400, 200) is drawn at (100, 50).
                var maxMapEdge = Math.Max(zone.Map.Image.PixelWidth, zone.Map.Image.PixelHeight);
                var ratio = (float)(zone.MapScale * 500 / maxMapEdge);

                var mapAggregator = new MapViewAggregationTool();
                foreach (var wall in zone.Walls)
                {
                    var element = new MapViewWallElement(
                        wall.Id, new Point(wall.Begin.X * ratio, wall.Begin.Y * ratio), wall.Type, wall.Width * ratio)
                    {
                        EndPoint = new Point(wall.End.X * ratio, wall.End.Y * ratio),
                        Bend = wall.Bend,
                        VerticalOrientation = wall.VerticalOrientation,
                        HorizontalOrientation = wall.HorizontalOrientation,
                        Color = Painter.GetDrawingElementColor(wall.Color)
                    };

                    mapAggregator.Elements.Add(element);
                }

                // Each entry groups walls that meet at one joint, paired with the joint type to
                // apply to each wall.
                var list = new List<Dictionary<MapViewWallElement, JointType>>();

                foreach (var join in zone.WallJoints)
                {
                    var dictioanry = new Dictionary<MapViewWallElement, JointType>();
                    foreach (var joint in join)
                    {
                        // A joint entry is kept only if its wall was added as an element above and
                        // its value is a defined JointType. The lookup matches walls by Id.
                        if (mapAggregator.Elements.Any(el => el is MapViewWallElement x && x.Id == joint.Key.Id) &&
                            Enum.IsDefined(typeof(JointType), joint.Value))
                        {
                            dictioanry.Add(mapAggregator.Elements.FirstOrDefault(el => el is MapViewWallElement y && y.Id == joint.Key.Id) as
                                MapViewWallElement, (JointType)joint.Value);
                        }
                    }

                    // A group with fewer than two valid walls has nothing to join, so it is
                    // dropped.
                    if (dictioanry.Count > 1)
                    {
                        list.Add(dictioanry);
                    }
                }
                
                // Wall corners are computed from the collected joint groups before the elements
                // are rendered onto the fitted image.
                MapViewWallJoints.SetWallsCorners(mapAggregator.Elements.ToList(), list);

                return mapAggregator.RenderOnBitmap(image);
            }
            else
            {
                // With no walls, the fitted map image is returned as it is.
                return image;
            }

        }

        /// <summary>
        /// Open project in edited mode
        /// </summary>
        /// <param name="element">Project</param>
        /// <param name="opening">openind time</param>
        /// <returns>true if project opened</returns>
        protected override bool TryLoadProject(ExplorerElementViewModel element, out DateTime opening)
        {
            // After a successful open, analytics records a sample-project view (with the project's
            // name) or a regular view. The project is then loaded for editing.
            if (PredictiveViewModel.TryOpenProject(element, out ProjectViewModel viewModel))
            {
                if (viewModel.Prototype.IsSample)
                {
                    Root.Default.Analytics.SampleProjectView(viewModel.Prototype.Name);
                }
                else
                {
                    Root.Default.Analytics.ProjectView();
                }
                
                m_Parent.LoadProjectForEdit(viewModel);
                // The reported opening time is read from the prototype after the project has been
                // loaded for editing.
                opening = viewModel.Prototype.LastOpeningTime;
                return true;
            }
            else
            {
                // On failure the out value is default(DateTime) and nothing is loaded.
                opening = default;
                return false;
            }
        }

        /// <summary>
        /// Open legacy project
        /// </summary>
        /// <param name="element">Project</param>
        protected override void TryLoadLegacyProject(ExplorerElementViewModel element)
        {
            // The legacy file is imported through the parent. The explorer entry is removed and
            // the list refreshed only if the feature check returns true.
            m_Parent.ImportProject(element.FilePath);
            if (Root.Default.Features.ProjectView(false, AppearanceTypeCurrent, false))
            {
                ExplorerElements.Remove(element);
                ExplorerElements.Refresh();
            }
        }

        /// <summary>
        /// Combine projects to one
        /// </summary>
        /// <param name="name">New combined project name</param>
        /// <param name="list">List of project to combine</param>
        /// <param name="merging">Option combine or merge </param>
        /// <param name="filepath">New combined project file path</param>
        protected override object CombineProjects(string name, List<(string, IEnumerable<string>)> list, bool merging, string filepath, CancellationToken token)
        {
            // The as-cast yields null if the combine step returns nothing or a different project
            // type; in that case the failure tuple below is returned.
            Core.Data.Predictive.Project project = PredictiveConfiguration.ProjectManagement.CombineProjects(name, list, merging, token) as Core.Data.Predictive.Project;

            if (project != null)
            {
                project.FilePath = filepath;
                // The combined project gets the target file path and is marked as changed at the
                // current UTC time.
                project.MarkAsChanged(DateTime.UtcNow);

                var updatedWallVersion = new Version();
                // The wall-material state and data are carried in the returned tuple, so
                // TryLoadCombinedProject can apply them later.
                var state = PredictiveViewModel.LoadingWallMaterials(project, ref updatedWallVersion, out var data);

                PredictiveViewModel.LoadingRouterModels(project);

                return (new ProjectViewModel(project), state, data);
            }
            // The failure tuple is (null, false, null). TryLoadCombinedProject rejects it because
            // a null first item fails the type check.
            return (default(ProjectViewModel), false, default(byte[]));
        }

        /// <summary>
        /// Open combinrd project
        /// </summary>
        /// <param name="o">Combined project, wall materials state and data </param>
        /// <returns>true if combined project opened</returns>
        protected override bool TryLoadCombinedProject(object o)
        {
            // The object must be a three-item tuple of ProjectViewModel, bool and byte[]. A null
            // byte array also fails the check, so nothing is loaded.
            if (o is ITuple tuple && tuple.Length == 3 && tuple[0] is ProjectViewModel viewModel && tuple[1] is bool state &&
                tuple[2] is byte[] data && viewModel != null)
            {
                var updatedWallVersion = new Version();
                // Wall materials are updated only when the combine step reported a true state.
                // Otherwise the view model keeps an empty Version as its skipped wall-material
                // version.
                if (state)
                {
                    PredictiveViewModel.UpdatedWallMaterials(viewModel, data, ref updatedWallVersion);
                }
                viewModel.WallMaterialInfoSkipped = updatedWallVersion;
                m_Parent.LoadProjectForEdit(viewModel);
                return true;
            }
            else return false;
        }
    }
}
