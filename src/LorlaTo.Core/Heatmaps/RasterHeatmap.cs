/*
 * Stores one two-dimensional grid of RasterBox cells per RouterBand, together with a grid step and
 * two flags, and offers filtered and merged maps. Filtering builds a new map that shares the same
 * grid arrays. Merging copies another map's band entries into this one after checking that the
 * step and grid size agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.Core.Heatmaps
{
    public class RasterHeatmap : Dictionary<RouterBand, RasterBox[,]>
    {
        private readonly double m_Step;
        private readonly int m_StepMultiplier;
        private readonly bool m_Rough;
        /// <summary>
        /// Set by LockStep and never cleared in this class; FilteredByChecked carries it over to
        /// its result.
        /// </summary>
        private bool m_StepLocked;
        public bool StepLocked { get { return m_StepLocked; } }
        public bool IsRough { get { return m_Rough; } }
        /// <summary>
        /// Reports the base gridstep for heatmap.
        /// </summary>
        public double StepBase { get { return m_Step; } }
        /// <summary>
        /// Gets a gridstep for heatmap.
        /// Note, the gridstep is <see cref="StepBase"/> multiplied by <see cref="m_StepMultiplier"/>!
        /// </summary>
        public double Step { get { return m_Step * m_StepMultiplier; } }
        /// <summary>
        /// multiplier scales step into Step; for example, step 0.5 with multiplier 4 gives a grid
        /// step of 2.
        /// </summary>
        public RasterHeatmap(double step, int multiplier = 1, bool rough = false)
        {
            m_Step = step;
            m_StepMultiplier = multiplier;
            m_StepLocked = false;
            m_Rough = rough;
        }
        public void LockStep()
        {
            m_StepLocked = true;
        }
        /// <summary>
        /// Keeps only bands that are checked and whose Parent.Parent is current. The result keeps
        /// the step, multiplier and lock state but is never rough, and its grids are the same array
        /// instances as this map's.
        /// </summary>
        public RasterHeatmap FilteredByChecked()
        {
            RasterHeatmap rs = new RasterHeatmap(m_Step, m_StepMultiplier, false);
            if (m_StepLocked)
            {
                rs.LockStep();
            }
            foreach (KeyValuePair<RouterBand, RasterBox[,]> pair in this)
            {
                if (pair.Key.IsChecked && pair.Key.Parent.Parent.IsCurrent)
                {
                    rs.Add(pair.Key, pair.Value);
                }
            }
            return rs;
        }
        /// <summary>
        /// A null band list returns this map itself, not a copy. Otherwise matching bands are added
        /// by reference to a new map with the same step settings, and includedBands is enumerated
        /// once for each band in this map.
        /// </summary>
        public RasterHeatmap FilteredByBands(IEnumerable<RouterBand> includedBands)
        {
            RasterHeatmap rs;
            if (includedBands == null)
            {
                rs = this;
            }
            else
            {
                rs = new RasterHeatmap(m_Step, m_StepMultiplier, m_Rough);
                foreach (KeyValuePair<RouterBand, RasterBox[,]> pair in this)
                {
                    if (includedBands.Contains(pair.Key))
                    {
                        rs.Add(pair.Key, pair.Value);
                    }
                }
            }
            return rs;
        }
        /// <summary>
        /// Adds or replaces this map's entries with other's and returns this for chaining; a null
        /// other changes nothing. Steps are compared with exact equality. The size check measures
        /// only the first grid of each map and is skipped when either map is empty.
        /// </summary>
        public RasterHeatmap MergeMapIntoThis(RasterHeatmap other)
        {
            if (other != null)
            {
                if (this.Step != other.Step)
                {
                    throw new ArgumentException("Steps of the heatmaps must be the same");
                }
                if (Count != 0 && other.Count != 0)
                {
                    if (this.First().Value.GetLength(0) != other.First().Value.GetLength(0) ||
                        this.First().Value.GetLength(1) != other.First().Value.GetLength(1))
                    {
                        throw new ArgumentException("Sizes of the heatmaps must be the same");
                    }
                }
                foreach (KeyValuePair<RouterBand, RasterBox[,]> kvPair in other)
                {
                    this[kvPair.Key] = kvPair.Value;
                }
            }
            return this;
        }
    }
}
