/*
 * Turns counts, elapsed times, license states and length units into display text by picking
 * entries from the Doc string resources, and picks upgrade addresses from Refs. Every method is
 * static and keeps no state, so calls can come in any order. Negative counts or durations, a null
 * license and enum values without a case raise ParameterException instead of falling back to some
 * default text. Elapsed time is split between a fine-grained form for spans under a day and a
 * coarse form in days, weeks, months and years. Default snapshot names are built from a number and
 * the current date, then passed through Naming.
 */
using System;
using System.Globalization;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Activation;
using LorlaTo.ViewModels;

namespace LorlaTo.Resources.Strings
{
    public static class DocHelper
    {
        /// <summary>
        /// Only exactly 1 takes the singular resource, so zero reads as plural: 0 gives "0 "
        /// followed by Doc.Projects. A negative count throws before anything is formatted.
        /// </summary>
        public static string FormatProjectCount(int projects)
        {
            if (projects < 0)
            {
                throw new ParameterException(nameof(projects), projects);
            }

            return projects == 1 ? $"{projects} {Doc.Project}" : $"{projects} {Doc.Projects}";
        }

        /// <summary>
        /// Same rule as the project count: 1 gives Doc.Zone, 0 or more than 1 gives Doc.Zones, and
        /// a negative count throws.
        /// </summary>
        public static string FormatZoneCount(int zones)
        {
            if (zones < 0)
            {
                throw new ParameterException(nameof(zones), zones);
            }

            return zones == 1 ? $"{zones} {Doc.Zone}" : $"{zones} {Doc.Zones}";
        }

        /// <summary>
        /// Singular only for 1, plural for 0 and above 1, exception for negatives.
        /// </summary>
        public static string FormatSnapshotCount(int snapshots)
        {
            if (snapshots < 0)
            {
                throw new ParameterException(nameof(snapshots), snapshots);
            }

            return snapshots == 1 ? $"{snapshots} {Doc.Snapshot}" : $"{snapshots} {Doc.Snapshots}";
        }

        /// <summary>
        /// Singular only for 1, plural for 0 and above 1, exception for negatives.
        /// </summary>
        public static string FormatDataPointCount(int points)
        {
            if (points < 0)
            {
                throw new ParameterException(nameof(points), points);
            }

            return points == 1 ? $"{points} {Doc.DataPoint}" : $"{points} {Doc.DataPoints}";
        }

        /// <summary>
        /// Singular only for 1, plural for 0 and above 1, exception for negatives.
        /// </summary>
        public static string FormatRouterCount(int routers)
        {
            if (routers < 0)
            {
                throw new ParameterException(nameof(routers), routers);
            }

            return routers == 1 ? $"{routers} {Doc.Router}" : $"{routers} {Doc.Routers}";
        }

        /// <summary>
        /// The band is chosen from TotalSeconds, but the text uses the whole Hours, Minutes and
        /// Seconds components, so fractions of a second are dropped. A span of 86400 seconds or
        /// more matches no band and returns null.
        /// </summary>
        public static string FormatSmallDuration(TimeSpan duration)
        {
            if (duration < TimeSpan.Zero)
            {
                throw new ParameterException(nameof(duration), duration);
            }

            var seconds = duration.TotalSeconds;
            // Anything under five seconds, for example 4.9 s, collapses to Doc.Now with no number.
            if (seconds < 5)
            {
                return Doc.Now;
            }

            if (seconds < 60)
            {
                // Under a minute the Seconds component equals the whole part of the total, so 42.7
                // s gives 42.
                return string.Format(Doc.SecondsAgo, duration.Seconds);
            }

            if (seconds < 60*60)
            {
                // A zero seconds part is left out: 120 s gives MinutesAgo with 2, while 125 s
                // gives MinutesSecondsAgo with 2 and 5.
                return duration.Seconds == 0
                    ? string.Format(Doc.MinutesAgo, duration.Minutes)
                    : string.Format(Doc.MinutesSecondsAgo, duration.Minutes, duration.Seconds);
            }

            if (seconds < 60*60*24)
            {
                // Four forms, depending on which of minutes and seconds are zero. For example, 3 h
                // 0 min 7 s gives HoursSecondsAgo with 3 and 7, and 2 h 15 min 0 s gives
                // HoursMinutesAgo with 2 and 15.
                return duration.Minutes == 0
                    ? (duration.Seconds == 0
                        ? string.Format(Doc.HoursAgo, duration.Hours)
                        : string.Format(Doc.HoursSecondsAgo, duration.Hours, duration.Seconds))
                    : (duration.Seconds == 0
                        ? string.Format(Doc.HoursMinutesAgo, duration.Hours, duration.Minutes)
                        : string.Format(Doc.HoursMinutesSecondsAgo, duration.Hours, duration.Minutes, duration.Seconds));
            }

            return null;
        }

        /// <summary>
        /// Only the whole Days component counts, so hours are ignored. The largest unit that fits
        /// wins, checked from years down, with a year taken as 365 days, a month as 30 and a week
        /// as 7.
        /// </summary>
        public static string FormatLargeDuration(TimeSpan duration)
        {
            if (duration < TimeSpan.Zero)
            {
                throw new ParameterException(nameof(duration), duration);
            }

            // Examples: 400 days gives 1 year and YearAgo, 730 days gives YearsAgo with 2, and 45
            // days falls through to months = 1 and MonthAgo.
            var years = duration.Days/365;
            switch (years)
            {
                case 0:
                    var months = duration.Days/30;
                    switch (months)
                    {
                        case 0:
                            // Between 7 and 29 days the span is shown in weeks, for example 29
                            // days gives WeeksAgo with 4. Spans of 28 or 29 days never reach the
                            // month branch.
                            var weeks = duration.Days/7;
                            switch (weeks)
                            {
                                case 0:
                                    // A span under 24 hours has Days = 0 and shows Doc.Today, 1
                                    // day shows Doc.DayAgo, and 2 to 6 days show the day count.
                                    return duration.Days == 0
                                        ? Doc.Today
                                        : (duration.Days == 1 ? Doc.DayAgo : string.Format(Doc.DaysAgo, duration.Days));
                                case 1:
                                    return Doc.WeekAgo;
                                default:
                                    return string.Format(Doc.WeeksAgo, duration.Days/7);
                            }
                        case 1:
                            return Doc.MonthAgo;
                        default:
                            return string.Format(Doc.MonthsAgo, duration.Days/30);
                    }
                case 1:
                    return Doc.YearAgo;
                default:
                    return string.Format(Doc.YearsAgo, duration.Days/365);
            }
        }

        public static string GetDefaultProjectName()
        {
            return Doc.ProjectNameDefault;
        }

        public static string GetDefaultCombinedProjectName()
        {
            return Doc.MergedProjectNameDefault;
        }

        public static string GetDefaultBuildingName()
        {
            return Doc.BuildingDefaultName;
        }

        public static string GetDefaultZoneName()
        {
            return Doc.ZoneNameDefault;
        }

        public static string GetDefaultSnapshotName(int num = 1)
        {
            // Numbering starts at 1, so zero or a negative number throws.
            if (num < 1)
            {
                throw new ParameterException(nameof(num), num);
            }

            // The date part is always formatted with en-US month abbreviations, whatever the UI
            // culture is, so the snapshot name does not follow the user's locale. For example, num
            // 3 on March 5 gives "#3 Mar 5, 2024" before Naming applies the Snapshot rule.
            return Naming.GetLegalFrom(
                string.Format("#{0} {1}", num, DateTime.Now.ToString("MMM d, yyyy", CultureInfo.GetCultureInfo("en-US"))), 
                Naming.Rule.Snapshot);
        }

        public static string GetDefaultUserAccessPointGroupName()
        {
            return Doc.CustomGroupDefaultName;
        }

        /// <summary>
        /// The leading space lets callers append the result directly to a name, giving the name, a
        /// space and Doc.CopyPostfix.
        /// </summary>
        public static string GetDuplicationPostfix()
        {
            return $" {Doc.CopyPostfix}";
        }

        /// <summary>
        /// Carries a leading space for the same reason as the duplication postfix.
        /// </summary>
        public static string GetMergingPostfix()
        {
            return $" {Doc.MergedPostfix}";
        }

        /// <summary>
        /// Each listed license type has its own label. Any other value, including an integer cast
        /// to LicenseType, throws.
        /// </summary>
        public static string FormatLicenseType(LicenseType type)
        {
            switch (type)
            {
                case LicenseType.Free:
                    return Doc.Free;

                case LicenseType.Home:
                    return Doc.Home;

                case LicenseType.Pro:
                    return Doc.Pro;

                case LicenseType.ProTechnician:
                    return Doc.ProTech;

                case LicenseType.Enterprise:
                    return Doc.Enterprise;

                case LicenseType.EnterpriseTechnician:
                    return Doc.EnterpriseTech;

                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// The page depends on license type and ExpirationInDays. A value of -1 selects the Home or
        /// Pro page for those types; any other value, and every other type, gets the Free page.
        /// </summary>
        public static Uri GetAboutWindowUpgradeUri(License license)
        {
            if (license == null)
            {
                throw new ParameterException(nameof(license), license);
            }

            switch (license.CurrentLicenseType)
            {
                case LicenseType.Home:
                    return license.ExpirationInDays == -1
                        ? new Uri(Refs.AboutWindowUpgradeFromHomePage)
                        : new Uri(Refs.AboutWindowUpgradeFromFreePage);

                case LicenseType.Pro:
                case LicenseType.ProTechnician:
                    return license.ExpirationInDays == -1
                        ? new Uri(Refs.AboutWindowUpgradeFromProPage)
                        : new Uri(Refs.AboutWindowUpgradeFromFreePage);

                default:
                    return new Uri(Refs.AboutWindowUpgradeFromFreePage);
            }
        }

        /// <summary>
        /// Same mapping as the About window, but using the Activation window addresses.
        /// </summary>
        public static Uri GetActivationWindowUpgradeUri(License license)
        {
            if (license == null)
            {
                throw new ParameterException(nameof(license), license);
            }

            switch (license.CurrentLicenseType)
            {
                case LicenseType.Home:
                    return license.ExpirationInDays == -1 
                        ? new Uri(Refs.ActivationWindowUpgradeFromHomePage) 
                        : new Uri(Refs.ActivationWindowUpgradeFromFreePage);

                case LicenseType.Pro:
                case LicenseType.ProTechnician:
                    return license.ExpirationInDays == -1 
                        ? new Uri(Refs.ActivationWindowUpgradeFromProPage) 
                        : new Uri(Refs.ActivationWindowUpgradeFromFreePage);

                default:
                    return new Uri(Refs.ActivationWindowUpgradeFromFreePage);
            }
        }

        /// <summary>
        /// Same mapping as the About window, but using the Promo window addresses.
        /// </summary>
        public static Uri GetPromoWindowUpgradeUri(License license)
        {
            if (license == null)
            {
                throw new ParameterException(nameof(license), license);
            }

            switch (license.CurrentLicenseType)
            {
                case LicenseType.Home:
                    return license.ExpirationInDays == -1 
                        ? new Uri(Refs.PromoWindowUpgradeFromHomePage) 
                        : new Uri(Refs.PromoWindowUpgradeFromFreePage);

                case LicenseType.Pro:
                case LicenseType.ProTechnician:
                    return license.ExpirationInDays == -1 
                        ? new Uri(Refs.PromoWindowUpgradeFromProPage) 
                        : new Uri(Refs.PromoWindowUpgradeFromFreePage);

                default:
                    return new Uri(Refs.PromoWindowUpgradeFromFreePage);
            }
        }

        /// <summary>
        /// Only meters and feet have full names here. Centimeters and inches throw, even though the
        /// tiny-name method handles them.
        /// </summary>
        public static string GetLengthTypeName(this LengthType type)
        {
            switch (type)
            {
                case LengthType.Meters:
                    return Doc.Meters;

                case LengthType.Feet:
                    return Doc.Feet;

                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// All four units have short forms; any other value throws.
        /// </summary>
        public static string GetLengthTypeTinyName(this LengthType type)
        {
            switch (type)
            {
                case LengthType.Meters:
                    return Doc.MetersTiny;

                case LengthType.Centimeters:
                    return Doc.CentimetersTiny;

                case LengthType.Feet:
                    return Doc.FeetTiny;

                case LengthType.Inches:
                    return Doc.InchesTiny;

                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Joins Doc.Decibel and the short unit with a slash, giving decibels per meter when the
        /// type is Meters. An unlisted type throws from GetLengthTypeTinyName.
        /// </summary>
        public static string GetAbsorptionTypeTinyName(LengthType type)
        {
            return $"{Doc.Decibel}/{GetLengthTypeTinyName(type)}";
        }
    }
}
