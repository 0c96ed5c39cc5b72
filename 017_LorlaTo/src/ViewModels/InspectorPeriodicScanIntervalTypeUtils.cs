/*
 * Maps each InspectorPeriodicScanIntervalType member to a duration and a short display label, and
 * Format reads its number from GetTimeSpan. The three static strings are computed once, when the
 * class is initialized, by calling Format.
 */
using System;

using BaseFramework.Core.Exceptions;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {

    public static class InspectorPeriodicScanIntervalTypeUtils {

        /// <summary>
        /// There is no Never case here: each handled member is a positive number of seconds, and
        /// any other value throws ParameterException.
        /// </summary>
        [NotNull]
        public static TimeSpan GetTimeSpan(InspectorPeriodicScanIntervalType type) {
            switch (type) {
                case InspectorPeriodicScanIntervalType.Small:
                    return TimeSpan.FromSeconds(10.0);
                case InspectorPeriodicScanIntervalType.Medium:
                    return TimeSpan.FromSeconds(30.0);
                case InspectorPeriodicScanIntervalType.Large:
                    return TimeSpan.FromSeconds(60.0);
                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Small and Medium are shown in seconds and Large in minutes. Large's 60 seconds give
        /// TotalMinutes 1, so its label is 1 followed by App_MinutesShort, while Medium gives 30
        /// with App_SecondsShort.
        /// </summary>
        [NotNull]
        public static string Format(InspectorPeriodicScanIntervalType type) {
            switch (type) {
                case InspectorPeriodicScanIntervalType.Small:
                case InspectorPeriodicScanIntervalType.Medium:
                    return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalSeconds, Resources.Strings.Doc.App_SecondsShort);
                case InspectorPeriodicScanIntervalType.Large:
                    return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalMinutes, Resources.Strings.Doc.App_MinutesShort);
                default:
                    throw new ParameterException("type", type);
            }
        }

        [NotNull]
        public static readonly string Small = Format(InspectorPeriodicScanIntervalType.Small);

        [NotNull]
        public static readonly string Medium = Format(InspectorPeriodicScanIntervalType.Medium);

        [NotNull]
        public static readonly string Large = Format(InspectorPeriodicScanIntervalType.Large);

    }

}
