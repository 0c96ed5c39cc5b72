using System;

using BaseFramework.Exceptions;

using Strings = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
    /// <summary>An utility class containing static properties and methods for processing values of the <see cref="InspectorAccessPointRemovingIntervalType"/> enumeration.</summary>
    public static class InspectorAccessPointRemovingIntervalTypeUtils
    {
        #region Processing enumeration values

        /// <summary>Gets an instance of the <see cref="TimeSpan"/> structure corresponding to the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>An instance of the <see cref="TimeSpan"/> structure.</returns>
        public static TimeSpan GetTimeSpan(InspectorAccessPointRemovingIntervalType type)
        {
            // Never maps to zero, so a zero span stands for no removal at all.
            switch (type)
            {
                case InspectorAccessPointRemovingIntervalType.Never: return TimeSpan.Zero;
                // The three intervals grow 1, 3 and 12 hours; any other enumeration value throws.
                case InspectorAccessPointRemovingIntervalType.Small: return TimeSpan.FromHours(1);
                case InspectorAccessPointRemovingIntervalType.Medium: return TimeSpan.FromHours(3);
                case InspectorAccessPointRemovingIntervalType.Large: return TimeSpan.FromHours(12);
                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>Gets a string representation of the specified enumeration type.</summary>
        /// <param name="type">The enumeration value.</param>
        /// <returns>A string representation of the enumeration type.</returns>
        public static string Format(InspectorAccessPointRemovingIntervalType type)
        {
            // Small is singular ("1 Hour") and the others plural, so changing a span may need the
            // unit string changed too.
            switch (type)
            {
                case InspectorAccessPointRemovingIntervalType.Never: return Strings.Never;
                // "#0" rounds the total to a whole number, so a span of 1.5 hours would display as
                // 2.
                case InspectorAccessPointRemovingIntervalType.Small: return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalHours, Strings.Hour);
                case InspectorAccessPointRemovingIntervalType.Medium:
                case InspectorAccessPointRemovingIntervalType.Large: return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalHours, Strings.Hours);
                default: throw new ParameterException("type", type);
            }
        }

        #endregion

        #region Static members

        /// <summary>Represents a string value of the <see cref="InspectorAccessPointRemovingIntervalType.Never"/> enumeration value.</summary>
        public static readonly string Never = Format(InspectorAccessPointRemovingIntervalType.Never);
        /// <summary>Represents a string value of the <see cref="InspectorAccessPointRemovingIntervalType.Small"/> enumeration value.</summary>
        public static readonly string Small = Format(InspectorAccessPointRemovingIntervalType.Small);
        /// <summary>Represents a string value of the <see cref="InspectorAccessPointRemovingIntervalType.Medium"/> enumeration value.</summary>
        public static readonly string Medium = Format(InspectorAccessPointRemovingIntervalType.Medium);
        /// <summary>Represents a string value of the <see cref="InspectorAccessPointRemovingIntervalType.Large"/> enumeration value.</summary>
        public static readonly string Large = Format(InspectorAccessPointRemovingIntervalType.Large);

        #endregion
    }
}
