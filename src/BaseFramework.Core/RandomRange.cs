using System;
using System.Diagnostics;

using BaseFramework.Core.Exceptions;



namespace BaseFramework.Core {
  /// <summary>
  ///   Represents a random range; the object is suitable for mutation of style
  ///   properties of control elements.
  /// </summary>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class RandomRange {
    /// <summary>
    /// Each range has its own generator, so seeded ranges give repeatable sequences.
    /// </summary>
    private readonly Random m_Random;
    private readonly Double m_Min   ;
    private readonly Double m_Max   ;
    private readonly Double m_Origin;
    private readonly Int32  m_Count ;



    #region Constructor
    /// <summary>
    ///   Initializes a new instance of the <see cref="RandomRange"/> class.
    /// </summary>
    /// <param name="min">
    ///   The minimum value in the range.
    /// </param>
    /// <param name="max">
    ///   The maximum value in the range.
    /// </param>
    /// <param name="origin">
    ///   The value from which the range is derived.
    /// </param>
    /// <param name="count">
    ///   The number of the random steps that is performed to obtain a final
    ///   random value.
    /// </param>
    /// <param name="seed">
    ///   The seed used to initialize the random-number generator.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="max"/> is less than <paramref name="min"/>.
    ///   -or-
    ///   The <paramref name="origin"/> isn't in range
    ///   <paramref name="min"/> - <paramref name="max"/>.
    ///   -or-
    ///   The <paramref name="count"/> is negative.
    /// </exception>
    public RandomRange(
      Double min,
      Double max,
      Double origin,
      Int32  count,
      Int32  seed = 0) {
      if(max < min) {
        throw new ParameterException(
          "max", max);
      }
      if((origin < min) || (max < origin)) {
        throw new ParameterException(
          "origin", origin);
      }
      if(count < 0) {
        throw new ParameterException(
          "count", count);
      }

      // A seed of 0 means a time-based seed, so 0 can't be used as a repeatable seed.
      m_Random = (seed == 0) ? new Random() : new Random(seed);
      m_Min    = min   ;
      m_Max    = max   ;
      m_Origin = origin;
      m_Count  = count ;
    }
    #endregion Constructor

    #region Public Methods
    /// <summary>
    ///   Gets the next random value.
    /// </summary>
    /// <returns>
    ///   The next random value, which is between the minimum and the maximum
    ///   value of the range.
    /// </returns>
    public Double Next() {
      // A random walk from origin: each step goes down by (origin-min)/count or up by
      // (max-origin)/count with equal chance. For min 0, origin 4, max 10 and count 2, the results
      // are 0, 7 or 10.
      Double value = m_Origin;
      // With count 0 the loop is skipped, so origin is returned and the division is never reached.
      for(Int32 i = 0; i < m_Count; i++) {
        if(m_Random.NextDouble() < 0.5)
          value -= (m_Origin - m_Min) / m_Count;
        else
          value += (m_Max - m_Origin) / m_Count;
      }

      // Clamps against floating-point drift past the bounds after many steps.
      return (Math.Max(m_Min, Math.Min(value, m_Max)));
    }
    #endregion Public Methods

    #region Overridden Methods
    /// <summary>
    ///   Gets a string that is useful to be displayed inside debugger
    ///   visualizers.
    /// </summary>
    /// <returns>
    ///   The debugger-display string.
    /// </returns>
    private String GetDebuggerDisplay() {
      return (
        $"{nameof(RandomRange)}" +
        $": ({m_Min:#0.##} | {m_Origin:#0.##} | {m_Max:#0.##})" +
        $" :: {m_Count} step(s)");
    }
    #endregion Overridden Methods
  }
}
