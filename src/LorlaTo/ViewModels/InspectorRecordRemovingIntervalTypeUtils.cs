using System;

using BaseFramework.Exceptions;

using Strings = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
    /// <summary>An utility class containing static properties and methods for processing values of the <see cref="InspectorRecordRemovingIntervalType"/> enumeration.</summary>
    public static class InspectorRecordRemovingIntervalTypeUtils
    {
        #region Processing enumeration values

        /// <summary>Gets an instance of the <see cref="TimeSpan"/> structure corresponding to the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>An instance of the <see cref="TimeSpan"/> structure.</returns>
        public static TimeSpan GetTimeSpan(InspectorRecordRemovingIntervalType type)
        {
            // Never maps to zero, meaning records are kept and not removed.
            switch (type)
            {
                case InspectorRecordRemovingIntervalType.Never: return TimeSpan.Zero;
                // Spans of 12 hours and one day.
                case InspectorRecordRemovingIntervalType.Small: return TimeSpan.FromHours(12);
                case InspectorRecordRemovingIntervalType.Large: return TimeSpan.FromDays(1);
                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>Gets a string representation of the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>A string representation of the enumeration type.</returns>
        public static string Format(InspectorRecordRemovingIntervalType type)
        {
            switch (type)
            {
                case InspectorRecordRemovingIntervalType.Never: return Strings.Never;
                case InspectorRecordRemovingIntervalType.Small:
                // Both labels use hours: a day shows as "24" hours and twelve hours as "12",
                // always with the plural unit.
                case InspectorRecordRemovingIntervalType.Large: return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalHours, Strings.Hours);
                default: throw new ParameterException("type", type);
            }
        }

        #endregion

        #region Static members

        /// <summary>Represents a string value of the <see cref="InspectorRecordRemovingIntervalType.Never"/> enumeration value.</summary>
        public static readonly string Never = Format(InspectorRecordRemovingIntervalType.Never);
        /// <summary>Represents a string value of the <see cref="InspectorRecordRemovingIntervalType.Small"/> enumeration value.</summary>
        public static readonly string Small = Format(InspectorRecordRemovingIntervalType.Small);
        /// <summary>Represents a string value of the <see cref="InspectorRecordRemovingIntervalType.Large"/> enumeration value.</summary>
        public static readonly string Large = Format(InspectorRecordRemovingIntervalType.Large);

        #endregion
    }
}
