/*
 * Maps each InspectorRssiGraphsIntervalType member to a duration in minutes and a short label.
 * Format takes its number from GetTimeSpan, and the three static labels are computed once, when
 * the class is initialized.
 */
using System;

using BaseFramework.Core.Exceptions;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {

    public static class InspectorRssiGraphsIntervalTypeUtils {

        /// <summary>
        /// Any value other than the three handled members throws ParameterException.
        /// </summary>
        [NotNull]
        public static TimeSpan GetTimeSpan(InspectorRssiGraphsIntervalType type) {
            switch (type) {
                case InspectorRssiGraphsIntervalType.Small:
                    return TimeSpan.FromMinutes(5.0);
                case InspectorRssiGraphsIntervalType.Medium:
                    return TimeSpan.FromMinutes(30.0);
                case InspectorRssiGraphsIntervalType.Large:
                    return TimeSpan.FromMinutes(60.0);
                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Every member is labelled in minutes, so Large shows 60 followed by App_MinutesShort
        /// rather than switching to hours. The #0 pattern drops the fraction, so TotalMinutes 5.0
        /// becomes 5.
        /// </summary>
        [NotNull]
        public static string Format(InspectorRssiGraphsIntervalType type) {
            switch (type) {
                case InspectorRssiGraphsIntervalType.Small:
                case InspectorRssiGraphsIntervalType.Medium:
                case InspectorRssiGraphsIntervalType.Large:
                    return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalMinutes, Resources.Strings.Doc.App_MinutesShort);
                default:
                    throw new ParameterException("type", type);
            }
        }

        [NotNull]
        public static readonly string Small = Format(InspectorRssiGraphsIntervalType.Small);

        [NotNull]
        public static readonly string Medium = Format(InspectorRssiGraphsIntervalType.Medium);

        [NotNull]
        public static readonly string Large = Format(InspectorRssiGraphsIntervalType.Large);

    }

}
