using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace LorlaTo.Base.Misc
{
    /// <summary>
    /// Provides a string comparer that prefers numeric order to simple symbol-based order.
    /// </summary>
    public sealed class AlphaNumericStringComparer: IComparer<string>, IComparer
    {
        /// <summary>
        /// Provides an implementation of a comparer that prefers numeric order to simple symbol-based order to compare strings with case.
        /// </summary>
        ///  <example>
        /// Simple ordinator sorts "a", "A", "10" and "2" like "10", "2", "A" and "a", 
        /// but a comparer instance, returned by this property, sorts them like "2", "10", "A", "a".
        /// </example>
        public static readonly AlphaNumericStringComparer CaseSensitiveComparer = new AlphaNumericStringComparer();

        /// <summary>
        /// Provides an implementation of a comparer that prefers numeric order to simple symbol-based order to compare strings ignoring case.
        /// </summary>
        /// <example>
        /// Simple ordinator sorts "a", "A", "10" and "2" like "10", "2", "A" and "a",
        /// but a comparer instance, returned by this property, sorts them like "2", "10", "A", "a".
        /// </example>
        public static readonly AlphaNumericStringComparer IgnoreCaseComparer = new AlphaNumericStringComparer(true);

        private readonly bool m_IgnoreCase;

        private AlphaNumericStringComparer(bool ignoreCase = false)
        {
            m_IgnoreCase = ignoreCase;
        }

        /// <inheritdoc />
        /// <exception cref="System.ArgumentException">IComparer: One or both objects cannot be cast to string.</exception>
        public int Compare(object origin, object target)
        {
            if (origin is string originString && target is string targetString)
            {
                return Compare(originString, targetString);
            }

            throw new System.ArgumentException("One or both objects cannot be cast to string.");
        }

        /// <inheritdoc />
        public int Compare(string origin, string target)
        {
            // Null sorts before any non-null string, and two nulls compare equal.
            int result = 0;

            if ((origin != null) && (target != null))
            {
                int originIndex = 0;
                int targetIndex = 0;

                // Each pass takes one run of digits or one run of non-digits from each string and
                // compares the two runs.
                while ((result == 0) && (originIndex < origin.Length) && (targetIndex < target.Length))
                {
                    int count;
                    // The buffer is sized to the rest of the string, which is the longest a run
                    // can be.
                    char[] buffer = new char[origin.Length - originIndex];

                    count = 0;
                    do
                    {
                        buffer[count++] = origin[originIndex++];
                    }
                    while ((originIndex < origin.Length) && (char.IsDigit(origin[originIndex]) == char.IsDigit(buffer[0])));

                    string originSequence = new string(buffer, 0, count);

                    buffer = new char[target.Length - targetIndex];

                    count = 0;
                    do
                    {
                        buffer[count++] = target[targetIndex++];
                    }
                    while ((targetIndex < target.Length) && (char.IsDigit(target[targetIndex]) == char.IsDigit(buffer[0])));

                    string targetSequence = new string(buffer, 0, count);

                    // Two digit runs compare by value, so "2" precedes "10". If a run overflows a
                    // long, the pair falls back to an ordinal comparison.
                    if ((char.IsDigit(originSequence[0])) && (char.IsDigit(targetSequence[0])) &&
                        (long.TryParse(originSequence, out long originValue) && (long.TryParse(targetSequence, out long targetValue))))
                    {
                        result = originValue.CompareTo(targetValue);
                    }
                    else
                    {
                        // The culture is passed, but Ordinal options make the comparison
                        // culture-independent.
                        result = string.Compare(originSequence, targetSequence, CultureInfo.CurrentCulture, m_IgnoreCase
                            ? CompareOptions.OrdinalIgnoreCase
                            : CompareOptions.Ordinal);
                    }
                }

                // When all compared runs match, the string with no text left sorts first; if both
                // have run out, the shorter string sorts first. Runs with equal value but different
                // text, such as "01" and "1", also fall through to this length check.
                if (result == 0)
                {
                    result = (origin.Length - originIndex) - (target.Length - targetIndex);
                }
                if (result == 0)
                {
                    result = origin.Length - target.Length;
                }
            }
            else
            {
                // Exactly one side is null here, so this gives -1 or 1.
                result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
            }

            return result;
        }

        /// <summary>
        /// Compares the specified strings and returns an integer indicating whether the first one precedes,
        /// follows, or appears in the same position in the sort order as the second.
        /// </summary>
        /// <param name="origin">The first string to be compared.</param>
        /// <param name="target">The second string to be compared.</param>
        /// <param name="ignoreCase">true to ignore case during the comparison; otherwise, false.</param>
        /// <returns>
        /// A signed integer that indicates the relative values of origin and target.
        /// </returns>
        public static int Compare(string origin, string target, bool ignoreCase = false)
        {
            return ignoreCase ? IgnoreCaseComparer.Compare(origin, target) : CaseSensitiveComparer.Compare(origin, target);
        }
    }
}
