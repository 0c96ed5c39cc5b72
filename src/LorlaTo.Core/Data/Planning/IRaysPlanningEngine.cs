/*
 * Declares a cancellable RaysHeatmap calculation from a Snapshot, an array of Double weights, a
 * step and a ray count, with progress reported through the ProgressChanged event.
 */
using LorlaTo.Core.Heatmaps;
using BaseFramework.Modeling.Scenarios;
using System;
using System.Threading;

namespace LorlaTo.Core.Data.Planning
{
    /// <summary>
    /// This interface is designed to embrace all logic and maths responenible for calculating heatmaps and planning resuts.
    /// </summary>
    public interface IRaysPlanningEngine
    {
        event ScenarioProgressChangedEventHandler<object> ProgressChanged;

        RaysHeatmap CalcRaysHeatmap(Snapshot snapshot, Double[] weights, double step, Int32 rayCount, CancellationToken token);
    }
}
