using System.Collections.Generic;
using System.Threading;
using BaseFramework.Core;
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Provider of methods for matemathical calculations.
    /// </summary>
    public interface IProjectMath
    {
        /// <summary>
        /// Raised while CalculationHeatmap runs, to report progress.
        /// </summary>
        event OperationProgressChangedEventHandler<object> ProgressChanged;

        /// <summary>
        /// Calculation snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot for which it is necessary to calculate data.</param>
        /// <param name="step">Step with wich it is necessary to calculate data.</param>
        /// <param name="wallMaterials">Wall materials collection.</param>
        /// <param name="maxBlockOptimize">Threshold by which windows are not drawn.</param>
        /// <param name="callSetWallOptimaze">True, if need SetWallOptimaze.</param>
        /// <param name="pointOptimizeCount">Specifies number of adjacent points that need to be checked whether a window is covered by a wall.</param>
        /// <param name="pointOptimizeGap">Specified a gap between points (the distance between adjacent points is measured in squares).</param>
        /// <param name="reflectionLevel">Specifies the number of reflections to be considered.</param>
        /// <param name="setLfFunc">Specifies which function will be chosen to calculate the frequency drop.</param>
        /// <param name="token">Token used for holding the result of cancellation requests.</param>
        /// <returns>Calculated data.</returns>
        Dictionary<Point, Dictionary<Mac, double>> CalculationHeatmap(Snapshot snapshot, float step,
            Dictionary<int, WallMaterial> wallMaterials, float maxBlockOptimize,
            bool callSetWallOptimaze, int pointOptimizeCount, int pointOptimizeGap, int reflectionLevel,
            int setLfFunc, CancellationToken token, double mapScale);

        /// <summary>
        /// Parses antenna text in the format named by extension and returns the result as a string.
        /// </summary>
        string ParseAntenna(string text, string extension);
    }

}
