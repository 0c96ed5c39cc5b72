using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;

namespace LorlaTo.Base.Helpers
{
    /// <summary>
    /// Provides the different constants and describes a variety of limits.
    /// </summary>
    public static class Constraints
    {
        /// <summary>
        /// Gets the maximal allowed length for name.
        /// </summary>
        public const int NAME_MAX_LENGTH = 32;

        /// <summary>
        /// Gets the maximal allowed length for description.
        /// </summary>
        public const int DESCRIPTION_MAX_LENGTH = 256;

        /// <summary>
        /// Gets the default map scale value.
        /// </summary>
        public const double MAP_SCALE_DEFAULT = 100;

        /// <summary>
        /// Gets the default measurement point's radius.
        /// </summary>
        public const double DATA_POINT_RADIUS_DEFAULT = 1;

        /// <summary>
        /// Gets the shortest allowed side length of the map canvas in meters.
        /// </summary>
        public const double CANVAS_SIDE_MIN_METERS = 3;

        /// <summary>
        /// Gets the longest allowed side length of the map canvas in meters.
        /// </summary>
        public const double CANVAS_SIDE_MAX_METERS = 2000;

        /// <summary>
        /// Gets the shortest allowed side length of the map bitmap in pixels.
        /// </summary>
        public const double MAP_SIDE_MIN_PIXELS = 256;

        /// <summary>
        /// Gets the longest allowed side length of the map bitmap in pixels.
        /// </summary>
        public const double MAP_SIDE_MAX_PIXELS = 46875;

        /// <summary>
        /// Gets the minimal allowed square of the map in pixels.
        /// </summary>
        /// <remarks>
        /// 256^2 = 65536
        /// </remarks>
        public const double MAP_SQUARE_MIN_PIXELS = MAP_SIDE_MIN_PIXELS * MAP_SIDE_MIN_PIXELS;

        /// <summary>
        /// Gets the maximal allowed square of the map in pixels.
        /// </summary>
        /// <remarks>
        /// 256 * 46875 = 12000000
        /// </remarks>
        public const double MAP_SQUARE_MAX_PIXELS = MAP_SIDE_MIN_PIXELS * MAP_SIDE_MAX_PIXELS;

        /// <summary>
        /// Gets the minimal allowed map's aspect ratio.
        /// </summary>
        /// <remarks>
        /// 1 : 1 = 1
        /// </remarks>
        public const double MAP_ASPECT_RATIO_MIN = 1;

        /// <summary>
        /// Gets the maximal allowed map's aspect ratio.
        /// </summary>
        /// <remarks>
        /// 46875 : 256 = 183.10546875
        /// </remarks>
        public const double MAP_ASPECT_RATIO_MAX = (double)MAP_SIDE_MAX_PIXELS / MAP_SIDE_MIN_PIXELS;

        /// <summary>
        /// Gets the default zone height in meters.
        /// </summary>
        /// <remarks>
        /// 2.5 is the default ceiling height. https://en.wikipedia.org/wiki/Ceiling_height
        /// </remarks>
        public const double ZONE_HEIGHT_DEFAULT = 2.5;

        /// <summary>
        /// Gets the minimal allowed zone height in meters.
        /// </summary>
        public const double ZONE_MIN_HEIGHT = 1;

        /// <summary>
        /// Gets the maximal allowed zone height in meters.
        /// </summary>
        public const double ZONE_MAX_HEIGHT = 1000;

        /// <summary>
        /// Gets the default overlap thickness in meters.
        /// </summary>
        /// <remarks>
        /// 20cm is the generic brick thickness.
        /// </remarks>
        public const double OVERLAP_THICKNESS_DEFAULT = 0.2;

        /// <summary>
        /// Gets the minimal allowed overlap thickness in meters.
        /// </summary>
        public const double OVERLAP_MIN_THICKNESS = 0.1;

        /// <summary>
        /// Gets the maximal allowed overlap thickness in meters.
        /// </summary>
        public const double OVERLAP_MAX_THICKNESS = 3;

        /// <summary>
        /// Gets the default material's absorption.
        /// </summary>
        /// <remarks>
        /// 1 is the generic log-normal absorption.
        /// </remarks>
        public const double MATERIAL_ABSORPTION_DEFAULT = 1;

        /// <summary>
        /// Gets the minimal allowed overlap absorption.
        /// </summary>
        public const double MATERIAL_MIN_ABSORPTION = 0;

        /// <summary>
        /// Gets the maximal allowed overlap absorption.
        /// </summary>
        public const double MATERIAL_MAX_ABSORPTION = 15;

        /// <summary>
        /// Gets the default material's reflection.
        /// </summary>
        public const double MATERIAL_REFLECTION_DEFAULT = 0;

        /// <summary>
        /// Gets the minimal allowed overlap reflection.
        /// </summary>
        public const double MATERIAL_MIN_REFLECTION = 0;

        /// <summary>
        /// Gets the maximal allowed overlap reflection.
        /// </summary>
        public const double MATERIAL_MAX_REFLECTION = 1;

        /// <summary>
        /// Defines a set of rules as simple namespaces.
        /// </summary>
        public static class Naming
        {
            /// <summary>
            /// Provides a common type to be used to select required type of naming rule.
            /// </summary>
            public enum Rule
            {
                /// <summary>
                /// A generic rule.
                /// </summary>
                Common,

                /// <summary>
                /// A name of the new or the existing project.
                /// </summary>
                Project,

                /// <summary>
                /// A name of the new or the existing building.
                /// </summary>
                Building,

                /// <summary>
                /// A name of the new or the existing zone.
                /// </summary>
                Zone,

                /// <summary>
                /// A name of the new or the existing snapshot.
                /// </summary>
                Snapshot
            }

            /// <summary>
            /// Returns the array of the illegal characters for the names.
            /// </summary>
            /// <param name="rule">The rule.</param>
            public static char[] GetIllegalCharacters(Rule rule)
            {
                // Snapshot names allow ':', unlike project, building and zone names. The Common
                // rule forbids no characters at all.
                switch (rule)
                {
                    case Rule.Project:
                        return new[] { '/', '\\', '?', '*', '|', '"', '<', '>', ':', '\r', '\n' };
                    case Rule.Building:
                    case Rule.Zone:
                        return new[] { '/', '\\', '?', '*', '|', '"', '<', '>', ':', '\r', '\n' };
                    case Rule.Snapshot:
                        return new[] { '/', '\\', '?', '*', '|', '"', '<', '>', '\r', '\n' };
                    default:
                        return new char[0];
                }
            }

            /// <summary>
            /// Returns the string of illegal characters delimited by space.
            /// </summary>
            /// <param name="rule">The rule.</param>
            public static string GetIllegalCharactersInString(Rule rule)
            {
                // CR and LF are left out of the displayed list because they have no visible form.
                // They are still rejected.
                return string.Join(" ", GetIllegalCharacters(rule).Where(o => o != '\r' && o != '\n'));
            }

            /// <summary>
            /// Returns the maximal length of the name.
            /// </summary>
            /// <param name="rule">The rule.</param>
            public static int GetMaxLength(Rule rule)
            {
                // Every rule currently shares the same length limit of 32.
                return NAME_MAX_LENGTH;
            }

            /// <summary>
            /// Checks whether the specified names are equal.
            /// </summary>
            /// <param name="origin">The origin.</param>
            /// <param name="target">The target.</param>
            public static bool IsEquals(string origin, string target)
            {
                // Name uniqueness is decided without regard to case, using the current culture.
                return string.Equals(origin, target, StringComparison.CurrentCultureIgnoreCase);
            }

            /// <summary>
            /// Checks whether the specified string complies the rules of naming for the specified type of entity.
            /// </summary>
            /// <param name="name">The string to check.</param>
            /// <param name="rule">Required legalization rule.</param>
            public static bool IsLegal(string name, Rule rule = Rule.Common)
            {
                char[] illegalCharacters = GetIllegalCharacters(rule);
                int maxLength = GetMaxLength(rule);
                // A name must have at least one non-whitespace character and no forbidden
                // character. Null, empty and all-whitespace names are illegal.
                var result = false;

                if (name != null && name.Length <= maxLength)
                {
                    foreach (char item in name)
                    {
                        if (!char.IsWhiteSpace(item))
                        {
                            result = true;
                        }

                        // One forbidden character makes the whole name illegal, even after a valid
                        // character was seen.
                        if (illegalCharacters.Contains(item))
                        {
                            result = false;
                            break;
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns the string with all illegal for the specified type of entity characters replaced by space and trimmed.
            /// </summary>
            /// <param name="name">The string to check.</param>
            /// <param name="rule">Required legalization rule.</param>
            /// <remarks>
            /// The result string may be less that a threshold for total allowed characters for a minimal limit naming rule.
            /// </remarks>
            public static string GetLegalFrom(string name, Rule rule = Rule.Common)
            {
                if (name == null)
                {
                    throw new ParameterException(nameof(name), name);
                }

                char[] illegalCharacters = GetIllegalCharacters(rule);
                int maxLength = GetMaxLength(rule);

                foreach (char illegalCharacter in illegalCharacters)
                {
                    // Forbidden characters become spaces, so "a/b" turns into "a b". Trimming
                    // happens before the length cut, so edge spaces do not use up the limit.
                    name = name.Replace(illegalCharacter, ' ');
                }

                name = name.Trim();
                name = TrimToLength(name, maxLength);

                return name;
            }

            /// <summary>
            /// Generates a legal name by the specified name by removing illegal characters and
            /// by checking the specified list of illegal names.
            /// </summary>
            /// <param name="name">The base name.</param>
            /// <param name="illegalNames">The collection of the illegal names.</param>
            /// <param name="useBrackets">Indicates whether to wrap the numeric postfix with brackets.</param>
            /// <param name="postfix">The text to be appended to the name.</param>
            /// <param name="usePostfixImmediately">
            /// Indicates whether to postfix the name or pass it as untouchable until it become busy.
            /// </param>
            /// <param name="rule">Required legalization rule.</param>
            /// <returns>An unique name.</returns>
            public static string Revise(
                string name,
                IEnumerable<string> illegalNames,
                bool useBrackets = false,
                string postfix = null,
                bool usePostfixImmediately = false,
                Rule rule = Rule.Common)
            {
                if (name == null)
                {
                    throw new ParameterException(nameof(name), name);
                }

                if (illegalNames == null)
                {
                    throw new ParameterException(nameof(illegalNames), illegalNames);
                }

                int maxLength = GetMaxLength(rule);

                int i;
                // Starting at -1 means the first candidate is the bare name without the postfix.
                // An empty postfix skips that step, because name plus postfix equals the name.
                if (postfix != null && !usePostfixImmediately && !IsEquals(name, name + postfix))
                {
                    // Initializing a cycle for forcing to check the name without suffix,
                    // in case if we've passed a postfix for fresh start.
                    i = -1;
                }
                else
                {
                    i = 0;
                }

                string candidateSuffix;
                string candidate;
                string numericSuffix;
                do
                {
                    // With a postfix the candidates run: the bare name, then name+postfix, then
                    // name+postfix " 2", and so on. Without one they run: the name, "name 2",
                    // "name 3".
                    i++;

                    // Preparing a generic postfix.
                    string stringSuffix = i <= 0 ? string.Empty : postfix;

                    // No number is added for i of 1 or less. With brackets the second try is "
                    // (2)".
                    numericSuffix = i <= 1 ? string.Empty : useBrackets ? $" ({i})" : $" {i}";
                    candidateSuffix = stringSuffix + numericSuffix;

                    // Overlong names are cut to leave room for the suffix plus an ellipsis, with
                    // one extra character dropped. So the result is one character shorter than the
                    // limit. If the suffix alone exceeds the limit, Substring throws.
                    candidate = name.Length + candidateSuffix.Length <= maxLength
                        ? name + candidateSuffix
                        : name.Substring(0, maxLength - candidateSuffix.Length - 1).TrimEnd().TrimEnd('…') + "…" + candidateSuffix;
                }
                while (illegalNames.Any(o => IsEquals(o, candidate)));

                return candidate;
            }
        }

        /// <summary>
        /// Checks whether the specified text complies the rules of naming for description.
        /// </summary>
        /// <param name="value">The string to check.</param>
        public static bool IsDescriptionLegal(string value)
        {
            // An empty description is legal. Only null and excess length are rejected.
            return value != null && value.Length <= DESCRIPTION_MAX_LENGTH;
        }

        /// <summary>
        /// Returns the string from the specified one which complies the rules of naming for description.
        /// </summary>
        /// <param name="value">The origin string.</param>
        public static string GetLegalDescriptionFrom(string value)
        {
            if (value == null)
            {
                throw new ParameterException(nameof(value), value);
            }

            string result = value.Trim();
            result = TrimToLength(result, DESCRIPTION_MAX_LENGTH);

            return result;
        }

        /// <summary>
        /// Determines if the specified value is a compliant time.
        /// </summary>
        /// <param name="time">The time.</param>
        public static bool IsTimeLegal(DateTime time)
        {
            // Only times marked as UTC pass. Local and Unspecified times fail even when they hold
            // the same moment.
            return time.Kind == DateTimeKind.Utc;
        }

        /// <summary>
        /// Determines if the specified value is a compliant map scale.
        /// </summary>
        /// <param name="value">The map scale.</param>
        public static bool IsMapScaleLegal(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && 0 < value;
        }

        /// <summary>
        /// Determines if the specified value is a compliant zone height.
        /// </summary>
        /// <param name="value">The zone height.</param>
        public static bool IsZoneHeightLegal(double value)
        {
            // Zero height is legal here, unlike map scale and point radius, which must be
            // positive. The ZONE_MIN_HEIGHT and ZONE_MAX_HEIGHT limits are not applied.
            return !double.IsNaN(value) && !double.IsInfinity(value) && 0 <= value;
        }

        /// <summary>
        /// Determines if the specified value is a compliant data point radius.
        /// </summary>
        /// <param name="value">The data point radius.</param>
        public static bool IsDataPointRadiusLegal(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && 0 < value;
        }

        /// <summary>
        /// Returns the trimmed string if it's longer than specified. 
        /// </summary>
        /// <param name="value">The origin string.</param>
        /// <param name="length">The total length.</param>
        /// <returns>The string with the specified maximal length.</returns>
        /// <exception cref="ParameterException">Parameter cannot be null. -or- Parameter must be greater than or equal to zero.</exception>
        public static string TrimToLength(string value, int length)
        {
            if (value == null)
            {
                throw new ParameterException(nameof(value), value);
            }

            if (length < 0)
            {
                throw new ParameterException(nameof(length), length);
            }

            // One character is reserved for the ellipsis.
            return value.Length <= length ? value : $"{value.Substring(0, length - 1)}…";
        }
    }
}
