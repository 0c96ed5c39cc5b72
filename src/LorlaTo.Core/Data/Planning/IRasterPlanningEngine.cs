/*
 * Declares a cancellable RasterHeatmap calculation from a Snapshot, a step and an integer
 * multiplier, with progress reported by event. Boolean checks examine a snapshot on its own, or
 * together with a RouterBand, and two setters each take a single Boolean flag.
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
    public interface IRasterPlanningEngine
    {
        event ScenarioProgressChangedEventHandler<object> ProgressChanged;

        RasterHeatmap CalcRasterHeatmap(Snapshot snapshot, double step, int multiplier, CancellationToken token);
        Boolean CheckIfCalcIsBig(Snapshot snapshot, double step);
        Boolean CheckIfCalcHasLotsOfLessInfluentialBands(Snapshot snapshot);
        void SetIfNextCalcIsRough(Boolean rough);
        void SetIfNextCalcUsesOnlySomeBands(Boolean rough);
        Boolean CheckRouterFloorValidityForSnapshot(Snapshot snapshot, RouterBand band);
    }
}
