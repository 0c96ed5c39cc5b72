/*
 * Keeps value-and-tag pairs in insertion order. Add appends without checking for duplicates, order
 * or range, and the indexer and enumerator return pairs in that same order. A tag can be any
 * object, including null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{

    public class FastRangeVisualizationParameters : IEnumerable<(Double Value, Object Tag)>
    {

        #region Private Fields

        private readonly List<(Double Value, Object Tag)> m_Pairs;

        #endregion

        #region Public Properties

        public Int32 Count => m_Pairs.Count;

        /// <summary>
        /// The range check runs before the list is read, so any index outside 0 to Count - 1 throws
        /// ParameterException.
        /// </summary>
        public (Double Value, Object Tag) this[Int32 index] => index < 0 || m_Pairs.Count <= index ?  throw new ParameterException(nameof(index), index) : m_Pairs[index];

        #endregion

        #region Constructors

        public FastRangeVisualizationParameters() => m_Pairs = new List<(Double Value, Object Tag)>();

        #endregion

        #region Public Members

        public void Add(Double value, Object tag) => m_Pairs.Add((value, tag));

        public IEnumerator<(Double Value, Object Tag)> GetEnumerator() => m_Pairs.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

    }

}
