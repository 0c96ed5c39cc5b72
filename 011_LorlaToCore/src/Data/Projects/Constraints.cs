/*
 * Central validation and clean-up rules for project data: length limits, numeric bounds, the UTC
 * rule for times, and a nested Naming class that checks, cleans and de-duplicates names under a
 * chosen rule. The Is* methods return a yes/no answer without throwing. GetLegalDescriptionFrom,
 * TrimToLength, GetLegalFrom and Revise throw ParameterException on null input and otherwise
 * return an adjusted string. ProjectBase setters call the Is* checks, and its zone creation calls
 * Revise.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using BaseFramework.Core.Exceptions;



namespace LorlaTo.Core.Data.Projects;





// =========================================================================
// This class contains constraints for project adjusted to our window
// coordinate system and our final device for which we are writing our app.
// =========================================================================
//
// DEFAULT SCALE :: MAP :: We think that choosing default map scale is like
// choosing y unit in "true 2D coordinate system". Hence this class contains
// % 100 as const.
//
public static class Constraints
{
    /// <summary>
    /// Naming.GetMaxLength returns this value for every rule, so all kinds of names share the
    /// 32-character cap.
    /// </summary>
    public const int NAME_MAX_LENGTH        = 32;
    public const int DESCRIPTION_MAX_LENGTH = 256;

    public const double MAP_SCALE_DEFAULT          = 100.0;
    public const double DATA_POINT_RADIUS_DEFAULT  =   1.0;
    public const double CANVAS_SIDE_MIN_METERS     =   3.0;
    public const double CANVAS_SIDE_MAX_METERS     =2000.0;

    public const double MAP_SIDE_MIN_PIXELS   =   256.0;
    public const double MAP_SIDE_MAX_PIXELS    = 46875.0;
    /// <summary>
    /// Equals MAP_SIDE_MIN_PIXELS squared (256 × 256).
    /// </summary>
    public const double MAP_SQUARE_MIN_PIXELS  = 65536.0;
    public const double MAP_SQUARE_MAX_PIXELS  =12000000.0;
    public const double MAP_ASPECT_RATIO_MIN   =     1.0;
    /// <summary>
    /// Equals MAP_SIDE_MAX_PIXELS divided by MAP_SIDE_MIN_PIXELS (46875 / 256).
    /// </summary>
    public const double MAP_ASPECT_RATIO_MAX   =   183.10546875;

    /// <summary>
    /// Null is illegal and empty is legal; nothing is trimmed here, so surrounding spaces count
    /// toward the limit.
    /// </summary>
    public static Boolean IsDescriptionLegal(String value) { return (value != null) && (value.Length <= DESCRIPTION_MAX_LENGTH); }

    public static String GetLegalDescriptionFrom(String value)
    {
        if (value == null)
            throw new ParameterException("value", value);

        // Trimming comes first so that surrounding whitespace does not use up the length budget.
        return TrimToLength(value.Trim(), DESCRIPTION_MAX_LENGTH);
    }

    /// <summary>
    /// Only Kind Utc passes; a Local or Unspecified value is rejected even if it denotes the same
    /// instant.
    /// </summary>
    public static Boolean IsTimeLegal(DateTime time) => time.Kind == DateTimeKind.Utc;
    /// <summary>
    /// NaN, both infinities, zero and negatives all fail; any finite positive value passes.
    /// </summary>
    public static Boolean IsMapScaleLegal(Double value) => !double.IsNaN(value) && !double.IsInfinity(value) && (0.0 < value);

    public static Boolean IsDataPointRadiusLegal(Double value) => !double.IsNaN(value) && !double.IsInfinity(value) && (0.0 < value);


    public static String TrimToLength(String value, Int32 length)
    {
        if (value is null)
            throw new ParameterException("value", value);

        if (length < 0)
            throw new ParameterException("length", length);

        // The ellipsis counts toward the length: length 5 and "abcdefg" give "abcd…", which is 5
        // characters.
        if (value.Length > length)
            return value.Substring(0, length - 1) + '…';        // SAME :: RESX

        return value;
    }

    public static class Naming
    {
        public enum Rule
            : int
        {
            Common,
            Project,
            Zone,
            Snapshot
        }

        /// <summary>
        /// Project and Zone also forbid ':', while Snapshot allows it; Common and any other value
        /// get an empty array, so only length and whitespace are checked. A new array is built on
        /// each call.
        /// </summary>
        public static Char[] GetIllegalCharacters(Rule rule)
            => rule switch
            {
                Rule.Project or
                Rule.Zone
                    => new[] {  '/', '\\', '?', '*', '|', '"', '<', '>', ':', '\r', '\n'  },

                Rule.Snapshot
                    => new[] {  '/', '\\', '?', '*', '|', '"', '<', '>',      '\r', '\n'  },

                _
                    => new Char[0]
            };

        /// <summary>
        /// CR and LF are dropped from the display text, so Snapshot yields the eight visible
        /// characters separated by single spaces.
        /// </summary>
        public static String GetIllegalCharactersInString(Rule rule)
            => String.Join(" ", GetIllegalCharacters(rule).Where(o => (o != '\r') && (o != '\n')));

        /// <summary>
        /// The rule argument is not used.
        /// </summary>
        public static Int32 GetMaxLength(Rule rule) => NAME_MAX_LENGTH;

        /// <summary>
        /// Culture-aware and case-insensitive, so "Zone" and "ZONE" collide in Revise.
        /// </summary>
        public static Boolean IsEquals(String origin, String target)
            => String.Equals(origin, target, StringComparison.CurrentCultureIgnoreCase);

        public static Boolean IsLegal(String name, Rule rule = Rule.Common)
        {
            var isValid = false;
            var invalidCharacters = GetIllegalCharacters(rule);
            var maxLength = GetMaxLength(rule);

            // True only for a non-null name within the maximum length that has at least one
            // non-whitespace character and no illegal character; empty or all-whitespace names
            // stay false.
            if (name is not null && name.Length <= maxLength)
                foreach (var c in name)
                {
                    if (!Char.IsWhiteSpace(c))
                        isValid = true;

                    if (invalidCharacters.Contains(c))
                    {
                        isValid = false;
                        break;
                    }
                }

            return isValid;
        }

        public static String GetLegalFrom(String name, Rule rule = Rule.Common)
        {
            if (name == null)
                throw new ParameterException("name", name);

            var invalidCharacters = GetIllegalCharacters(rule);
            var maxLength = GetMaxLength(rule);

            // Each illegal character becomes a space, e.g. "a/b:c" under Project becomes "a b c".
            foreach (var c in invalidCharacters)
                name = name.Replace(c, ' ');

            name = name.Trim();
            name = TrimToLength(name, maxLength);

            return name;
        }

        public static String Revise(String name, IEnumerable<String> illegalNames, Boolean useBrackets = false, String postfix = null, Boolean usePostfixImmediately = false, Rule rule = Rule.Common)
        {
            String candidate;

            if (name == null)
                throw new ParameterException("name", name);
            if (illegalNames == null)
                throw new ParameterException("illegalNames", illegalNames);

            var maxLength = GetMaxLength(rule);

            String affix;
            String number;

            // Starting at -1 makes the first candidate the bare name and the second the name plus
            // postfix; starting at 0 makes the postfix appear from the first candidate. The
            // IsEquals test sends an empty postfix down the 0 path.
            var i = (postfix != null && !usePostfixImmediately && !IsEquals(name, name + postfix)) ? -1 : 0;
            do
            {
                i++;

                var p = (i <= 0) ? string.Empty : postfix;
                // Numbers start at 2. With brackets and taken names {"Zone", "Zone (2)"}: i=1
                // tries "Zone", i=2 tries "Zone (2)", i=3 returns "Zone (3)".
                number = (i <= 1) ? string.Empty : (useBrackets ? (" (" + i + ")") : (" " + i));
                affix = p + number;
                // Too-long names are cut to leave room for '…' and the affix, after dropping
                // trailing spaces and earlier ellipses: with max 32, a 40-character name and affix
                // " (2)", 27 characters are kept, then '…' and the affix are appended, giving 32.
                candidate = name.Length + affix.Length <= maxLength
                    ? name + affix
                    : name.Substring(0, maxLength - affix.Length - 1).TrimEnd().TrimEnd('…') + '…' + affix;        // SAME :: RESX
            }
            while (illegalNames.Any(o => IsEquals(o, candidate)));

            return candidate;
        }
    }
}
