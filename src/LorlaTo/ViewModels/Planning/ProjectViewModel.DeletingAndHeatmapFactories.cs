/*
 * Deletes whatever element the map view's context menu points at, choosing how to remove it by the
 * current map panel type. It also hosts static worker functions that build heatmap data and
 * visuals. Each worker takes one object state that must be a positional tuple with exactly the
 * expected element types in the expected order; any other shape makes it return null without
 * running anything. Workers swallow cancellation and log other exceptions, so every failure
 * reaches the caller as null rather than as an exception. Router deletion goes through the
 * snapshot prototype's history, then rebuilds the heatmap or leaves the heatmap panel depending on
 * preview mode and the routers left.
 */
using BaseFramework.Composition;
using BaseFramework.Diagnostics;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Infrastructure.IeDataParser;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Scan;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Linq;

namespace LorlaTo.ViewModels.Planning
{
    public partial class ProjectViewModel : ProjectBaseViewModel
    {
        /// <summary>
        /// Does nothing once disposed or when no zone is selected; panel types not handled below,
        /// or a context element of the wrong shape, also leave everything unchanged.
        /// </summary>
        private void MapView_ContextMenuElementDeleting()
        {
            if (m_IsDisposed || ZoneCurrent == null)
            {
                return;
            }
            switch (m_MapPanelType)
            {
                // In the layout panel the context element is a pair of a wall list and a joint
                // type; only the walls are used, and all of them are removed in one call.
                case MapPanelType.Layout when MapViewContextMenuElement is (List<MapViewWallElement> walls, JointType _):
                    ZoneCurrent.MapViewPlanningElement.Walls.Elements.RemoveRange(walls);
                    break;
                case MapPanelType.FloorCutouts:
                    // The cutout index arrives either as a bare int or as the first item of an int
                    // pair; anything else maps to -1, which the range check below rejects.
                    int index = MapViewContextMenuElement switch
                    {
                        int cutoutIndex => cutoutIndex,
                        (int firstIndex, int _) => firstIndex,
                        _ => -1,
                    };
                    // If the cutting view model is null, the right side is a null int?, the
                    // comparison is false and nothing is removed; index 3 with 3 areas is also
                    // skipped.
                    if (0 <= index && index < m_BuildingOverlapCuttingViewModel?.CuttingTool.Areas.Count)
                    {
                        m_BuildingOverlapCuttingViewModel.CuttingTool.RemoveArea(index);
                    }
                    break;
                case MapPanelType.Snapshot:
                case MapPanelType.Heatmap:
                    // Comparing with true makes a missing current snapshot count as no match, and
                    // the router must belong to that snapshot's routers.
                    if (MapViewContextMenuElement is MapViewRouterElement mapViewRouterElement && ZoneCurrent.SnapshotCurrent?.Routers.Any(o => o.MapViewElement == mapViewRouterElement) == true)
                    {
                        // FirstOrDefault cannot return null here because the Any check above found
                        // the same element; the removal is wrapped by UndoRedoElementHelper and
                        // run through the prototype's History.
                        ZoneCurrent.SnapshotCurrent.Prototype.History.Do(UndoRedoElementHelper.RemovingRouter(ZoneCurrent.SnapshotCurrent.Prototype, ZoneCurrent.SnapshotCurrent.Routers.FirstOrDefault(o => o.MapViewElement == mapViewRouterElement).Data));
                        ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
                        // Both properties depend on the router set, so bindings are told to read
                        // them again after the removal.
                        RaisePropertyChangedEvent("CanBuildPreviewHeatmap");
                        RaisePropertyChangedEvent("IsFastHeatmapVisible");
                        // Preview mode rebuilds; a heatmap panel with no routers left falls back
                        // to the snapshot panel instead of building; a heatmap panel that still
                        // has routers rebuilds; the snapshot panel outside preview needs nothing
                        // more.
                        if (IsInPreviewHeatmapMode)
                        {
                            BuildHeatmap();
                        }
                        else if (m_MapPanelType == MapPanelType.Heatmap && !ZoneCurrent.SnapshotCurrent.Prototype.IsExistsRouters)
                        {
                            TryChangeMapPanelType(MapPanelType.Snapshot);
                        }
                        else if (m_MapPanelType == MapPanelType.Heatmap)
                        {
                            BuildHeatmap();
                        }
                    }
                    break;
            }
        }

        [SuppressMessage("ReSharper", "UseNegatedPatternInIsExpression")]
        internal static RasterHeatmap CreateHeatmapRaster(object state)
        {
            RasterHeatmap result = null;
            // State must be (Snapshot, double, int, CancellationToken) with exactly these runtime
            // types; an int pixel size instead of a double fails the match and the method returns
            // null.
            if (state is (Snapshot snapshot, double pixelSize, int flags, CancellationToken cancellationToken))
            {
                try
                {
                    // A cancellation thrown here is treated as a normal outcome and leaves the
                    // result null, while other errors are logged.
                    result = App.PlanningProjectManagement.CalculationHeatmapRaster(snapshot, pixelSize, flags, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
            return result;
        }
        internal static void CalculateLEForHeatmap(object state)
        {
            // Expects (Snapshot, Progress); the work happens on the snapshot itself and nothing is
            // returned, so a failure shows only in the log.
            if (state is (Snapshot item, Progress progress))
            {
                try
                {
                    item.CalculateSir(progress);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
        }
        internal static MapViewVisualizationElement CreateVisualizationElementRaster(object state)
        {
            MapViewVisualizationElement result = null;
            // Expects (Snapshot, RasterHeatmap, VisualizationType, Progress); the painter receives
            // null as its fourth argument.
            if (state is (Snapshot snapshot, RasterHeatmap rasterHeatmap, VisualizationType visualizationType, Progress progress))
            {
                try
                {
                    result = Painter.GetVisualizationElementRaster(snapshot, rasterHeatmap, visualizationType, null, progress);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the same tuple and makes the same painter call as
        /// CreateVisualizationElementRaster.
        /// </summary>
        internal static MapViewVisualizationElement CreateVisualizationElementRasterForExport(object state)
        {
            MapViewVisualizationElement result = null;
            if (state is (Snapshot snapshot, RasterHeatmap rasterHeatmap, VisualizationType visualizationType, Progress progress))
            {
                try
                {
                    result = Painter.GetVisualizationElementRaster(snapshot, rasterHeatmap, visualizationType, null, progress);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
            return result;
        }

        internal static ClassicHeatmap CreateHeatmap(object state)
        {
            ClassicHeatmap result = null;
            // Expects (Snapshot, double, double, CancellationToken); the second double is passed
            // as height, so swapping the two doubles still matches the pattern but changes the
            // result.
            if (state is (Snapshot snapshot, double pixelSize, double height, CancellationToken cancellationToken))
            {
                try
                {
                    result = App.PlanningProjectManagement.CalculationHeatmap(snapshot, pixelSize, height, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
            return result;
        }

        internal static ITriangulation CreateTriangulation(object state)
        {
            ITriangulation result = null;
            // In this tuple the cancellation token comes before the progress handler, the reverse
            // of the order the other workers use.
            if (state is (List<Point> item, CancellationToken cancellationToken, DelaunayTriangulation.ProgressHandler progressHandler))
            {
                try
                {
                    result = Painter.GetDelaunayTriangulation(item, cancellationToken, progressHandler);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
            return result;
        }
        internal static MapViewVisualizationElement CreateVisualizationElement(object state)
        {
            MapViewVisualizationElement result = null;
            // Expects five items: the snapshot, an ITriangulation such as CreateTriangulation
            // returns, a WgPack dictionary keyed by point, the visualization type and progress.
            if (state is (Snapshot snapshot, ITriangulation delaunayTriangulation, ReadOnlyDictionary<Point, WgPack> wgPacks, VisualizationType visualizationType, Progress progress))
            {
                try
                {
                    result = Painter.GetVisualizationElement(snapshot, delaunayTriangulation, wgPacks, visualizationType, null, progress);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
            return result;
        }

        internal static MapViewVisualizationElement CreateVisualizationElementForExport(object state)
        {
            MapViewVisualizationElement result = null;
            // Uses a different tuple from CreateVisualizationElement, (Snapshot,
            // VisualizationType, double, CancellationToken), and the painter overload that gets no
            // triangulation or pack dictionary.
            if (state is (Snapshot snapshot, VisualizationType visualizationType, double pixelSize, CancellationToken cancellationToken))
            {
                try
                {
                    result = Painter.GetVisualizationElement(snapshot, visualizationType, pixelSize, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while building a heatmap.");
                }
            }
            return result;
        }
    }
}
