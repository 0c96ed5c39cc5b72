using System;

using BaseFramework.Exceptions;

using Strings = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
    /// <summary>An utility class containing static properties and methods for processing values of the <see cref="InspectorPeriodicScanIntervalType"/> enumeration.</summary>
    public static class InspectorPeriodicScanIntervalTypeUtils
    {
        #region Processing enumeration values

        /// <summary>Gets an instance of the <see cref="TimeSpan"/> structure corresponding to the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>An instance of the <see cref="TimeSpan"/> structure.</returns>
        public static TimeSpan GetTimeSpan(InspectorPeriodicScanIntervalType type)
        {
            // This enumeration has no Never value; scanning always runs at one of these intervals.
            switch (type)
            {
                // Spans of 10, 30 and 60 seconds; any other value throws.
                case InspectorPeriodicScanIntervalType.Small: return TimeSpan.FromSeconds(10);
                case InspectorPeriodicScanIntervalType.Medium: return TimeSpan.FromSeconds(30);
                case InspectorPeriodicScanIntervalType.Large: return TimeSpan.FromSeconds(60);
                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>Gets a string representation of the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>A string representation of the enumeration type.</returns>
        public static string Format(InspectorPeriodicScanIntervalType type)
        {
            switch (type)
            {
                case InspectorPeriodicScanIntervalType.Small:
                // Under a minute the label is in seconds, for example "30" followed by the short
                // seconds unit.
                case InspectorPeriodicScanIntervalType.Medium: return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalSeconds, Strings.SecondsShort);
                // 60 seconds appears as minutes, so TotalMinutes gives "1"; a non-whole number of
                // minutes would be rounded.
                case InspectorPeriodicScanIntervalType.Large: return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalMinutes, Strings.MinutesShort);
                default: throw new ParameterException("type", type);
            }
        }

        #endregion

        #region Static members

        /// <summary>Represents a string value of the <see cref="InspectorPeriodicScanIntervalType.Small"/> enumeration value.</summary>
        public static readonly string Small = Format(InspectorPeriodicScanIntervalType.Small);
        /// <summary>Represents a string value of the <see cref="InspectorPeriodicScanIntervalType.Medium"/> enumeration value.</summary>
        public static readonly string Medium = Format(InspectorPeriodicScanIntervalType.Medium);
        /// <summary>Represents a string value of the <see cref="InspectorPeriodicScanIntervalType.Large"/> enumeration value.</summary>
        public static readonly string Large = Format(InspectorPeriodicScanIntervalType.Large);

        #endregion
    }
}
