/*
 * Maps each InspectorRecordRemovingIntervalType member to a duration and a display label, with the
 * labels cached as static strings that Format builds when the class is first initialized.
 */
using System;

using BaseFramework.Core.Exceptions;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {

    public static class InspectorRecordRemovingIntervalTypeUtils {

        /// <summary>
        /// Handles only Never, Small and Large. Never yields TimeSpan.Zero, and any other value
        /// throws ParameterException.
        /// </summary>
        [NotNull]
        public static TimeSpan GetTimeSpan(InspectorRecordRemovingIntervalType type) {
            switch (type) {
                case InspectorRecordRemovingIntervalType.Never:
                    return TimeSpan.Zero;
                case InspectorRecordRemovingIntervalType.Small:
                    return TimeSpan.FromHours(12.0);
                case InspectorRecordRemovingIntervalType.Large:
                    return TimeSpan.FromDays(1.0);
                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Small and Large are both shown in hours with the plural word. Large is one day, so
        /// TotalHours is 24 and the label reads 24 followed by App_Hours, while Small gives 12.
        /// </summary>
        [NotNull]
        public static string Format(InspectorRecordRemovingIntervalType type) {
            switch (type) {
                case InspectorRecordRemovingIntervalType.Never:
                    return Resources.Strings.Doc.App_Never;
                case InspectorRecordRemovingIntervalType.Small:
                case InspectorRecordRemovingIntervalType.Large:
                    return string.Format("{0:#0} {1}", GetTimeSpan(type).TotalHours, Resources.Strings.Doc.App_Hours);
                default:
                    throw new ParameterException("type", type);
            }
        }

        [NotNull]
        public static readonly string Never = Format(InspectorRecordRemovingIntervalType.Never);

        [NotNull]
        public static readonly string Small = Format(InspectorRecordRemovingIntervalType.Small);

        [NotNull]
        public static readonly string Large = Format(InspectorRecordRemovingIntervalType.Large);

    }

}
