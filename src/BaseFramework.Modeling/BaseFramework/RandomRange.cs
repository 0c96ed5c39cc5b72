/*
 * Produces pseudo-random doubles inside [min, max] by a random walk that starts at origin. Each
 * call to Next takes count steps, and each step goes down by (origin − min) / count or up by (max
 * − origin) / count with even odds. The result is then clamped into the range. The constructor
 * checks min ≤ max, min ≤ origin ≤ max and count ≥ 0 before anything is stored, so Next never has
 * to recheck them.
 */
using System;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework
{
    /// <summary>
    ///  乱数領域を表します。
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class RandomRange
    {
        private readonly Random m_Random;
        private readonly double m_Min;
        private readonly double m_Max;
        private readonly double m_Origin;
        private readonly int m_Count;

        /// <summary>
        ///  新しきインスタンスを初期化する。
        /// </summary>
        /// <param name="min">最小値を示す実数</param>
        /// <param name="max">最大値を示す実数</param>
        /// <param name="origin">原点を示す実数</param>
        /// <param name="count">回数を示す正整数</param>
        /// <param name="seed">擬似乱数の種となる数値 (無指定の場合は毎回異なる擬似乱数となる)</param>
        /// <exception cref="ParameterException">指定された数が条件に当て嵌まらない場合</exception>
        public RandomRange(double min, double max, double origin, int count, int seed = 0)
        {
            if (max < min)
            {
                throw new ParameterException(nameof(max), max);
            }
            if (origin < min || max < origin)
            {
                throw new ParameterException(nameof(origin), origin);
            }
            if (count < 0)
            {
                throw new ParameterException(nameof(count), count);
            }

            // A seed of 0 creates an unseeded Random, so 0 cannot be used to get a repeatable
            // sequence.
            m_Random = (seed == 0) ? new Random() : new Random(seed);
            m_Min = min;
            m_Max = max;
            m_Origin = origin;
            m_Count = count;
        }

        /// <summary>
        ///  次の乱数を取得する。
        /// </summary>
        /// <returns>乱数を示す実数</returns>
        public double Next()
        {
            // With count 0 the loop does not run and origin is returned, and the divisions are
            // never reached. With min 0, max 10, origin 4 and count 2, a down step is 2 and an up
            // step is 3. The possible results are 0, 5 and 10, with odds 1/4, 1/2 and 1/4.
            var result = m_Origin;
            for (var i = 0; i < m_Count; i++)
            {
                if (m_Random.NextDouble() < 0.5)
                {
                    result -= (m_Origin - m_Min) / m_Count;
                }
                else
                {
                    result += (m_Max - m_Origin) / m_Count;
                }
            }
            // Clamping keeps floating-point error from the summed steps from pushing the result
            // past min or max.
            return Math.Max(m_Min, Math.Min(result, m_Max));
        }

        /// <summary>
        ///  デバッガ表示文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName()
                       .And(string.Format("({0:#0.##} | {1:#0.##} | {2:#0.##})", m_Min, m_Origin, m_Max))
                       .And(string.Format("{0} step(s)", m_Count));
        }
    }
}
