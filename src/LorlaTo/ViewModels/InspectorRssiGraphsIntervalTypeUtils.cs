using System;

using BaseFramework.Exceptions;

using Strings = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
    /// <summary>An utility class containing static properties and methods for processing values of the <see cref="InspectorRssiGraphsIntervalType"/> enumeration.</summary>
    public static class InspectorRssiGraphsIntervalTypeUtils
    {
        #region Processing enumeration values

        /// <summary>Gets an instance of the <see cref="TimeSpan"/> structure corresponding to the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>An instance of the <see cref="TimeSpan"/> structure.</returns>
        public static TimeSpan GetTimeSpan(InspectorRssiGraphsIntervalType type)
        {
            // Spans of 5, 30 and 60 minutes; any other value throws.
            switch (type)
            {
                case InspectorRssiGraphsIntervalType.Small: return TimeSpan.FromMinutes(5);
                case InspectorRssiGraphsIntervalType.Medium: return TimeSpan.FromMinutes(30);
                case InspectorRssiGraphsIntervalType.Large: return TimeSpan.FromMinutes(60);
                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>Gets a string representation of the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>A string representation of the enumeration type.</returns>
        public static string Format(InspectorRssiGraphsIntervalType type)
        {
            switch (type)
            {
                case InspectorRssiGraphsIntervalType.Small:
                case InspectorRssiGraphsIntervalType.Medium:
                // All three are shown in minutes, so 60 appears as "60" and not as one hour.
                case InspectorRssiGraphsIntervalType.Large: return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalMinutes, Strings.MinutesShort);
                default: throw new ParameterException("type", type);
            }
        }

        #endregion

        #region Static members

        /// <summary>Represents a string value of the <see cref="InspectorRssiGraphsIntervalType.Small"/> enumeration value.</summary>
        public static readonly string Small = Format(InspectorRssiGraphsIntervalType.Small);
        /// <summary>Represents a string value of the <see cref="InspectorRssiGraphsIntervalType.Medium"/> enumeration value.</summary>
        public static readonly string Medium = Format(InspectorRssiGraphsIntervalType.Medium);
        /// <summary>Represents a string value of the <see cref="InspectorRssiGraphsIntervalType.Large"/> enumeration value.</summary>
        public static readonly string Large = Format(InspectorRssiGraphsIntervalType.Large);

        #endregion
    }
}
