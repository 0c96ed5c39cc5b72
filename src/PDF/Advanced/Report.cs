/*
 * Serves as the root of the export data: it stores report-level text fields and a logo, owns an
 * ordered list of zones, and computes survey-wide figures from those zones. Add is the only way a
 * zone enters the list; it sets the zone's back-reference and assigns a one-based mark from the
 * list size. StartTime, EndTime, TotalTime, SnapshotCount and PointCount scan every zone on each
 * read, so nothing is cached and the results follow later Add calls. Zones hands out the same list
 * through a read-only interface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PDF.Advanced
{
    /// <summary>
    /// Отчет с данными экспорта.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Список зон.
        /// </summary>
        private List<Zone> ReportZones = new List<Zone>();

        /// <summary>
        /// Добавляет новую зону в отчет.
        /// </summary>
        public void Add(Zone zone)
        {
            if (zone == null)
            {
                throw new ArgumentNullException(nameof(zone), Errors.ARGUMENT_IS_NULL);
            }

            // A zone with any ParentReport, this one or another, is refused, so a zone can be
            // added only once; nothing here clears ParentReport, so an attached zone cannot be
            // moved to another report.
            if (zone.ParentReport != null)
            {
                throw new ArgumentException(Errors.DESCRIPTIOR_IS_ALREADY_ADDED, nameof(zone));
            }

            // The zone is appended before its mark is computed, so Count already includes it: the
            // first zone gets "1" and the third gets "3".
            ReportZones.Add(zone);
            // The back-reference is set right after the list insert; the duplicate check above
            // relies on it being set for every zone in the list.
            zone.ParentReport = this;
            zone.Mark = ReportZones.Count.ToString();
        }

        #region Properties

        /// <summary>
        /// Имя отчета.
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Each text setter rejects only null; empty strings are accepted and replace the
                // placeholder.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Name = value;
            }
        }

        /// <summary>
        /// Описание отчета.
        /// </summary>
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Description = value;
            }
        }

        /// <summary>
        /// Лого.
        /// </summary>
        public Image Logo
        {
            get
            {
                return _Logo;
            }
            set
            {
                // Null is refused, so Logo always returns an image; until replaced, it is the
                // blank 300 by 300 bitmap created with each Report.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Logo = value;
            }
        }

        /// <summary>
        /// Имя исследователя.
        /// </summary>
        public string SurveyorsName
        {
            get
            {
                return _SurveyorsName;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _SurveyorsName = value;
            }
        }

        /// <summary>
        /// Имя компании.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return _CompanyName;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _CompanyName = value;
            }
        }

        /// <summary>
        /// Имя клиента.
        /// </summary>
        public string CustomerName
        {
            get
            {
                return _CustomerName;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _CustomerName = value;
            }
        }

        /// <summary>
        /// Место исследования.
        /// </summary>
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Location = value;
            }
        }

        /// <summary>
        /// Дата экспорта.
        /// </summary>
        public string Date
        {
            // Date is free text and is not derived from StartTime or EndTime, which come from the
            // zones.
            get
            {
                return _Date;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _Date = value;
            }
        }

        /// <summary>
        /// Имя приложения.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return _ApplicationName;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
                }

                _ApplicationName = value;
            }
        }

        /// <summary>
        /// Имя отчета.
        /// </summary>
        private string _Name = "REPORT_NAME";

        /// <summary>
        /// Описание отчета.
        /// </summary>
        private string _Description = "REPORT_DESCRIPTION";

        /// <summary>
        /// Лого.
        /// </summary>
        private Image _Logo = new Bitmap(300, 300);

        /// <summary>
        /// Имя исследователя.
        /// </summary>
        private string _SurveyorsName = "REPORT_SURVEYOR'S_NAME";

        /// <summary>
        /// Имя компании.
        /// </summary>
        private string _CompanyName = "REPORT_COMPANY_NAME";

        /// <summary>
        /// Имя клиента.
        /// </summary>
        private string _CustomerName = "REPORT_CUSTOMER_NAME";

        /// <summary>
        /// Место исследования.
        /// </summary>
        private string _Location = "REPORT_LOCATION";

        /// <summary>
        /// Дата экспорта.
        /// </summary>
        private string _Date = "EXPORT_DATE";

        /// <summary>
        /// Имя приложения.
        /// </summary>
        private string _ApplicationName = "APPLICATION_NAME";

        #endregion

        #region AdvancedProperties

        /// <summary>
        /// Начальный момент исследования.
        /// </summary>
        internal DateTime StartTime
        {
            get
            {
                // With no zones, StartTime returns MinValue and EndTime returns MaxValue, so
                // TotalTime then spans the whole DateTime range, just under 3,652,059 days,
                // instead of zero.
                if (ReportZones.Count == 0)
                {
                    return DateTime.MinValue;
                }

                // Seeding with MaxValue lets the first zone's start replace it; zones starting at
                // 10:00 and 09:30 give 09:30.
                DateTime start = DateTime.MaxValue;
                foreach (Zone value in this.ReportZones)
                {
                    if (value.StartTime < start)
                    {
                        start = value.StartTime;
                    }
                }
                return start;
            }
        }

        /// <summary>
        /// Конечный момент исследования.
        /// </summary>
        internal DateTime EndTime
        {
            get
            {
                if (ReportZones.Count == 0)
                {
                    return DateTime.MaxValue;
                }

                // Mirrors StartTime: seeded with MinValue and raised to the latest zone end, so
                // zones ending at 11:00 and 12:15 give 12:15.
                DateTime end = DateTime.MinValue;
                foreach (Zone value in this.ReportZones)
                {
                    if (end < value.EndTime)
                    {
                        end = value.EndTime;
                    }
                }
                return end;
            }
        }

        /// <summary>
        /// Полная продолжительность исследований.
        /// </summary>
        internal TimeSpan TotalTime
        {
            get
            {
                // Measures from the earliest start to the latest end, so gaps between zones count:
                // zones running 09:00 to 10:00 and 11:00 to 12:00 give 3 hours, not 2. Each read
                // makes two full passes over the zones.
                return EndTime - StartTime;
            }
        }

        /// <summary>
        /// Количество зон.
        /// </summary>
        internal int ZoneCount
        {
            get
            {
                return ReportZones.Count;
            }
        }

        /// <summary>
        /// Количество снимков.
        /// </summary>
        internal int SnapshotCount
        {
            get
            {
                if (ReportZones.Count == 0)
                {
                    // The early return for an empty list gives the same 0 the loop would produce.
                    return 0;
                }

                int sum = 0;
                foreach (Zone value in this.ReportZones)
                {
                    // Adds each zone's own SnapshotCount, so the total is only as current as each
                    // zone's count.
                    sum += value.SnapshotCount;
                }
                return sum;
            }
        }

        /// <summary>
        /// Количество точек.
        /// </summary>
        internal int PointCount
        {
            get
            {
                if (ReportZones.Count == 0)
                {
                    return 0;
                }

                int sum = 0;
                foreach (Zone value in this.ReportZones)
                {
                    // Uses the same summation over each zone's PointCount.
                    sum += value.PointCount;
                }
                return sum;
            }
        }

        /// <summary>
        /// Список зон.
        /// </summary>
        public IReadOnlyList<Zone> Zones 
        {
            get
            {
                // No copy is made: the returned view is the live list, so zones added later appear
                // in it. IReadOnlyList exposes no Add, so new zones still go through Add and get
                // their mark and parent.
                return ReportZones;
            }
        }
        #endregion
    }
}
