/*
 * Orders strings so that digit runs compare by numeric value and other runs as text, for example
 * "file2" before "file10". Compare walks both strings run by run until a pair differs, then breaks
 * ties by leftover and total length; the static Compare picks one of two shared instances by case
 * mode.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Survey
{
    public class AlphaNumericStringComparer : IComparer<string>
    {
        /// <summary>
        /// Shared instances; the constructor is private, so callers use these or the static
        /// Compare.
        /// </summary>
        public static readonly AlphaNumericStringComparer CaseSensitiveComparer = new AlphaNumericStringComparer(false);
        public static readonly AlphaNumericStringComparer IgnoreCaseComparer = new AlphaNumericStringComparer(true);
        private readonly bool m_IgnoreCase;

        private AlphaNumericStringComparer(bool ignoreCase = false) { m_IgnoreCase = ignoreCase; }

        public int Compare(string origin, string target)
        {
            int result = 0, originIndex = 0, targetIndex = 0;
            // Null sorts before any string and two nulls are equal, through the else branch below.
            if ((origin != null) && (target != null))
            {
                while ((result == 0) && (originIndex < origin.Length) && (targetIndex < target.Length))
                {
                    // Copies one run into a buffer sized to the rest of the string: characters are
                    // taken while their digit-ness matches the run's first character, so "ab12"
                    // yields "ab" and then "12".
                    var tmpData = new char[origin.Length - originIndex];
                    int i = 0;
                    do
                    {
                        tmpData[i++] = origin[originIndex++];
                    } while ((originIndex < origin.Length) && char.IsDigit(origin[originIndex]) == char.IsDigit(tmpData[0]));

                    string originPart = new string(tmpData);
                    tmpData = new char[target.Length - targetIndex];
                    i = 0;
                    do
                    {
                        tmpData[i++] = target[targetIndex++];
                    } while ((targetIndex < target.Length) && char.IsDigit(target[targetIndex]) == char.IsDigit(tmpData[0]));

                    string targetPart = new string(tmpData);

                    // A numeric compare needs both runs to start with a digit and to parse as
                    // long; a digit run too long for long fails to parse and falls back to text
                    // comparison in the chosen case mode.
                    result = (char.IsDigit(originPart[0]) &&
                              char.IsDigit(targetPart[0]) &&
                              (long.TryParse(originPart, out long originLong) &&
                               long.TryParse(targetPart, out long targetLong)))
                                 ? originLong.CompareTo(targetLong)
                                 : string.Compare(originPart, targetPart, m_IgnoreCase);
                }

                // When every run compares equal, the string with no text left comes first; if both
                // have run out, the shorter one does. For example, "a1" sorts before "a01".
                if (result == 0) { result = (origin.Length - originIndex) - (target.Length - targetIndex); }
                if (result == 0) { result = origin.Length - target.Length; }
            }
            else { result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null); }

            return result;
        }

        public static int Compare(string origin, string target, bool ignoreCase = false)
        {
            return ignoreCase
                       ? IgnoreCaseComparer.Compare(origin, target)
                       : CaseSensitiveComparer.Compare(origin, target);
        }
    }
}
