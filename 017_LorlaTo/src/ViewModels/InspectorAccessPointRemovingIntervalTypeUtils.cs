/*
 * Maps each InspectorAccessPointRemovingIntervalType member to a duration and a display label.
 * Format calls GetTimeSpan for the numeric part, so the number in a label and the duration
 * returned come from the same switch. The four static strings are built through Format when the
 * class is first initialized. They keep the text the resource properties returned at that moment.
 */
using System;

using BaseFramework.Core.Exceptions;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {

    public static class InspectorAccessPointRemovingIntervalTypeUtils {

        /// <summary>
        /// Never maps to TimeSpan.Zero rather than a special value. Anything outside the four
        /// cases, such as a cast integer, throws ParameterException.
        /// </summary>
        [NotNull]
        public static TimeSpan GetTimeSpan(InspectorAccessPointRemovingIntervalType type) {
            switch (type) {
                case InspectorAccessPointRemovingIntervalType.Never:
                    return TimeSpan.Zero;
                case InspectorAccessPointRemovingIntervalType.Small:
                    return TimeSpan.FromHours(1.0);
                case InspectorAccessPointRemovingIntervalType.Medium:
                    return TimeSpan.FromHours(3.0);
                case InspectorAccessPointRemovingIntervalType.Large:
                    return TimeSpan.FromHours(12.0);
                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Never uses its own resource text, Small uses the singular hour word, and Medium and
        /// Large use the plural. The #0 pattern rounds to a whole number, so Large gives 12
        /// followed by App_Hours.
        /// </summary>
        [NotNull]
        public static string Format(InspectorAccessPointRemovingIntervalType type) {
            switch (type) {
                case InspectorAccessPointRemovingIntervalType.Never:
                    return Resources.Strings.Doc.App_Never;
                case InspectorAccessPointRemovingIntervalType.Small:
                    return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalHours, Resources.Strings.Doc.App_Hour);
                case InspectorAccessPointRemovingIntervalType.Medium:
                case InspectorAccessPointRemovingIntervalType.Large:
                    return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalHours, Resources.Strings.Doc.App_Hours);
                default:
                    throw new ParameterException("type", type);
            }
        }

        [NotNull]
        public static readonly string Never = Format(InspectorAccessPointRemovingIntervalType.Never);

        [NotNull]
        public static readonly string Small = Format(InspectorAccessPointRemovingIntervalType.Small);

        [NotNull]
        public static readonly string Medium = Format(InspectorAccessPointRemovingIntervalType.Medium);

        [NotNull]
        public static readonly string Large = Format(InspectorAccessPointRemovingIntervalType.Large);

    }

}
