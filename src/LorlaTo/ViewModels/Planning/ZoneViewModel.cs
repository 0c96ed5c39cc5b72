/*
 * Ties one planning zone (a Zone model) to its map canvas, walls, joints, router markers and
 * snapshot view models. The constructor builds all of these from the model and only then
 * subscribes to events, so the initial load is not taken for user edits. After that, edits drawn
 * on the canvas become undo/redo actions on the zone's History. Model changes, including undo and
 * redo, are mirrored back into m_Walls, the wall tool's joints and the markers. Model coordinates
 * are multiplied by MapScale for the canvas and divided by it on the way back. EditCommand saves a
 * wall copy that RestoreWalls can bring back later.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BaseFramework;
using BaseFramework.ViewModels;
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Base.Enums;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Views.Planning;
using Material = LorlaTo.Core.Data.Projects.Material;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;
using Vector = System.Windows.Vector;

namespace LorlaTo.ViewModels.Planning
{
    public class ZoneViewModel : ZoneBaseViewModel
    {
        #region Variables
        /// <summary>
        /// Set only at the end of Dispose. Once it is true, the commands turn into no-ops and most
        /// public accessors and methods throw ObjectDisposedException.
        /// </summary>
        private                 bool                                                                                        m_IsDisposed;
        /// <summary>
        /// Holds one view model per Snapshot in Prototype.Snapshots. Snapshots_Changed keeps it in
        /// step, and Data_PropertyChanged uses it to map the model's SnapshotCurrent to a view
        /// model.
        /// </summary>
        private readonly        ObservableCollection<SnapshotViewModel>                                                     m_Snapshots;
        private                 MapViewWallTool                                                                             m_MapViewWallTool;
        private                 MapViewRulerTool                                                                            m_MapViewRulerTool;
        private                 MapViewRouterTool                                                                           m_MapViewRouterTool;
        private                 MapViewVisualizationTool                                                                    m_MapViewVisualizationTool;
        private readonly        MapViewPlanningElement                                                                      m_MapViewPlanningElement;
        private readonly        ObservableCollection<WallViewModel>                                                         m_Walls;
        private                 WallsCollectionViewModel                                                                    m_WallsCurrent;
        /// <summary>
        /// Holds detached copies of the walls and joint groups, taken by SaveInitialWalls when
        /// editing starts. RestoreWalls copies them again, so one saved state can be restored more
        /// than once. The Wall objects here are owned by this view model and are disposed with it.
        /// </summary>
        private                 (List<Wall> Walls, List<Dictionary<Wall, int>> Joints)                                      m_InitialDataWalls;
        /// <summary>
        /// The heatmap grid step and its companion value both come from Painter.GetDefaultStepMap.
        /// They are recomputed only by RefreshVisualizationParameters, not when MapScale changes.
        /// </summary>
        private                 double                                                                                      m_MaxBoxOptimize;
        private                 double                                                                                      m_StepHeatmap;
        private                 bool                                                                                        m_IsAvailableCalibrating;
        private                 bool                                                                                        m_IsCreatedZone;
        /// <summary>
        /// Holds the project's HasChanges flag as EditCommand read it just before editing started.
        /// </summary>
        private            bool                                                                                       m_OldHasChanges;
        #endregion

        #region ViewModel properties
        /// <summary>
        /// Narrows the base parent with an as-cast, so a parent of any other type reads as null.
        /// </summary>
        public ProjectViewModel Parent
        {
            get { return base.Parent as ProjectViewModel; }
        }
        public Zone Prototype
        {
            get { return base.Prototype as Zone; }
        }
        public override AppearanceType AppearanceTypeCurrent
        {
            get { return AppearanceType.Planning; }
        }
        /// <summary>
        /// Enters layout editing for this zone. Each guard can veto the change: an active heatmap
        /// cutting or building-overlap cutting must be ended first, and a null overlap view model
        /// counts as no objection. The feature check must then pass. The project's HasChanges flag
        /// is stored before the walls are saved and History is reset, so the state at the start of
        /// editing is kept while the undo history starts empty.
        /// </summary>
        public override ICommand EditCommand
        {
            get
            {
                return Cmd.Create(() =>
                                  {
                                      if (m_IsDisposed) return;
                                      if (!this.CuttingViewModel.InterruptIfEnabled()) return;
                                      if (!(Parent.BuildingOverlapCuttingViewModel?.InterruptIfEnabled() ?? true)) return;
                                      if (!App.Features.ZoneEdit(true, AppearanceTypeCurrent, Prototype.Parent.IsSample)) return;

                                      Prototype.Parent.ZoneCurrent = this.Prototype;
                                      m_MapViewRouterTool.IsRouterCreation = true;
                                      this.Parent.TryChangeMapPanelType(MapPanelType.Layout, false);
                                      OldHasChanges = this.Prototype.Parent.HasChanges;
                                      SaveInitialWalls();
                                      this.Prototype.History.Reset();
                                  },
                                  () => !m_IsDisposed);
            }
        }
        public override ICommand OpenDetailsCommand
        {
            get
            {
                // Opens the details dialog for this zone. ManageSnapshotsCommand opens the same
                // dialog for the current snapshot instead.
                return Cmd.Create(() =>
                                  {
                                      if (m_IsDisposed) return;
                                      App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, this.Prototype.Parent, this.Prototype));
                                  },
                                  () => !m_IsDisposed);
            }
        }
        public new SnapshotViewModel SnapshotCurrent
        {
            get { return base.SnapshotCurrent as SnapshotViewModel; }
            set { base.SnapshotCurrent = value; }
        }
        /// <summary>
        /// The list is rebuilt on every read: all snapshot view models, then a separator, then the
        /// create and info menu items. Snapshots_Changed raises this property's change so that
        /// bound menus read it again.
        /// </summary>
        public override IEnumerable<ViewModel> SnapshotSelectorItems
        {
            get
            {
                List<ViewModel> items = new List<ViewModel>();
                items.AddRange(m_Snapshots);
                items.Add(new MenuSeparatorViewModel());
                items.Add(new MenuItemViewModel(Doc.MenuItem_CreateSnapshot, CreateSnapshotCommand));
                items.Add(new MenuItemViewModel(Doc.MenuItem_GetInfo, ManageSnapshotsCommand));
                return items;
            }
        }
        public override ICommand EditCuttingCommand
        {
            get
            {
                // Points the cutting tool at this zone's planning element and its cutting layer.
                // The hand tool is chosen when any cutting is not empty; otherwise polyline
                // drawing is chosen. The command is unavailable while cutting is already on or a
                // heatmap is being built.
                return Cmd.Create(() =>
                                  {
                                      if (m_IsDisposed) return;
                                      this.CuttingViewModel.CuttingTool.TargetElement = m_MapViewPlanningElement;
                                      this.CuttingViewModel.CuttingTool.CuttingLayer = m_MapViewPlanningElement.VisualizationElement.CuttingLayer;
                                      this.CuttingViewModel.CuttingToolTypeCurrent = this.Prototype.Cuttings.Any(o => !o.IsEmpty()) ? CuttingToolType.Hand : CuttingToolType.Polyline;
                                      this.CuttingViewModel.IsEnabled = true;
                                      this.Parent.TryChangeMapPanelType(MapPanelType.CuttingHeatmap, false);
                                  },
                                  () => !m_IsDisposed && !this.CuttingViewModel.IsEnabled && !Parent.IsProgressBuildHeatmap);
            }
        }
        /// <summary>
        /// Creates a snapshot only after AutoSnapshotWindow is confirmed, so cancelling leaves the
        /// zone untouched. The snapshot is added and made current before routers are computed.
        /// Markers and router selection are cleared because they belong to the previous snapshot.
        /// CalcBestRoutersAsync uses the zone's heatmap step, the first band of the router chosen
        /// in the dialog, and the dialog's minimum signal.
        /// </summary>
        public ICommand CreateAutoSnapshotCommand
        {
            get
            {
                return Cmd.Create(async () =>
                                      {
                                          if (m_IsDisposed) return;
                                          if (!this.CuttingViewModel.InterruptIfEnabled()) return;
                                          if (!App.Features.SnapshotCreation(true, AppearanceTypeCurrent, Prototype.Parent.IsSample, this.Prototype.Snapshots.Count + 1)) return;
                                          if (!App.Features.RouterCreation(true, Prototype.Parent.IsSample)) return;

                                          Snapshot snapshot = new Snapshot(this.Prototype, DocHelper.GetDefaultSnapshotName(this.Prototype.Snapshots.Count + 1));
                                          AutoSnapshotViewModel vm = new AutoSnapshotViewModel(this.Parent.Prototype, snapshot, this.Prototype.SnapshotNameScope.GetIllegalStrings(snapshot));
                                          if (!App.Navigator.Dialog<AutoSnapshotWindow>(vm)) return;

                                          snapshot.MarkAsCompleted();
                                          this.Prototype.Snapshots.Add(snapshot);
                                          App.Analytics.SnapshotCreation();
                                          this.Prototype.SnapshotCurrent = snapshot;
                                          m_MapViewPlanningElement.MarkersElement.Markers.Clear();
                                          m_MapViewPlanningElement.MarkersElement.OtherFloorsMarkers.Clear();
                                          m_MapViewRouterTool.SelectedRouterElement = null;
                                          m_MapViewRouterTool.HoveredRouterElement = null;
                                          m_MapViewVisualizationTool.SelectedRouterElement = null;
                                          CancellationTokenSource cts = new CancellationTokenSource();
                                          List<Point> points = await App.PlanningProjectManagement.CalcBestRoutersAsync(snapshot, this.StepHeatmap, vm.Router.Bands[0], vm.MinSignal, cts.Token);
                                          // Each returned point gets its own router, built from
                                          // the chosen template and numbered from 1. For example,
                                          // three points give routers 1, 2 and 3 at those
                                          // positions.
                                          int indent = 0;
                                          foreach (Point point in points)
                                          {
                                              Router router = new Router(snapshot, vm.Router, ++indent);
                                              router.Position = new Point(point.X, point.Y);
                                              snapshot.Routers.Add(router);
                                          }

                                          this.Parent.TryChangeMapPanelType(MapPanelType.Heatmap, false);
                                      },
                                      () =>
                                      {
                                          // The command is unavailable while the map panel is
                                          // aligning levels or editing floor cutouts, and after
                                          // disposal.
                                          if (!m_IsDisposed)
                                          {
                                              MapPanelType panelType = this.Parent.MapPanelType;
                                              return panelType != MapPanelType.AlignLevels && panelType != MapPanelType.FloorCutouts;
                                          }

                                          return false;
                                      });
            }
        }
        public MapViewWallTool MapViewWallTool
        {
            get
            {
                return m_MapViewWallTool;
            }
        }
        public MapViewRulerTool MapViewRulerTool
        {
            get { return m_MapViewRulerTool; }
        }
        public MapViewRouterTool MapViewRouterTool
        {
            get { return m_MapViewRouterTool; }
        }
        public MapViewVisualizationTool MapViewVisualizationTool
        {
            get
            {
                if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
                return m_MapViewVisualizationTool;
            }
        }
        /// <summary>
        /// A collection of the snapshot's ViewModel; is available for reading.
        /// </summary>
        public ObservableCollection<SnapshotViewModel> Snapshots
        {
            get
            {
                if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
                return m_Snapshots;
            }
        }
        /// <summary>
        /// Gets create snapshot command.
        /// </summary>
        public ICommand CreateSnapshotCommand
        {
            get
            {
                return Cmd.Create(() =>
                                  {
                                      if (m_IsDisposed) return;
                                      // Leaves whatever mode the map panel is in before a snapshot
                                      // is created. Align-levels mode is exited silently back to
                                      // Layout, while floor-cutout and heatmap-cutting modes are
                                      // asked to interrupt. Any other panel needs no exit. A false
                                      // result from any of these cancels creation.
                                      bool interruptIfEnabled = false;
                                      switch (Parent.MapPanelType)
                                      {
                                          case MapPanelType.AlignLevels:
                                              interruptIfEnabled = Parent.TryExitAlignLevelsMode(MapPanelType.Layout, isSilentExit: true);
                                              break;
                                          case MapPanelType.FloorCutouts:
                                              interruptIfEnabled = Parent.BuildingOverlapCuttingViewModel?.InterruptIfEnabled() ?? true;
                                break;

                            case MapPanelType.CuttingHeatmap:
                                interruptIfEnabled = CuttingViewModel.InterruptIfEnabled();
                                break;

                            default:
                                interruptIfEnabled = true;
                                break;
                        }
                        if (!interruptIfEnabled) return;
                        if (!App.Features.SnapshotCreation(true, AppearanceTypeCurrent, Prototype.Parent.IsSample, this.Prototype.Snapshots.Count + 1)) return;
                        // The default name uses the count plus one, so a zone holding 2 snapshots
                        // names the new one for index 3.
                        Snapshot snapshot = (Snapshot)this.Prototype.CreateSnapshot(DocHelper.GetDefaultSnapshotName(this.Prototype.Snapshots.Count + 1));
                        snapshot.MarkAsCompleted();
                        this.Prototype.Snapshots.Add(snapshot);
                        // Analytics is reported only when the zone now holds more than one
                        // snapshot and the project is not a sample.
                        if (1 < this.Prototype.Snapshots.Count && !this.Prototype.Parent.IsSample)
                        {
                            App.Analytics.SnapshotCreation();
                        }
                        // When the model reports this SnapshotCurrent change, Data_PropertyChanged
                        // selects the matching view model. The markers and router selections still
                        // show the old snapshot, so they are cleared here.
                        this.Prototype.SnapshotCurrent = snapshot;
                        m_MapViewPlanningElement.MarkersElement.Markers.Clear();
                        m_MapViewRouterTool.SelectedRouterElement = null;
                        m_MapViewRouterTool.HoveredRouterElement = null;
                        m_MapViewVisualizationTool.SelectedRouterElement = null;
                    },
                      () => !m_IsDisposed);
            }
        }
        /// <summary>
        /// Gets walls data collection.
        /// </summary>
        public ObservableCollection<WallViewModel> Walls
        {
            get
            {
                if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
                return m_Walls;
            }
        }
        public WallsCollectionViewModel WallsCurrent
        {
            get
            {
                if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
                return m_WallsCurrent;
            }
        }
        /// <summary>
        /// The getter reads Move when the wall tool is gone after Dispose. The setter writes
        /// through to the tool and raises the change only when the value actually differs.
        /// </summary>
        public MapViewWallToolModeType MapViewWallToolModeType
        {
            get
            {
                return m_MapViewWallTool?.WallToolModeType ?? MapViewWallToolModeType.Move;
            }
            set
            {
                if (m_MapViewWallTool?.WallToolModeType != value)
                {
                    m_MapViewWallTool.WallToolModeType = value;
                    RaisePropertyChangedEvent(nameof(MapViewWallToolModeType));
                }
            }
        }
        public ICommand SetToolModeCommand
        {
            get
            {
                // The command parameter is the mode to switch to. It goes through the property
                // setter, so a change is raised only when the mode really changes.
                return Cmd.Create<MapViewWallToolModeType>((toolMode) =>
                                                           {
                                                               MapViewWallToolModeType = toolMode;
                                                           },
                                                           (toolMode) =>
                                                           {
                                                               return !m_IsDisposed;
                                                           });
            }
        }
        public double MaxBoxOptimize { get { return m_MaxBoxOptimize; } }
        public double StepHeatmap { get { return m_StepHeatmap; } }
        /// <summary>
        /// The value is kept in the application settings, not in a field. The wall tool receives a
        /// new value through AppSettings_PropertyChanged, which also raises this property's change.
        /// </summary>
        public bool IsDrawStraightWallWithoutShift
        {
            get
            {
                return AppSettings.Default.IsDrawStraightWallWithoutShift;
            }
            set
            {
                AppSettings.Default.IsDrawStraightWallWithoutShift = value;
            }
        }
        public bool IsAvailableCalibrating
        {
            get
            {
                return m_IsAvailableCalibrating;
            }
            set
            {
                if (m_IsAvailableCalibrating != value)
                {
                    m_IsAvailableCalibrating = value;
                    RaisePropertyChangedEvent(nameof(IsAvailableCalibrating));
                }
            }
        }
        public bool IsCreatedZone
        {
            get
            {
                return m_IsCreatedZone;
            }
            set
            {
                if (this.m_IsCreatedZone != value)
                {
                    this.m_IsCreatedZone = value;
                    RaisePropertyChangedEvent(nameof(IsCreatedZone));
                }
            }
        }
        public bool OldHasChanges
        {
            get
            {
                return m_OldHasChanges;
            }
            set
            {
                if (this.m_OldHasChanges != value)
                {
                    this.m_OldHasChanges = value;
                    RaisePropertyChangedEvent(nameof(OldHasChanges));
                }
            }
        }
        public MapViewPlanningElement MapViewPlanningElement
        {
            get { return m_MapViewPlanningElement; }
        }

        /// <summary>
        /// Gets got to manage snapshots command.
        /// </summary>
        public ICommand ManageSnapshotsCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    if (m_IsDisposed) return;
                    App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, this.Prototype.Parent, this.Prototype.SnapshotCurrent));
                },
                    () => !m_IsDisposed);
            }
        }
        
        /// <summary>
        /// Displays whether the floor is in the building or not.
        /// </summary>
        public bool IsInBuilding
        {
            get
            {
                // The value is derived from Prototype.Building. Data_PropertyChanged raises its
                // change whenever Building changes.
                return this.Prototype.Building is not null;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ZoneViewModel class.
        /// </summary>
        /// <param name="parent">The parent instance <see cref="ProjectViewModel"/>.</param>
        /// <param name="prototype">The prototype instance <see cref="Zone"/>.</param>
        public ZoneViewModel(ProjectViewModel parent, Zone prototype) : base(parent, prototype)
        {
            m_IsDisposed = false;
            m_IsAvailableCalibrating = false;
            m_IsCreatedZone = false;
            m_OldHasChanges = false;
            // GetDefaultStepMap returns the heatmap step and fills m_MaxBoxOptimize through its
            // out parameter. The step multiplied by MapScale becomes the grid step of the router
            // and visualization tools.
            m_StepHeatmap = Painter.GetDefaultStepMap(prototype, out m_MaxBoxOptimize);
            m_MapViewPlanningElement = new MapViewPlanningElement();
            m_MapViewPlanningElement.Walls.IsVisible = AppSettings.Default.IsWallsVisible;
            // The canvas works in map pixels, so every model coordinate and size is multiplied by
            // MapScale. For example, a zone 20 wide at MapScale 50 gives a marker area 1000 wide.
            m_MapViewPlanningElement.MarkersElement.MapArea = new Rect(0, 0, prototype.MapWidth * prototype.MapScale, prototype.MapHeight * prototype.MapScale);
            m_MapViewPlanningElement.MarkersElement.IsLabelsVisible = AppSettings.Default.IsAccessPointMarkerTitleVisible;
            m_MapViewPlanningElement.MarkersElement.IsLabelsWholeRouterVisible = AppSettings.Default.IsRouterNameVisible;
            m_MapViewPlanningElement.MarkersElement.IsAccessPointVisible = AppSettings.Default.ShowFromCurrentLevel;
            m_MapViewPlanningElement.MarkersElement.IsOtherAccessPointVisible = AppSettings.Default.ShowFromOtherLevels;
            // Overlap cuttings are copied into new read-only point lists scaled to map pixels.
            m_MapViewPlanningElement.OverlapCutting.Areas = prototype.Overlap.Cuttings.Select(cutting => cutting.Points.Select(o => new System.Windows.Point(o.X * prototype.MapScale, o.Y * prototype.MapScale)).ToList().AsReadOnly()).ToList().AsReadOnly();
            double factor;
            MapViewWallElement wallElement;
            Dictionary<MapViewWallElement, JointType> jointElements;
            WallViewModel wallVM;
            List<MapViewWallElement> walls;
            SnapshotViewModel snapshot;
            SnapshotBase newSnapshot;

            // This is the scale for on-canvas length readouts. ConvertLength receives 1/MapScale
            // as a length in meters and converts it to meters or feet according to IsMetric;
            // factor is the reciprocal of the result. Data_PropertyChanged reruns the same formula
            // when MapScale changes.
            factor = 1.0 / LengthTypeHelpers.ConvertLength(1.0 / prototype.MapScale,
                                                                                LengthType.Meters,
                                                                                (LengthType)(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet));
            m_MapViewWallTool = new MapViewWallTool(m_MapViewPlanningElement);
            // The minimum wall length is 0.05 model units expressed in map pixels, so with
            // MapScale 100 it is 5 pixels.
            m_MapViewWallTool.WallMinLength = 0.05 * prototype.MapScale;
            m_MapViewWallTool.IsDrawStraightWallWithoutShift = AppSettings.Default.IsDrawStraightWallWithoutShift;
            m_MapViewWallTool.Scale = factor;
            m_MapViewWallTool.WallToolModeType = MapViewWallToolModeType.Move;
            // The ruler tool receives the wall tool's Joints object, so both tools work on one
            // shared set of joints.
            m_MapViewRulerTool = new MapViewRulerTool(m_MapViewPlanningElement, m_MapViewWallTool.Joints);
            m_MapViewRouterTool = new MapViewRouterTool(m_MapViewPlanningElement);
            m_MapViewRouterTool.StepGrid = this.m_StepHeatmap * prototype.MapScale;
            m_MapViewRulerTool.Scale = factor;
            m_MapViewVisualizationTool = new MapViewVisualizationTool(m_MapViewPlanningElement);
            m_MapViewVisualizationTool.StepGrid = this.m_StepHeatmap * prototype.MapScale;
            m_WallsCurrent = new WallsCollectionViewModel(this);
            m_Walls = new ObservableCollection<WallViewModel>();
            // Each model wall gets a canvas element and a WallViewModel that pairs the two. The
            // element keeps the wall's Id, which DataWalls_Changed later uses to find it again.
            if (0 < prototype.Walls.Count)
            {
                walls = new List<MapViewWallElement>(prototype.Walls.Count);
                foreach (Wall wall in prototype.Walls)
                {
                    // Each stored material is checked against the wall type, and the result of
                    // CheckMaterial replaces it in the model.
                    wall.Material = App.PlanningMaterialManagement.CheckMaterial(wall.Material, wall.Type);
                    // When the stored color cannot be converted, the wall's color string is
                    // overwritten with the color of the brush returned through out, so model and
                    // element show the same color.
                    if (!Painter.TryGetConvertDrawingElementBrush(wall.Color, out var brush))
                    {
                        wall.Color = brush.Color.ToString();
                    }
                    wallElement = new MapViewWallElement(wall.Id,
                                                         new System.Windows.Point(wall.Begin.X * prototype.MapScale, wall.Begin.Y * prototype.MapScale),
                                                         wall.Type,
                                                         wall.Width * wall.Parent.MapScale)
                                  {
                                      EndPoint = new System.Windows.Point(wall.End.X * prototype.MapScale, wall.End.Y * prototype.MapScale),
                                      Brush = brush
                                  };
                    // Bend is copied only for plain walls, and the two orientations only for
                    // doors. Other types keep the element's defaults.
                    if (wall.Type == (int)WallElementType.Wall)
                    {
                        wallElement.Bend = wall.Bend;
                    }
                    else if (wall.Type == (int)WallElementType.Door)
                    {
                        wallElement.VerticalOrientation = wall.VerticalOrientation;
                        wallElement.HorizontalOrientation = wall.HorizontalOrientation;
                    }
                    walls.Add(wallElement);
                    wallVM = new WallViewModel(wall, wallElement);
                    m_Walls.Add(wallVM);
                }
                // Elements are added in one batch. The Elements.Changed handler is attached
                // further down, so this initial load is not recorded as a user edit.
                if (0 < walls.Count)
                {
                    this.m_MapViewPlanningElement.Walls.Elements.AddRange(walls);
                }
                // Each model joint group is translated into elements. An entry is dropped if its
                // wall has no element or its value is not a defined JointType. A group left with
                // fewer than two walls is ignored.
                foreach (Dictionary<Wall, int> joints in prototype.WallJoints)
                {
                    jointElements = new Dictionary<MapViewWallElement, JointType>();
                    foreach (KeyValuePair<Wall, int> joint in joints)
                    {
                        if (TryGetValueWallElement(joint.Key, out wallElement) && Enum.IsDefined(typeof(JointType), joint.Value))
                        {
                            jointElements.Add(wallElement, (JointType)joint.Value);
                        }
                    }
                    
                    if (1 < jointElements.Count)
                    {
                        m_MapViewWallTool.Joints.WallJoints.Add(jointElements);
                    }
                }
                // Corner shapes are computed once, after all walls and joints exist.
                MapViewWallJoints.SetWallsCorners(m_MapViewPlanningElement.Walls.Elements.ToList(), m_MapViewWallTool.Joints.WallJoints);
            }
            m_InitialDataWalls = (new List<Wall>(), new List<Dictionary<Wall, int>>());
            m_Snapshots = new ObservableCollection<SnapshotViewModel>();
            // A zone always ends up with at least one snapshot. The default snapshot is named for
            // index 1 and is added before Snapshots_Changed is attached, so it does not stamp the
            // zone as changed.
            if (prototype.Snapshots.Count == 0)
            {
                newSnapshot = prototype.CreateSnapshot(DocHelper.GetDefaultSnapshotName(1));
                newSnapshot.MarkAsCompleted();
                prototype.Snapshots.Add(newSnapshot);
            }
            foreach (Snapshot child in prototype.Snapshots)
            {
                snapshot = new SnapshotViewModel(this, child);
                m_Snapshots.Add(snapshot);
                // The model's current snapshot is matched by reference. If nothing matches, the
                // first view model becomes current and is written back to the model, so both sides
                // agree.
                if (ReferenceEquals(prototype.SnapshotCurrent, child))
                {
                    this.SnapshotCurrent = snapshot;
                }
            }
            if (this.SnapshotCurrent is null)
            {
                this.SnapshotCurrent = m_Snapshots[0];
                prototype.SnapshotCurrent = this.SnapshotCurrent.Prototype;
            }
            if (string.IsNullOrEmpty(this.Prototype.Overlap.Name))
            {
                this.Prototype.Overlap.Name = Doc.OverlapDefaultName;
            }
            // Handlers are attached only after the model, elements and snapshots are populated.
            // Each of the twelve subscriptions here has a matching removal in Dispose.
            this.Prototype.PropertyChanged += this.Data_PropertyChanged;
            this.Prototype.HeatmapInvalidated += this.Prototype_HeatmapInvalidated;
            m_MapViewWallTool.WallToolModeTypeChanged += this.MapViewWallTool_WallToolModeTypeChanged;
            m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.Changed += MapViewWallToolSelectedElements_Changed;
            m_MapViewRouterTool.SelectedRouterChanged += MapViewTool_SelectedRouterChanged;
            m_MapViewRulerTool.Exit += MapViewRulerTool_Exit;
            prototype.Snapshots.Changed += Snapshots_Changed;
            this.Prototype.Walls.Changed += this.DataWalls_Changed;
            this.Prototype.WallJoints.Changed += this.WallJoints_Changed;
            m_MapViewPlanningElement.Walls.Elements.Changed += this.MapViewWallElements_Changed;
            m_MapViewPlanningElement.MarkersElement.Markers.Removed += this.MapViewRouterElements_Removed;
            AppSettings.Default.PropertyChanged += this.AppSettings_PropertyChanged;
            this.UpdateIcon();
            this.UpdateRouterVisibilityBasedOnBuilding();
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose detaches every handler before it disposes child objects. The flag is set last,
        /// and base.Dispose runs on every call, including repeated ones.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= this.AppSettings_PropertyChanged;
                this.Prototype.PropertyChanged -= this.Data_PropertyChanged;
                this.Prototype.HeatmapInvalidated -= this.Prototype_HeatmapInvalidated;
                this.Prototype.Snapshots.Changed -= this.Snapshots_Changed;
                this.Prototype.Walls.Changed -= this.DataWalls_Changed;
                this.Prototype.WallJoints.Changed -= this.WallJoints_Changed;
                // The current snapshot's Routers handler is attached by
                // ChangingSnapshotCurrentPostscript rather than the constructor, so it is removed
                // here separately.
                if (this.SnapshotCurrent != null)
                {
                    this.SnapshotCurrent.Routers.CollectionChanged -= this.Routers_CollectionChanged;
                }
                foreach (SnapshotViewModel snapshot in m_Snapshots)
                {
                    snapshot.Dispose();
                }
                m_Snapshots.Clear();
                m_WallsCurrent?.Dispose();
                m_WallsCurrent = null;
                foreach (WallViewModel wall in m_Walls)
                {
                    wall.Dispose();
                }
                m_Walls.Clear();
                // The saved initial walls are copies owned by this view model, so they are
                // disposed too. The tuple is then reset to its default.
                if (m_InitialDataWalls.Walls != null)
                {
                    foreach (Wall wallData in m_InitialDataWalls.Walls)
                    {
                        wallData.Dispose();
                    }
                }
                m_InitialDataWalls = default((List<Wall>, List<Dictionary<Wall, int>>));
                if (m_MapViewRulerTool != null)
                {
                    m_MapViewRulerTool.Exit -= MapViewRulerTool_Exit;
                    m_MapViewRulerTool.Dispose();
                    m_MapViewRulerTool = null;
                }
                if (m_MapViewWallTool != null)
                {
                    m_MapViewWallTool.WallToolModeTypeChanged -= this.MapViewWallTool_WallToolModeTypeChanged;
                    m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.Changed -= MapViewWallToolSelectedElements_Changed;
                    m_MapViewWallTool.Dispose();
                    m_MapViewWallTool = null;
                }
                if (m_MapViewRouterTool != null)
                {
                    m_MapViewRouterTool.SelectedRouterChanged -= MapViewTool_SelectedRouterChanged;
                    m_MapViewRouterTool.Dispose();
                    m_MapViewRouterTool = null;
                }
                if (m_MapViewVisualizationTool != null)
                {
                    m_MapViewVisualizationTool.Dispose();
                    m_MapViewVisualizationTool = null;
                }
                m_MapViewPlanningElement.Walls.Elements.Changed -= this.MapViewWallElements_Changed;
                m_MapViewPlanningElement.MarkersElement.Markers.Removed -= this.MapViewRouterElements_Removed;

                m_IsDisposed = true;
            }
            base.Dispose();
        }
        #endregion

        #region Private implementation

        private void UpdateIcon()
        {
            this.Icon = (Icon)System.Windows.Application.Current.TryFindResource("Icon_ZonePlanning");
        }

        /// <summary>
        /// Runs before the current snapshot changes. The outgoing snapshot stops feeding router
        /// changes into the markers and loses its list highlight. When the floor is in a building,
        /// every snapshot on the other floors has its raster heatmap modified state reset.
        /// </summary>
        public override void ChangingSnapshotCurrentPreamble(SnapshotBaseViewModel instance)
        {
            if (instance is SnapshotViewModel snapshotRemove)
            {
                snapshotRemove.Routers.CollectionChanged -= this.Routers_CollectionChanged;
                snapshotRemove.RouterListViewModel.HighlightedElement = null;
                if (this.Prototype.Building is not null)
                {
                    // get the snapshots of the other floors in the building
                    IEnumerable<SnapshotBase> otherFloorSnapshots = this.Prototype.Building.Floors.Where(f => !ReferenceEquals(f, this.Prototype)).SelectMany(f => f.Snapshots);

                    // reset their raster heatmaps
                    foreach (Snapshot otherFloorSnapshot in otherFloorSnapshots)
                    {
                        otherFloorSnapshot.ResetRasterHeatmapModified();
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the current snapshot has changed. The marker layer is rebuilt in one AddRange
        /// from the new snapshot's router view models, and router selection and hover are cleared
        /// in both tools. The new snapshot's Routers collection is then watched for later additions
        /// and removals.
        /// </summary>
        public override void ChangingSnapshotCurrentPostscript(SnapshotBaseViewModel instance)
        {
            if (instance is SnapshotViewModel snapshotCurrent)
            {
                m_MapViewPlanningElement.MarkersElement.Markers.Clear();
                List<MapViewRouterElement> items = new List<MapViewRouterElement>(snapshotCurrent.Routers.Count);
                foreach (RouterViewModel routerVM in snapshotCurrent.Routers)
                {
                    items.Add(routerVM.MapViewElement);
                }
                m_MapViewPlanningElement.MarkersElement.Markers.AddRange(items);
                this.m_MapViewRouterTool.SelectedRouterElement = null;
                m_MapViewRouterTool.HoveredRouterElement = null;
                m_MapViewVisualizationTool.SelectedRouterElement = null;

                snapshotCurrent.Routers.CollectionChanged += this.Routers_CollectionChanged;
            }
        }
        /// <summary>
        /// For a floor in a building, the level name is formatted from the floor number and
        /// followed by the zone name in parentheses. Otherwise the zone name is used alone.
        /// Data_PropertyChanged raises this property's change when the zone name changes.
        /// </summary>
        public string ZoneButtonDisplayName
        {
            get
            {
                string Name;
                if (this.SnapshotCurrent.Prototype.Parent.Building != null)
                {
                    Name = $"{string.Format(Doc.LevelNameDefault, SnapshotCurrent.Prototype.Parent.Floor)} ({NameViewModel.Name})";
                }
                else
                {
                    Name = NameViewModel.Name;
                }
                return Name;
            }
        }
        /// <summary>
        /// A router marker removed on the canvas is matched to a router view model in the current
        /// snapshot. The removal becomes a RemovingRouter step on that snapshot's history, and
        /// markers with no matching view model are ignored. In heatmap preview mode the heatmap is
        /// rebuilt at once.
        /// </summary>
        private void MapViewRouterElements_Removed(object sender, MapViewElementEventArgs args)
        {
            MapViewElement elementRemoved = args.Element;
            MapViewRouterElement routerElement = elementRemoved as MapViewRouterElement;
            if (routerElement != null)
            {
                RouterViewModel routerVM = this.SnapshotCurrent.Routers.FirstOrDefault(r => r.MapViewElement == routerElement);
                if (routerVM != null)
                {
                    this.SnapshotCurrent.Prototype.History.Do(UndoRedoElementHelper.RemovingRouter(this.SnapshotCurrent.Prototype, routerVM.Data));
                    if (this.Parent.IsInPreviewHeatmapMode)
                    {
                        this.Parent.BuildHeatmap();
                    }
                }
            }
        }
        /// <summary>
        /// Leaving the ruler returns the wall tool to Move mode.
        /// </summary>
        private void MapViewRulerTool_Exit(object sender, EventArgs e)
        {
            m_MapViewWallTool.WallToolModeType = MapViewWallToolModeType.Move;

        }
        /// <summary>
        /// Resolves each canvas element to its wall view model. If any element is unknown, the list
        /// becomes null and the overload below does nothing, so duplication is all or nothing. Null
        /// or empty input is ignored.
        /// </summary>
        public void DuplicateWalls(List<MapViewWallElement> mapElements)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            if (0 < mapElements?.Count)
            {
                List<WallViewModel> wallsVM = new List<WallViewModel>(mapElements.Count);
                foreach (MapViewWallElement mapElement in mapElements)
                {
                    if (TryGetValueWallViewModel(mapElement, out var wallViewModel))
                    {
                        wallsVM.Add(wallViewModel);
                    }
                    else
                    {
                        wallsVM = null;
                        break;
                    }
                }
                DuplicateWalls(wallsVM);
            }
        }
        /// <summary>
        /// Copies walls beside the originals as one undoable step. Shaper gives the offset in map
        /// pixels, and dividing by MapScale turns it into model units. New Ids start above the
        /// largest existing Id: with Ids 1, 4 and 7, the copies get 8, 9 and so on.
        /// </summary>
        public void DuplicateWalls(List<WallViewModel> wallsVM)
        {
            MapViewElement[] mapWallElements;
            Wall[] wallsData, wallsCopy;
            List<IUndoRedoElement> actions;
            List<MapViewElement> targetElements;
            int maxIndex, indexOfOldWall;
            Dictionary<Wall, int> copyJoints;

            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            if (0 < wallsVM?.Count)
            {
                MapViewNavigator navigator = this.SnapshotCurrent.ZoomSelectorViewModel.Navigator;
                mapWallElements = wallsVM.Select(o => o.MapViewElement).ToArray();
                Vector offset = Shaper.GetOffsetCopyWallElements(navigator, mapWallElements);
                offset /= this.Prototype.MapScale;
                wallsData = wallsVM.Select(o => o.Data).ToArray();
                wallsCopy = new Wall[wallsData.Length];
                maxIndex = this.Prototype.Walls.Select(o => o.Id).Max() + 1;
                actions = new List<IUndoRedoElement>();
                for (int i = 0; i < wallsData.Length; i++)
                {
                    Wall wall = wallsData[i];
                    // Passing wallsCopy, whose later slots are still null, lets FindNameWall skip
                    // names already given to earlier copies in this batch.
                    wallsCopy[i] = new Wall(wall.Parent, wall, maxIndex + i)
                                   {
                                       Begin = new Point(wall.Begin.X + offset.X, wall.Begin.Y + offset.Y),
                                       End = new Point(wall.End.X + offset.X, wall.End.Y + offset.Y),
                                       Name = FindNameWall(wall.Type, wallsCopy.ToList())
                    };
                    actions.Add(UndoRedoElementHelper.AddingWall(this.Prototype, wallsCopy[i]));
                }
                // Joint groups are copied only between duplicated walls. Take a group {A:Start,
                // B:End, C:Start} where only A and B are duplicated: the copies A' and B' get
                // their own group {A':Start, B':End}, and no copy is joined to an original. Groups
                // with fewer than two copied walls are skipped.
                foreach (Dictionary<Wall, int> joints in this.Prototype.WallJoints)
                {
                    copyJoints = new Dictionary<Wall, int>();
                    foreach (KeyValuePair<Wall, int> joint in joints)
                    {
                        indexOfOldWall = Array.IndexOf(wallsData, joint.Key);
                        if (indexOfOldWall != -1)
                        {
                            Wall wallCopy = wallsCopy[indexOfOldWall];
                            if (wallCopy != null)
                            {
                                copyJoints.Add(wallCopy, joint.Value);
                            }
                        }
                    }
                    if (1 < copyJoints.Count)
                    {
                        actions.Add(UndoRedoElementHelper.AddingWallJoint(this.Prototype, (copyJoints, new Dictionary<Wall, int>())));
                    }
                }
                if (0 < actions.Count)
                {
                    // All additions and joints become a single history entry, so one undo removes
                    // the whole duplicate.
                    this.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));
                }
                // The copies are selected afterwards. Only copies that now have a view model in
                // m_Walls are found, which is the case once the history step has added them to the
                // zone's walls.
                targetElements = new List<MapViewElement>(wallsCopy.Length);
                foreach (Wall wall in wallsCopy)
                {
                    WallViewModel wallVM = m_Walls.FirstOrDefault(o => o.Data == wall);
                    if (wallVM != null)
                    {
                        targetElements.Add(wallVM.MapViewElement);
                    }
                }
                m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.Clear();
                m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.AddRange(targetElements);
            }
        }
        /// <summary>
        /// Throws on null input; an empty list does nothing. Walls are collected in m_Walls order,
        /// not in the order of the given elements.
        /// </summary>
        public void CopyWalls(List<MapViewWallElement> wallElements)
        {
            Wall[] wallsData;

            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (wallElements == null) throw new ParameterException(nameof(wallElements), wallElements);
            if (0 < wallElements.Count)
            {
                wallsData = m_Walls.Where(o => wallElements.Contains(o.MapViewElement)).Select(o => o.Data).ToArray();
                this.CopyWalls(wallsData);
            }
        }
        /// <summary>
        /// Fills the application-wide object buffer with detached WallCopier records, so a later
        /// paste does not depend on the source walls still existing. Materials are kept as Id plus
        /// absorption and reflection, and positions stay in model units. Joint groups are remapped
        /// by index into the copier array and kept only when at least two copied walls remain in
        /// them.
        /// </summary>
        private void CopyWalls(Wall[] walls)
        {
            WallCopier wallCopy;
            WallCopier[] wallsCopier = new WallCopier[walls.Length];
            List<Dictionary<WallCopier, int>> listJointsCopier;
            Dictionary<WallCopier, int> jointsCopier;
            int indexOf;

            for (int i = 0; i < walls.Length; i++)
            {
                wallCopy = new WallCopier();
                wallCopy.Bend = walls[i].Bend;
                wallCopy.Description = walls[i].Description;
                wallCopy.End = walls[i].End;
                wallCopy.HorizontalOrientation = walls[i].HorizontalOrientation;
                wallCopy.Material = walls[i].Material.Id;
                wallCopy.Name = walls[i].Name;
                wallCopy.Begin = walls[i].Begin;
                wallCopy.Type = walls[i].Type;
                wallCopy.VerticalOrientation = walls[i].VerticalOrientation;
                wallCopy.Width = walls[i].Width;
                wallCopy.Absorption = walls[i].Material.Absorption;
                wallCopy.Reflection = walls[i].Material.Reflection;
                wallCopy.Color = walls[i].Color;
                wallsCopier[i] = wallCopy;
            }
            listJointsCopier = new List<Dictionary<WallCopier, int>>();
            foreach (Dictionary<Wall, int> joints in this.Prototype.WallJoints)
            {
                jointsCopier = new Dictionary<WallCopier, int>();
                foreach (KeyValuePair<Wall, int> joint in joints)
                {
                    indexOf = Array.IndexOf(walls, joint.Key);
                    if (indexOf != -1)
                    {
                        jointsCopier.Add(wallsCopier[indexOf], joint.Value);
                    }
                }

                if (1 < jointsCopier.Count)
                {
                    listJointsCopier.Add(jointsCopier);
                }
            }
            App.PlanningProjectManagement.ObjectBuffer = (wallsCopier, listJointsCopier);
        }
        /// <summary>
        /// Copies the walls of the current selection held by WallsCurrent. Nothing is buffered when
        /// that selection is empty.
        /// </summary>
        public void CopyWallsCurrent()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (0 < m_WallsCurrent.Walls.Count)
            {
                Wall[] walls = m_WallsCurrent.Walls.Select(o => o.Data).ToArray();
                this.CopyWalls(walls);
            }
        }
        /// <summary>
        /// Places buffered walls centred on the given map-pixel point, clamped to the zone map. The
        /// centre is divided by MapScale into model units, and the copied bounds are moved so that
        /// their middle sits on it.
        /// </summary>
        public void PasteWalls(WallCopier[] wallsCopier, List<Dictionary<WallCopier, int>> listJointsCopier, System.Windows.Point center)
        {
            Wall wallNew;
            Wall[] walls = new Wall[wallsCopier.Length];
            List<IUndoRedoElement> actions;
            Rect boundsCopyWalls, boundsMoveWalls;
            int maxIndex;
            int indexOf;
            Dictionary<Wall, int> jointsCopy;
            bool isValid;
            double length;
            Rect boundsWall;
            List<MapViewElement> targetElements;
            Material materialNew;
            Vector offset;

            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            // New Ids continue from the largest existing Id, or start at 1 when the zone has no
            // walls, because each wall takes ++maxIndex.
            maxIndex = this.Prototype.Walls.Count == 0 ? 0 : this.Prototype.Walls.Select(o => o.Id).Max();
            actions = new List<IUndoRedoElement>();
            boundsCopyWalls = GetBoundsWalls(wallsCopier);
            center = new System.Windows.Point(center.X / this.Prototype.MapScale, center.Y / this.Prototype.MapScale);

            boundsMoveWalls = new Rect(new System.Windows.Point(center.X - boundsCopyWalls.Width / 2, center.Y - boundsCopyWalls.Height / 2), boundsCopyWalls.Size);
            // Each axis is clamped on its own. A group wider than the map is placed at 0 and
            // shrunk to the map width. A group past the right edge is pushed left so it ends at
            // the edge, and one past the left edge is moved to 0. Example with MapWidth 10 and
            // copied width 4: centre 9 gives X 7 and Right 11, so X becomes 6; centre 1 gives X
            // -1, so X becomes 0.
            if (this.Prototype.MapWidth < boundsMoveWalls.Width)
            {
                boundsMoveWalls.X = 0;
                boundsMoveWalls.Width = this.Prototype.MapWidth;
            }
            else if (this.Prototype.MapWidth < boundsMoveWalls.Right)
            {
                boundsMoveWalls.X = this.Prototype.MapWidth - boundsCopyWalls.Width;
            }
            else if (boundsMoveWalls.Left < 0)
            {
                boundsMoveWalls.X = 0;
            }
            if (this.Prototype.MapHeight < boundsMoveWalls.Height)
            {
                boundsMoveWalls.Y = 0;
                boundsMoveWalls.Height = this.Prototype.MapHeight;
            }
            else if (this.Prototype.MapHeight < boundsMoveWalls.Bottom)
            {
                boundsMoveWalls.Y = this.Prototype.MapHeight - boundsCopyWalls.Height;
            }
            else if (boundsMoveWalls.Top < 0)
            {
                boundsMoveWalls.Y = 0;
            }

            // Get offset of location walls
            offset = boundsMoveWalls.Location - boundsCopyWalls.Location;
            // The same offset shifts every wall, so relative positions inside the pasted group are
            // kept.
            for (int i = 0; i < wallsCopier.Length; i++)
            {
                wallNew = new Wall(this.Prototype, ++maxIndex, "Element");
                wallNew.Type = wallsCopier[i].Type;
                wallNew.Name = FindNameWall(wallNew.Type, walls.ToList());
                wallNew.Begin = new Point(wallsCopier[i].Begin.X + offset.X, wallsCopier[i].Begin.Y + offset.Y);
                wallNew.End = new Point(wallsCopier[i].End.X + offset.X, wallsCopier[i].End.Y + offset.Y);
                wallNew.Width = wallsCopier[i].Width;
                wallNew.Bend = wallsCopier[i].Bend;
                // A fresh Material is built from the buffered Id, absorption and reflection, with
                // its type derived from the wall type. It then passes through CheckMaterial, as
                // walls loaded in the constructor do.
                materialNew = new Material(MaterialManagement.GetMaterialType(wallNew.Type),
                                           wallsCopier[i].Absorption,
                                           wallsCopier[i].Reflection,
                                           null,
                                           wallsCopier[i].Material);
                wallNew.Material = App.PlanningMaterialManagement.CheckMaterial(materialNew, wallNew.Type);
                wallNew.HorizontalOrientation = wallsCopier[i].HorizontalOrientation;
                wallNew.VerticalOrientation = wallsCopier[i].VerticalOrientation;
                wallNew.Color = wallsCopier[i].Color;
                actions.Add(UndoRedoElementHelper.AddingWall(this.Prototype, wallNew));
                walls[i] = wallNew;
            }
            isValid = true;
            // This branch runs only when the group was shrunk to fit the map: the bounds are
            // rescaled from copy size to map size, and every wall is mapped through
            // GetOffsetPoint. If a scaled wall is shorter than Wall.MIN_LENGTH, or a bent wall's
            // bounds fall outside the target area, isValid becomes false. In that case nothing is
            // written to history, so the paste has no effect.
            if (boundsMoveWalls.Width != boundsCopyWalls.Width || boundsMoveWalls.Height != boundsCopyWalls.Height)
            {
                boundsCopyWalls.Location = boundsMoveWalls.Location;
                MapViewGroupSelectedElement.GetParametersMove(out var ow, out var ox, out var oy, out var oz, out var pw, out var ph, out var ptx, out var pty,
                                                              boundsMoveWalls, boundsCopyWalls);
                foreach (Wall wallData in walls)
                {
                    System.Windows.Point p1 =
                        MapViewGroupSelectedElement.GetOffsetPoint(new System.Windows.Point(wallData.Begin.X, wallData.Begin.Y), ow, ox, oy, oz, pw, ph, ptx, pty);

                    System.Windows.Point p2 =
                        MapViewGroupSelectedElement.GetOffsetPoint(new System.Windows.Point(wallData.End.X, wallData.End.Y), ow, ox, oy, oz, pw, ph, ptx, pty);

                    length = MathShape.LengthLine(p1, p2);
                    isValid = Wall.MIN_LENGTH <= length;
                    if (!isValid) break;

                    wallData.Begin = new Point(p1.X, p1.Y);
                    wallData.End = new Point(p2.X, p2.Y);

                    if (wallData.Type == (int)WallElementType.Wall && wallData.Bend != 0)
                    {
                        // A bent wall's arc radius is the chord length divided by |2·sin(bend/2)|.
                        // If that radius is below half the wall width, the bend is reduced so the
                        // radius equals half the width, truncated to whole degrees, with its sign
                        // kept. Example: with chord 0.2, width 0.4 and bend 90, the radius is
                        // 0.2/(2·sin 45°) ≈ 0.141 < 0.2. The bend becomes trunc(2·asin(0.5)) = 60,
                        // which gives radius 0.2/(2·sin 30°) = 0.2.
                        if (length / Math.Abs(2.0 * Math.Sin(wallData.Bend / 2.0 * Math.PI / 180.0))
                         < wallData.Width / 2)
                        {
                            wallData.Bend = (int)Math.Truncate(2.0 * Math.Asin(length / wallData.Width) * 180.0 / Math.PI)
                                            * Math.Sign(wallData.Bend);
                        }
                        boundsWall = Shaper.GetBoundsBentWallElement(p1, p2, wallData.Bend * (Math.PI / 180.0));
                        if (!boundsMoveWalls.Contains(boundsWall))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }
            // Joint groups are rebuilt between the new walls, mapped by index from the buffer, and
            // walls and joints go into one history entry. The wall tool is then switched to Move
            // and the pasted walls are selected.
            if (isValid)
            {
                foreach (Dictionary<WallCopier, int> joints in listJointsCopier)
                {
                    jointsCopy = new Dictionary<Wall, int>();
                    foreach (KeyValuePair<WallCopier, int> joint in joints)
                    {
                        indexOf = Array.IndexOf(wallsCopier, joint.Key);
                        if (indexOf != -1)
                        {
                            jointsCopy.Add(walls[indexOf], joint.Value);
                        }
                    }

                    if (1 < joints.Count)
                    {
                        actions.Add(UndoRedoElementHelper.AddingWallJoint(this.Prototype, (jointsCopy, new Dictionary<Wall, int>())));
                    }
                }
                if (0 < actions.Count)
                {
                    this.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));
                }
                if (this.m_MapViewWallTool.WallToolModeType != MapViewWallToolModeType.Move)
                {
                    this.MapViewWallToolModeType = MapViewWallToolModeType.Move;
                }
                targetElements = new List<MapViewElement>(walls.Length);
                foreach (Wall wall in walls)
                {
                    WallViewModel wallVM = m_Walls.FirstOrDefault(o => o.Data == wall);
                    if (wallVM != null)
                    {
                        targetElements.Add(wallVM.MapViewElement);
                    }
                }
                m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.Clear();
                m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.AddRange(targetElements);
            }
        }
        /// <summary>
        /// Chooses the paste centre: the wall tool's origin position when it has one, otherwise the
        /// middle of the navigator's visible rectangle converted by GetOriginCoords.
        /// </summary>
        public void PasteWalls(WallCopier[] wallsCopier, List<Dictionary<WallCopier, int>> listJointsCopier)
        {
            Rect rect;
            System.Windows.Point center;

            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            if (m_MapViewWallTool.OriginPosition.HasValue)
            {
                center = m_MapViewWallTool.OriginPosition.Value;
            }
            else
            {
                rect = this.SnapshotCurrent.ZoomSelectorViewModel.Navigator.TargetRectangle;
                center = this.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetOriginCoords(rect.Location + new Vector(rect.Width / 2, rect.Height / 2));
            }

            this.PasteWalls(wallsCopier, listJointsCopier, center);
        }
        /// <summary>
        /// Returns the union of the walls' bounds in model units. Bent walls use Shaper's arc
        /// bounds, and other walls use the rectangle spanned by their two ends. For example, walls
        /// (0,0)-(2,1) and (3,-1)-(4,0) give the rectangle from (0,-1) to (4,1).
        /// </summary>
        private static Rect GetBoundsWalls(WallCopier[] walls)
        {
            double l, r, t, b;
            Rect boundsWall;

            l = double.MaxValue;
            r = double.MinValue;
            t = double.MaxValue;
            b = double.MinValue;

            foreach (WallCopier wallData in walls)
            {
                if (wallData.Type == (int)WallElementType.Wall && wallData.Bend != 0)
                {
                    boundsWall = Shaper.GetBoundsBentWallElement(new System.Windows.Point(wallData.Begin.X, wallData.Begin.Y), new System.Windows.Point(wallData.End.X, wallData.End.Y), wallData.Bend * (Math.PI / 180.0));
                }
                else
                {
                    boundsWall = new Rect(new System.Windows.Point(wallData.Begin.X, wallData.Begin.Y), new System.Windows.Point(wallData.End.X, wallData.End.Y));
                }
                if (boundsWall.Left < l) l = boundsWall.Left;
                if (r < boundsWall.Right) r = boundsWall.Right;
                if (boundsWall.Top < t) t = boundsWall.Top;
                if (b < boundsWall.Bottom) b = boundsWall.Bottom;
            }
            
            return new Rect(new System.Windows.Point(l, t),  new System.Windows.Point(r, b));
        }

        /// <summary>
        /// Mirrors model joint groups onto the wall tool. Added groups go through
        /// AddJoitWallElements, and removed groups are looked up as identical tool groups and
        /// removed from the tool. Either change stamps the zone as changed in UTC.
        /// </summary>
        private void WallJoints_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Dictionary<Wall, int>> args)
        {
            if (sender is NotifyingList<Dictionary<Wall, int>>)
            {
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                        foreach (Dictionary<Wall, int> data in args.NewElements)
                        {
                            AddJoitWallElements(data);
                        }
                        break;
                    case NotifyingCollectionChangeType.Remove:
                        foreach (Dictionary<Wall, int> data in args.OldElements)
                        {
                            if (TryGetJointElements(data, out var jointElements))
                            {
                                m_MapViewWallTool.RemoveWallJoints(jointElements);
                            }
                        }
                        break;
                }
                this.Prototype.MarkAsChanged(DateTime.UtcNow);
            }
        }
        /// <summary>
        /// Adds a group to the tool only if no identical group is already there and every entry
        /// maps to a wall element with a defined joint type. One unresolved entry drops the whole
        /// group, and so does a group of fewer than two walls.
        /// </summary>
        private void AddJoitWallElements(Dictionary<Wall, int> joints)
        {
            if (!ContainsJointElements(joints))
            {
                bool isComplete = true;
                Dictionary<MapViewWallElement, JointType> jointElements = new Dictionary<MapViewWallElement, JointType>();
                foreach (KeyValuePair<Wall, int> joint in joints)
                {
                    if (TryGetValueWallElement(joint.Key, out var wallElement) && Enum.IsDefined(typeof(JointType), joint.Value))
                    {
                        jointElements.Add(wallElement, (JointType)joint.Value);
                    }
                    else
                    {
                        isComplete = false;
                        break;
                    }
                }
                if (1 < jointElements.Count && isComplete)
                {
                    m_MapViewWallTool.AddWallJoints(jointElements);
                }
            }
        }

        /// <summary>
        /// When exactly one wall element is selected as the mode changes, its model is reset to
        /// match the element's type. It gets a fresh default name for that type, the default width,
        /// and a material checked for the type. The property change is raised whenever the sender
        /// is a wall tool.
        /// </summary>
        private void MapViewWallTool_WallToolModeTypeChanged(object sender, EventArgs args)
        {
            Wall wallData;
            MapViewWallTool wallTool = sender as MapViewWallTool;
            if (wallTool != null)
            {
                if (wallTool.GroupSelectedElement.Count == 1)
                {
                    MapViewElement mapViewElement = wallTool.GroupSelectedElement.Aggregation.Elements.FirstOrDefault();
                    if (mapViewElement is MapViewWallElement wallElement)
                    {
                        wallData = m_WallsCurrent.Walls.FirstOrDefault(w => w.MapViewElement == wallElement)?.Data;
                        if (wallData != null)
                        {
                            wallData.Name = FindNameWall(wallElement.Type);
                            wallData.Type = (int)wallElement.Type;
                            wallData.Width = (float)Painter.GetDefaultDrawingElementWidth(wallData.Type);
                            wallData.Material = App.PlanningMaterialManagement.CheckMaterial(wallData.Material, wallData.Type);
                        }
                    }
                }
                RaisePropertyChangedEvent(nameof(MapViewWallToolModeType));
            }
        }
        /// <summary>
        /// Keeps m_Snapshots in step with the model. Before either kind of change, a pending
        /// heatmap cutting is applied if the panel is in cutting mode and the apply command allows
        /// it. The zone is then stamped as changed.
        /// </summary>
        private void Snapshots_Changed(object sender, NotifyingCollectionChangedEventArgs<int, SnapshotBase> args)
        {
            SnapshotViewModel snapshotVM;

            if (sender is NotifyingList<SnapshotBase>)
            {
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                        if (this.Parent.MapPanelType == MapPanelType.CuttingHeatmap)
                        {
                            if (this.CuttingViewModel.ApplyCommand.CanExecute(null))
                            {
                                this.CuttingViewModel.ApplyCommand.Execute(null);
                            }
                        }
                        this.Prototype.MarkAsChanged(DateTime.UtcNow);
                        // BSSIDs are rechecked on every band of every router in the first element
                        // of the added batch.
                        NotifyingElement<int, SnapshotBase> last = args.NewElements[0];
                        foreach (Router router in ((Snapshot)last.Element).Routers)
                        {
                            foreach (RouterBand band in router.Bands)
                            {
                                band.Bssid = band.CheckBssid();
                            }
                        }
                        // A view model is created only for snapshots that are not yet represented,
                        // so no snapshot is wrapped twice.
                        foreach (Snapshot snapshot in args.NewElements)
                        {
                            if (!m_Snapshots.Any(o => o.Prototype == snapshot))
                            {
                                snapshotVM = new SnapshotViewModel(this, snapshot);
                                m_Snapshots.Add(snapshotVM);
                            }
                        }
                        RaisePropertyChangedEvent(nameof(SnapshotSelectorItems));
                        break;
                    case NotifyingCollectionChangeType.Remove:
                        if (this.Parent.MapPanelType == MapPanelType.CuttingHeatmap)
                        {
                            if (this.CuttingViewModel.ApplyCommand.CanExecute(null))
                            {
                                this.CuttingViewModel.ApplyCommand.Execute(null);
                            }
                        }
                        this.Prototype.MarkAsChanged(DateTime.UtcNow);
                        foreach (Snapshot snapshot in args.OldElements)
                        {
                            snapshotVM = m_Snapshots.FirstOrDefault(o => o.Prototype == snapshot);
                            if (snapshotVM != null)
                            {
                                m_Snapshots.Remove(snapshotVM);
                            }
                        }
                        // If the current snapshot was among those removed and other snapshots
                        // remain, the first one becomes current.
                        if (0 < m_Snapshots.Count && args.OldElements.Contains(SnapshotCurrent.Prototype))
                        {
                            this.SnapshotCurrent = m_Snapshots[0];
                        }
                        RaisePropertyChangedEvent(nameof(SnapshotSelectorItems));
                        break;
                }
            }
        }
        /// <summary>
        /// Mirrors wall additions and removals in the model, including those made by undo and redo,
        /// onto m_Walls and the canvas.
        /// </summary>
        private void DataWalls_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Wall> args)
        {
            MapViewWallElement wallElement;
            WallViewModel wallVM;

            if (sender is NotifyingList<Wall>)
            {
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                        foreach (Wall data in args.NewElements)
                        {
                            // Relevant for the undo/redo of newly added wall. If the wall was removed and added back then the walls current will contain the wall view model
                            wallVM = m_WallsCurrent.Walls.FirstOrDefault(w => w.Data == data);
                            // Failing a match in the selection, an element with the same Id that
                            // is still on the canvas is reused. Only when no such element exists
                            // is a new element built from the model.
                            if (wallVM == null)
                            {
                                // Find the wall view model in walls
                                wallElement = m_MapViewPlanningElement.Walls.Elements.FirstOrDefault(w => w is MapViewWallElement o && o.Id == data.Id) as MapViewWallElement;
                                wallVM = wallElement != null ? new WallViewModel(data, wallElement) : this.CreatedWallViewModel(data);
                            }
                            
                            // m_Walls is updated before the element is added to the canvas.
                            // HandleMapViewWallElementsAdded then finds the wall already present
                            // and records no second history step.
                            m_Walls.Add(wallVM);
                            
                            // If for some reason the visualization has not been updated, add the wall element if not exists
                            if (!m_MapViewPlanningElement.Walls.Elements.Contains(wallVM.MapViewElement))
                            {
                                m_MapViewPlanningElement.Walls.Elements.Add(wallVM.MapViewElement);
                            }

                            // Get wall joints with the given wall
                            if (this.Prototype.TryGetWallJoint(data, (int)JointType.Start, out var joints))
                            {
                                // Joint groups that name this wall at its start, and below at its
                                // end, are reattached to the tool now that the wall's element
                                // exists. Groups already present are skipped by
                                // AddJoitWallElements.
                                this.AddJoitWallElements(joints);
                            }
                            if (this.Prototype.TryGetWallJoint(data, (int)JointType.End, out joints))
                            {
                                this.AddJoitWallElements(joints);
                            }
                        }
                        this.Prototype.MarkAsChanged(DateTime.UtcNow);
                        break;
                    case NotifyingCollectionChangeType.Remove:
                        foreach (Wall data in args.OldElements)
                        {
                            // The view model leaves m_Walls before its element leaves the canvas.
                            // HandleMapViewWallElementsRemoved therefore no longer finds it and
                            // does not record the removal again. The element is located by wall
                            // Id.
                            wallVM = m_Walls.FirstOrDefault(w => w.Data == data);
                            if (wallVM != null)
                            {
                                m_Walls.Remove(wallVM);
                            }
                            wallElement = m_MapViewPlanningElement.Walls.Elements.FirstOrDefault(w => w is MapViewWallElement o && o.Id == data.Id) as MapViewWallElement;
                            if (wallElement != null)
                            {
                                m_MapViewPlanningElement.Walls.Elements.Remove(wallElement);
                            }
                        }
                        this.Prototype.MarkAsChanged(DateTime.UtcNow);
                        break;
                }
            }
        }

        /// <summary>
        /// Revalidates materials in place: the overlap material only when the floor is in a
        /// building, then every wall's material against its type.
        /// </summary>
        public void CheckMaterialsUsed()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            if (Prototype.Building != null)
            {
                Prototype.Overlap.Material = App.PlanningMaterialManagement.CheckMaterial(Prototype.Overlap.Material, MaterialType.Overlap);
            }
            foreach (Wall wall in Prototype.Walls)
            {
                wall.Material = App.PlanningMaterialManagement.CheckMaterial(wall.Material, wall.Type);
            }
        }

        /// <summary>
        /// Keeps WallsCurrent equal to the wall tool's selection. A selected element with no view
        /// model yet, such as a wall just drawn, gets a new one with default name, width, brush and
        /// material. Reset is handled like Remove, using the old elements.
        /// </summary>
        private void MapViewWallToolSelectedElements_Changed(object sender, NotifyingCollectionChangedEventArgs<int, MapViewElement> args)
        {
            List<WallViewModel> walls;
            switch (args.Type)
            {
                case NotifyingCollectionChangeType.Add:
                    walls = new List<WallViewModel>();
                    foreach (MapViewElement o in args.NewElements)
                    {
                        if (o is MapViewWallElement wallElement)
                        {
                            WallViewModel wall = m_Walls.FirstOrDefault(w => w.MapViewElement == wallElement) ?? CreatedWallViewModel(wallElement);
                            walls.Add(wall);
                        }
                    }
                    m_WallsCurrent.AddRange(walls);
                    break;
                case NotifyingCollectionChangeType.Reset:
                case NotifyingCollectionChangeType.Remove:
                    walls = new List<WallViewModel>();
                    foreach (MapViewElement o in args.OldElements)
                    {
                        if (o is MapViewWallElement wallElement)
                        {
                            WallViewModel wall = m_WallsCurrent.Walls.FirstOrDefault(w => w.MapViewElement == wallElement);
                            if (wall != null)
                            {
                                walls.Add(wall);
                            }
                        }
                    }
                    m_WallsCurrent.RemoveRange(walls);
                    break;
            }
        }

        /// <summary>
        /// Selects the same router marker in both the router tool and the visualization tool, so
        /// the two tools agree.
        /// </summary>
        public void SetSelectedRouterMarker(MapViewRouterElement routerMarker)
        {
            m_MapViewRouterTool.SelectedRouterElement = routerMarker;
            m_MapViewVisualizationTool.SelectedRouterElement = routerMarker;
        }

        /// <summary>
        /// Pushes setting changes to the canvas. Other-level markers follow their setting only for
        /// floors in a building; outside a building, UpdateRouterVisibilityBasedOnBuilding keeps
        /// them visible.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            AppSettings settings = sender as AppSettings;
            if (settings != null)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppSettings.IsDrawStraightWallWithoutShift):
                        this.m_MapViewWallTool.IsDrawStraightWallWithoutShift = settings.IsDrawStraightWallWithoutShift;
                        RaisePropertyChangedEvent(nameof(this.IsDrawStraightWallWithoutShift));
                        break;

                    case nameof(AppSettings.ShowFromCurrentLevel):
                        m_MapViewPlanningElement.MarkersElement.IsAccessPointVisible = settings.ShowFromCurrentLevel;
                        break;
                                
                    case nameof(AppSettings.ShowFromOtherLevels):
                        if (this.SnapshotCurrent.Prototype.Parent.Building != null)
                        {
                            m_MapViewPlanningElement.MarkersElement.IsOtherAccessPointVisible = settings.ShowFromOtherLevels;
                        }
                        break;
                }
            }
        }

        private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            double factor;

            Zone zone = sender as Zone;
            if (zone is not null)
            {
                switch (args.PropertyName)
                {
                    // A new MapScale reruns the constructor's scale setup: readout factor, minimum
                    // wall length and grid steps. The heatmap step itself is not recomputed here;
                    // RefreshVisualizationParameters does that.
                    case nameof(Zone.MapScale):
                        factor = 1.0 / LengthTypeHelpers.ConvertLength(1.0 / this.Prototype.MapScale,
                                                                       LengthType.Meters,
                                                                       (LengthType)(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet));
                        m_MapViewWallTool.WallMinLength = 0.05 * this.Prototype.MapScale;
                        m_MapViewWallTool.Scale = factor;
                        m_MapViewRulerTool.Scale = factor;
                        m_MapViewRouterTool.StepGrid = this.m_StepHeatmap * this.Prototype.MapScale;
                        m_MapViewVisualizationTool.StepGrid = this.m_StepHeatmap * this.Prototype.MapScale;
                        break;

                    case nameof(Zone.SnapshotCurrent):
                        // Only a snapshot that already has a view model is adopted; otherwise the
                        // current view model stays as it is.
                        if (m_Snapshots.Any(o => o.Prototype == zone.SnapshotCurrent))
                        {
                            this.SnapshotCurrent = m_Snapshots.FirstOrDefault(o => o.Prototype == zone.SnapshotCurrent);
                        }
                        break;

                    case nameof(Zone.Name):
                        RaisePropertyChangedEvent(nameof(ZoneButtonDisplayName));
                        break;

                    // A router marker is flagged as above the floor when the router's height
                    // exceeds the zone height. With a zone height of 3, a router at 3.2 is flagged
                    // and one at 3 is not.
                    case nameof(Zone.Height):
                        foreach (SnapshotViewModel snapshot in this.Snapshots)
                        {
                            foreach (RouterViewModel router in snapshot.Routers)
                            {
                                router.MapViewElement.IsAboveFloorHeight = zone.Height < router.Data.Height;
                            }
                        }
                        break;

                    case nameof(Zone.Building):
                        this.RaisePropertyChangedEvent(nameof(IsInBuilding));
                        // update router visibility belonging to current floor and other floors
                        this.UpdateRouterVisibilityBasedOnBuilding();
                        break;
                }
            }
        }
        /// <summary>
        /// The heatmap is updated when this zone is current or has the same Building value as the
        /// current zone.
        /// </summary>
        private void Prototype_HeatmapInvalidated(object sender, EventArgs argse)
        {
            if (this.Prototype.IsCurrent || this.Prototype.Building == this.Prototype.Parent.ZoneCurrent?.Building)
            {
                this.Parent.UpdateHeatmap();
            }
        }

        /// <summary>
        /// Current-level markers always follow ShowFromCurrentLevel. Other-level markers follow
        /// ShowFromOtherLevels only inside a building and are forced visible otherwise.
        /// </summary>
        private void UpdateRouterVisibilityBasedOnBuilding()
        {
            if (this.IsInBuilding)
            {
                m_MapViewPlanningElement.MarkersElement.IsAccessPointVisible = AppSettings.Default.ShowFromCurrentLevel;
                m_MapViewPlanningElement.MarkersElement.IsOtherAccessPointVisible = AppSettings.Default.ShowFromOtherLevels;
            }
            else
            {
                m_MapViewPlanningElement.MarkersElement.IsAccessPointVisible = AppSettings.Default.ShowFromCurrentLevel;
                m_MapViewPlanningElement.MarkersElement.IsOtherAccessPointVisible = true;
            }
        }

        /// <summary>
        /// A router picked on the map is also selected in the current snapshot's router list.
        /// </summary>
        private void MapViewTool_SelectedRouterChanged(object sender, MapViewElementEventArgs args)
        {
            if (args.Element is MapViewRouterElement)
            {
                var router = (args.Element as MapViewRouterElement).Router;
                this.SnapshotCurrent.RouterListViewModel.SelectElementByRouter(router);
            }
        }
        /// <summary>
        /// Adds or removes markers as router view models enter or leave the current snapshot.
        /// Membership is checked first, so a marker is never listed twice or removed when it is
        /// absent. Other collection actions are ignored.
        /// </summary>
        private void Routers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (args.NewItems.SyncRoot is object[] routers)
                    {
                        foreach (object router in routers)
                        {
                            if (router is RouterViewModel routerVM)
                            {
                                if (!m_MapViewPlanningElement.MarkersElement.Markers.Contains(routerVM.MapViewElement))
                                {
                                    m_MapViewPlanningElement.MarkersElement.Markers.Add(routerVM.MapViewElement);
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (args.OldItems.SyncRoot is object[] routers2)
                    {
                        foreach (object router in routers2)
                        {
                            if (router is RouterViewModel routerVM)
                            {
                                if (m_MapViewPlanningElement.MarkersElement.Markers.Contains(routerVM.MapViewElement))
                                {
                                    m_MapViewPlanningElement.MarkersElement.Markers.Remove(routerVM.MapViewElement);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Canvas wall edits are turned into model history here. Additions and removals go to the
        /// two handlers below, and other change types are ignored.
        /// </summary>
        private void MapViewWallElements_Changed(object sender, NotifyingCollectionChangedEventArgs<int, MapViewElement> args)
        {
            switch (args.Type)
            {
                case NotifyingCollectionChangeType.Add:
                    this.HandleMapViewWallElementsAdded(args.NewElements);
                    break;

                case NotifyingCollectionChangeType.Remove:
                    this.HandleMapViewWallElementsRemoved(args.OldElements);
                    break;
            }
        }

        /// <summary>
        /// An element counts as a new user drawing only if it has no wall in Walls yet but appears
        /// in WallsCurrent. For each such element, the model wall takes the element's ends divided
        /// by MapScale, and an AddingWall action is queued. Elements already in Walls come from
        /// undo or redo and are skipped.
        /// </summary>
        private void HandleMapViewWallElementsAdded(NotifyingElementList<int, MapViewElement> newElements)
        {
            Dictionary<MapViewWallElement, Wall> walls = new Dictionary<MapViewWallElement, Wall>();
            List<IUndoRedoElement> actions = new List<IUndoRedoElement>();
            bool willRemove = false;

            foreach (MapViewElement element in newElements)
            {
                if (element is MapViewWallElement wallElement)
                {
                    // Check if wall already added, possibly undo/redo
                    bool contains = this.Walls.Any(w => w.MapViewElement == wallElement);
                    if (!contains)
                    {
                        // Check if the wall in walls current
                        Wall wallData = this.WallsCurrent.Walls.FirstOrDefault(w => w.MapViewElement == wallElement)?.Data;
                        if (wallData != null)
                        {
                            wallData.Begin = new Point(wallElement.StartPoint.X / this.Prototype.MapScale, wallElement.StartPoint.Y / this.Prototype.MapScale);
                            wallData.End = new Point(wallElement.EndPoint.X / this.Prototype.MapScale, wallElement.EndPoint.Y / this.Prototype.MapScale);
                            actions.Add(UndoRedoElementHelper.AddingWall(this.Prototype, wallData));
                            walls.Add(wallElement, wallData);
                        }
                    }
                }
            }

            // An excessively simple way to realize splitting walls
            if (walls.Count == 1)
            {
                // With one new wall, WallsCurrent splits it against existing walls and updates
                // joints. Its WillRemoveOverlappingWall answer decides whether the commit uses
                // before and after state captures.
                var node = walls.First();
                Wall wallData = node.Value;
                willRemove = m_WallsCurrent.WillRemoveOverlappingWall(node.Key);
                actions.AddRange(m_WallsCurrent.SeparateWallAndUpdateJoints(wallData, node.Key, wallData.Begin, wallData.End));
            }
            else if (1 < walls.Count)
            {
                // With several new walls, joints between them and existing walls are queued.
                // processedJoints ensures a group shared by two new walls is queued only once.
                List<(Wall wall, int type)> processedJoints = new List<(Wall wall, int type)>();
                foreach (KeyValuePair<MapViewWallElement, Wall> wall in walls)
                {
                    this.TryAddJointAction(walls, wall, JointType.Start, processedJoints, actions);
                    this.TryAddJointAction(walls, wall, JointType.End, processedJoints, actions);
                }
            }
            if (0 < actions.Count)
            {
                this.CommitWallHistory(actions, willRemove);
            }
        }

        /// <summary>
        /// Walls whose elements left the canvas are removed from the model as one history step.
        /// Elements whose view model is already gone are skipped.
        /// </summary>
        private void HandleMapViewWallElementsRemoved(NotifyingElementList<int, MapViewElement> oldElements)
        {
            List<Wall> wallsForRemoving = new List<Wall>();
            foreach (NotifyingElement<int, MapViewElement> node in oldElements)
            {
                MapViewElement oldElement = node.Element;
                if (oldElement is MapViewWallElement wallElement)
                {
                    WallViewModel wallVM = this.Walls.FirstOrDefault(w => w.MapViewElement == wallElement);
                    if (wallVM != null)
                    {
                        wallsForRemoving.Add(wallVM.Data);
                    }
                }
            }
            if (0 < wallsForRemoving.Count)
            {
                this.RemoveRangeWall(wallsForRemoving);
            }
        }

        /// <summary>
        /// Builds one history step that removes the given walls and their joint groups, and throws
        /// on null or empty input. A wall that is not in the zone gets no removal action, but its
        /// joints are still examined.
        /// </summary>
        private void RemoveRangeWall(List<Wall> walls)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            if (walls == null || walls.Count == 0)
            { throw new ParameterException(nameof(walls), walls); }

            List<IUndoRedoElement> actions = new List<IUndoRedoElement>();
            foreach (Wall wall in walls)
            {
                if (this.Prototype.Walls.Contains(wall))
                {
                    actions.Add(UndoRedoElementHelper.RemovingWall(this.Prototype, wall));
                }
            }
            List<ValueTuple<Wall, int>> joints = new List<ValueTuple<Wall, int>>();
            Dictionary<Wall, int> jointsWalls, jointsOuter, jointsFound;
            foreach (Wall wall in walls)
            {
                // For each end of each wall, the joint group is split into entries for walls being
                // removed and outer entries. Covered (wall, type) pairs are recorded so a shared
                // group is handled once. For example, if A's end is joined to B's start and both
                // are removed, handling A records (A, End) and (B, Start), so B's start is later
                // skipped.
                if (!joints.Contains((wall, (int)JointType.Start)) && this.Prototype.TryGetWallJoint(wall, (int)JointType.Start, out jointsFound))
                {
                    jointsWalls = new Dictionary<Wall, int>();
                    jointsOuter = new Dictionary<Wall, int>();
                    foreach (KeyValuePair<Wall, int> joint in jointsFound)
                    {
                        if (walls.Contains(joint.Key))
                        {
                            jointsWalls.Add(joint.Key, joint.Value);
                            joints.Add((joint.Key, joint.Value));
                        }
                        else
                        {
                            jointsOuter.Add(joint.Key, joint.Value);
                        }
                    }
                    actions.Add(UndoRedoElementHelper.RemovingWallJoint(this.Prototype, (jointsWalls, jointsOuter)));
                }
                if (!joints.Contains((wall, (int)JointType.End)) && this.Prototype.TryGetWallJoint(wall, (int)JointType.End, out jointsFound))
                {
                    jointsWalls = new Dictionary<Wall, int>();
                    jointsOuter = new Dictionary<Wall, int>();
                    foreach (KeyValuePair<Wall, int> joint in jointsFound)
                    {
                        if (walls.Contains(joint.Key))
                        {
                            jointsWalls.Add(joint.Key, joint.Value);
                            joints.Add((joint.Key, joint.Value));
                        }
                        else
                        {
                            jointsOuter.Add(joint.Key, joint.Value);
                        }
                    }
                    actions.Add(UndoRedoElementHelper.RemovingWallJoint(this.Prototype, (jointsWalls, jointsOuter)));
                }
            }
            this.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));
        }

        /// <summary>
        /// Looks up the tool's joint group at the given end of a new wall. Entries for new walls go
        /// into joints and are marked as processed, while entries for existing walls go into
        /// jointsOuter. A non-empty result becomes one AddingWallJoint action.
        /// </summary>
        private void TryAddJointAction(Dictionary<MapViewWallElement, Wall> walls, KeyValuePair<MapViewWallElement, Wall> wall, JointType jointType,
                                       List<(Wall wall, int type)> processedJoints, List<IUndoRedoElement> actions)
        {
            if (!processedJoints.Contains((wall.Value, (int)jointType))
                && m_MapViewWallTool.Joints.TryGetValueJoints(wall.Key, jointType, out var jointsMapView))
            {
                var joints = new Dictionary<Wall, int>();
                var jointsOuter = new Dictionary<Wall, int>();
                foreach (KeyValuePair<MapViewWallElement, JointType> joint in jointsMapView)
                {
                    if (walls.TryGetValue(joint.Key, out var jointWall))
                    {
                        joints.Add(jointWall, (int)joint.Value);
                        processedJoints.Add((jointWall, (int)joint.Value));
                    }
                    // Only undo/redo
                    else if (TryGetValueWallData(joint.Key, out jointWall))
                    {
                        jointsOuter.Add(jointWall, (int)joint.Value);
                    }
                }
                if (0 < joints.Count || 0 < jointsOuter.Count)
                {
                    actions.Add(UndoRedoElementHelper.AddingWallJoint(this.Prototype, (joints, jointsOuter)));
                }
            }
        }

        /// <summary>
        /// Determines whether the selected wall elements contain joints.
        /// </summary>
        /// <param name="elements">The wall elements to be checked.</param>
        /// <returns>true if available wall joints for all elements; otherwise, false</returns>
        public bool IsRemovedJoints(List<MapViewWallElement> elements)
        {
            // Returns true as soon as any element has a start or end joint with an element outside
            // the list. A joint that lies wholly inside the list does not count.
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (elements == null) throw new ParameterException(nameof(elements), elements);

            bool isRemoved = false;
            Dictionary<MapViewWallElement, JointType> joints;
            foreach (MapViewWallElement element in elements)
            {
                if (m_MapViewWallTool.Joints.TryGetValueJoints(element, JointType.Start, out joints))
                {
                    if (joints.Any(o => !elements.Contains(o.Key)))
                    {
                        isRemoved = true;
                        break;
                    }
                }
                if (m_MapViewWallTool.Joints.TryGetValueJoints(element, JointType.End, out joints))
                {
                    if (joints.Any(o => !elements.Contains(o.Key)))
                    {
                        isRemoved = true;
                        break;
                    }
                }
            }
            return isRemoved;
        }

        /// <summary>
        /// Removes joints between the selected wall elements and walls that are not in the list.
        /// </summary>
        /// <param name="elements">The wall elements to be checked.</param>
        public void RemoveJoints(List<MapViewWallElement> elements)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (elements == null) throw new ParameterException(nameof(elements), elements);

            // Only groups that connect a listed wall to an outside wall are removed, with their
            // entries split into inside and outside parts. Groups that lie wholly inside the list
            // stay. When anything is removed, WallsCurrent is marked as changed.
            List<Wall> walls = m_Walls.Where(o => elements.Contains(o.MapViewElement)).Select(o => o.Data).ToList();
            Dictionary<Wall, int> joints, jointsWalls, jointsOuter;
            List<IUndoRedoElement> actions = new List<IUndoRedoElement>();
            foreach (Wall wall in walls)
            {
                if (this.Prototype.TryGetWallJoint(wall, (int)JointType.Start, out joints))
                {
                    jointsWalls = new Dictionary<Wall, int>();
                    jointsOuter = new Dictionary<Wall, int>();
                    foreach (KeyValuePair<Wall, int> joint in joints)
                    {
                        if (walls.Contains(joint.Key))
                        {
                            jointsWalls.Add(joint.Key, joint.Value);
                        }
                        else
                        {
                            jointsOuter.Add(joint.Key, joint.Value);
                        }
                    }
                    if (0 < jointsOuter.Count)
                    {
                        actions.Add(UndoRedoElementHelper.RemovingWallJoint(this.Prototype, (jointsWalls, jointsOuter)));
                    }
                }
                if (this.Prototype.TryGetWallJoint(wall, (int)JointType.End, out joints))
                {
                    jointsWalls = new Dictionary<Wall, int>();
                    jointsOuter = new Dictionary<Wall, int>();
                    foreach (KeyValuePair<Wall, int> joint in joints)
                    {
                        if (walls.Contains(joint.Key))
                        {
                            jointsWalls.Add(joint.Key, joint.Value);
                        }
                        else
                        {
                            jointsOuter.Add(joint.Key, joint.Value);
                        }
                    }
                    if (0 < jointsOuter.Count)
                    {
                        actions.Add(UndoRedoElementHelper.RemovingWallJoint(this.Prototype, (jointsWalls, jointsOuter)));
                    }
                }
            }
            if (0 < actions.Count)
            {
                this.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));
                this.m_WallsCurrent.HasChanges = true;
            }
        }

        /// <summary>
        /// Removes joints of the selected wall element.
        /// </summary>
        /// <param name="element">The wall element to be checked.</param>
        /// <param name="type">The type of wall element joint.</param>
        public void RemoveJoints(MapViewWallElement element, int type)
        {
            // Removes the whole joint group at the given end of one wall as a single history step.
            // An unknown wall, or an end with no joint, does nothing.
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (element is null) throw new ParameterException(nameof(element), element);

            if (this.TryGetValueWallData(element, out var wallData)
                && this.Prototype.TryGetWallJoint(wallData, type, out var joints)
                )
            {
                List<IUndoRedoElement> actions = new List<IUndoRedoElement>();
                actions.Add(UndoRedoElementHelper.RemovingWallJoint2(this.Prototype, joints));
                this.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));
            }
        }

        /// <summary>
        /// Finds the tool joint group identical to a model group. The first entry selects the tool
        /// group at that wall's end; every later entry must appear in that group with the same
        /// type, and the sizes must match. Model {A:Start, B:End} matches tool {A:Start, B:End} but
        /// not {A:Start, B:End, C:Start}. An empty model group never matches.
        /// </summary>
        private bool TryGetJointElements(Dictionary<Wall, int> joints, out Dictionary<MapViewWallElement, JointType> jointElements)
        {
            jointElements = null;
            foreach (KeyValuePair<Wall, int> joint in joints)
            {
                if (!this.TryGetValueWallElement(joint.Key, out var wallElement) || !Enum.IsDefined(typeof(JointType), joint.Value))
                {
                    jointElements = null;
                    break;
                }
                if (jointElements == null
                        ? !m_MapViewWallTool.Joints.TryGetValueJoints(wallElement, (JointType)joint.Value, out jointElements)
                        : (!jointElements.TryGetValue(wallElement, out JointType type) || (int)type != joint.Value))
                {
                    jointElements = null;
                    break;
                }
            }
            if (jointElements != null && jointElements.Count != joints.Count)
            {
                jointElements = null;
            }
            return jointElements != null;
        }

        private bool ContainsJointElements(Dictionary<Wall, int> joints)
        {
            return TryGetJointElements(joints, out var _);
        }

        /// <summary>
        /// Builds the model side for an element drawn on the canvas, using the element's Id, a
        /// default name for its type, its ends converted to model units and the default width. The
        /// element's width and brush are reset to those defaults. The material is the default for
        /// the type from WallsCurrent.
        /// </summary>
        private WallViewModel CreatedWallViewModel(MapViewWallElement wallElement)
        {
            Wall wallData;
            string name;

            name = FindNameWall(wallElement.Type);
            wallData = new Wall(this.Prototype, wallElement.Id, name)
                       {
                           Type = (int)wallElement.Type,
                           Begin = new Point(wallElement.StartPoint.X / this.Prototype.MapScale, wallElement.StartPoint.Y / this.Prototype.MapScale),
                           End = new Point(wallElement.EndPoint.X / this.Prototype.MapScale, wallElement.EndPoint.Y / this.Prototype.MapScale),
                           Width = (float)Painter.GetDefaultDrawingElementWidth((int)wallElement.Type)
                       };
            wallElement.Width = wallData.Width * wallData.Parent.MapScale;
            wallElement.Brush = Painter.GetDefaultDrawingElementBrush(wallData.Type);
            wallData.Color = wallElement.Brush.Color.ToString();
            wallData.Material = this.WallsCurrent.MaterialList.GetDefaultMaterial((WallElementType)wallData.Type);
            
            return new WallViewModel(wallData, wallElement);
        }
        /// <summary>
        /// Builds a canvas element for a model wall, scaling positions and width by MapScale and
        /// copying bend, orientations and color.
        /// </summary>
        private WallViewModel CreatedWallViewModel(Wall wall)
        {
            int identifier = wall.Id;
            MapViewWallElement wallElement = new MapViewWallElement(identifier,
                                                                    new System.Windows.Point(wall.Begin.X * this.Prototype.MapScale, wall.Begin.Y * this.Prototype.MapScale),
                                                                    wall.Type,
                                                                    wall.Width * wall.Parent.MapScale)
                                             {
                                                 EndPoint = new System.Windows.Point(wall.End.X * this.Prototype.MapScale, wall.End.Y * this.Prototype.MapScale),
                                                 Bend = wall.Bend,
                                                 VerticalOrientation = wall.VerticalOrientation,
                                                 HorizontalOrientation = wall.HorizontalOrientation,
                                                 Brush = Painter.GetDrawingElementBrush(wall.Color)
                                             };
            
            return new WallViewModel(wall, wallElement);
        }
        /// <summary>
        /// Performs a linear search through m_Walls by reference. The two lookups below work the
        /// same way, keyed by element instead of wall.
        /// </summary>
        public bool TryGetValueWallElement(Wall wallData, out MapViewWallElement wallElement)
        {
            wallElement = m_Walls.FirstOrDefault(w => w.Data == wallData)?.MapViewElement;
            return wallElement != null;
        }
        public bool TryGetValueWallData(MapViewWallElement wallElement, out Wall wallData)
        {
            wallData = m_Walls.FirstOrDefault(w => w.MapViewElement == wallElement)?.Data;
            return wallData != null;
        }
        private bool TryGetValueWallViewModel(MapViewWallElement wallElement, out WallViewModel wall)
        {
            wall = m_Walls.FirstOrDefault(w => w.MapViewElement == wallElement);
            return wall != null;
        }
        private string FindNameWall(WallElementType type, List<Wall> createdWalls = null)
        {
            return FindNameWall((int)type, createdWalls);
        }
        /// <summary>
        /// Picks the lowest index, starting at 1, whose formatted name is not taken by a zone wall
        /// or by the given pending walls. A name counts as taken if an existing name matches it
        /// ignoring case, or starts with it followed by a space. If the names for 1 and 2 are
        /// already in use, the result is the name for 3.
        /// </summary>
        private string FindNameWall(int type, List<Wall> createdWalls = null)
        {
            string format, candidate;
            int indet;
            List<string> names;

            // Type values 1 to 4 select the wall, door, window and shelf name formats.
            switch (type)
            {
                case 1:
                    format = Doc.WallDefaultName;
                    break;

                case 2:
                    format = Doc.DoorDefaultName;
                    break;

                case 3:
                    format = Doc.WindowDefaultName;
                    break;

                case 4:
                    format = Doc.ShelfDefaultName;
                    break;

                default:
                    format = string.Empty;
                    break;
            }
            names = this.Prototype.Walls.Select(o => o.Name).ToList();
            if (createdWalls != null)
            {
                names.AddRange(createdWalls.Where(o => o != null).Select(o => o.Name));
            }
            indet = 0;
            do
            {
                indet += 1;
                candidate = string.Format(format, indet.ToString());
            } while (names.Any(o => string.Equals(o, candidate, StringComparison.CurrentCultureIgnoreCase) || o.StartsWith(candidate + " ")));

            return candidate;
        }

        /// <summary>
        /// Makes new Wall objects with the same Ids through the copy constructor. Joint groups are
        /// rebuilt by list index so that they refer to the copies. Entries for walls outside the
        /// list are dropped, and groups left with fewer than two walls are discarded.
        /// </summary>
        private (List<Wall> Walls, List<Dictionary<Wall, int>> Joints) CopyWalls((List<Wall> Walls, List<Dictionary<Wall, int>> Joints) walls)
        {
            List<Wall> wallsCopy = new List<Wall>();
            Wall copy;
            List<Dictionary<Wall, int>> listJointsCopy = new List<Dictionary<Wall, int>>();
            Dictionary<Wall, int> jointsCopy;
            int indet;

            foreach (Wall wallData in walls.Walls)
            {
                copy = new Wall(this.Prototype, wallData, wallData.Id);
                wallsCopy.Add(copy);
            }

            foreach (Dictionary<Wall, int> joints in walls.Joints)
            {
                jointsCopy = new Dictionary<Wall, int>();
                foreach (KeyValuePair<Wall, int> joint in joints)
                {
                    indet = walls.Walls.IndexOf(joint.Key);
                    if (0 <= indet && indet < wallsCopy.Count)
                    {
                        jointsCopy.Add(wallsCopy[indet], joint.Value);
                    }
                }

                if (1 < jointsCopy.Count)
                {
                    listJointsCopy.Add(jointsCopy);
                }
            }
            return (wallsCopy, listJointsCopy);
        }

        /// <summary>
        /// Stores detached copies, so later edits to the live walls do not change the saved state.
        /// </summary>
        public void SaveInitialWalls()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            m_InitialDataWalls = CopyWalls((this.Prototype.Walls.ToList(),
                                            this.Prototype.WallJoints.ToList()));
        }
        /// <summary>
        /// Replaces walls as the original source.
        /// </summary>
        public void RestoreWalls()
        {
            // Replaces the zone's walls and joints with fresh copies of the saved state. Removing
            // walls triggers DataWalls_Changed, which takes their elements off the canvas, and the
            // selection is then cleared. Reverse on the enumerable buffers the list first, which
            // allows items to be removed inside the loop.
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            (List<Wall> walls, List<Dictionary<Wall, int>> joints) copy = CopyWalls(m_InitialDataWalls);
            Dictionary<Wall, int> jointsCopy;
            if (0 < m_Walls.Count)
            {
                foreach (Wall wall in this.Prototype.Walls.AsEnumerable<Wall>().Reverse())
                {
                    this.Prototype.Walls.Remove(wall);
                }
                m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.Clear();
            }
            foreach (Wall wallCopy in copy.walls)
            {
                this.Prototype.Walls.Add(wallCopy);
            }

            foreach (Dictionary<Wall, int> joints in this.Prototype.WallJoints.AsEnumerable<Dictionary<Wall, int>>().Reverse())
            {
                this.Prototype.WallJoints.Remove(joints);
            }
            // Tool joints are cleared outright, and only groups of two or more walls are added
            // back. Each addition reaches the tool through WallJoints_Changed before corners are
            // recomputed.
            this.m_MapViewWallTool.Joints.WallJoints.Clear();
            foreach (Dictionary<Wall, int> jointsGroup in copy.joints)
            {
                jointsCopy = new Dictionary<Wall, int>();
                foreach (KeyValuePair<Wall, int> joint in jointsGroup)
                {
                    jointsCopy.Add(joint.Key, joint.Value);
                }
                if (1 < jointsCopy.Count)
                {
                    this.Prototype.WallJoints.Add(jointsCopy);
                }
            }
            MapViewWallJoints.SetWallsCorners(this.m_MapViewPlanningElement.Walls.Elements.ToList(), this.m_MapViewWallTool.Joints.WallJoints);
        }

        /// <summary>
        /// Records wall references together with each wall's current name, ends and bend, plus
        /// shallow copies of the joint groups. Restoring writes these values back onto the same
        /// Wall objects.
        /// </summary>
        public WallsStateSnapshot CaptureWallsState()
        {
            if (this.m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            WallsStateSnapshot state = new WallsStateSnapshot();
            foreach (Wall wall in this.Prototype.Walls)
            {
                state.Walls.Add(wall);
                state.Geometry.Add(new WallGeometry(wall.Begin, wall.End, wall.Bend, wall.Name));
            }

            foreach (Dictionary<Wall, int> joints in this.Prototype.WallJoints)
            {
                state.Joints.Add(new Dictionary<Wall, int>(joints));
            }

            return state;
        }

        /// <summary>
        /// Offers two ways to record a batch of wall actions. With useStateCopy, the actions run
        /// directly and joint groups that lost a wall are repaired. The walls before and after are
        /// captured and pushed as one WallsStateSnapshotUndoRedoElement, and when moved walls are
        /// given, coincident straight walls in the after state are folded first. Otherwise the
        /// actions are aggregated and handed to History.Do as one step.
        /// </summary>
        public void CommitWallHistory(List<IUndoRedoElement> actions, bool useStateCopy, IReadOnlyCollection<Wall> movedWalls = null)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (actions == null) throw new ParameterException(nameof(actions), actions);

            if (useStateCopy)
            {
                WallsStateSnapshot before = this.CaptureWallsState();
                foreach (IUndoRedoElement action in actions)
                {
                    action.Do();
                }
                this.RemoveOrphanedWallJoints();
                WallsStateSnapshot after = this.CaptureWallsState();
                if (movedWalls != null)
                {
                    RemoveCoincidentWallsFromState(before, after, movedWalls);
                }
                this.Prototype.History.Do(new WallsStateSnapshotUndoRedoElement(this, before, after));
            }
            else if (0 < actions.Count)
            {
                IUndoRedoElement undoRedoElement = UndoRedoElementHelper.Aggregate(actions);
                if (undoRedoElement != null)
                {
                    this.Prototype.History.Do(undoRedoElement);
                }
            }
        }

        /// <summary>
        /// Removes any joint group that names a wall no longer in the zone. Its remaining part is
        /// added back if it still joins two or more walls and no equal group exists. For example,
        /// {A:Start, B:End, C:Start} with C deleted becomes {A:Start, B:End}; with B and C deleted,
        /// it disappears.
        /// </summary>
        private void RemoveOrphanedWallJoints()
        {
            HashSet<Wall> walls = new HashSet<Wall>(this.Prototype.Walls);
            List<Dictionary<Wall, int>> removedGroups = new List<Dictionary<Wall, int>>();
            List<Dictionary<Wall, int>> retainedGroups = new List<Dictionary<Wall, int>>();

            foreach (Dictionary<Wall, int> joints in this.Prototype.WallJoints)
            {
                if (!joints.Keys.Any(wall => !walls.Contains(wall)))
                {
                    continue;
                }

                removedGroups.Add(joints);
                Dictionary<Wall, int> retainedGroup = joints
                                                      .Where(joint => walls.Contains(joint.Key))
                                                      .ToDictionary(joint => joint.Key, joint => joint.Value);
                if (1 < retainedGroup.Count)
                {
                    retainedGroups.Add(retainedGroup);
                }
            }

            foreach (Dictionary<Wall, int> joints in removedGroups)
            {
                this.Prototype.WallJoints.Remove(joints);
            }

            foreach (Dictionary<Wall, int> joints in retainedGroups)
            {
                if (!this.Prototype.WallJoints.Any(existing => AreWallJointsEqual(existing, joints)))
                {
                    this.Prototype.WallJoints.Add(joints);
                }
            }
        }

        /// <summary>
        /// Two groups are equal when they map the same walls to the same joint types, regardless of
        /// order.
        /// </summary>
        private static bool AreWallJointsEqual(Dictionary<Wall, int> first, Dictionary<Wall, int> second)
        {
            return first.Count == second.Count
                   && first.All(joint => second.TryGetValue(joint.Key, out int value) && value == joint.Value);
        }

        /// <summary>
        /// Edits only the after state. Where a moved straight wall, door or window now lies on the
        /// same segment as another such wall, one is kept and the rest are dropped, with their
        /// joints redirected to the kept wall.
        /// </summary>
        private static void RemoveCoincidentWallsFromState(WallsStateSnapshot beforeState,
                                                           WallsStateSnapshot afterState,
                                                           IReadOnlyCollection<Wall> movedWalls)
        {
            HashSet<(double, double, double, double)> movedSegments = new HashSet<(double, double, double, double)>();
            HashSet<Wall> movedWallSet = new HashSet<Wall>(movedWalls);
            HashSet<Wall> beforeWalls = new HashSet<Wall>(beforeState.Walls);
            Dictionary<(double, double, double, double), List<Wall>> wallsBySegment = new Dictionary<(double, double, double, double), List<Wall>>();
            Dictionary<Wall, WallGeometry> wallGeometries = new Dictionary<Wall, WallGeometry>();
            Dictionary<Wall, Wall> coincidentWallMap = new Dictionary<Wall, Wall>();

            // Types other than Wall, Door and Window are ignored. Segment keys of moved walls are
            // collected even for bent walls, but only straight walls are grouped by segment.
            for (int i = 0; i < afterState.Walls.Count; i++)
            {
                Wall wall = afterState.Walls[i];
                WallGeometry geometry = afterState.Geometry[i];
                wallGeometries.Add(wall, geometry);

                if (wall.Type != (int)WallElementType.Wall && wall.Type != (int)WallElementType.Door && wall.Type != (int)WallElementType.Window)
                {
                    continue;
                }

                (double, double, double, double) segmentKey = GetWallSegmentKey(geometry);

                if (movedWallSet.Contains(wall))
                {
                    movedSegments.Add(segmentKey);
                }

                // Curved walls keep their historical path geometry; only straight coincident segments
                // are folded back into canonical wall IDs.
                if (geometry.Bend != 0)
                {
                    continue;
                }

                if (!wallsBySegment.TryGetValue(segmentKey, out List<Wall> wallsInSegment))
                {
                    wallsInSegment = new List<Wall>();
                    wallsBySegment.Add(segmentKey, wallsInSegment);
                }

                wallsInSegment.Add(wall);
            }

            foreach (KeyValuePair<(double, double, double, double), List<Wall>> segment in wallsBySegment)
            {
                // Only segments that a moved wall lies on, and that hold two or more walls, are
                // folded.
                if (!movedSegments.Contains(segment.Key) || 1 >= segment.Value.Count)
                {
                    continue;
                }

                // The kept wall is chosen in this order: moved walls first, then plain walls over
                // doors and windows, then walls that existed before, then the lowest Id. For
                // example, a moved wall with Id 12 and an existing wall with Id 5 on one segment
                // keep wall 12.
                Wall retainedWall = segment.Value
                                           .OrderByDescending(movedWallSet.Contains)
                                           .ThenByDescending(candidate => candidate.Type == (int)WallElementType.Wall)
                                           .ThenByDescending(beforeWalls.Contains)
                                           .ThenBy(candidate => candidate.Id)
                                           .First();

                foreach (Wall wall in segment.Value)
                {
                    if (!ReferenceEquals(wall, retainedWall))
                    {
                        coincidentWallMap[wall] = retainedWall;
                    }
                }
            }

            if (0 < coincidentWallMap.Count)
            {
                List<Dictionary<Wall, int>> remappedGroups = new List<Dictionary<Wall, int>>();

                // Remap every archived relation through the deleted-to-retained wall map.
                foreach (Dictionary<Wall, int> joints in afterState.Joints)
                {
                    Dictionary<Wall, int> remappedJoints = new Dictionary<Wall, int>();

                    foreach (KeyValuePair<Wall, int> joint in joints)
                    {
                        Wall wall = joint.Key;
                        int jointType = joint.Value;

                        // A deleted wall can identify the retained wall, but the stored join type
                        // must describe the endpoint on the retained wall itself.
                        if (coincidentWallMap.TryGetValue(wall, out Wall retainedWall))
                        {
                            // Example: the dropped wall ran from (0,0) to (4,0) and the kept wall
                            // runs from (4,0) to (0,0). A Start joint on the dropped wall sits at
                            // (0,0), which is not the kept wall's Begin, so it becomes End.
                            WallGeometry oldGeometry = wallGeometries[wall];
                            WallGeometry retainedGeometry = wallGeometries[retainedWall];
                            jointType = AreWallPointsEqual(jointType == (int)LorlaTo.Controls.Planning.JointType.Start
                                                               ? oldGeometry.Begin
                                                               : oldGeometry.End,
                                                           retainedGeometry.Begin)
                                            ? (int)LorlaTo.Controls.Planning.JointType.Start
                                            : (int)LorlaTo.Controls.Planning.JointType.End;
                            wall = retainedWall;
                        }

                        // If two entries of one group map to the same kept wall, the first entry
                        // wins.
                        if (!remappedJoints.ContainsKey(wall))
                        {
                            remappedJoints.Add(wall, jointType);
                        }
                    }

                    if (1 < remappedJoints.Count)
                    {
                        remappedGroups.Add(remappedJoints);
                    }
                }

                afterState.Joints.Clear();
                afterState.Joints.AddRange(remappedGroups);

                // Drop the replaced walls, then collapse groups so the retained wall owns one join per type.
                for (int i = afterState.Walls.Count - 1; 0 <= i; i--)
                {
                    // Walls and Geometry are parallel lists, so both lose the same index. Walking
                    // backwards keeps the indices still to be visited valid.
                    if (coincidentWallMap.ContainsKey(afterState.Walls[i]))
                    {
                        afterState.Walls.RemoveAt(i);
                        afterState.Geometry.RemoveAt(i);
                    }
                }

                foreach (Wall retainedWall in coincidentWallMap.Values.Distinct())
                {
                    // For each end type, every group that holds the kept wall at that end is
                    // merged into one group. If two groups disagree on the type of a shared wall,
                    // merging is abandoned for that end and the groups stay separate.
                    for (int type = (int)LorlaTo.Controls.Planning.JointType.Start; type <= (int)LorlaTo.Controls.Planning.JointType.End; type++)
                    {
                        List<Dictionary<Wall, int>> groupsWithWall = afterState.Joints
                                                                               .Where(group => group.TryGetValue(retainedWall, out int groupJointType) && groupJointType == type)
                                                                               .ToList();
                        if (1 >= groupsWithWall.Count)
                        {
                            continue;
                        }

                        // Merge only conflict-free groups.
                        Dictionary<Wall, int> mergedGroup = new Dictionary<Wall, int>();
                        bool merge = true;
                        foreach (Dictionary<Wall, int> group in groupsWithWall)
                        {
                            foreach (KeyValuePair<Wall, int> joint in group)
                            {
                                if (mergedGroup.TryGetValue(joint.Key, out int existingJointType) && existingJointType != joint.Value)
                                {
                                    merge = false;
                                }
                                else
                                {
                                    mergedGroup[joint.Key] = joint.Value;
                                }
                            }
                        }

                        if (merge)
                        {
                            foreach (Dictionary<Wall, int> group in groupsWithWall)
                            {
                                afterState.Joints.Remove(group);
                            }
                            afterState.Joints.Add(mergedGroup);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rounds both ends to three decimals and puts the smaller point first, by X and then Y, so
        /// a segment and its reverse share a key. For example, (2,1)-(1,5) and (1,5)-(2,1) both
        /// give (1, 5, 2, 1).
        /// </summary>
        private static (double, double, double, double) GetWallSegmentKey(WallGeometry geometry)
        {
            Point begin = new Point(Math.Round(geometry.Begin.X, 3), Math.Round(geometry.Begin.Y, 3));
            Point end = new Point(Math.Round(geometry.End.X, 3), Math.Round(geometry.End.Y, 3));
            return begin.X < end.X || (begin.X == end.X && begin.Y <= end.Y)
                ? (begin.X, begin.Y, end.X, end.Y)
                : (end.X, end.Y, begin.X, begin.Y);
        }

        /// <summary>
        /// Compares points after rounding to three decimals, so 1.0004 and 1.0 match but 1.0006 and
        /// 1.0 do not.
        /// </summary>
        private static bool AreWallPointsEqual(Point first, Point second)
        {
            return Math.Round(first.X, 3) == Math.Round(second.X, 3)
                   && Math.Round(first.Y, 3) == Math.Round(second.Y, 3);
        }

        /// <summary>
        /// Makes the zone match a captured state. Walls not in the state are removed, captured
        /// values are written back onto the Wall objects, and missing walls are re-added in capture
        /// order. All joint groups are then replaced with copies of the captured ones. Model
        /// changes reach the canvas and tool through DataWalls_Changed and WallJoints_Changed, and
        /// corners are recomputed at the end.
        /// </summary>
        public void RestoreWallsState(WallsStateSnapshot snapshot)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            foreach (Wall wall in this.Prototype.Walls.AsEnumerable<Wall>().Reverse())
            {
                if (!snapshot.Walls.Contains(wall))
                {
                    this.Prototype.Walls.Remove(wall);
                }
            }
            m_MapViewWallTool.GroupSelectedElement.Aggregation.Elements.Clear();

            for (int i = 0; i < snapshot.Walls.Count; i++)
            {
                Wall wall = snapshot.Walls[i];
                WallGeometry geometry = snapshot.Geometry[i];
                wall.Name = geometry.Name;
                wall.Begin = geometry.Begin;
                wall.End = geometry.End;
                wall.Bend = geometry.Bend;

                if (!this.Prototype.Walls.Contains(wall))
                {
                    this.Prototype.Walls.Add(wall);
                }
            }

            foreach (Dictionary<Wall, int> joints in this.Prototype.WallJoints.AsEnumerable<Dictionary<Wall, int>>().Reverse())
            {
                this.Prototype.WallJoints.Remove(joints);
            }
            m_MapViewWallTool.Joints.WallJoints.Clear();

            foreach (Dictionary<Wall, int> jointsGroup in snapshot.Joints)
            {
                Dictionary<Wall, int> joints = new Dictionary<Wall, int>(jointsGroup);
                if (1 < joints.Count)
                {
                    this.Prototype.WallJoints.Add(joints);
                }
            }
            MapViewWallJoints.SetWallsCorners(this.m_MapViewPlanningElement.Walls.Elements.ToList(), this.m_MapViewWallTool.Joints.WallJoints);
        }

        #region Refresh until not being required
        /// <summary>
        /// Refreshes the visualization parameters that are necessary for route calculations.
        /// </summary>
        public void RefreshVisualizationParameters()
        {
            // Recomputes the heatmap step and its companion value from the current zone, then the
            // grid step of both tools in map pixels.
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            this.m_StepHeatmap = Painter.GetDefaultStepMap(this.Prototype, out this.m_MaxBoxOptimize);
            m_MapViewRouterTool.StepGrid = m_StepHeatmap * this.Prototype.MapScale;
            m_MapViewVisualizationTool.StepGrid = m_StepHeatmap * this.Prototype.MapScale;
        }
        #endregion
        #endregion
    }
}
