/*
 * Declares a cancellable ClassicHeatmap calculation from a Snapshot, a step and a maxBlockOptimize
 * value. It also declares a cancellable search that returns a list of Points for a RouterBand and
 * weight, with progress reported through the ProgressChanged event.
 */
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using BaseFramework.Modeling.Scenarios;
using System.Collections.Generic;
using System.Threading;

namespace LorlaTo.Core.Data.Planning
{
    /// <summary>
    /// This interface is designed to embrace all logic and maths responenible for calculating heatmaps and planning resuts.
    /// </summary>
    public interface IClassicPlanningEngine
    {
        event ScenarioProgressChangedEventHandler<object> ProgressChanged;

        ClassicHeatmap CalcClassicHeatmap(Snapshot snapshot, double step, double maxBlockOptimize, CancellationToken token);
        List<Point> CalcBestRouters(Snapshot snapshot, double step, RouterBand band, double weight, CancellationToken token);
    }
}
