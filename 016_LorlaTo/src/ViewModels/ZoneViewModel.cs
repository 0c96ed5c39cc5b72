/*
 * Binds one zone's walls, wall joints and snapshots to four map tools (walls, ruler, routers,
 * visualization), which all share a single map element collection, and keeps the data and the map
 * in step in both directions. The constructor turns each stored wall into a map element and a
 * WallViewModel, rebuilds the joint groups and snapshot view models, and only then subscribes to
 * data, tool and settings events. Edits made on the map become ZoneActionDescription entries in
 * the zone's ActionHistory. Wall, joint and snapshot changes in the data add or remove the
 * matching view models and map elements. Walls are stored in zone units, and map pixels equal zone
 * units times MapScale. Commands read through EditCommand hold a copy of the walls that
 * UpdatedWalls can later restore.
 */
namespace LorlaTo.ViewModels
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Collections.Specialized;
   using System.ComponentModel;
   using System.Linq;
   using System.Reflection;
   using System.Windows;
   using System.Windows.Input;
   using LorlaTo.Core;
   using LorlaTo.CoreProject;
   using LorlaTo.Infrastructure;
   using LorlaTo.Resources.Strings;
   using LorlaTo.Services;
   using LorlaTo.Views.Controls;
   using LorlaTo.Core.Data;
   using LorlaTo.Core.Data.Predictive;
   using LorlaTo.Core.Infrastructure.FileIo;
   using LorlaTo.Core.Infrastructure.LiveCard;
   using LorlaTo.Core.Naled;
   using LorlaTo.Core.Data.Projects;
   using LorlaTo.Core.Heatmaps;
   using LorlaTo.Core.Infrastructure;
   using BaseFramework;
   using BaseFramework.Core;
   using BaseFramework.Core.Debugging;
   using BaseFramework.Core.Exceptions;
   using BaseFramework.Core.Modeling;
   using BaseFramework.ViewModels;
   using LorlaTo.Views.Controls.Tabs;
   using LorlaTo.Collections.Generic;
   using LorlaTo.Core.Data.Platforms;
   using LorlaTo.Core.Infrastructure.LiveCard.Data.Predictive.Files.Serialization;
   using LorlaTo.Infrastructure.UniversalProjectFormat;
   using LorlaTo.Services.ErrorReporter;
   using LorlaTo.Core;
   using System.Windows.Controls;
   using System.Collections;
   using System.IO.Packaging;
   using LorlaTo.Core.Infrastructure.LiveCard.Data.Predictive.HighResolution;
   using LorlaTo.Core.Naled.Survey.Ekahau;
   using LorlaTo.Core.Naled.Survey.Inssider;
   using LorlaTo.Te.Common.Data.Zones;
   using LorlaTo.Infrastructure.Engine;
   using Point = System.Windows.Point;
   using HeatmapPoint = LorlaTo.Core.Heatmaps.Point;

   public class ZoneViewModel : ZoneBaseViewModel
   {

      /// <summary>
      ///    A flag that indicates whether instance is disposed.
      /// </summary>
      private bool m_IsDisposed;

      /// <summary>
      ///    A collection of snapshot view models.
      /// </summary>
      private readonly ObservableCollection<SnapshotViewModel> m_Snapshots;

      /// <summary>
      /// Created in the constructor over the same element collection as the other three tools.
      /// Dispose sets it to null, so MapViewWallToolModeType reports Move after disposal.
      /// </summary>
      private MapViewWallTool m_MapViewWallTool;
      
      private MapViewRulerTool m_MapViewRulerTool;

      private MapViewRouterTool m_MapViewRouterTool;
      
      private MapViewVisualizationTool m_MapViewVisualizationTool;
      
      /// <summary>
      /// Built lazily by EditCuttingCommand and refilled on each run, so it stays null until the
      /// cutting tool is first opened. The visualization add and remove methods check for that
      /// null.
      /// </summary>
      private MapViewPlanningElement m_MapViewPlanningElement;

      /// <summary>
      ///    A collection of wall view models.
      /// </summary>
      private readonly ObservableCollection<WallViewModel> m_Walls;

      /// <summary>
      /// Holds the view models of the walls now in the wall tool's group selection. The selection
      /// Added and Removed handlers fill it, and it also resolves and checks wall materials. It is
      /// created before the walls are loaded because that loop needs its material lookup.
      /// </summary>
      private WallsCollectionViewModel m_WallsCurrent;
      
      /// <summary>
      /// Deep copy of the zone's walls and joint groups taken by SavedInitialWalls and used by
      /// UpdatedWalls to restore them. It is (null, null) until the first save and again after
      /// Dispose, which disposes the copied walls.
      /// </summary>
      private (List<Wall> Walls, List<Dictionary<Wall, int>> WallJoints) m_InitialDataWalls;
      
      /// <summary>
      /// This field and the next two are filled together by one Painter.GetDefaultStepMap call,
      /// both in the constructor and in UpdatedParametrVisualization.
      /// </summary>
      private float m_MaxBoxOptimize;
      
      /// <summary>
      /// Heatmap step in zone units. The router and visualization tools get it multiplied by
      /// MapScale as their grid step in map pixels.
      /// </summary>
      private float m_StepHeatmap;
      
      private bool m_CallSetWallOptimaze;

      private bool m_IsAvailableCalibrating;

      private bool m_IsCreatedZone;

      /// <summary>
      /// Holds the project's HasChanges value as it was when EditCommand last started editing.
      /// </summary>
      private bool m_OldHasChanges;

      /// <summary>
      ///    Gets the parent project.
      /// </summary>
      public new ProjectViewModel
         Parent
      {
         // The as cast yields null when the base parent is not a ProjectViewModel.
         get { return base.Parent as ProjectViewModel; }
      }

      /// <summary>
      ///    Gets the prototype.
      /// </summary>
      public new Zone
         Prototype
      {
         get { return base.Prototype as Zone; }
      }

      /// <summary>
      /// Fixed to Surveying. This value is passed to the feature gates in EditCommand and
      /// CreateSnapshotCommand.
      /// </summary>
      public override AppearanceType AppearanceTypeCurrent
      {
         get { return AppearanceType.Surveying; }
      }

      /// <summary>
      ///    Gets the edit command.
      /// </summary>
      public override ICommand
         EditCommand
      {
         get
         {
            // Each read of the property builds a new command. The steps run in order: stop if
            // disposed, stop if an active cutting session refuses to end, then stop if the
            // zone-edit feature gate denies. After those checks the zone becomes the project's
            // current zone, router creation is enabled and the map switches to the layout panel.
            var operation = new Cmd.Operation(() =>
            {
               if (m_IsDisposed)
                  return;

               if (!CuttingViewModel.InterruptIfEnabled())
                  return;

               if (!Root.Default.Features.ZoneEdit(true, AppearanceTypeCurrent, Prototype.Parent.IsSample))
                  return;

               Prototype.Parent.ZoneCurrent = this.Prototype;

               m_MapViewRouterTool.IsRouterCreation = true;

               Parent.MapPanelType = MapPanelType.Layout;
               // Captured before SavedInitialWalls and before any edit, so it reflects the project
               // state at the start of editing.
               OldHasChanges = Prototype.Parent.HasChanges;
               // Takes a deep copy of the walls and joints. UpdatedWalls can later rebuild the
               // zone from that copy.
               SavedInitialWalls();
               Prototype.ActionHistory.UpdateBreakPointList();
            });

            var condition = new Cmd.Condition(() => !m_IsDisposed);

            return Cmd.Create(operation, condition);
         }
      }

      /// <summary>
      ///    Gets the open details command.
      /// </summary>
      public override ICommand
         OpenDetailsCommand
      {
         get
         {
            var operation = new Cmd.Operation(() =>
            {
               if (m_IsDisposed)
                  return;

               // Opens the project details window on the Zone tab, focused on this zone's name.
               PredictiveProjectDetailsHelper.OpenWindowFor(Prototype.Parent, ProjectDetailsTabType.Zone, Prototype.Name);
            });

            var condition = new Cmd.Condition(() => !m_IsDisposed);

            return Cmd.Create(operation, condition);
         }
      }

      /// <summary>
      ///    Gets/sets the snapshot current.
      /// </summary>
      public new SnapshotViewModel
         SnapshotCurrent
      {
         get { return base.SnapshotCurrent as SnapshotViewModel; }
         set { base.SnapshotCurrent = value; }
      }

      /// <summary>
      ///    Gets the snapshots available to select.
      /// </summary>
      public override IEnumerable<ViewModel> SnapshotSelectorItems
      {
         get
         {
            // A new list is built on each read: the snapshot view models in collection order, then
            // a separator, then the create and manage entries. Snapshots_Changed raises the change
            // for this property so bound menus rebuild.
            var items = new List<ViewModel>();

            items.AddRange(m_Snapshots);
            items.Add(new MenuSeparatorViewModel());
            items.Add(new MenuItemViewModel(Doc.MenuItem_CreateSnapshot, CreateSnapshotCommand));
            items.Add(new MenuItemViewModel(Doc.App_MenuItem_ManageSnapshots, ManageSnapshotsCommand));

            return items;
         }
      }

      public override ICommand EditCuttingCommand
      {
         get
         {
            // Points the cutting tool at a planning element that mirrors what the visualization
            // tool currently shows.
            var operation = new Cmd.Operation(() =>
            {
               if (m_IsDisposed)
                  return;
               if (m_MapViewPlanningElement is null)
                  m_MapViewPlanningElement = new MapViewPlanningElement();
               // The wall list is cleared and refilled on every run, so it reflects the present
               // elements. Walls are copied in only while the walls-visible setting is on.
               m_MapViewPlanningElement.Walls.Elements.Clear();
               if (AppSettings.Default.IsWallsVisible)
                  m_MapViewPlanningElement.Walls.Elements.AddRange(m_MapViewVisualizationTool.Elements.Where(o => o is MapViewWallElement));
               // Takes the first visualization element, or null when none is present.
               // AddVisualizationToCollection and RemoveVisualizationFromCollection keep this slot
               // current later.
               m_MapViewPlanningElement.VisualizationElement = m_MapViewVisualizationTool.Elements.OfType<MapViewVisualizationElement>().FirstOrDefault();
               m_MapViewPlanningElement.MarkersElement = m_MapViewVisualizationTool.MarkersElement;
               CuttingViewModel.CuttingTool.TargetElement = m_MapViewPlanningElement;
               // A zone with no cutting yet starts with the rectangle tool. A zone that already
               // has a cutting starts with no tool selected.
               CuttingViewModel.CuttingToolTypeCurrent = Prototype.Cutting.IsEmpty() ? CuttingToolType.Rectangle : CuttingToolType.None;
               CuttingViewModel.IsEnabled = true;
               Parent.MapPanelType = MapPanelType.CuttingHeatmap;
            });

            // The command is available only while cutting is off and no heatmap build is running,
            // so a second cutting session cannot start over the first.
            var condition = new Cmd.Condition(() => !m_IsDisposed && !CuttingViewModel.IsEnabled && !Parent.IsProgressBuildHeatmap);
            return Cmd.Create(operation, condition);
         }
      }

      /// <summary>
      ///    Gets the wall editing tool instance.
      /// </summary>
      public MapViewWallTool
         MapViewWallTool
      {
         get
         {
            // Unlike the ruler and router getters, this one throws after Dispose rather than
            // returning the nulled field.
            if (m_IsDisposed)
               throw new ObjectDisposedException("Object was disposed.");

            return m_MapViewWallTool;
         }
      }
      
      /// <summary>
      ///    Gets the ruler tool instance.
      /// </summary>
      public MapViewRulerTool
         MapViewRulerTool
      {
         get
         {
            // This getter does no disposed check. After Dispose it returns null because Dispose
            // clears the field.
            return m_MapViewRulerTool;
         }
      }

      /// <summary>
      ///    Gets the AP editing tool instance.
      /// </summary>
      public MapViewRouterTool
         MapViewRouterTool
      {
         get
         {
            return m_MapViewRouterTool;
         }
      }

      /// <summary>
      ///    Gets the visualization tool instance.
      /// </summary>
      public MapViewVisualizationTool
         MapViewVisualizationTool
      {
         get
         {
            if (m_IsDisposed)
               throw new ObjectDisposedException("Object was disposed.");

            return m_MapViewVisualizationTool;
         }
      }

      /// <summary>
      ///    Gets the collection of snapshot view models.
      /// </summary>
      public ObservableCollection<SnapshotViewModel>
         Snapshots
      {
         get
         {
            if (m_IsDisposed)
               throw new ObjectDisposedException("Object was disposed.");
               
            return m_Snapshots;
         }
      }

      /// <summary>
      ///      Creates and adds a new snapshot to the zone. This command is executed in the context of UI.
      ///    </summary>
      public ICommand
         CreateSnapshotCommand
      {
         get
         {
            // Creates a snapshot, makes it current and clears the router tool so no routers from
            // the previous snapshot stay on the map.
            var operation = new Cmd.Operation(() =>
            {
               if (m_IsDisposed)
                  return;

               if (!CuttingViewModel.InterruptIfEnabled())
                  return;

               // The feature gate receives the snapshot count the zone would have after this
               // creation. For example, a zone with 2 snapshots asks about 3.
               if (!Root.Default.Features.SnapshotCreation(true, AppearanceTypeCurrent, Prototype.Parent.IsSample, Prototype.Snapshots.Count + 1))
                  return;

               // The default name is numbered by the new count, so with 2 snapshots it is built
               // for 3. The result is cast to the concrete Snapshot type.
               var snapshot = (Snapshot) Prototype.CreateSnapshot(DocHelper.GetDefaultSnapshotName(Prototype.Snapshots.Count + 1));
               snapshot.MarkAsCompleted();

               // measure the number of snapshots
               if (2 <= Prototype.Snapshots.Count)
               {
                  if (!Prototype.Parent.IsSample)
                     Root.Default.Analytics.SnapshotCreation();
               }

               // If the zone raises a change for SnapshotCurrent, Data_PropertyChanged selects the
               // matching SnapshotViewModel.
               Prototype.SnapshotCurrent = snapshot;
               // Router elements and the selected and hovered markers are cleared in both tools,
               // which keeps stale elements of the old snapshot off the map.
               m_MapViewRouterTool.RemoveAllRoutersFromCollection();
               m_MapViewRouterTool.SelectedRouterElement = null;
               m_MapViewRouterTool.HoveredRouterElement = null;
               m_MapViewVisualizationTool.SelectedRouterElement = null;
            });

            var condition = new Cmd.Condition(() => !m_IsDisposed);

            return Cmd.Create(operation, condition);
         }
      }

      /// <summary>
      ///    Gets the collection of wall view models.
      /// </summary>
      public ObservableCollection<WallViewModel>
         Walls
      {
         get
         {
            if (m_IsDisposed)
               throw new ObjectDisposedException("Object was disposed.");
               
            return m_Walls;
         }
      }

      public WallsCollectionViewModel
         WallsCurrent
      {
         get
         {
            if (m_IsDisposed)
               throw new ObjectDisposedException("Object was disposed.");

            return m_WallsCurrent;
         }
      }
      
      public MapViewWallToolModeType MapViewWallToolModeType
      {
         // Falls back to Move when the wall tool is null, which is the case after Dispose.
         get => m_MapViewWallTool?.WallToolModeType ?? MapViewWallToolModeType.Move;

         set
         {
            // A change event is raised only when the mode actually differs. Assigning the same
            // mode does nothing.
            if (m_MapViewWallTool?.WallToolModeType == value)
               return;

            m_MapViewWallTool.WallToolModeType = value;
            RaisePropertyChangedEvent(nameof(MapViewWallToolModeType));
         }
      }

      /// <summary>
      ///      Sets the specified tool mode. This command is executed in the context of UI.
      ///    </summary>
      public ICommand
         SetToolModeCommand
      {
         get
         {
            var operation = new Cmd.Operation<MapViewWallToolModeType>(toolMode =>
            {
               // Takes the mode from the command parameter and routes it through the property, so
               // the equality check and the change event both apply.
               MapViewWallToolModeType = toolMode;
            });

            var condition = new Cmd.Condition<MapViewWallToolModeType>(toolMode => !m_IsDisposed);

            return Cmd.Create(operation, condition);
         }
      }

      public float MaxBoxOptimize
      {
         get{ return m_MaxBoxOptimize; } 
      }

      public float StepHeatmap
      {
         get{ return m_StepHeatmap; } 
      }

      public bool CallSetWallOptimaze
      {
         get{ return m_CallSetWallOptimaze; } 
      }

      public bool IsDrawStraightWallWithoutShift
      {
         // The value lives in the shared AppSettings, not in this instance.
         // AppSettings_PropertyChanged pushes a change to the wall tool and raises this property's
         // change.
         get { return AppSettings.Default.IsDrawStraightWallWithoutShift;}
         set
         {
            AppSettings.Default.IsDrawStraightWallWithoutShift = value;
         }
      }

      public bool IsAvailableCalibrating
      {
         get { return m_IsAvailableCalibrating; }
         set
         {
            // Standard change guard: the event fires only on a real change. The same pattern is
            // used in IsCreatedZone and OldHasChanges.
            if (m_IsAvailableCalibrating == value)
               return;
            m_IsAvailableCalibrating = value;
            RaisePropertyChangedEvent(nameof(IsAvailableCalibrating));
         }
      }

      public bool IsCreatedZone
      {
         get { return m_IsCreatedZone; }
         set
         {
            if (m_IsCreatedZone == value)
               return;
            m_IsCreatedZone = value;
            RaisePropertyChangedEvent(nameof(IsCreatedZone));
         }
      }


      /// <summary>
      ///    Gets/sets a value indicating whether this instance has changes.
      /// </summary>
      public bool OldHasChanges
      {
         get { return m_OldHasChanges; }
         set
         {
            if (m_OldHasChanges == value)
               return;

            m_OldHasChanges = value;
            RaisePropertyChangedEvent(nameof(OldHasChanges));
         }
      }

      public ICommand
         ManageSnapshotsCommand
      {
         get
         {
            var operation = new Cmd.Operation(() =>
            {
               if (m_IsDisposed)
                  return;

               PredictiveProjectDetailsHelper.OpenWindowFor(Prototype.Parent, ProjectDetailsTabType.Snapshots,
                  Prototype.Name, Prototype.SnapshotCurrent.Name);
            });

            var condition = new Cmd.Condition(() => !m_IsDisposed);

            return Cmd.Create(operation, condition);
         }
      }

      /// <summary>
      ///      Initializes new instance. Instance reflects <paramref name = "prototype" />.
      ///    </summary>
      /// <param name = "parent">Parent view model.</param>
      /// <param name = "prototype">Data.</param>
      public ZoneViewModel(ProjectViewModel parent, Zone prototype) : base(parent, prototype)
      {
         // Initializes the view model for the given zone: builds the tools, loads walls, joints
         // and snapshots, then subscribes to events.
         m_IsDisposed = false;
         
         m_IsAvailableCalibrating = false;
         
         m_IsCreatedZone = false;
         
         m_OldHasChanges = false;
         // Zone size in zone units is image pixels divided by MapScale, which makes MapScale
         // pixels per unit. For example, a 2000 px wide image at MapScale 50 gives a width of 40.
         prototype.Width = prototype.Map.Image.PixelWidth / prototype.MapScale;
         prototype.Height = prototype.Map.Image.PixelHeight / prototype.MapScale;
         // Returns the heatmap step and fills the two out fields from the same zone data.
         m_StepHeatmap = Painter.GetDefaultStepMap(prototype, out m_MaxBoxOptimize, out m_CallSetWallOptimaze);
         
         // One element collection shared by all four tools. Its Added and Removed events drive the
         // map-to-data path.
         var em = new MapViewPredictiveElementCollection();

         // ConvertLength turns one pixel's length in meters into the display unit, and the inverse
         // gives pixels per display unit. At MapScale 50 in metric, one pixel is 0.02 m, so the
         // factor is 50. In feet, 0.02 m is about 0.0656 ft, giving about 15.24.
         double conversionFactor = 1.0d / LengthTypeHelpers.ConvertLength(1.0d / prototype.MapScale, LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters :  LengthType.Feet);
         m_MapViewWallTool = new MapViewWallTool(em);
         // Minimum wall length is 0.05 zone units expressed in pixels. PasteWalls applies the same
         // 0.05 limit in zone units.
         m_MapViewWallTool.WallMinLength = 0.05 * prototype.MapScale;
         m_MapViewWallTool.IsDrawStraightWallWithoutShift = AppSettings.Default.IsDrawStraightWallWithoutShift;
         m_MapViewWallTool.Scale = conversionFactor;
         m_MapViewWallTool.WallToolModeType = MapViewWallToolModeType.Move;
         
         m_MapViewRulerTool = new MapViewRulerTool(em);
         
         m_MapViewRouterTool = new MapViewRouterTool(em);
         // Grid step in map pixels, which is the heatmap step scaled by MapScale.
         // Data_PropertyChanged recomputes it when MapScale changes.
         m_MapViewRouterTool.StepGrid = m_StepHeatmap * prototype.MapScale;
         m_MapViewRouterTool.IsWallsVisible = AppSettings.Default.IsWallsVisible;
         m_MapViewRulerTool.Scale = conversionFactor;
         
         m_MapViewVisualizationTool = new MapViewVisualizationTool(em);
         m_MapViewVisualizationTool.IsWallsVisible = AppSettings.Default.IsWallsVisible;
         m_MapViewVisualizationTool.MarkersElement.IsLabelsVisible = AppSettings.Default.IsAccessPointMarkerTitleVisible;
         m_MapViewVisualizationTool.StepGrid = m_StepHeatmap * prototype.MapScale;
         m_WallsCurrent = new WallsCollectionViewModel(this);
         // Walls
         m_Walls = new ObservableCollection<WallViewModel>();
         
         // Walls
         if (prototype.Walls.Count > 0)
         {
            MapViewWallElement wallElement;
            List<MapViewWallElement> elements = new List<MapViewWallElement>(prototype.Walls.Count);
            foreach (var w in prototype.Walls)
            {
               // When the material resolves, the wall's material id is normalized to the resolved
               // one. Absorption and reflection are overwritten from the material unless the
               // material is custom and both stored values pass the range checks.
               if (m_WallsCurrent.TryGetMaterial(w.Type, w.Material, out var wallMaterial))
               {
                  w.Material = wallMaterial.Id;
                  if (!wallMaterial.IsCustom || !WallsCollectionViewModel.CheckAbsorption(w.Absorption) || !WallsCollectionViewModel.CheckReflection(w.Reflection))
                  {
                     w.Reflection = wallMaterial.Reflection;
                     w.Absorption = wallMaterial.Absorption;
                  }
               }
               // When the stored color string cannot be converted, it is replaced with the string
               // of the color the call returned. That returned color is then used for the element
               // in every case.
               if (!Painter.TryGetConvertDrawingElementColor(w.Color, out var color))
               {
                  w.Color = color.ToString();
               }

               // Endpoints are scaled from zone units to pixels by MapScale, and the width is
               // scaled by the wall parent's MapScale.
               wallElement = new MapViewWallElement(w.Id, new Point(w.Begin.X * prototype.MapScale, w.Begin.Y * prototype.MapScale), w.Type, w.Width * w.Parent.MapScale)
               {
                  EndPoint = new Point(w.End.X * prototype.MapScale, w.End.Y * prototype.MapScale),
                  Color = color
               };
               // Bend applies only to walls and the two orientations only to doors. Other element
               // types keep the element's defaults.
               if (w.Type == (int) WallElementType.Wall)
               {
                  wallElement.Bend = w.Bend;
               }
               else if (w.Type == (int) WallElementType.Door)
               {
                  wallElement.VerticalOrientation = w.VerticalOrientation;
                  wallElement.HorizontalOrientation = w.HorizontalOrientation;
               }

               elements.Add(wallElement);
               
               var wall = new WallViewModel(w, wallElement);
               m_Walls.Add(wall);
            }

            // The loaded elements go in as one batch. Because the collection's Added handler is
            // attached only at the end of the constructor, loading them records no actions in the
            // history.
            if (elements.Count > 0)
            {
               em.AddRange(elements);
            }

            // Each stored joint group maps walls to integer joint types. Entries whose wall has no
            // element, or whose value is not a defined JointType, are dropped. A group with fewer
            // than two remaining members is skipped.
            foreach (var joints in prototype.WallJoints)
            {
               var jointElements = new Dictionary<MapViewWallElement, JointType>();
               foreach (var joint in joints)
               {
                  if ((TryGetValueWallElement(joint.Key, out wallElement)) && (Enum.IsDefined(typeof(JointType), joint.Value)))
                  {
                     jointElements.Add(wallElement, (JointType)joint.Value);
                  }
               }

               if (jointElements.Count > 1)
               {
                  m_MapViewWallTool.Joints.WallJoints.Add(jointElements);
               }
            }
            
            // Corners are computed once, after every joint group is in place, because each corner
            // depends on all groups touching a wall.
            MapViewWallJoints.SetWallsCorners(m_MapViewWallTool.Elements.ToList(), m_MapViewWallTool.Joints.WallJoints);
         }
         
         // Snapshots
         m_Snapshots = new ObservableCollection<SnapshotViewModel>();

         // Guarantees at least one snapshot, so the m_Snapshots[0] fallback below always has an
         // element.
         if (prototype.Snapshots.Count == 0)
            prototype.CreateSnapshot(DocHelper.GetDefaultSnapshotName(prototype.Snapshots.Count + 1)).MarkAsCompleted();
         
         foreach (Snapshot i in prototype.Snapshots)
         {     
            var snapshot = new SnapshotViewModel(this, i);

            m_Snapshots.Add(snapshot);

            // Selects the view model whose data is the zone's current snapshot. When no view model
            // matches, the first one is used and written back to the zone.
            if (prototype.SnapshotCurrent == i)
               SnapshotCurrent = snapshot;

            snapshot.PropertyChanged += SnapshotViewModel_PropertyChanged;
         }

         if (SnapshotCurrent == null)
         {
            SnapshotCurrent = m_Snapshots[0];
            prototype.SnapshotCurrent = SnapshotCurrent.Prototype;
         }

         // Subscriptions come last, so none of the building above triggers the handlers.
         Prototype.PropertyChanged += Data_PropertyChanged;
         em.Added += MapViewElements_Added;
         em.Removed += MapViewElements_Removed;
         m_MapViewWallTool.WallToolModeTypeChanged += MapViewWallTool_WallToolModeTypeChanged;
         m_MapViewWallTool.GroupSelectedElement.Elements.Added += MapViewToolSelectedWallElements_Added;
         m_MapViewWallTool.GroupSelectedElement.Elements.Removed += MapViewToolSelectedWallElements_Removed;
         m_MapViewRouterTool.CopiedRouter += MapViewRouterTool_CopiedRouter;
         m_MapViewRouterTool.SelectedRouterChanged += MapViewTool_SelectedRouterChanged;
         m_MapViewRulerTool.Exit += MapViewRulerTool_Exit;
         Prototype.Snapshots.Changed += Snapshots_Changed;
         Prototype.Walls.Changed += DataWalls_Changed;
         Prototype.WallJoints.Changed += WallJoints_Changed;
         AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
         
         UpdateIcon();
      }


      
      /// <summary>
      ///    Close resources
      /// </summary>
      public override void Dispose()
      {
         // The disposed flag makes the cleanup run only once, while base.Dispose is called on
         // every call. Handlers are detached before their sources are disposed.
         if (!m_IsDisposed)
         {
            AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            Prototype.PropertyChanged -= Data_PropertyChanged;
            Prototype.Snapshots.Changed -= Snapshots_Changed;
            Prototype.Walls.Changed -= DataWalls_Changed;
            Prototype.WallJoints.Changed -= WallJoints_Changed;

            // Only the current snapshot's router collection carries this handler, because
            // ChangingSnapshotCurrentPostscript attaches it to one snapshot at a time.
            if (SnapshotCurrent != null)
               SnapshotCurrent.Routers.CollectionChanged -= Routers_CollectionChanged;

            foreach (var s in m_Snapshots)
            {
               s.PropertyChanged -= SnapshotViewModel_PropertyChanged;
               s.Dispose();
            }

            m_Snapshots.Clear();
            
            if (m_WallsCurrent != null)
            {
               m_WallsCurrent.Dispose();
               m_WallsCurrent = null;
            }
            foreach (var wvm in m_Walls)
               wvm.Dispose();
            m_Walls.Clear();
            
            // These Wall objects are copies made by CopyWalls and held only here, so they are
            // disposed with this view model.
            if (m_InitialDataWalls.Walls != null)
            {
               foreach (var wall in m_InitialDataWalls.Walls)
               {
                  wall.Dispose();
               }
            }
            m_InitialDataWalls = (null, null);
            
            if (m_MapViewRulerTool != null)
            {
               m_MapViewRulerTool.Exit -= MapViewRulerTool_Exit;
               m_MapViewRulerTool.Dispose();
               m_MapViewRulerTool = null;
            }
            
            // Tools are nulled after disposal. From then on the ruler and router getters return
            // null, and the mode getter reports Move.
            if (m_MapViewWallTool != null)
            {
               m_MapViewWallTool.Elements.Added -= MapViewElements_Added;
               m_MapViewWallTool.Elements.Removed -= MapViewElements_Removed;
               m_MapViewWallTool.WallToolModeTypeChanged -= MapViewWallTool_WallToolModeTypeChanged;
               m_MapViewWallTool.GroupSelectedElement.Elements.Added -= MapViewToolSelectedWallElements_Added;
               m_MapViewWallTool.GroupSelectedElement.Elements.Removed -= MapViewToolSelectedWallElements_Removed;
               m_MapViewWallTool.Dispose();
               m_MapViewWallTool = null;
            }

            if (m_MapViewRouterTool != null)
            {
               m_MapViewRouterTool.CopiedRouter -= MapViewRouterTool_CopiedRouter;
               m_MapViewRouterTool.SelectedRouterChanged -= MapViewTool_SelectedRouterChanged;
               m_MapViewRouterTool.Dispose();
               m_MapViewRouterTool = null;
            }

            if (m_MapViewVisualizationTool != null)
            {
               m_MapViewVisualizationTool.Dispose();
               m_MapViewVisualizationTool = null;
            }

            m_IsDisposed = true;
         }

         base.Dispose();
      }

      private void UpdateIcon()
      {
         // TryFindResource returns null when the key is missing, so the icon becomes null rather
         // than throwing.
         Icon = (BaseFramework.Controls.Icon)Application.Current.TryFindResource("PredictiveZoneIconKey");
      }

      public override void ChangingSnapshotCurrentPreamble(SnapshotBaseViewModel instance)
      {
         // Runs before the current snapshot changes. It detaches from the outgoing snapshot's
         // routers and clears its RouterCurrent, so later router edits there no longer touch the
         // map tool.
         if (instance is SnapshotViewModel value)
         {
            value.Routers.CollectionChanged -= Routers_CollectionChanged;
            value.RouterCurrent = null;
         }
      }

      public override void ChangingSnapshotCurrentPostscript(SnapshotBaseViewModel instance)
      {
         // Runs after the change. It reloads the router tool with the new snapshot's router
         // elements, clears selection and hover in both tools, then listens to the new router
         // collection. Skipping the preamble would leave the old collection still subscribed.
         if (instance is SnapshotViewModel value)
         {
            m_MapViewRouterTool.RemoveAllRoutersFromCollection();
            List<MapViewRouterElement> routerElements = new List<MapViewRouterElement>(value.Routers.Count);
            foreach (var router in value.Routers)
            {
               routerElements.Add(router.MapViewElement);
            }
            m_MapViewRouterTool.Elements.AddRange(routerElements);
            m_MapViewRouterTool.SelectedRouterElement = null;
            m_MapViewRouterTool.HoveredRouterElement = null;
            m_MapViewVisualizationTool.SelectedRouterElement = null;
            value.Routers.CollectionChanged += Routers_CollectionChanged;
         }
      }

      public void RemoveVisualizationFromCollection()
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         // The planning element used for cutting, when it exists, follows the visualization tool.
         m_MapViewVisualizationTool.RemoveVisualizationFromCollection();
         if (m_MapViewPlanningElement != null)
            m_MapViewPlanningElement.VisualizationElement = null;
      }

      public void AddVisualizationToCollection(MapViewVisualizationElement vs)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         if (vs is null)
            throw new ParameterException(nameof(vs), vs);
         // The planning element, when built, also picks up the visualization tool's markers
         // element, so the cutting view shows the same markers.
         m_MapViewVisualizationTool.Elements.Add(vs);
         if (m_MapViewPlanningElement != null)
         {
            m_MapViewPlanningElement.VisualizationElement = vs;
            m_MapViewPlanningElement.MarkersElement = m_MapViewVisualizationTool.MarkersElement;
         }
      }

      private void MapViewRulerTool_Exit(object sender, EventArgs e)
      {
         // Leaving the ruler puts the wall tool back in Move mode.
         m_MapViewWallTool.WallToolModeType = MapViewWallToolModeType.Move;
      }

      public void DuplicateWalls(List<MapViewWallElement> mapElements)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         // A null or empty list does nothing.
         if (!(mapElements is { } && mapElements.Count > 0))
            return;
         var wallsVM = new List<WallViewModel>(mapElements.Count);
         foreach (var mapViewWallElement in mapElements)
         {
            // If any element has no WallViewModel, the list becomes null and the overload below
            // returns without duplicating anything, so a partial selection is never copied.
            if (TryGetValueWallViewModel(mapViewWallElement, out var value))
            {
               wallsVM.Add(value);
            }
            else
            {
               wallsVM = null;
               break;
            }
         }
         DuplicateWalls(wallsVM);
      }

      public void DuplicateWalls(List<WallViewModel> wallsVM)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         if (!(wallsVM is { } && wallsVM.Count > 0))
            return;
         // The offset comes from Shaper in map pixels and is divided by MapScale to get zone
         // units.
         var navigator = SnapshotCurrent.ZoomSelectorViewModel.Navigator;
         var wallElements = wallsVM.Select(o => o.MapViewElement).ToArray();
         Vector offset = Shaper.GetOffsetCopyWallElements(navigator, wallElements);
         offset /= Prototype.MapScale;
         var walls = wallsVM.Select(o => o.Data).ToArray();
         var wallsDuplicate = new Wall[walls.Length];
         // New ids continue after the largest existing id, using the loop index. With ids 1, 4 and
         // 7 in the zone, the duplicates get 8, 9 and 10.
         int idd = Prototype.Walls.Select(o => o.Id).Max() + 1;
         List<ZoneActionDescription> actions = new List<ZoneActionDescription>();
         for (int i = 0; i < walls.Length; i++)
         {
            var wall = walls[i];
            if (wall is { })
            {
               wallsDuplicate[i] = new Wall(wall.Parent, wall, idd + i)
               {
                  Begin = new HeatmapPoint(wall.Begin.X + offset.X, wall.Begin.Y + offset.Y),
                  End = new HeatmapPoint(wall.End.X + offset.X, wall.End.Y + offset.Y),
                  Name = FindNameWall((WallElementType)wall.Type, wallsDuplicate.ToList())
               };
               var action = new ZoneActionDescription(ZoneActionType.CreatedWall, wallsDuplicate[i]);
               actions.Add(action);
            }
         }

         // Each existing joint group is narrowed to its duplicated members and remapped to the
         // duplicates. Groups left with two or more members are recorded with an empty set of
         // removed joints.
         foreach (var joints in Prototype.WallJoints)
         {
            var jointsDuplicate = new Dictionary<Wall, int>();
            foreach (var joint in joints)
            {
               var idWall = Array.IndexOf(walls, joint.Key);
               if (idWall != -1)
               {
                  var wallDuplicate = wallsDuplicate[idWall];
                  if (wallDuplicate is { })
                  {
                     jointsDuplicate.Add(wallDuplicate, joint.Value);
                  }
               }
            }

            if (jointsDuplicate.Count > 1)
            {
               var action = new ZoneActionDescription(ZoneActionType.CreatedJoints, (jointsDuplicate, new Dictionary<Wall, int>()));
               actions.Add(action);
            }
         }

         if (actions.Count > 0)
         {
            // All creations go into the history in a single call. If applying them adds the walls
            // to the zone, DataWalls_Changed creates the view models that the lookup below finds.
            Prototype.ActionHistory.AddActions(actions);
         }

         // The group selection is replaced by the duplicates' elements. Duplicates that have no
         // view model yet are left out.
         var relations = new List<MapViewElement>(wallsDuplicate.Length);
         foreach (var wall in wallsDuplicate)
         {
            if (Walls.Any(o => o.Data == wall))
            {
               relations.Add(Walls.FirstOrDefault(o => o.Data == wall).MapViewElement);
            }
         }

         m_MapViewWallTool.GroupSelectedElement.Elements.Clear();
         m_MapViewWallTool.GroupSelectedElement.Elements.AddRange(relations);
      }
      
      public void CopyWalls(List<MapViewWallElement> wallElements)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         if (wallElements is null)
            throw new ParameterException(nameof(wallElements), wallElements);

         if (wallElements.Count > 0)
         {
            // Wall data is collected in m_Walls order rather than in the order of the given
            // elements.
            var walls = Walls.Where(o => wallElements.Contains(o.MapViewElement)).Select(o => o.Data).ToArray();
            CopyWalls(walls);
         } 
      }

      private void CopyWalls(Wall[] walls)
      {
         // Copies every listed field into a WallCopier. Id and parent are not carried over, so
         // PasteWalls assigns new ids.
         var wallsCopier = new WallCopier[walls.Length];
         for (int i = 0; i < walls.Length; i++)
         {
            var wc = new WallCopier
            {
               Bend = walls[i].Bend,
               Description = walls[i].Description,
               End = walls[i].End,
               HorizontalOrientation = walls[i].HorizontalOrientation,
               Material = walls[i].Material,
               Name = walls[i].Name,
               Begin = walls[i].Begin,
               Type = walls[i].Type,
               VerticalOrientation = walls[i].VerticalOrientation,
               Width = walls[i].Width,
               Absorption = walls[i].Absorption,
               Reflection = walls[i].Reflection,
               Color = walls[i].Color,
            };
            wallsCopier[i] = wc;
         }

         // Keeps only the joint members that are among the copied walls and re-keys them to the
         // copiers. Groups with fewer than two such members are dropped.
         var jointsCopier = new List<Dictionary<WallCopier, int>>();
         foreach (var joints in Prototype.WallJoints)
         {
            var jointsDuplicate = new Dictionary<WallCopier, int>();
            foreach (var joint in joints)
            {
               var idWall = Array.IndexOf(walls, joint.Key);
               if (idWall != -1)
               {
                  jointsDuplicate.Add(wallsCopier[idWall], joint.Value);
               }
            }

            if (jointsDuplicate.Count > 1)
            {
               jointsCopier.Add(jointsDuplicate);
            }
         }
         
         // The walls and joints go into the shared object buffer as one tuple, which matches
         // PasteWalls' two parameters.
         PredictiveConfiguration.ProjectManagement.ObjectBuffer = (wallsCopier, jointsCopier);
      }
      
      public void CopyWallsCurrent()
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         // Copies whatever is in the group selection. An empty or missing selection leaves the
         // buffer unchanged.
         if (m_WallsCurrent?.Walls?.Count > 0)
         {
            var walls = m_WallsCurrent.Walls.Select(o => o.Data).ToArray();
            CopyWalls(walls);
         }
      }

      /// <summary>
      /// Paste walls to zone.
      /// </summary>
      /// <param name="wallsCopier">walls.</param>
      /// <param name="listJointsCopier">Joints.</param>
      /// <param name="center">Center of the area where walls will be inserted.</param>
      public void PasteWalls(WallCopier[] wallsCopier, List<Dictionary<WallCopier, int>> listJointsCopier, Point center)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         // Places the copied walls around a center given in map pixels and keeps them inside the
         // zone. If they cannot fit, nothing is recorded.
         var actions = new List<ZoneActionDescription>();
         var createdWalls = new Wall[wallsCopier.Length];
         // Ids start at the current maximum, or at 0 when there are no walls, and are incremented
         // before each use. With a maximum of 7, the pasted walls get 8, 9 and so on.
         int id = Prototype.Walls.Count == 0 ? 0 : Prototype.Walls.Select(o => o.Id).Max();
         Wall wall;
         Dictionary<Wall, int> jointsData; 
         // Bounds are in zone units and include the curve of bent walls.
         var bounds = GetBoundsWalls(wallsCopier);
         center = new Point(center.X / Prototype.MapScale, center.Y / Prototype.MapScale);
         // The target keeps the copied size, is centered on the paste point, and is then clamped
         // per axis. A target wider than the zone is shrunk to the zone width. Otherwise it is
         // shifted back inside. For example, with zone width 40, bounds width 10 and center 38,
         // the right edge 43 exceeds 40, so X becomes 30.
         var target = new Rect(new Point(center.X - bounds.Width / 2, center.Y - bounds.Height / 2), bounds.Size);
         if (target.Width > Prototype.Width)
         {
            target.X = 0;
            target.Width = Prototype.Width;
         }
         else if (target.Right > Prototype.Width)
         {
            target.X = Prototype.Width - bounds.Width;
         }
         else if (target.Left < 0)
         {
            target.X = 0;
         }

         if (target.Height > Prototype.Height)
         {
            target.Y = 0;
            target.Height = Prototype.Height;
         }
         else if (target.Bottom > Prototype.Height)
         {
            target.Y = Prototype.Height - bounds.Height;
         }
         else if (target.Top < 0)
         {
            target.Y = 0;
         }

         // Translating by this offset moves the copied bounds onto the target location.
         Vector offset = target.Location - bounds.Location;
         for (int i = 0; i < wallsCopier.Length; i++)
         {
            id++;
            wall = new Wall(Prototype, id, "Element");
            wall.Type = wallsCopier[i].Type;
            wall.Name = FindNameWall((WallElementType)wall.Type, createdWalls.ToList());
            wall.Begin = new HeatmapPoint(wallsCopier[i].Begin.X + offset.X, wallsCopier[i].Begin.Y + offset.Y);
            wall.End = new HeatmapPoint(wallsCopier[i].End.X + offset.X, wallsCopier[i].End.Y + offset.Y);
            wall.Width = wallsCopier[i].Width;
            var materialId = wallsCopier[i].Material;
            // CheckMaterialId may write a substitute id through ref when the copied material does
            // not fit the wall type.
            m_WallsCurrent.CheckMaterialId(wall.Type, ref materialId);
            wall.Bend = wallsCopier[i].Bend;
            wall.Material = materialId;
            wall.HorizontalOrientation = wallsCopier[i].HorizontalOrientation;
            wall.VerticalOrientation = wallsCopier[i].VerticalOrientation;
            wall.Absorption = wallsCopier[i].Absorption;
            wall.Reflection = wallsCopier[i].Reflection;
            wall.Color = wallsCopier[i].Color;
            var action = new ZoneActionDescription(ZoneActionType.CreatedWall, wall);
            actions.Add(action);
            
            createdWalls[i] = wall;
         }
         
         var isPlaced = true;
         // Only a shrunk target differs in size from the bounds. In that case the walls are scaled
         // into it, with the bounds first moved onto the target so the move parameters express
         // scaling alone.
         if (target.Width != bounds.Width || target.Height != bounds.Height)
         {
            bounds.Location = target.Location;
            MapViewGroupSelectedElement.GetParametersMove(out var parameter1, out var parameter2, out var parameter3, out var parameter4,
               out var parameter5, out var parameter6, out var parameter7, out var parameter8, target, bounds);
            foreach (var w in createdWalls)
            {
               var begin = MapViewGroupSelectedElement.GetOffsetPoint(new Point(w.Begin.X, w.Begin.Y),
                  parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8);
               var end = MapViewGroupSelectedElement.GetOffsetPoint(new Point(w.End.X, w.End.Y),
                  parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8);
               var length = MathShape.LengthLine(begin, end);
               // A scaled wall shorter than 0.05 zone units stops the paste.
               isPlaced = length >= 0.05;
               if (!isPlaced)
                  break;

               w.Begin = new HeatmapPoint(begin.X, begin.Y);
               w.End = new HeatmapPoint(end.X, end.Y);
               if (w.Type == (int)WallElementType.Wall && w.Bend != 0)
               {
                  // Chord length divided by 2·sin(bend/2) is the arc radius. When that radius
                  // falls below half the wall width, the bend is reduced to 2·asin(length/width)
                  // degrees, truncated, with its sign kept. A bent wall whose bounds then leave
                  // the target also stops the paste.
                  if (length / Math.Abs(2 * Math.Sin(w.Bend / 2 * Math.PI / 180)) < w.Width / 2f)
                     w.Bend = (int)Math.Truncate(2 * Math.Asin(length / w.Width) * 180 / Math.PI) * Math.Sign(w.Bend);

                  var wallBounds = Shaper.GetBoundsBentWallElement(begin, end, w.Bend * (Math.PI / 180));
                  if (!target.Contains(wallBounds))
                  {
                     isPlaced = false;
                     break;
                  }
               }
            }
         }

         // If any wall failed above, the created walls are discarded and neither walls nor joints
         // enter the history.
         if (isPlaced)
         {
            // Joint groups are re-keyed from copiers to the new walls by their index in the copier
            // array.
            foreach (var joints in listJointsCopier)
            {
               jointsData = new Dictionary<Wall, int>();
               foreach (var joint in joints)
               {
                  var idWall = Array.IndexOf(wallsCopier, joint.Key);
                  if (idWall != -1)
                  {
                     jointsData.Add(createdWalls[idWall], joint.Value);
                  }
               }

               if (joints.Count > 1)
               {
                  var action = new ZoneActionDescription(ZoneActionType.CreatedJoints, (jointsData, new Dictionary<Wall, int>()));
                  actions.Add(action);
               }
            }
            
            if (actions.Count > 0)
            {
               Prototype.ActionHistory.AddActions(actions);
            }

            // The wall tool returns to Move mode before the pasted walls become the group
            // selection.
            if (m_MapViewWallTool.WallToolModeType is not MapViewWallToolModeType.Move)
               MapViewWallToolModeType = MapViewWallToolModeType.Move;   
            
            var relations = new List<MapViewElement>(createdWalls.Length);
            foreach (var wals in createdWalls)
            {
               if (Walls.Any(o => o.Data == wals))
               {
                  relations.Add(Walls.FirstOrDefault(o => o.Data == wals).MapViewElement);
               }
            }

            m_MapViewWallTool.GroupSelectedElement.Elements.Clear();
            m_MapViewWallTool.GroupSelectedElement.Elements.AddRange(relations);
         }
      }
      
      /// <summary>
      /// Paste walls to zone.
      /// </summary>
      /// <param name="wallsCopier">walls.</param>
      /// <param name="listJointsCopier">Joints.</param>
      public void PasteWalls(WallCopier[] wallsCopier, List<Dictionary<WallCopier, int>> listJointsCopier)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");

         Point center;
         // The tool's origin position is used when set. Otherwise the center of the navigator's
         // visible rectangle is used, converted by GetOriginCoords.
         if (m_MapViewWallTool.OriginPosition is { } originPosition)
         {
            center = originPosition;
         }
         else
         {
            var r = SnapshotCurrent.ZoomSelectorViewModel.Navigator.TargetRectangle;
            center = SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetOriginCoords(r.Location + new Vector(r.Width / 2, r.Height / 2));
         }

         PasteWalls(wallsCopier, listJointsCopier, center);
      }
      
      private static Rect GetBoundsWalls(WallCopier[] walls)
      {
         // Starts from extreme values, so the first wall's bounds replace them.
         double minLeft = double.MaxValue;
         double maxRight = double.MinValue;
         double minTop = double.MaxValue;
         double maxBottom = double.MinValue;

         foreach (var wall in walls)
         {
            Rect bound;
            // Bent walls use their arc bounds, with the bend converted from degrees to radians.
            // Any other element uses the rectangle spanned by its two endpoints.
            if (wall.Type == (int)(WallElementType.Wall) && wall.Bend != 0)
            {
               bound = Shaper.GetBoundsBentWallElement(new Point(wall.Begin.X, wall.Begin.Y), new Point(wall.End.X, wall.End.Y), wall.Bend * (Math.PI / 180));
            }
            else
            {
               bound = new Rect(new Point(wall.Begin.X, wall.Begin.Y), new Point(wall.End.X, wall.End.Y));
            }
            if (bound.Left < minLeft) minLeft = bound.Left;
            if (bound.Right > maxRight) maxRight = bound.Right;
            if (bound.Top < minTop) minTop = bound.Top;
            if (bound.Bottom > maxBottom) maxBottom = bound.Bottom;
         }
         
         return new Rect(new Point(minLeft, minTop), new Point(maxRight, maxBottom));
      }

      private void WallJoints_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Dictionary<Wall, int>> args)
      {
         // Only the first element of each change is read.
         if (sender is NotifyingList<Dictionary<Wall, int>>)
         {
            if (args.Type == NotifyingCollectionChangeType.Added)
            {
               // An added group is mirrored into the tool only when the tool holds no matching
               // group already, which prevents a duplicate when the tool itself created it. The
               // group also needs two or more convertible members.
               if (!ContainsJointElements(args.NewElements[0].Element))
               {
                  Dictionary<MapViewWallElement, JointType> jointElements = new Dictionary<MapViewWallElement, JointType>();
                  foreach (var joint in args.NewElements[0].Element)
                  {
                     if (TryGetValueWallElement(joint.Key, out var wallElement) && Enum.IsDefined(typeof(JointType), joint.Value))
                     {
                        jointElements.Add(wallElement, (JointType)joint.Value);
                     }
                  }

                  if (jointElements.Count > 1)
                  {
                     m_MapViewWallTool.AddWallJoints(jointElements);
                  }
               }
            }
            else if (args.Type == NotifyingCollectionChangeType.Removed)
            {
               // A removed group is taken out of the tool only if a matching tool group is found.
               if (TryGetJointElements(args.OldElements[0].Element, out var jointElements))
               {
                  m_MapViewWallTool.RemoveWallJoints(jointElements);
               }
            }

            // The zone is marked changed with the current UTC time for every change this branch
            // sees.
            Prototype.MarkAsChanged(DateTime.UtcNow);
         }
      }
      
      private void MapViewWallTool_WallToolModeTypeChanged(object sender, EventArgs args)
      {
         if (sender is MapViewWallTool wallToolElement)
         {
            // With exactly one selected wall that is in m_WallsCurrent, the data follows the
            // element's type. Name, type, default width and material are reset for it.
            if (wallToolElement.GroupSelectedElement.Elements.Count == 1)
            {
               var wallElement = wallToolElement.GroupSelectedElement.Elements.FirstOrDefault() as MapViewWallElement;
               if (wallElement != null && m_WallsCurrent.Walls.Any(w => w.MapViewElement == wallElement))
               {
                  var wallViewModel = m_WallsCurrent.Walls.FirstOrDefault(w => w.MapViewElement == wallElement);
                  // The name is looked up from the element's type before the data's Type is
                  // overwritten.
                  wallViewModel.Data.Name = FindNameWall(wallElement.Type);
                  wallViewModel.Data.Type = (int)wallElement.Type;
                  wallViewModel.Data.Width = (float)Painter.GetDefaultDrawingElementWidth(wallViewModel.Data.Type);
                  var materialId = wallViewModel.Data.Material;
                  // CheckMaterialId writes a substitute through ref, and that substitute is stored
                  // only when the check returns false.
                  if (!m_WallsCurrent.CheckMaterialId(wallViewModel.Data.Type, ref materialId))
                     wallViewModel.Data.Material = materialId;
               }
            }

            RaisePropertyChangedEvent(nameof(MapViewWallToolModeType));
         }
      }
      
      void Snapshots_Changed(object sender, NotifyingCollectionChangedEventArgs<int, SnapshotBase> args)
      {
         if (sender is BaseFramework.Core.Modeling.Hierarchical.NotifyingList<SnapshotBase, ZoneBase>)
         {
            if (args.Type == NotifyingCollectionChangeType.Added)
            {
               // An already-known snapshot is ignored, so an add cannot create a second view model
               // for it.
               if (m_Snapshots.Any(o => o.Prototype == args.NewElements[0].Element))
                  return;

               // A pending cutting edit is applied before the snapshot list changes, whenever the
               // cutting panel is open and applying is allowed.
               if (Parent.MapPanelType is MapPanelType.CuttingHeatmap && CuttingViewModel.ApplyCommand.CanExecute(null))
                  CuttingViewModel.ApplyCommand.Execute(null);

               Prototype.MarkAsChanged(DateTime.UtcNow);
               var snapshot = new SnapshotViewModel(this, args.NewElements[0].Element as Snapshot);

               m_Snapshots.Add(snapshot);

               snapshot.PropertyChanged += SnapshotViewModel_PropertyChanged;
               RaisePropertyChangedEvent(nameof(SnapshotSelectorItems));
            }
            else if (args.Type == NotifyingCollectionChangeType.Removed)
            {
               if (m_Snapshots.Any(o => o.Prototype == args.OldElements[0].Element))
               {
                  if (Parent.MapPanelType is MapPanelType.CuttingHeatmap && CuttingViewModel.ApplyCommand.CanExecute(null))
                     CuttingViewModel.ApplyCommand.Execute(null);
                     
                  Prototype.MarkAsChanged(DateTime.UtcNow);
                  var snapshot = m_Snapshots.FirstOrDefault(o => o.Prototype == args.OldElements[0].Element);

                  m_Snapshots.Remove(snapshot);
                  snapshot.PropertyChanged -= SnapshotViewModel_PropertyChanged;

                  // Removing the current snapshot moves the selection to the first remaining one.
                  // When none remain, the current selection is left as it was.
                  if (m_Snapshots.Count > 0 && SnapshotCurrent == snapshot)
                     SnapshotCurrent = m_Snapshots[0];

                  RaisePropertyChangedEvent(nameof(SnapshotSelectorItems));
               }
            }
         }
      }
      
      /// <summary>
      ///      Actions on a collection of walls are processed.
      ///    </summary>
      private void DataWalls_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Wall> args)
      {
         if (sender is BaseFramework.Core.Modeling.Hierarchical.NotifyingList<Wall, Zone>)
         {
            // For an added wall, a view model is reused from the selection when one exists.
            // Otherwise one is built around an existing map element with the same id. Failing
            // both, a new element is created from the wall data.
            if (args.Type == NotifyingCollectionChangeType.Added)
            {
               Prototype.MarkAsChanged(DateTime.UtcNow);
               var wall = args.NewElements[0].Element;
               WallViewModel wallVM;
               if (m_WallsCurrent.Walls.Any(w => w.Data == wall))
               {
                  wallVM = m_WallsCurrent.Walls.FirstOrDefault(w => w.Data == wall);
               }
               else if( m_MapViewWallTool.Elements.Any(w => w is MapViewWallElement relations && relations.Id == wall.Id))
               {
                  var mapViewWallElement = m_MapViewWallTool.Elements.FirstOrDefault(w => w is MapViewWallElement relations && relations.Id == wall.Id) as MapViewWallElement;
                  wallVM = new WallViewModel(wall, mapViewWallElement);
               }
               else
               {
                  wallVM = CreatedWallViewModel(wall);
               }
               
               m_Walls.Add(wallVM);
               // The element is added to the tool only when missing, so an element drawn on the
               // map is not added a second time.
               if (!m_MapViewWallTool.Elements.Contains(wallVM.MapViewElement))
               {
                  m_MapViewWallTool.Elements.Add(wallVM.MapViewElement);
               }
            }
            else if (args.Type == NotifyingCollectionChangeType.Removed)
            {
               // For a removed wall, its view model is dropped and the map element with the same
               // id is removed, each only when present.
               Prototype.MarkAsChanged(DateTime.UtcNow);
               var wall = args.OldElements[0].Element;
               if (m_Walls.Any(w => w.Data == wall))
               {
                  var wallVM = m_Walls.FirstOrDefault(w => w.Data == wall);
                  m_Walls.Remove(wallVM);
               }
               if (m_MapViewWallTool.Elements.Any(w => w is MapViewWallElement relations && relations.Id == wall.Id))
               {
                  var mapViewWallElement = m_MapViewWallTool.Elements.FirstOrDefault(w => w is MapViewWallElement relations && relations.Id == wall.Id) as MapViewWallElement;
                  m_MapViewWallTool.Elements.Remove(mapViewWallElement);
               }
            }
         }
      }

      public void UpdatedMaterialWalls()
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         // Materials in the selection are refreshed first. Then each wall's material id is
         // checked, and the substitute from CheckMaterialId is stored when the check fails.
         m_WallsCurrent.UpdatedMaterialWalls();
         foreach (var wallVM in m_Walls)
         {
            var materialId = wallVM.Data.Material;
            if (!m_WallsCurrent.CheckMaterialId(wallVM.Data.Type, ref materialId))
               wallVM.Data.Material = materialId;
         }
      }

      private void MapViewToolSelectedWallElements_Added(object sender, MapViewElementCollectionEventArgs args)
      {
         var list = new List<WallViewModel>();
         foreach (var element in args.Elements)
         {
            if (element is MapViewWallElement wallElement)
            {
               // A selected element without a view model gets new default wall data.
               // MapViewElements_Added records a wall only when its element has a view model in
               // the selection and none in m_Walls, so freshly drawn walls reach the history
               // through this handler.
               var wallVM = m_Walls.Any(w => w.MapViewElement == wallElement)
                  ? m_Walls.FirstOrDefault(w => w.MapViewElement == wallElement)
                  : CreatedWallViewModel(wallElement);
               list.Add(wallVM);
            }
         }
         m_WallsCurrent.AddRange(list);
      }

      private void MapViewToolSelectedWallElements_Removed(object sender, MapViewElementCollectionEventArgs args)
      {
         var list = new List<WallViewModel>();
         foreach (var element in args.Elements)
         {
            // Only elements whose view models are in the selection are removed from it.
            if (element is MapViewWallElement wallElement && m_WallsCurrent.Walls.Any(w => w.MapViewElement == wallElement))
            {
               var wallVM = m_WallsCurrent.Walls.FirstOrDefault(w => w.MapViewElement == wallElement);
               list.Add(wallVM);
            }
         }
         m_WallsCurrent.RemoveRange(list);
      }

      private void SnapshotViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
      {
         if (sender is SnapshotViewModel && args.PropertyName == nameof(SnapshotViewModel.RouterCurrent))
         {
            // Both tools mirror the current snapshot's RouterCurrent, whichever snapshot raised
            // the event. They clear the selection when it is null.
            m_MapViewRouterTool.SelectedRouterElement = SnapshotCurrent.RouterCurrent?.MapViewElement;
            m_MapViewVisualizationTool.SelectedRouterElement = SnapshotCurrent.RouterCurrent?.MapViewElement;
         }
      }

      private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
      {
         if (sender is AppSettings appSettings && args.PropertyName == nameof(AppSettings.IsDrawStraightWallWithoutShift))
         {
            m_MapViewWallTool.IsDrawStraightWallWithoutShift = appSettings.IsDrawStraightWallWithoutShift;
            RaisePropertyChangedEvent(nameof(IsDrawStraightWallWithoutShift));
         }
      }

      /// <summary>
      ///      Updates the tools and the current snapshot on zone data changes.
      ///    </summary>
      private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
      {  
         if (sender is Zone prototype)
         {
            switch (args.PropertyName)
            {
               // A MapScale change recomputes everything the constructor derived from the scale:
               // minimum wall length, unit factor, grid steps and zone size.
               case nameof(Prototype.MapScale):

                  double conversionFactor = 1.0d / LengthTypeHelpers.ConvertLength(1.0d / Prototype.MapScale, LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters :  LengthType.Feet);
                  m_MapViewWallTool.WallMinLength = 0.05 * Prototype.MapScale;
                  m_MapViewWallTool.Scale = conversionFactor;
                  m_MapViewRulerTool.Scale = conversionFactor;
                  m_MapViewRouterTool.StepGrid = m_StepHeatmap * Prototype.MapScale;
                  m_MapViewVisualizationTool.StepGrid = m_StepHeatmap * Prototype.MapScale;
                  Prototype.Width = Prototype.Map.Image.PixelWidth / Prototype.MapScale; 
                  Prototype.Height = Prototype.Map.Image.PixelHeight / Prototype.MapScale;
                  break;
               case nameof(Prototype.SnapshotCurrent):
                  // Follows the zone's current snapshot only when a matching view model exists.
                  if (m_Snapshots.Any(o => o.Prototype == prototype.SnapshotCurrent))
                     SnapshotCurrent = m_Snapshots.FirstOrDefault(o => o.Prototype == prototype.SnapshotCurrent);
                  break;
            }
         }
      }

      private void MapViewTool_SelectedRouterChanged(object sender, MapViewElementEventArgs args)
      {
         var element = args.Element;
         if (element is MapViewRouterElement routerElement)
         {
            routerElement = (MapViewRouterElement)args.Element;
            // The map selection is matched to the current snapshot's router by id. An id that is
            // not found leaves RouterCurrent unchanged.
            if (SnapshotCurrent.Routers.Any(r => r.Data.Id == routerElement.Id))
            {
               SnapshotCurrent.RouterCurrent = SnapshotCurrent.Routers.FirstOrDefault(r => r.Data.Id == routerElement.Id);
            }
         }
      }

      private void MapViewRouterTool_CopiedRouter(object sender, MapViewElementEventArgs args)
      {
         if (sender is MapViewRouterTool)
         {
            if (args.Element is MapViewRouterElement mapViewRouterElement)
            {
               if (SnapshotCurrent != null)
               {
                  // A router copied on the map is pasted into the current snapshot, and nothing
                  // happens when there is none.
                  SnapshotCurrent.PasteRouter(mapViewRouterElement);
               }
            }
         }
      }

      private void Routers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
      {
         switch (args.Action)
         {
            case NotifyCollectionChangedAction.Add:
               // Elements are added only when missing and removed only when present, so repeated
               // notifications do not duplicate or fail. Other actions are ignored.
               if (args.NewItems.SyncRoot is object[] objects)
                  foreach (var routerVM in objects)
                     if (routerVM is RouterViewModel router &&
                         !m_MapViewRouterTool.Elements.Contains(router.MapViewElement))
                        m_MapViewRouterTool.Elements.Add(router.MapViewElement);
               break;
            case NotifyCollectionChangedAction.Remove:
               if (args.OldItems.SyncRoot is object[] objects2)
                  foreach (var routerVM in objects2)
                     if (routerVM is RouterViewModel router &&
                         m_MapViewRouterTool.Elements.Contains(router.MapViewElement))
                        m_MapViewRouterTool.Elements.Remove(router.MapViewElement);
               break;
         }
      }
      
      /// <summary>
      ///      Actions on a collection of map view elements are processed.
      ///    </summary>
      private void MapViewElements_Added(object sender, MapViewElementCollectionEventArgs args)
      {
         // For each added wall element that has selection data but no entry in m_Walls, the data's
         // endpoints are taken from the element in zone units and a CreatedWall action is
         // recorded.
         var startWallsData = new Dictionary<MapViewWallElement, Wall>();
         List<ZoneActionDescription> actions = new List<ZoneActionDescription>();
         foreach (var element in args.Elements)
         {
            if (element is MapViewWallElement wallElement && !m_Walls.Any(w => w.MapViewElement == wallElement) && m_WallsCurrent.Walls.Any(w => w.MapViewElement == wallElement))
            {
               var wallData = m_WallsCurrent.Walls.FirstOrDefault(w => w.MapViewElement == wallElement).Data;
               wallData.Begin = new HeatmapPoint(wallElement.StartPoint.X / Prototype.MapScale, wallElement.StartPoint.Y / Prototype.MapScale);
               wallData.End = new HeatmapPoint(wallElement.EndPoint.X / Prototype.MapScale, wallElement.EndPoint.Y / Prototype.MapScale);
               ZoneActionDescription action = new ZoneActionDescription(ZoneActionType.CreatedWall, wallData);
               actions.Add(action);
               startWallsData.Add(wallElement, wallData);
            }
         }

         // A single new wall gets its joint actions from
         // m_WallsCurrent.SeparationAndUpdatingWallJoints.
         if (startWallsData.Count == 1)
         {
            foreach (var pair in startWallsData)
            {
               actions.AddRange(m_WallsCurrent.SeparationAndUpdatingWallJoints(pair.Value, pair.Key, pair.Value.Begin, pair.Value.End));
            }
         }
         else
         {
            // For several walls, each wall's start and end joint groups in the tool are split.
            // Members in this batch become created joints, and other existing walls become the
            // removed side. The sum list keeps (wall, joint value) pairs already recorded, so a
            // group reached again through another batch member is skipped.
            var sum = new List<(Wall Wall, int type)>();
            Dictionary<Wall, int> jointsDataCreated, jointsDataRemoved;
            foreach (var data in startWallsData)
            {
               if (!sum.Contains((data.Value, 1)))
               {
                  if (m_MapViewWallTool.Joints.TryGetValueJoints(data.Key, JointType.Start, out var joints))
                  {
                     jointsDataCreated = new Dictionary<Wall, int>();
                     jointsDataRemoved = new Dictionary<Wall, int>();
                     Wall wall;
                     foreach (var pair in joints)
                     {
                        if (startWallsData.TryGetValue(pair.Key, out wall))
                        {
                           jointsDataCreated.Add(wall, (int)pair.Value);
                           sum.Add((wall, (int)pair.Value));
                        }
                        else if (TryGetValueWallData(pair.Key, out wall))
                        {
                           jointsDataRemoved.Add(wall, (int)pair.Value);
                        }
                     }
                     ZoneActionDescription action = new ZoneActionDescription(ZoneActionType.CreatedJoints, (jointsDataCreated, jointsDataRemoved));
                     actions.Add(action);
                  }
               }
               if (!sum.Contains((data.Value, 2)))
               {
                  if (m_MapViewWallTool.Joints.TryGetValueJoints(data.Key, JointType.End, out var joints))
                  {
                     jointsDataCreated = new Dictionary<Wall, int>();
                     jointsDataRemoved = new Dictionary<Wall, int>();
                     Wall wall;
                     foreach (var pair in joints)
                     {
                        if (startWallsData.TryGetValue(pair.Key, out wall))
                        {
                           jointsDataCreated.Add(wall, (int)pair.Value);
                           sum.Add((wall, (int)pair.Value));
                        }
                        else if (TryGetValueWallData(pair.Key, out wall))
                        {
                           jointsDataRemoved.Add(wall, (int)pair.Value);
                        }
                     }
                     ZoneActionDescription action = new ZoneActionDescription(ZoneActionType.CreatedJoints, (jointsDataCreated, jointsDataRemoved));
                     actions.Add(action);
                  }
               }
            }
         }
         
         // Walls and joints go into the history as one batch.
         if (actions.Count > 0)
         {
            Prototype.ActionHistory.AddActions(actions);
         }
      }

      public bool IsRemovedJoints(List<MapViewWallElement> elements)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         if (elements is null)
            throw new ParameterException(nameof(elements), elements);

         // Returns true when any listed element has a start or end joint group with a member
         // outside the list. Those are the joints a removal of the list would cut.
         bool result = false;
         Dictionary<MapViewWallElement, JointType> joints;
         foreach (var element in elements)
         {
            if (m_MapViewWallTool.Joints.TryGetValueJoints(element, JointType.Start, out joints))
            {
               if (joints.Any(o => !(elements.Contains(o.Key))))
               {
                  result = true;
                  break;
               }
            }
            if (m_MapViewWallTool.Joints.TryGetValueJoints(element, JointType.End, out joints))
            {
               if (joints.Any(o => !(elements.Contains(o.Key))))
               {
                  result = true;
                  break;
               }
            }
         }
         return result;
      }
      
      public void RemoveJoints(List<MapViewWallElement> elements)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         if (elements is null)
            throw new ParameterException(nameof(elements), elements);
         
         // For each wall's start and end group in the zone, members inside the list go to the
         // removed side and the rest to the other side. An action is recorded only when some
         // outside members remain.
         var listWall = Walls.Where(o => elements.Contains(o.MapViewElement)).Select(o => o.Data).ToList();
         List<ZoneActionDescription> actions = new List<ZoneActionDescription>();
         ZoneActionDescription action;
         foreach (var wall in listWall)
         {
            if (Prototype.TryGetWallJoint(wall, (int)JointType.Start, out var joints))
            {
               var jointsRemoved = new Dictionary<Wall, int>();
               var jointsCreated = new Dictionary<Wall, int>();
               foreach (var joint in joints)
               {
                  if (listWall.Contains(joint.Key))
                  {
                     jointsRemoved.Add(joint.Key, joint.Value);
                  }
                  else
                  {
                     jointsCreated.Add(joint.Key, joint.Value);
                  }
               }

               if (jointsCreated.Count > 0)
               {
                  action = new ZoneActionDescription(ZoneActionType.RemovedJoints, (jointsRemoved, jointsCreated));
                  actions.Add(action);
               }
            }
            
            if (Prototype.TryGetWallJoint(wall, (int)JointType.End, out joints))
            {
               var jointsRemoved = new Dictionary<Wall, int>();
               var jointsCreated = new Dictionary<Wall, int>();
               foreach (var joint in joints)
               {
                  if (listWall.Contains(joint.Key))
                  {
                     jointsRemoved.Add(joint.Key, joint.Value);
                  }
                  else
                  {
                     jointsCreated.Add(joint.Key, joint.Value);
                  }
               }

               if (jointsCreated.Count > 0)
               {
                  action = new ZoneActionDescription(ZoneActionType.RemovedJoints, (jointsRemoved, jointsCreated));
                  actions.Add(action);
               }
            }
         }

         if (actions.Count > 0)
         {
            Prototype.ActionHistory.AddActions(actions);
            // The selection is flagged as changed only when an action was recorded.
            m_WallsCurrent.HasChanges = true;
         }
      }

      public void RemoveJoints(MapViewWallElement element, int type)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         if (element is null)
            throw new ParameterException(nameof(element), element);

         ZoneActionDescription action;
         // Removes the wall's whole group of the given joint type as one action, if both the wall
         // and the group are found.
         if (TryGetValueWallData(element, out var listWall) && Prototype.TryGetWallJoint(listWall, type, out var joints))
         {
            action = new ZoneActionDescription(ZoneActionType.RemovedJoints, joints);
            Prototype.ActionHistory.AddAction(action);
         }
      }

      private bool TryGetWallJoints(Dictionary<MapViewWallElement, JointType> jointElements, MapViewWallElement selectedWall, out Dictionary<Wall, int> joints)
      {
         joints = null;
         // With exactly two members, the result is the other member alone, taken from the zone's
         // walls. It still returns true when that wall is not found, with an empty dictionary.
         if (jointElements.Count == 2)
         {
            joints = new Dictionary<Wall, int>();
            foreach (var pair in jointElements)
            {
               if (pair.Key != selectedWall)
               {
                  if (Prototype.TryGetWall(pair.Key.Id, out var wall))
                  {
                     joints.Add(wall, (int)pair.Value);
                  }
               }
            }
         }
         else
         {
            // For larger groups, the zone group is found from the first other member that resolves
            // to a wall. Every later member must then be in that group with the same type, or the
            // result is null.
            foreach (var pair in jointElements)
            {
               if (pair.Key != selectedWall)
               {
                  if (Prototype.TryGetWall(pair.Key.Id, out var wall))
                  {
                     if (joints == null)
                     {
                        if (!Prototype.TryGetWallJoint(wall, (int)pair.Value, out joints))
                        {
                           joints = null;
                           break;
                        }
                     }
                     else
                     {
                        if (!joints.TryGetValue(wall, out var jointType) || jointType != (int)pair.Value)
                        {
                           joints = null;
                           break;
                        }
                     }
                  }
               }
            }
         }

         return (joints != null);
      }

      private bool TryGetJointElements(Dictionary<Wall, int> joints, out Dictionary<MapViewWallElement, JointType> jointElements)
      {
         jointElements = null;
         // Members with no element or an undefined type are skipped. The first usable member
         // locates the tool group, and each later member must sit in it with the same type. If no
         // member is usable, the result is false.
         foreach (var pair in joints)
         {
            if (TryGetValueWallElement(pair.Key, out var wallElement) && Enum.IsDefined(typeof(JointType), pair.Value))
            {
               if (jointElements == null)
               {
                  if (!m_MapViewWallTool.Joints.TryGetValueJoints(wallElement, (JointType)pair.Value, out jointElements))
                  {
                     jointElements = null;
                     break;
                  }
               }
               else
               {
                  if (!jointElements.TryGetValue(wallElement, out var jointType) || jointType != (JointType)pair.Value)
                  {
                     jointElements = null;
                     break;
                  }
               }
            }
         }

         return (jointElements != null);
      }

      private bool ContainsJointElements(Dictionary<Wall, int> joints)
      {
         return TryGetJointElements(joints, out _);
      }
      
      /// <summary>
      ///      Actions on a collection of map view elements are processed.
      ///    </summary>
      private void MapViewElements_Removed(object sender, MapViewElementCollectionEventArgs args)
      {
         // Walls are gathered and removed from the history in one call. Router elements are
         // removed individually through the current snapshot's own history.
         var wallsRemoved = new List<Wall>();
         foreach (var element in args.Elements)
         {
            if (element is MapViewWallElement wallElement && m_Walls.Any(w => w.MapViewElement == wallElement))
            {
               var wallVM = m_Walls.FirstOrDefault(w => w.MapViewElement == wallElement);
               wallsRemoved.Add(wallVM.Data);
            }
            else if (element is MapViewRouterElement routerElement)
            {
               if (SnapshotCurrent?.Routers.Any(r => r.MapViewElement == routerElement) == true)
               {
                  var router = SnapshotCurrent.Routers.FirstOrDefault(r => r.MapViewElement == routerElement);
                  SnapshotCurrent.Prototype.ActionHistory.RemoveRouter(router.Data);
               }
            }
         }
         if (wallsRemoved.Count > 0)
         { 
            Prototype.ActionHistory.RemoveRangeWall(wallsRemoved);
         }
      }

      private WallViewModel CreatedWallViewModel(MapViewWallElement wallElement)
      {
         // New data keeps the element's id and type, takes its endpoints in zone units, and gets
         // default width, color and material. The default width and color are written back onto
         // the element too.
         var name = FindNameWall(wallElement.Type);
         var wall = new Wall(Prototype, wallElement.Id, name);
         wall.Type = (int)wallElement.Type;
         wall.Begin = new HeatmapPoint(wallElement.StartPoint.X / Prototype.MapScale, wallElement.StartPoint.Y / Prototype.MapScale);
         wall.End = new HeatmapPoint(wallElement.EndPoint.X / Prototype.MapScale, wallElement.EndPoint.Y / Prototype.MapScale);
         wall.Width = (float)Painter.GetDefaultDrawingElementWidth(wall.Type);
         wallElement.Width = wall.Width * wall.Parent.MapScale;
         wallElement.Color = Painter.GetDefaultDrawingElementColor(wall.Type);
         wall.Color = wallElement.Color.ToString();
         var material = m_WallsCurrent.GetDefaultMaterial(wall.Type);
         wall.Material = material.Id;
         wall.Absorption = material.Absorption;
         wall.Reflection = material.Reflection;
         return new WallViewModel(wall, wallElement);
      }
      
      private WallViewModel CreatedWallViewModel(Wall wall)
      {
         var id = wall.Id;
         // Builds the element from the stored data, scaling coordinates and width to pixels, and
         // converting the stored color string.
         var wallElement = new MapViewWallElement(id, new Point(wall.Begin.X * Prototype.MapScale, wall.Begin.Y * Prototype.MapScale), wall.Type, wall.Width * wall.Parent.MapScale)
         {
            EndPoint = new Point(wall.End.X * Prototype.MapScale, wall.End.Y * Prototype.MapScale),
            Bend = wall.Bend,
            VerticalOrientation = wall.VerticalOrientation,
            HorizontalOrientation = wall.HorizontalOrientation,
            Color = Painter.GetDrawingElementColor(wall.Color)
         };
         return new WallViewModel(wall, wallElement);
      }

      /// <summary>
      /// Gets wall element.
      /// </summary>
      public bool TryGetValueWallElement(Wall wallData, out MapViewWallElement wallElement)
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         bool result = false;
         wallElement = null;
         // Linear search by reference over m_Walls that takes the first match. The two lookups
         // below work the same way.
         if (m_Walls.Any(w => w.Data == wallData))
         {
            wallElement = m_Walls.FirstOrDefault(w => w.Data == wallData).MapViewElement;
            result = true;
         }

         return result;
      }
      
      /// <summary>
      /// Gets wall data.
      /// </summary>
      public bool TryGetValueWallData(MapViewWallElement wallElement, out Wall wallData)
      {
         bool result = false;
         wallData = null;
         if (m_Walls.Any(w => w.MapViewElement == wallElement))
         {
            wallData = m_Walls.FirstOrDefault(w => w.MapViewElement == wallElement).Data;
            result = true;
         }

         return result;
      }
      
      /// <summary>
      /// Gets wall view model.
      /// </summary>
      private bool TryGetValueWallViewModel(MapViewWallElement wallElement, out WallViewModel wall)
      {
         bool result = false;
         wall = null;
         if (m_Walls.Any(w => w.MapViewElement == wallElement))
         {
            wall = m_Walls.FirstOrDefault(w => w.MapViewElement == wallElement);
            result = true;
         }

         return result;
      }
      
      
      
      /// <summary>
      /// Find Name Wall.
      /// </summary>
      /// <param name="type">Type.</param>
      private string FindNameWall(WallElementType type, List<Wall> createdWalls = null)
      {
         return FindNameWall((int)type, createdWalls);
      }
      
      /// <summary>
      /// Find Name Wall.
      /// </summary>
      /// <param name="type">Type.</param>
      private string FindNameWall(int type, List<Wall> createdWalls = null)
      {
         string candidate;
         // An unknown type uses an empty format.
         string nameWall = type switch
         {
            (int)WallElementType.Wall => Doc.Predictive_DefaultNameWall,
            (int)WallElementType.Door => Doc.Predictive_DefaultNameDoor,
            (int)WallElementType.Window => Doc.Predictive_DefaultNameWindow,
            (int)WallElementType.Shelf => Doc.Predictive_DefaultNameShelf,
            _ => ""
         };

         // Names already in the zone, plus the named entries of any pending walls, are checked
         // together.
         var names = Prototype.Walls.Select(o => o.Name).ToList();
         if (createdWalls != null)
         {
            names.AddRange(createdWalls.Where(o => o != null).Select(o => o.Name));
         }

         var index = 0;
         // Tries indexes from 1 upward until the formatted candidate neither equals an existing
         // name, ignoring case, nor starts one followed by a space. If candidates 1 and 2 are
         // taken, one exactly and one as a prefix plus a space, index 3 is returned.
         do
         {
            index++;
            candidate = string.Format(nameWall, index.ToString());
         } while (names.Any(o => string.Equals(o, candidate, StringComparison.CurrentCultureIgnoreCase) || o.StartsWith(candidate + " ")));

         return candidate;
      }
  
      private (List<Wall> Walls, List<Dictionary<Wall, int>> WallJoints) CopyWalls((List<Wall> Walls, List<Dictionary<Wall, int>> WallJoints) walls)
      {
         // Each wall is copied with its original id. Joint groups are re-keyed by position in the
         // source list, and groups left with fewer than two members are dropped. Saving and
         // restoring both copy, so the saved walls themselves never enter the zone.
         var wallsCopier = new List<Wall>();
         Wall wall;
         foreach (var wallData in walls.Walls)
         {
            wall = new Wall(Prototype, wallData, wallData.Id);
            wallsCopier.Add(wall);
         }

         var jointsCopier = new List<Dictionary<Wall, int>>();
         Dictionary<Wall, int> jointsData;
         int index;
         foreach (var jointData in walls.WallJoints)
         {
            jointsData = new Dictionary<Wall, int>();
            foreach (var joint in jointData)
            {
               index = walls.Walls.IndexOf(joint.Key);
               if (index >= 0 && index < wallsCopier.Count)
               {
                  jointsData.Add(wallsCopier[index], joint.Value);
               }
            }

            if(jointsData.Count > 1)
               jointsCopier.Add(jointsData);
         }

         return (wallsCopier, jointsCopier);
      }

      public void SavedInitialWalls()
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         // Replaces the saved copy with the zone's present walls and joints.
         m_InitialDataWalls = CopyWalls((Prototype.Walls.ToList(), Prototype.WallJoints.ToList()));
      }
      
      public void UpdatedWalls()
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         
         // Restores from a fresh copy of the saved state, so the saved copy stays usable for
         // another restore.
         var walls = CopyWalls(m_InitialDataWalls);
         // Existing walls are removed from the end only when view models exist, and the group
         // selection is cleared with them. Each removal reaches DataWalls_Changed, which drops the
         // view model and its element.
         if (m_Walls.Count > 0)
         {
            foreach (var wall in Prototype.Walls.Reverse())
            {
               Prototype.Walls.Remove(wall);
            }
            m_MapViewWallTool.GroupSelectedElement.Elements.Clear();
         }

         foreach (var wall in walls.Walls)
         {
            Prototype.Walls.Add(wall);
         }

         // All zone joint groups and all tool joints are cleared before the copied groups with two
         // or more members are added.
         foreach (var pair in Prototype.WallJoints.Reverse())
         {
            Prototype.WallJoints.Remove(pair);
         }
         m_MapViewWallTool.Joints.WallJoints.Clear();
         Dictionary<Wall, int> joints;
         foreach (var pair in walls.WallJoints)
         {
            joints = new Dictionary<Wall, int>();
            foreach (var pair1 in pair)
            {
               joints.Add(pair1.Key, pair1.Value);
            }

            if (joints.Count > 1)
            {
               Prototype.WallJoints.Add(joints);
            }
         }
         // Corners are recomputed once, after every wall and joint is back in place.
         MapViewWallJoints.SetWallsCorners(m_MapViewWallTool.Elements.ToList(), m_MapViewWallTool.Joints.WallJoints);
      }

      public void UpdatedParametrVisualization()
      {
         if (m_IsDisposed)
            throw new ObjectDisposedException("Object was disposed.");
         // Recomputes the step and its two companion values from the current zone and updates both
         // grid steps. The wall tool's scale is not touched.
         m_StepHeatmap = Painter.GetDefaultStepMap(Prototype, out m_MaxBoxOptimize, out m_CallSetWallOptimaze);
         m_MapViewRouterTool.StepGrid = m_StepHeatmap * Prototype.MapScale;
         m_MapViewVisualizationTool.StepGrid = m_StepHeatmap * Prototype.MapScale;
      }

   }
}
