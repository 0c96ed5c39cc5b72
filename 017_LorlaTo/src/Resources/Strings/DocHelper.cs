using System;
using System.Globalization;
using BaseFramework.Core.Exceptions;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.ViewModels;

namespace LorlaTo.Resources.Strings
{
    /// <summary>
    /// The <see cref="DocHelper"/> class.
    /// <para>
    /// Strings helper.
    /// </para>
    /// </summary>
    public static class DocHelper
    {
        #region Projects, zones, snapshots

        /// <summary>
        /// Gets project count.
        /// </summary>
        /// <param name="projects">Project count as <see cref="Int32"/>.</param>
        /// <returns>Project count as <see cref="String"/>.</returns>
        public static string FormatProjectCount(int projects)
        {
            // Negative counts are rejected. Zero takes the plural form, so only exactly 1 uses the
            // singular text.
            if (projects < 0)
            {
                throw new ParameterException(nameof(projects), projects);
            }

            // The number and the noun are joined with a single space in a fixed format, so the
            // number always comes before the word.
            string result = projects == 1
                                ? string.Format("{0} {1}", projects, Doc.App_Project)
                                : string.Format("{0} {1}", projects, Doc.App_Projects);

            return result;
        }

        /// <summary>
        /// Gets zone count.
        /// </summary>
        /// <param name="zones">Zone count as <see cref="Int32"/>.</param>
        /// <returns>Zone count as <see cref="String"/>.</returns>
        public static string FormatZoneCount(int zones)
        {
            // Negative counts are rejected. Zero takes the plural form, so only exactly 1 uses the
            // singular text.
            if (zones < 0)
            {
                throw new ParameterException(nameof(zones), zones);
            }

            string result = zones == 1
                                ? string.Format("{0} {1}", zones, Doc.App_Zone)
                                : string.Format("{0} {1}", zones, Doc.App_Zones);

            return result;
        }

        /// <summary>
        /// Gets snapshot count.
        /// </summary>
        /// <param name="snapshots">Snapshot count as <see cref="Int32"/>.</param>
        /// <returns>Snapshot count as <see cref="String"/>.</returns>
        public static string FormatSnapshotCount(int snapshots)
        {
            // Negative counts are rejected. Zero takes the plural form, so only exactly 1 uses the
            // singular text.
            if (snapshots < 0)
            {
                throw new ParameterException(nameof(snapshots), snapshots);
            }

            string result = snapshots == 1
                                ? string.Format("{0} {1}", snapshots, Doc.App_Snapshot)
                                : string.Format("{0} {1}", snapshots, Doc.App_Snapshots);

            return result;
        }

        /// <summary>
        /// Gets data points count.
        /// </summary>
        /// <param name="points">Data points count as <see cref="Int32"/>.</param>
        /// <returns>Data points count as <see cref="String"/>.</returns>
        public static string FormatDataPointCount(int points)
        {
            // Negative counts are rejected. Zero takes the plural form, so only exactly 1 uses the
            // singular text.
            if (points < 0)
            {
                throw new ParameterException(nameof(points), points);
            }

            string result = points == 1
                                ? string.Format("{0} {1}", points, Doc.App_DataPoint)
                                : string.Format("{0} {1}", points, Doc.App_DataPoints);

            return result;
        }

        /// <summary>
        /// Gets APs count.
        /// </summary>
        /// <param name="routers">APs count as <see cref="Int32"/>.</param>
        /// <returns>APs count as <see cref="String"/>.</returns>
        public static string FormatRouterCount(int routers)
        {
            // Negative counts are rejected. Zero takes the plural form, so only exactly 1 uses the
            // singular text.
            if (routers < 0)
            {
                throw new ParameterException(nameof(routers), routers);
            }

            string result = routers == 1
                                ? string.Format("{0} {1}", routers, Doc.App_Router)
                                : string.Format("{0} {1}", routers, Doc.App_Routers);

            return result;
        }

        #endregion

        #region Time

        /// <summary>
        /// Gets fancy string that represents the specified <see cref="TimeSpan"/> not larger than 1 day.
        /// </summary>
        /// <param name="duration">A time interval.</param>
        /// <returns>A string that represents the specified <see cref="TimeSpan"/> not larger than 1 day.</returns>
        public static string FormatSmallDuration(TimeSpan duration)
        {
            // Negative spans are rejected. Callers must pass a span that ends in the past, such as
            // now minus the earlier time.
            if (duration < TimeSpan.Zero)
            {
                throw new ParameterException(nameof(duration), duration);
            }

            string result;

            // Tiers are chosen on TotalSeconds, while the parts shown below come from the Seconds,
            // Minutes and Hours components, which are always less than one minute, hour or day.
            double tSec = duration.TotalSeconds;

            // Anything under five seconds, zero included, is shown as the "now" text instead of a
            // seconds count.
            if (tSec < 5)
            {
                result = Doc.Now;
            }
            else
            if (tSec < 60)
            {
                result = string.Format(Doc.SecondsAgo, duration.Seconds);
            }
            else
            if (tSec < 3600)
            {
                // The seconds part is dropped only when it is exactly zero, so 120 seconds gives
                // the minutes-only text and 125 seconds gives 2 minutes and 5 seconds.
                result = duration.Seconds == 0
                             ? string.Format(Doc.MinutesAgo, duration.Minutes)
                             : string.Format(Doc.MinutesSecondsAgo, duration.Minutes, duration.Seconds);
            }
            else
            if (tSec < 86400)
            {
                // Zero parts are left out of the phrase: 3600 seconds gives hours only, 3605 gives
                // hours and seconds, 3660 gives hours and minutes, 3661 gives all three.
                result = duration.Minutes == 0
                             ? duration.Seconds == 0
                                   ? string.Format(Doc.HoursAgo, duration.Hours)
                                   : string.Format(Doc.HoursSecondsAgo, duration.Hours, duration.Seconds)
                             : duration.Seconds == 0
                                   ? string.Format(Doc.HoursMinutesAgo, duration.Hours, duration.Minutes)
                                   : string.Format(Doc.HoursMinutesSecondsAgo, duration.Hours, duration.Minutes, duration.Seconds);
            }
            else
            {
                // One day or more is not handled here and yields null, so callers must check for
                // it or use FormatLargeDuration for such spans.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Gets fancy string that represents the specified <see cref="TimeSpan"/> larger than 1 day.
        /// </summary>
        /// <param name="duration">A time interval.</param>
        /// <returns>A string that represents the specified <see cref="TimeSpan"/> larger than 1 day.</returns>
        public static string FormatLargeDuration(TimeSpan duration)
        {
            // Negative spans are rejected, as in FormatSmallDuration.
            if (duration < TimeSpan.Zero)
            {
                throw new ParameterException(nameof(duration), duration);
            }

            string result;

            // Only whole days count and the hours part is ignored, so a span under 24 hours falls
            // through to the "today" text.
            int days1 = duration.Days / 365;

            // Years, months and weeks use fixed 365, 30 and 7 day lengths with integer division,
            // checked from largest to smallest. For example, 400 days gives one year ago, 59 days
            // one month ago, 60 days two months ago and 13 days one week ago.
            if (days1 == 0)
            {
                int days2 = duration.Days / 30;

                if (days2 == 0)
                {
                    int days3 = duration.Days / 7;

                    if (days3 == 0)
                    {
                        string lPluralized;

                        switch (duration.Days)
                        {
                            case 0:
                            {
                                lPluralized = Doc.Today;
                                break;
                            }

                            case 1:
                            {
                                lPluralized = Doc.App_DayAgo;
                                break;
                            }

                            default:
                            {
                                lPluralized = string.Format(Doc.App_DaysAgo, duration.Days);
                                break;
                            }
                        }

                        result = lPluralized;
                    }
                    else
                    if (days3 == 1)
                    {
                        result = Doc.App_WeekAgo;
                    }
                    else
                    {
                        // This is the same value as days3; it is reached only for 14 to 29 days,
                        // so the count is always 2, 3 or 4.
                        result = string.Format(Doc.App_WeeksAgo, duration.Days / 7);
                    }
                }
                else
                if (days2 == 1)
                {
                    result = Doc.App_MonthAgo;
                }
                else
                {
                    // Reached only for 60 to 364 days, so the count runs from 2 to 12; 360 to 364
                    // days give 12 months.
                    result = string.Format(Doc.App_MonthsAgo, duration.Days / 30);
                }
            }
            else
            if (days1 == 1)
            {
                result = Doc.App_YearAgo;
            }
            else
            {
                result = string.Format(Doc.App_YearsAgo, duration.Days / 365);
            }

            return result;
        }
        #endregion

        #region Defaults

        /// <summary>
        /// Gets default project name.
        /// </summary>
        /// <returns>Default project name.</returns>
        [NotNull]
        public static string GetDefaultProjectName()
        {
            return Doc.ProjectNameDefault;
        }

        /// <summary>
        /// Gets default merged project name.
        /// </summary>
        /// <returns>Default merged project name.</returns>
        [NotNull]
        public static string GetDefaultCombinedProjectName()
        {
            return Doc.MergedProjectNameDefault;
        }

        /// <summary>
        /// Gets default zone name.
        /// </summary>
        /// <returns>Default zone name.</returns>
        [NotNull]
        public static string GetDefaultZoneName()
        {
            return Doc.ZoneNameDefault;
        }

        /// <summary>
        /// Gets default snapshot name.
        /// </summary>
        /// <param name="num">Number.</param>
        /// <returns>Default snapshot name.</returns>
        [NotNull]
        public static string GetDefaultSnapshotName(int num = 1)
        {
            // Numbering starts at one, so zero and negative numbers are rejected.
            if (num < 1)
            {
                throw new ParameterException(nameof(num), num);
            }

            // The date is always formatted with the en-US culture, so it reads like "#3 Jan 5,
            // 2024" whatever the UI language. The whole name is then passed through the snapshot
            // naming rule before it is returned.
            return Naming.GetLegalFrom(string.Format("#{0} {1}", num, DateTime.Now.ToString("MMM d, yyyy", CultureInfo.GetCultureInfo("en-US"))), Naming.Rule.Snapshot);
        }

        /// <summary>
        /// Gets default custom access point filter name.
        /// </summary>
        /// <returns>Default custom access point filter name.</returns>
        [NotNull]
        public static string GetDefaultUserAccessPointGroupName()
        {
            return Doc.App_DefaultCustomGroupName;
        }

        /// <summary>
        /// Gets duplication postfix.
        /// </summary>
        /// <returns>Duplication postfix.</returns>
        [NotNull]
        public static string GetDuplicationPostfix()
        {
            // The leading space separates the suffix from the name it is appended to.
            return " " + Doc.App_CopyPostfix;
        }

        /// <summary>
        /// Gets merging postfix.
        /// </summary>
        /// <returns>Merging postfix.</returns>
        [NotNull]
        public static string GetMergingPostfix()
        {
            // The leading space separates the suffix from the name it is appended to.
            return " " + Doc.Survey_MergedPostfix;
        }
        #endregion

        #region License

        /// <summary>
        /// Formats local <see cref="LicenseType"/>.
        /// </summary>
        /// <param name="type">License type.</param>
        /// <returns>Formatted string.</returns>
        [NotNull]
        public static string FormatLicenseType(LicenseType type)
        {
            string result;

            switch (type)
            {
                case LicenseType.Free:
                {
                    result = Doc.Free;
                    break;
                }

                case LicenseType.Home:
                {
                    result = Doc.Home;
                    break;
                }

                case LicenseType.Pro:
                {
                    result = Doc.Pro;
                    break;
                }

                case LicenseType.ProTech:
                {
                    result = Doc.ProTech;
                    break;
                }

                case LicenseType.Enterprise:
                {
                    result = Doc.Enterprise;
                    break;
                }

                case LicenseType.EnterpriseTech:
                {
                    result = Doc.EnterpriseTech;
                    break;
                }

                // Any license type not listed above, including values added to the enum later,
                // throws instead of returning a blank name.
                default:
                {
                    throw new ParameterException(nameof(type), type);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets upgrade uri for the specified <see cref="License"/>.
        /// </summary>
        /// <param name="license">A <see cref="License"/> instance.</param>
        /// <returns>An <see cref="Uri"/> for the specified <see cref="License"/>.</returns>
        [NotNull]
        public static Uri GetUpgradeUri(License license)
        {
            // The null check comes first because license.Type is read below.
            if (license == null)
            {
                throw new ParameterException(nameof(license), license);
            }

            Uri result;

            switch (license.Type)
            {
                case LicenseType.Free:
                {
                    result = new Uri(Refs.UpgradeFromFreePage);
                    break;
                }

                case LicenseType.Home:
                {
                    // A DaysLimit of -1 sends the user to the Home upgrade page. Any other value
                    // sends them to the same page that Free users get.
                    result = license.DaysLimit == -1 ? new Uri(Refs.UpgradeFromHomePage) : new Uri(Refs.UpgradeFromFreePage);
                    break;
                }

                case LicenseType.Pro:
                // Pro and ProTech share one upgrade page and the same DaysLimit rule as Home.
                case LicenseType.ProTech:
                {
                    result = license.DaysLimit == -1 ? new Uri(Refs.UpgradeFromProPage) : new Uri(Refs.UpgradeFromFreePage);
                    break;
                }

                default:
                {
                    // Enterprise, EnterpriseTech and any other type have no upgrade page here and
                    // get the home page instead of throwing.
                    result = new Uri(Refs.HomePage);
                    break;
                }
            }

            return result;
        }
        #endregion

        #region Measurements

        /// <summary>
        /// Gets length type name.
        /// </summary>
        /// <param name="type">Length type.</param>
        /// <returns>Length type name.</returns>
        [NotNull]
        public static string GetLengthTypeName(this LengthType type)
        {
            string result;

            switch (type)
            {
                case LengthType.Meters:
                {
                    result = Doc.App_MapUnitType_Meters;
                    break;
                }

                case LengthType.Feet:
                {
                    result = Doc.App_MapUnitType_Feet;
                    break;
                }

                // Only meters and feet have full names here; centimeters and inches throw,
                // although GetLengthTypeTinyName accepts them.
                default:
                {
                    throw new ParameterException(nameof(type), type);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets tiny length type name.
        /// </summary>
        /// <param name="type">Length type.</param>
        /// <returns>Tiny length type name.</returns>
        [NotNull]
        public static string GetLengthTypeTinyName(this LengthType type)
        {
            string result;

            switch (type)
            {
                case LengthType.Meters:
                {
                    result = Doc.App_MetersTiny;
                    break;
                }

                case LengthType.Centimeters:
                {
                    result = Doc.App_CentimetersTiny;
                    break;
                }

                case LengthType.Feet:
                {
                    result = Doc.App_FeetTiny;
                    break;
                }

                case LengthType.Inches:
                {
                    result = Doc.App_InchesTiny;
                    break;
                }

                default:
                {
                    throw new ParameterException(nameof(type), type);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets absorption type name.
        /// </summary>
        /// <param name="type">Length type.</param>
        /// <returns>Absorption type name.</returns>
        public static string GetAbsorptionTypeTinyName(LengthType type)
        {
            // The result is the decibel label, a slash and the tiny unit name, such as a dB per
            // meter label. Unsupported length types throw from GetLengthTypeTinyName.
            return Doc.Decibel + "/" + type.GetLengthTypeTinyName();
        }
        #endregion
    }
}
