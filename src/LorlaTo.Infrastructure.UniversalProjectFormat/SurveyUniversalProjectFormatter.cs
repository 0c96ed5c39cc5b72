/*
 * Reads and writes survey projects stored as a zipped SQLite database with a Maps folder beside
 * it. On import, ReadProject walks the data in order: project row, aliases, zones, each zone's map
 * and snapshots, then each snapshot's data points and per-access-point results. For the Details
 * purpose it counts data points and reads their time range instead of loading them, and marks the
 * project as having deferred scan data. Export walks the same tree in reverse, inserting rows and
 * using GetLastId to link each child to its parent. UpdateProjectDetailsMetadata edits names,
 * descriptions, times and GUID in place, without rewriting scan data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using System.Threading;
using System.Data.Common;
using System.Data.SQLite;
using BaseFramework.Exceptions;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
    public class SurveyUniversalProjectFormatter : BaseUniversalProjectFormatter
    {
        private readonly SurveyNames m_Names;

        public override AppearanceType AppearanceTypeCurrent => AppearanceType.Survey;

        public override string FileExtension => ".netspu";

        public SurveyUniversalProjectFormatter(string temporary, Version version)
            : base(temporary, version, new SurveyNames())
        {
            // The cast cannot yield null here, because the constructor itself passes a new
            // SurveyNames to the base as its names object.
            m_Names = m_BaseNames as SurveyNames;
        }

        #region Reading


        /// <summary>
        /// Builds a Project from the first row of the projects table and fills it through
        /// ReadZones. It throws ProjectImportingException when the version is unsupported, when
        /// there is no project row, or when zone rows exist but none were imported. Progress is
        /// reported as 5 after the aliases, up to 95 while scan points load, and 95 at the end.
        /// </summary>
        protected override ProjectBase ReadProject(string root, SQLiteConnection connection, ProjectManagementBase management,
            Card card, CancellationToken? token, ProjectImportPurposeType purpose, IProgress<double> progress)
        {
            Project p = null;

            // With no token, the later ThrowIfCancellationRequested calls become no-ops instead of
            // needing null checks.
            CancellationToken cancel = token ?? CancellationToken.None;

            long lastId;
            long version;
            int totalPoints = 0;
            int pointsRead = 0;
            int zoneRowCount = 0;
            int importedZoneCount = 0;

            // If the projects table is missing, p stays null and the NoProjectImported exception
            // below is thrown.
            if (IsTableExists(connection, m_Names.Table_Projects))
            {
                foreach (Row row in ReadRows(connection,
                    "select * from " + m_Names.Table_Projects, CommandBehavior.Default))
                {
                    // lastId is the database key that ReadZones filters zones by. version selects
                    // how zone and snapshot times are read further down.
                    lastId = row.GetLongOrDefault(m_Names.Col_Projects_Id, 0);
                    version = row.GetLongOrDefault(m_Names.Col_Projects_Version, 0);

                    if (!IsProjectVersionSupported(version))
                        throw new ProjectImportingException(ProjectImportingErrorType.ProjectVersionUnsupported);

                    p = new Project(management as ProjectManagement, card,
                        Constraints.Naming.GetLegalFrom(row.GetStringOrDefault(m_Names.Col_Projects_Name, ""), Constraints.Naming.Rule.Project));
                    p.Description = Constraints.GetLegalDescriptionFrom(row.GetStringOrDefault(m_Names.Col_Projects_Description, ""));
                    p.Os = ParseOsType(row.GetStringOrDefault(m_Names.Col_Projects_Author, ""));
                    p.ChangingTime = row.GetDateTimeOrDefault(m_Names.Col_Projects_ChangingTime, DateTime.UtcNow);
                    // Creation time is clamped so it never exceeds the changing time. For example,
                    // a stored creation time of 12:00 and a changing time of 10:00 give a creation
                    // time of 10:00, with the kind forced to UTC.
                    p.CreationTime = new DateTime(Math.Min(row.GetDateTimeOrDefault(m_Names.Col_Projects_CreationTime, DateTime.UtcNow).Ticks, p.ChangingTime.Ticks), DateTimeKind.Utc);
                    // A missing GUID column leaves Guid.Empty, which WriteProject later turns back
                    // into an empty string.
                    p.Id = row.GetGuidOrDefault(m_Names.Col_Projects_ProjectGuid, Guid.Empty);

                    ReadProjectAliases(connection, p);

                    // In Details mode totalPoints stays 0, which switches off the per-point
                    // progress reports in ReadScanPoints.
                    if (purpose == ProjectImportPurposeType.Details)
                        p.HasDeferredScanData = true;
                    else if (IsTableExists(connection, m_Names.Table_DataPoints))
                        totalPoints = CountAllDataPoints(connection);

                    if (progress != null)
                        progress.Report(5d);

                    // pointsRead is shared by reference across every zone and snapshot, so
                    // progress grows over the whole file rather than restarting per snapshot.
                    ReadZones(connection, p, lastId, root, version, token, purpose, progress, totalPoints, ref pointsRead, out zoneRowCount, out importedZoneCount);

                    // Zones are skipped when their map cannot be resolved, so this fires when
                    // every zone row lacked a usable map. A project with no zone rows at all still
                    // imports.
                    if (0 < zoneRowCount && 0 == importedZoneCount)
                        throw new ProjectImportingException(ProjectImportingErrorType.NoZoneImported);

                    p.MarkAsCompleted();

                    if (progress != null)
                        progress.Report(95d);

                    // Only the first project row is used; any further rows are ignored.
                    break;
                }
            }

            if (p == null)
                throw new ProjectImportingException(ProjectImportingErrorType.NoProjectImported);

            // Cancellation is checked once more after the whole project has been built, so a late
            // cancel still discards the result.
            cancel.ThrowIfCancellationRequested();

            return p;
        }

        /// <summary>
        /// Loads BSSID aliases into the project's default alias storage. Rows missing a BSSID get
        /// default(Mac), and missing alias text becomes an empty string.
        /// </summary>
        private void ReadProjectAliases(SQLiteConnection connection, Project project)
        {
            if (IsTableExists(connection, m_Names.Table_Aliases))
            {
                foreach (Row row in ReadRows(connection,
                    "select * from " + m_Names.Table_Aliases, CommandBehavior.Default))
                {
                    var bssid = row.GetMacOrDefault(m_Names.Col_Aliases_Bssid, default(Mac));
                    // Alias text longer than 32 characters is cut to 32.
                    var alias = Constraints.TrimToLength(row.GetStringOrDefault(m_Names.Col_Aliases_Alias, ""), 32);
                    project.AliasStorageDefault.Set(bssid, alias);
                }
            }
        }

        /// <summary>
        /// Creates a zone for each zone row of the given project, in id order. zoneRowCount counts
        /// every row seen, while importedZoneCount counts only zones that had a map and were added.
        /// ReadProject uses the two counts to detect the case where nothing was imported.
        /// </summary>
        private void ReadZones(SQLiteConnection connection, Project project, long projectId,
            string catalog, long version, CancellationToken? token, ProjectImportPurposeType purpose, IProgress<double> progress, int totalPoints, ref int pointsRead, out int zoneRowCount, out int importedZoneCount)
        {
            zoneRowCount = 0;
            importedZoneCount = 0;

            if (IsTableExists(connection, m_Names.Table_Zones))
            {
                long dbKey;
                Zone zone;

                // projectId is the project row's database key, not its GUID. Ordering by zone id
                // keeps the zones in the order they were inserted on export.
                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2} order by {3}",
                    m_Names.Table_Zones, m_Names.Col_Zones_ProjectId, projectId, m_Names.Col_Zones_Id), CommandBehavior.Default))
                {
                    zoneRowCount++;
                    dbKey = row.GetLongOrDefault(m_Names.Col_Zones_Id, 0);
                    zone = (Zone) project.CreateZone(Constraints.Naming.GetLegalFrom(row.GetStringOrDefault(m_Names.Col_Zones_Name, ""), Constraints.Naming.Rule.Zone));
                    zone.Description= Constraints.GetLegalDescriptionFrom(row.GetStringOrDefault(m_Names.Col_Zones_Description, ""));

                    // The map must be resolved before anything else, because a zone whose map
                    // stays MapSource.Default is dropped immediately below.
                    ReadMap(connection, row.GetLongOrDefault(m_Names.Col_Zones_MapId, 0), zone, catalog);

                    // A zone without a map is skipped
                    if (ReferenceEquals(zone.Map, Core.Data.MapSource.Default))
                    {
                        // The dropped zone still counts in zoneRowCount but not in
                        // importedZoneCount. None of its snapshots or path points are read.
                        project.Zones.Remove(zone);
                        continue;
                    }

                    // Stored values are fractions that WriteZone produces by the inverse formulas.
                    // For example, a stored scale of 0.25 gives a MapScale of 25, and a stored
                    // point size of 40 gives a radius of 0.5 × 0.4 = 0.2.
                    zone.MapScale = 100.0*row.GetDoubleOrDefault(m_Names.Col_Zones_Scale, 0);
                    zone.DataPointRadius=0.5*(row.GetDoubleOrDefault(m_Names.Col_Zones_DataPointSize, 0)/100.0);
                    // A missing map GUID gets a fresh random GUID, while a missing zone GUID stays
                    // Guid.Empty.
                    zone.MapId = row.GetGuidOrDefault(m_Names.Col_Zones_MapGuid, Guid.NewGuid());
                    zone.Id = row.GetGuidOrDefault(m_Names.Col_Zones_ZoneGuid, default(Guid));

                    // Snapshots are read before the zone times are set, because for versions below
                    // 6 the zone times are derived from them.
                    ReadSnapshots(connection, zone, dbKey, version, token, purpose, progress, totalPoints, ref pointsRead);
                    ReadPathPoints(connection, zone, dbKey);

                    // From version 6 zones store their own times. Older files take the earliest
                    // snapshot creation time and the latest snapshot change time, and fall back to
                    // the project's times when the zone has no snapshots.
                    if (6 <= version)
                    {
                        zone.CreationTime = row.GetDateTimeOrDefault(m_Names.Col_Zones_CreationTime, DateTime.UtcNow);
                        zone.ChangingTime = row.GetDateTimeOrDefault(m_Names.Col_Zones_ChangingTime, zone.CreationTime);
                    }
                    else if (0 < zone.Snapshots.Count)
                    {
                        zone.CreationTime = zone.Snapshots.Min(s => s.CreationTime);
                        zone.ChangingTime = zone.Snapshots.Max(s => s.ChangingTime);
                    }
                    else
                    {
                        zone.CreationTime = project.CreationTime;
                        zone.ChangingTime = project.ChangingTime;
                    }

                    // The zone is added only after it is completely filled and marked completed.
                    zone.MarkAsCompleted();
                    project.Zones.Add(zone);
                    importedZoneCount++;
                }
            }
        }

        /// <summary>
        /// Resolves the first map row with the given id to a map source built from the PNG file and
        /// the original-format file under the archive's Maps folder. If there is no maps table or
        /// no matching row, zone.Map is left as it was.
        /// </summary>
        private void ReadMap(SQLiteConnection connection, long mapId, Zone zone, string catalog)
        {
            if (IsTableExists(connection, m_Names.Table_Maps))
            {
                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}",
                    m_Names.Table_Maps, m_Names.Col_Maps_Id, mapId), CommandBehavior.Default))
                {
                    var maps = Path.Combine(catalog, "Maps");
                    // File names from the database are Unicode-normalized and then confined to the
                    // Maps folder by CombineWithinFolder before any file access.
                    var png = CombineWithinFolder(maps, row.GetStringOrDefault(m_Names.Col_Maps_PngFormat, "").Normalize());
                    var orig = CombineWithinFolder(maps, row.GetStringOrDefault(m_Names.Col_Maps_OriginalFormat, "").Normalize());

                    zone.Map = GetMapSourceOrDefault(png, orig);

                    break;
                }
            }
        }

        /// <summary>
        /// Joins folder and name, but returns the folder itself whenever the resolved full path
        /// would leave the folder. For example, with folder root/Maps, the name a.png gives
        /// root/Maps/a.png, while ../x.png resolves outside the folder and yields root/Maps.
        /// </summary>
        private static string CombineWithinFolder(string folder, string name)
        {
            var path = Path.Combine(folder, name);
            // A single trailing separator is forced onto the base, so a sibling such as
            // root/MapsOld does not pass the prefix test. An empty name also fails the test and
            // falls back to the folder.
            var baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;

            // The prefix comparison ignores case, and the unresolved combined path is what gets
            // returned.
            return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase) ? path : folder;
        }

        /// <summary>
        /// Rebuilds a zone's cuttings from path points grouped by path number, which WriteZone
        /// assigns 0, 1, 2, … per cutting. Within each path, points keep the order the query
        /// returns them.
        /// </summary>
        private void ReadPathPoints(SQLiteConnection connection, Zone zone, long zoneId)
        {
            if (IsTableExists(connection, m_Names.Table_PathPoints))
            {
                var pts = new Dictionary<long, List<Core.Heatmaps.Shapes.Point>>();

                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}",
                    m_Names.Table_PathPoints, m_Names.Col_PathPoints_ZoneId, zoneId), CommandBehavior.Default))
                {
                    double x = row.GetDoubleOrDefault(m_Names.Col_PathPoints_X, 0);
                    double y = row.GetDoubleOrDefault(m_Names.Col_PathPoints_Y, 0);
                    // The path number is cast to int before being used as the dictionary key.
                    var pathNum = (int)row.GetLongOrDefault(m_Names.Col_PathPoints_PathNum, 0);
                    if (pts.TryGetValue(pathNum, out var list))
                    {
                        list.Add(new Core.Heatmaps.Shapes.Point(x, y));
                    }
                    else
                    {
                        list = new List<Core.Heatmaps.Shapes.Point>();
                        pts.Add(pathNum, list);
                        list.Add(new Core.Heatmaps.Shapes.Point(x, y));
                    }
                }

                // Groups with fewer than three points are discarded, so a one- or two-point path
                // never becomes a Cutting.
                foreach (List<Core.Heatmaps.Shapes.Point> list in pts.Values)
                    if (3 <= list.Count)
                        zone.Cuttings.Add(new Cutting(list));
            }
        }

        /// <summary>
        /// Creates each snapshot of a zone in id order. In Details mode it records only the data
        /// point count and the survey time interval; otherwise it loads data points and all
        /// per-snapshot tables. Snapshot times are then set according to the file version.
        /// </summary>
        private void ReadSnapshots(SQLiteConnection connection, Zone zone, long zoneId, long version,
            CancellationToken? token, ProjectImportPurposeType purpose, IProgress<double> progress, int totalPoints, ref int pointsRead)
        {
            Snapshot snapshot;
            long dbKey;
            var skipDataPoints = purpose == ProjectImportPurposeType.Details;
            int dataPointCount;
            DateTime deferredBegin;
            DateTime deferredEnd;

            var cancel = token ?? CancellationToken.None;

            if (IsTableExists(connection, m_Names.Table_Snapshots))
            {
                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2} order by {3}",
                    m_Names.Table_Snapshots, m_Names.Col_Snapshots_ZoneId, zoneId, m_Names.Col_Snapshots_Id), CommandBehavior.Default))
                {
                    dbKey = row.GetLongOrDefault(m_Names.Col_Snapshots_Id, 0);
                    snapshot = (Snapshot) zone.CreateSnapshot(Constraints.Naming.GetLegalFrom(row.GetStringOrDefault(m_Names.Col_Snapshots_Name, ""), Constraints.Naming.Rule.Snapshot));
                    snapshot.Description = Constraints.GetLegalDescriptionFrom(row.GetStringOrDefault(m_Names.Col_Snapshots_Description, ""));
                    snapshot.IsMerged = row.GetBooleanOrDefault(m_Names.Col_Snapshots_IsMerged, false);
                    snapshot.Id = row.GetGuidOrDefault(m_Names.Col_Snapshots_SnapshotGuid, default(Guid));

                    // The deferred branch issues count and min/max time queries per snapshot
                    // instead of loading points, and flags the owning project so that WriteProject
                    // refuses to export it.
                    if (skipDataPoints)
                    {
                        dataPointCount = CountDataPoints(connection, dbKey);
                        snapshot.SetDeferredDataPointCount(dataPointCount);
                        // The interval is set only when both the earliest and the latest non-null
                        // time could be read.
                        if (TryReadDataPointInterval(connection, dbKey, out deferredBegin, out deferredEnd))
                            snapshot.SetDeferredSurveyInterval(deferredBegin, deferredEnd);
                        zone.Parent.HasDeferredScanData = true;
                    }
                    else
                    {
                        // Data points are scaled by the zone's MapScale, which ReadZones has
                        // already set at this point.
                        ReadScanPoints(connection, snapshot, dbKey, zone.MapScale, cancel, progress, totalPoints, ref pointsRead);
                        ReadCheckedAccessPoints(connection, snapshot, dbKey);
                        // This call keeps only positions whose BSSID appears in
                        // snapshot.AccessPointDescriptions, and it runs after the scan points have
                        // been loaded.
                        ReadAccessPointCustomPositions(connection, snapshot, dbKey, zone.MapScale);
                        ReadHiddenSsids(connection, snapshot, dbKey);
                        ReadActiveScanSsids(connection, snapshot, dbKey);
                        ReadAccessPointGroups(connection, snapshot, dbKey);
                    }

                    // For version >=6 times come from the database
                    if (6 <= version)
                    {
                        snapshot.CreationTime = row.GetDateTimeOrDefault(m_Names.Col_Snapshots_CreationTime, DateTime.UtcNow);
                        // A missing changing time falls back to the creation time just read, not
                        // to the current time.
                        snapshot.ChangingTime = row.GetDateTimeOrDefault(m_Names.Col_Snapshots_ChangingTime, snapshot.CreationTime);
                    }
                    // For version < 6 use single time field for both purposes
                    else
                    {
                        // Files older than version 6 keep a single time column named literally
                        // "Time", which is outside the SurveyNames set.
                        snapshot.CreationTime = row.GetDateTimeOrDefault("Time", DateTime.UtcNow);
                        snapshot.ChangingTime = snapshot.CreationTime;
                    }

                    snapshot.MarkAsCompleted();
                    zone.Snapshots.Add(snapshot);
                    // Cancellation is checked after each snapshot is completed and added, so an
                    // aborted read never leaves a half-filled snapshot in the zone.
                    cancel.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// Counts every row in the data points table, used as the progress denominator. Unlike
        /// CountDataPoints it does not check that the table exists; ReadProject checks that before
        /// calling it.
        /// </summary>
        private int CountAllDataPoints(SQLiteConnection connection)
        {
            int count = 0;
            var countCommand = new SQLiteCommand("select count(*) from " + m_Names.Table_DataPoints)
            {
                Connection = connection
            };
            object result = countCommand.ExecuteScalar();
            // A null or DBNull scalar counts as 0. Otherwise the count is converted to int.
            if (result != null && result != DBNull.Value)
                count = Convert.ToInt32(result);
            return count;
        }

        /// <summary>
        /// Counts one snapshot's data points. It returns 0 when the table is missing or the scalar
        /// is null.
        /// </summary>
        private int CountDataPoints(SQLiteConnection connection, long snapshotId)
        {
            int count = 0;

            if (IsTableExists(connection, m_Names.Table_DataPoints))
            {
                var countCommand = new SQLiteCommand(string.Format("select count(*) from {0} where {1}={2}",
                    m_Names.Table_DataPoints, m_Names.Col_DataPoints_SnapshotId, snapshotId))
                {
                    Connection = connection
                };

                object result = countCommand.ExecuteScalar();
                if (result != null && result != DBNull.Value)
                    count = Convert.ToInt32(result);
            }

            return count;
        }

        /// <summary>
        /// Returns the earliest and latest non-null creation times of a snapshot's data points. The
        /// &amp;&amp; means the latest time is queried only if the earliest succeeded, and both
        /// outs stay default when it returns false.
        /// </summary>
        private bool TryReadDataPointInterval(SQLiteConnection connection, long snapshotId, out DateTime begin, out DateTime end)
        {
            begin = default(DateTime);
            end = default(DateTime);

            var result = false;

            if (IsTableExists(connection, m_Names.Table_DataPoints))
                result = TryReadOrderedDataPointTime(connection, snapshotId, false, out begin)
                    && TryReadOrderedDataPointTime(connection, snapshotId, true, out end);

            return result;
        }

        /// <summary>
        /// Runs a single-row query ordered by the creation time column, ascending for the earliest
        /// value or descending when latest is true. NULL times are excluded in SQL and again by the
        /// IsDBNull check.
        /// </summary>
        private bool TryReadOrderedDataPointTime(SQLiteConnection connection, long snapshotId, bool latest, out DateTime time)
        {
            time = default(DateTime);

            var result = false;
            var column = m_Names.Col_DataPoints_CreationTime;
            using (var command = new SQLiteCommand(latest
                ? string.Format("select {0} from {1} where {2}={3} and {4} is not null order by {5} desc limit 1",
                    column, m_Names.Table_DataPoints, m_Names.Col_DataPoints_SnapshotId, snapshotId, column, column)
                : string.Format("select {0} from {1} where {2}={3} and {4} is not null order by {5} limit 1",
                    column, m_Names.Table_DataPoints, m_Names.Col_DataPoints_SnapshotId, snapshotId, column, column)))
            {
                command.Connection = connection;

                using (var reader = command.ExecuteReader())
                {
                    // An empty result, or a value that is neither a DateTime nor a string
                    // parseable in TIME_FORMAT, leaves result false.
                    if (reader.Read() && !reader.IsDBNull(0))
                        result = TryReadUtcDateTime(reader.GetValue(0), out time);
                }
            }

            return result;
        }

        /// <summary>
        /// Accepts a value the SQLite provider returned either as a DateTime or as text in
        /// TIME_FORMAT. In both cases the kind is relabeled UTC without shifting the clock value.
        /// Any other type returns false.
        /// </summary>
        private static bool TryReadUtcDateTime(object value, out DateTime time)
        {
            time = default(DateTime);

            var result = false;

            if (value is DateTime dateTime)
            {
                time = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
                result = true;
            }
            else if (value is string text
                && DateTime.TryParseExact(text, TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out time))
            {
                time = DateTime.SpecifyKind(time, DateTimeKind.Utc);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Loads a snapshot's data points inside a data point transaction on the snapshot. Each
        /// point's position is scaled from stored units by multiplying by scale, and its scan
        /// result is read per point. After every point it updates shared progress and checks for
        /// cancellation.
        /// </summary>
        private void ReadScanPoints(SQLiteConnection connection, Snapshot snapshot, long snapshotId, double scale,
            CancellationToken token, IProgress<double> progress, int totalPoints, ref int pointsRead)
        {
            if (IsTableExists(connection, m_Names.Table_DataPoints))
            {
                snapshot.BeginDataPointTransaction();

                Core.Scan.ScanResult scanResult;
                DateTime creationTime;
                double cx;
                double cy;
                long dbPointKey;
                int route;
                // -1 means no offset has been taken yet. The first row's route number becomes the
                // offset.
                var routeOffset = -1;

                // Rows are ordered by route number, so the first row carries the smallest route
                // number and rebasing starts the routes at 0.
                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2} order by {3}",
                    m_Names.Table_DataPoints, m_Names.Col_DataPoints_SnapshotId, snapshotId, m_Names.Col_DataPoints_RouteNumber), CommandBehavior.Default))
                {
                    dbPointKey = row.GetLongOrDefault(m_Names.Col_DataPoints_Id, 0);
                    route = (int) row.GetLongOrDefault(m_Names.Col_DataPoints_RouteNumber, 0);
                    creationTime = row.GetDateTimeOrDefault(m_Names.Col_DataPoints_CreationTime, DateTime.UtcNow);
                    cx = row.GetDoubleOrDefault(m_Names.Col_DataPoints_X, 0)*scale;
                    cy = row.GetDoubleOrDefault(m_Names.Col_DataPoints_Y, 0)*scale;

                    scanResult = ReadScanResult(connection, dbPointKey);

                    if (routeOffset == -1)
                        routeOffset = route;

                    // Routes are rebased to the first route seen. For example, stored routes 3, 3,
                    // 4 become 0, 0, 1.
                    snapshot.DataPoints.Add(new DataPoint(snapshot, route - routeOffset, new Core.Heatmaps.Shapes.Point(cx, cy), creationTime, scanResult));

                    pointsRead++;

                    // Progress scales linearly to 95 and is capped there. For example, after 500
                    // of 1000 points it reports 47.5.
                    if (0 < totalPoints && progress != null)
                        progress.Report(Math.Min(95d, 95d * pointsRead / totalPoints));

                    token.ThrowIfCancellationRequested();
                }

                // The transaction is closed after all rows, passing the same token.
                snapshot.EndDataPointTransaction(token, null, false);
            }
        }

        /// <summary>
        /// Builds a frozen ScanResult for one data point. Passive results come from the access
        /// point snapshot table, keyed by BSSID. Active measurements from the second table are
        /// merged only into BSSIDs already present; rows for unknown BSSIDs are ignored.
        /// </summary>
        private Core.Scan.ScanResult ReadScanResult(SQLiteConnection connection, long dataPointId)
        {
            var scanResult = new Core.Scan.ScanResult();

            Core.Scan.AccessPointScanResult ap;

            if (IsTableExists(connection, m_Names.Table_AccessPointSnapshots))
            {
                Mac bssid;
                int chanBase;
                int chanPrimary;
                int chanWidth;
                int chanBand;

                SecurityType st;

                // Columns missing from a row fall back to the supplied defaults: no channel, band
                // -1, empty SSID, and parameter defaults for RSSI and noise.
                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}", m_Names.Table_AccessPointSnapshots,
                    m_Names.Col_AccessPointSnapshots_DataPointId, dataPointId), CommandBehavior.KeyInfo))
                {
                    bssid = row.GetMacOrDefault(m_Names.Col_AccessPointSnapshots_Bssid, default(Mac));

                    ap = new Core.Scan.AccessPointScanResult(bssid);
                    ap.Ssid = row.GetStringOrDefault(m_Names.Col_AccessPointSnapshots_Ssid, "");
                    // Only a stored value equal to the numeric value of Infrastructure gives
                    // Infrastructure. Every other value, including a missing column read as 0,
                    // gives AdHoc.
                    ap.Type = (long) AccessPointType.Infrastructure == row.GetLongOrDefault(m_Names.Col_AccessPointSnapshots_Type, 0)
                        ? AccessPointType.Infrastructure
                        : AccessPointType.AdHoc;
                    // The ChannelPrimary column feeds the base value and the ChannelCenter column
                    // feeds the primary value. WriteDataPoint writes BaseNumber and PrimaryNumber
                    // into those same two columns.
                    chanBase = (int) row.GetLongOrDefault(m_Names.Col_AccessPointSnapshots_ChannelPrimary, 0);
                    chanPrimary = (int) row.GetLongOrDefault(m_Names.Col_AccessPointSnapshots_ChannelCenter, 0);
                    chanWidth = ParseChannelWidth(row.GetStringOrDefault(m_Names.Col_AccessPointSnapshots_ChannelWidth, ""));
                    chanBand = (int) row.GetLongOrDefault(m_Names.Col_AccessPointSnapshots_WiFiBand, -1);
                    ap.Channel = GetChannel(chanBase, chanPrimary, chanBand);
                    ap.PhyTypes = ParsePhyTypes(row.GetStringOrDefault(m_Names.Col_AccessPointSnapshots_PhyTypes, ""));
                    // Security text that SecurityTypeHelpers cannot parse becomes
                    // SecurityType.Unknown.
                    ap.SecurityTypes = SecurityTypeHelpers.TryParse(row.GetStringOrDefault(m_Names.Col_AccessPointSnapshots_Security, ""), out st)
                            ? st : SecurityType.Unknown;
                    ap.Rssi = row.GetDoubleOrDefault(m_Names.Col_AccessPointSnapshots_Rssi,
                        AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi));
                    ap.Noise = row.GetDoubleOrDefault(m_Names.Col_AccessPointSnapshots_Noise,
                        AccessPointParameters.GetDefaultValue(AccessPointParameterType.Noise));

                    ap.IeData = row.GetBlobOrDefault(m_Names.Col_AccessPointSnapshots_IeData, null);

                    // Entries are keyed by BSSID, so the active scan rows below find their target
                    // through this registry.
                    scanResult.Registry.Set(ap.Bssid, ap);
                }
            }

            if (IsTableExists(connection, m_Names.Table_ActiveScanResults))
            {
                Mac bssid;

                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}", m_Names.Table_ActiveScanResults,
                    m_Names.Col_ActiveScanResults_DataPointId, dataPointId), CommandBehavior.KeyInfo))
                {
                    bssid = row.GetMacOrDefault(m_Names.Col_ActiveScanResults_Bssid, default(Mac));

                    if (scanResult.Registry.TryGetValue(bssid, out ap))
                    {
                        ap.Transmit = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_Transmit,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.Transmit));
                        ap.HttpDownload = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_Download,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.Download));
                        ap.HttpUpload = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_Upload,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.Upload));
                        ap.IperfTcpDownload = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_IperfTcpDownload,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpDownload));
                        ap.IperfTcpUpload = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_IperfTcpUpload,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpUpload));
                        ap.IperfUdpDownloadLimit = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_IperfUdpDownloadLimit,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload));
                        ap.IperfUdpDownload = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_IperfUdpDownload,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload));
                        ap.IperfUdpUploadLimit = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_IperfUdpUploadLimit,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload));
                        ap.IperfUdpUpload = row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_IperfUdpUpload,
                            AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload));
                        // Jitter is stored divided by 1000 and scaled back up here. For example, a
                        // stored 0.005 reads as 5. The default is pre-divided by 1000, so a
                        // missing value comes back as the parameter default.
                        ap.IperfUdpJitter = 1000*row.GetDoubleOrDefault(m_Names.Col_ActiveScanResults_IperfUdpJitter,
                            0.001*AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpJitter));
                    }
                }
            }

            // Frozen only after both tables have been applied.
            scanResult.Freeze();

            return scanResult;
        }

        /// <summary>
        /// Adds every checked BSSID of the snapshot. Rows without a BSSID add default(Mac).
        /// </summary>
        private void ReadCheckedAccessPoints(SQLiteConnection connection, Snapshot snapshot, long snapshotId)
        {
            if (IsTableExists(connection, m_Names.Table_CheckedAccessPoints))
            {
                Mac bssid;

                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}", m_Names.Table_CheckedAccessPoints,
                    m_Names.Col_CheckedAccessPoints_SnapshotId, snapshotId), CommandBehavior.Default))
                {
                    bssid = row.GetMacOrDefault(m_Names.Col_CheckedAccessPoints_Bssid, default(Mac));
                    snapshot.CheckedBssids.Add(bssid);
                }
            }
        }

        /// <summary>
        /// Reads custom access point positions and scales them by the zone's MapScale, the same way
        /// as data points. A position is kept only if its BSSID is in AccessPointDescriptions. With
        /// duplicate BSSID rows, the last row read wins.
        /// </summary>
        private void ReadAccessPointCustomPositions(SQLiteConnection connection, Snapshot snapshot, long snapshotId, double scale)
        {
            if (IsTableExists(connection, m_Names.Table_AccessPointCustomPositions))
            {
                Mac bssid;
                Core.Heatmaps.Shapes.Point pos;
                double x, y;

                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}", m_Names.Table_AccessPointCustomPositions,
                    m_Names.Col_AccessPointCustomPositions_SnapshotId, snapshotId), CommandBehavior.Default))
                {
                    bssid = row.GetMacOrDefault(m_Names.Col_AccessPointCustomPositions_Bssid, default(Mac));
                    x = row.GetDoubleOrDefault(m_Names.Col_AccessPointCustomPositions_X, 0) * scale;
                    y = row.GetDoubleOrDefault(m_Names.Col_AccessPointCustomPositions_Y, 0) * scale;

                    pos = new Core.Heatmaps.Shapes.Point(x, y);
                    if (snapshot.AccessPointDescriptions.ContainsKey(bssid))
                    {
                        if (snapshot.CustomPositions.ContainsKey(bssid))
                            snapshot.CustomPositions[bssid] = pos;
                        else
                            snapshot.CustomPositions.Add(bssid, pos);
                    }
                }
            }
        }

        /// <summary>
        /// Adds hidden SSIDs as stored; a missing value is added as null.
        /// </summary>
        private void ReadHiddenSsids(SQLiteConnection connection, Snapshot snapshot, long snapshotId)
        {
            if (IsTableExists(connection, m_Names.Table_HiddenNetworks))
            {
                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}", m_Names.Table_HiddenNetworks,
                    m_Names.Col_HiddenNetworks_SnapshotId, snapshotId), CommandBehavior.Default))
                {
                    string ssid = row.GetStringOrDefault(m_Names.Col_HiddenNetworks_Ssid, null);
                    snapshot.HiddenSsids.Add(ssid);
                }
            }
        }

        /// <summary>
        /// Restores the snapshot's active scan target from its SSID rows. Exactly one row with a
        /// null SSID is how WriteSnapshot encodes ForCurrent. Any other list, including an empty
        /// one, goes to TryCreateForSelected.
        /// </summary>
        private void ReadActiveScanSsids(SQLiteConnection connection, Snapshot snapshot, long snapshotId)
        {
            var ssids = new List<string>();
            if (IsTableExists(connection, m_Names.Table_ActiveScanNetworks))
            {
                string ssid;

                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}",
                    m_Names.Table_ActiveScanNetworks, m_Names.Col_ActiveScanNetworks_SnapshotId, snapshotId), CommandBehavior.Default))
                {
                    ssid = row.GetStringOrDefault(m_Names.Col_ActiveScanNetworks_Ssid, null);
                    ssids.Add(ssid);
                }
            }

            snapshot.ActiveScanTargetCurrent = ssids.Count == 1 && ssids[0] == null
                ? Core.Scan.ActiveScanTarget.ForCurrent
                : Core.Scan.ActiveScanTarget.TryCreateForSelected(ssids);
        }

        /// <summary>
        /// Creates each access point group with its name legalized under the Common rule. Its BSSID
        /// elements are loaded before the group is marked completed and added.
        /// </summary>
        private void ReadAccessPointGroups(SQLiteConnection connection, Snapshot snapshot, long snapshotId)
        {
            if (IsTableExists(connection, m_Names.Table_AccessPointGroups))
            {
                AccessPointGroup gr;
                long dbKey;

                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}", m_Names.Table_AccessPointGroups,
                    m_Names.Col_AccessPointGroups_SnapshotId, snapshotId), CommandBehavior.Default))
                {
                    dbKey = row.GetLongOrDefault(m_Names.Col_AccessPointGroups_Id, 0);
                    // The group's database key links the element rows, so it is read before
                    // creating the group object.
                    gr = snapshot.CreateAccessPointGroup(Constraints.Naming.GetLegalFrom(row.GetStringOrDefault(m_Names.Col_AccessPointGroups_Name, ""), Constraints.Naming.Rule.Common));

                    ReadAccessPointGroupElements(connection, gr, dbKey);

                    gr.MarkAsCompleted();
                    snapshot.AccessPointGroups.Add(gr);
                }
            }
        }

        /// <summary>
        /// Adds every BSSID listed for one group, keyed by the group's database id.
        /// </summary>
        private void ReadAccessPointGroupElements(SQLiteConnection connection, AccessPointGroup group, long groupId)
        {
            if (IsTableExists(connection, m_Names.Table_AccessPointGroupElements))
            {
                Mac bssid;

                foreach (Row row in ReadRows(connection, string.Format("select * from {0} where {1}={2}", m_Names.Table_AccessPointGroupElements,
                    m_Names.Col_AccessPointGroupElements_GroupId, groupId), CommandBehavior.Default))
                {
                    bssid = row.GetMacOrDefault(m_Names.Col_AccessPointGroupElements_Bssid, default(Mac));

                    group.Bssids.Add(bssid);
                }
            }
        }


        /// <summary>
        /// Maps a stored width token to MHz. MHZ_80_PLUS is treated as 160, and any unknown or
        /// empty token gives 20.
        /// </summary>
        private int ParseChannelWidth(string value)
        {
            switch (value)
            {
                case "MHZ_20": return 20;
                case "MHZ_40": return 40;
                case "MHZ_80": return 80;
                case "MHZ_160":
                case "MHZ_80_PLUS": return 160;
                case "MHZ_320": return 320;
                default: return 20;
            }
        }

        /// <summary>
        /// Builds a Channel from two stored values, each either a frequency (1000 or more) or a
        /// channel number. If either value cannot be resolved to a nonzero frequency, the result is
        /// Channel.Default.
        /// </summary>
        private Channel GetChannel(int baseFrequency, int primaryFrequency, int wifiband = -1)
        {
            // A zero primary value falls back to the base value, so single-value rows still
            // produce a channel.
            if (primaryFrequency == 0) primaryFrequency = baseFrequency;

            double s = 0, p = 0;
            BandType bandType, band;
            // The band codes 0, 1 and 2 match Encode(BandType) on the write side. Anything else,
            // including the -1 default, is Unknown.
            band = wifiband switch
            {
                0 => BandType.Band24,
                1 => BandType.Band5,
                2 => BandType.Band6,
                _ => BandType.Unknown
            };

            bandType = band;
            // Values of 1000 or more are used directly. For smaller values, an unknown band first
            // tries the legacy number conversion. The banded conversion runs only when the band is
            // known or the legacy conversion failed. For example, 36 with band code 1 goes through
            // TryConvertNumberToFrequency(36, Band5).
            if (1000 <= baseFrequency)
                s = baseFrequency;
            else if (band != BandType.Unknown
                     || !Channel.TryConvertLegacyNumberToFrequency(baseFrequency, out s))
                if (!Channel.TryConvertNumberToFrequency(baseFrequency, bandType, out s))
                    s = 0;

            // Same resolution rules as for the base value, applied to the primary value.
            if (1000 <= primaryFrequency)
                p = primaryFrequency;
            else if (band != BandType.Unknown
                     || !Channel.TryConvertLegacyNumberToFrequency(primaryFrequency, out p))
                if (!Channel.TryConvertNumberToFrequency(primaryFrequency, bandType, out p))
                    p = 0;

            if (s == 0 || p == 0)
                return Channel.Default;

            return new Channel(s, p);
        }

        #endregion Reading

        #region Writing Methods

        /// <summary>
        /// Inserts the project row, its aliases and then every zone subtree. Map image bytes are
        /// collected into assets under Maps/ paths for the caller to pack beside the database. It
        /// returns null.
        /// </summary>
        protected override object WriteProject(SQLiteConnection connection, ProjectBase project, IDictionary<string, byte[]> assets, CancellationToken? token)
        {
            // Deferred projects lack their data points in memory, so exporting one would write
            // empty snapshots. The only allowed path for them is the metadata update.
            if (project.HasDeferredScanData)
                throw new RuntimeException("Cannot export a project with deferred scan data. Use UpdateProjectDetailsMetadata instead.");

            Dictionary<string, object> item;
            string table;

            table = m_Names.Table_Projects;
            // GUIDs are written in uppercase D format, and Guid.Empty becomes an empty string,
            // which ReadProject turns back into Guid.Empty.
            item = new Dictionary<string, object>
            {
                {m_Names.Col_Projects_Name, project.Name},
                {m_Names.Col_Projects_Description, project.Description},
                {m_Names.Col_Projects_Version, GetEmptyDatabaseVersion().ToString()},
                {m_Names.Col_Projects_Author, "LorlaTo for Windows"},
                {m_Names.Col_Projects_Os, "Windows"},
                {m_Names.Col_Projects_AppVersion, m_AppVersion.ToString(4)},
                { m_Names.Col_Projects_CreationTime, project.CreationTime.ToString(TIME_FORMAT) },
                { m_Names.Col_Projects_ChangingTime, project.ChangingTime.ToString(TIME_FORMAT) },
                { m_Names.Col_Projects_ProjectGuid, project.Id != default(Guid) ? project.Id.ToString("D").ToUpper() : string.Empty }
            };
            WriteRow(connection, table, item);
            // The project row's key becomes each zone's project id, and ReadZones filters zones by
            // it.
            long projectDbKey = GetLastId(connection);
            // Aliases are written as project-wide rows with a null snapshot id.
            foreach (KeyValuePair<Mac, string> alias in ((Project)project).AliasStorageDefault)
            {
                table = m_Names.Table_Aliases;
                item = new Dictionary<string, object>
                {
                    {m_Names.Col_Aliases_Bssid, alias.Key.ToString()},
                    {m_Names.Col_Aliases_Alias, alias.Value},
                    {m_Names.Col_Aliases_SnapshotId, null}
                };
                WriteRow(connection, table, item);
            }
            foreach (Zone zone in project.Zones)
                WriteZone(connection, zone, projectDbKey, assets, token);

            return null;
        }

        /// <summary>
        /// Writes a zone's map images and map row, then the zone row, its snapshots and its
        /// cuttings. Each child row stores the key GetLastId returned after its parent insert.
        /// </summary>
        private void WriteZone(SQLiteConnection connection, Zone zone, long projectDbKey, IDictionary<string, byte[]> assets, CancellationToken? token)
        {
            long zoneDbKey;
            long snapshotDbKey;
            string table;
            Dictionary<string, object> item;
            int pathNum;

            // Asset keys use the same Maps folder that ReadMap reads from.
            if (TryGetOrRestoreImageBytes(zone.Name, zone.Map.Png, zone.Map.Image,
                out string pngFileName, out byte[] pngData))
                assets[Path.Combine("Maps", pngFileName)] = pngData;

            if (TryGetOrRestoreImageBytes(zone.Name, zone.Map.Orig, zone.Map.Image,
                out string origFileName, out byte[] origData))
                assets[Path.Combine("Maps", origFileName)] = origData;

            table = m_Names.Table_Maps;
            item = new Dictionary<string, object>
            {
                {m_Names.Col_Maps_OriginalFormat, origFileName},
                {m_Names.Col_Maps_PngFormat, pngFileName}
            };
            WriteRow(connection, table, item);

            // This key is the map row's id, and it is written into the zone's map id column.
            zoneDbKey = GetLastId(connection);

            table = m_Names.Table_Zones;
            // Scale and point size are written with the inverse of ReadZones' formulas. For
            // example, a MapScale of 25 gives 0.25, and a radius of 0.2 gives 40.
            item = new Dictionary<string, object>
            {
                {m_Names.Col_Zones_Name, zone.Name},
                {m_Names.Col_Zones_Description, zone.Description},
                {m_Names.Col_Zones_MapId, zoneDbKey.ToString()},
                {m_Names.Col_Zones_Scale, (zone.MapScale /100.0).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                {m_Names.Col_Zones_DataPointSize, (200.0 * zone.DataPointRadius).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                {m_Names.Col_Zones_MapGuid, zone.MapId.ToString("D").ToUpper()},
                { m_Names.Col_Zones_ZoneGuid, zone.Id != default(Guid) ? zone.Id.ToString("D").ToUpper() : string.Empty },
                {m_Names.Col_Zones_ProjectId, projectDbKey.ToString()},
                { m_Names.Col_Zones_CreationTime, zone.CreationTime.ToString(TIME_FORMAT) },
                { m_Names.Col_Zones_ChangingTime, zone.ChangingTime.ToString(TIME_FORMAT) }
            };
            WriteRow(connection, table, item);
            
            // This key is the zone row's id. It is passed to WriteSnapshot as the zone id and to
            // WritePathPoint as the path point zone id.
            snapshotDbKey = GetLastId(connection);

            foreach (Snapshot s in zone.Snapshots)
                WriteSnapshot(connection, s, snapshotDbKey, zone.MapScale, token);

            // Each cutting gets the next path number, starting at 0. ReadPathPoints regroups
            // points by this number.
            pathNum = 0;
            foreach (Cutting cut in zone.Cuttings)
            {
                foreach (Core.Heatmaps.Shapes.Point pt in cut.Points)
                    WritePathPoint(connection, pt, snapshotDbKey, pathNum);
                pathNum++;
            }
        }

        /// <summary>
        /// Inserts one path point with unscaled coordinates; ReadPathPoints does not rescale them
        /// either.
        /// </summary>
        private void WritePathPoint(SQLiteConnection connection, Core.Heatmaps.Shapes.Point point, long z, int pathNum)
        {
            var table = m_Names.Table_PathPoints;
            var item = new Dictionary<string, object>
            {
                {m_Names.Col_PathPoints_X, point.X.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                {m_Names.Col_PathPoints_Y, point.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                {m_Names.Col_PathPoints_PathNum, pathNum.ToString()},
                {m_Names.Col_PathPoints_ZoneId, z.ToString()}
            };
            WriteRow(connection, table, item);
        }

        /// <summary>
        /// Writes one snapshot row and then its dependent rows, all keyed by the new snapshot id.
        /// Cancellation is checked only after the whole snapshot has been written.
        /// </summary>
        private void WriteSnapshot(SQLiteConnection connection, Snapshot snapshot, long z, double scale, CancellationToken? token)
        {
            Dictionary<string, object> item;
            string table;
            long snapshotDbKey;
            long gDbKey;

            table = m_Names.Table_Snapshots;
            item = new Dictionary<string, object>
            {
                {m_Names.Col_Snapshots_Name, snapshot.Name},
                {m_Names.Col_Snapshots_Description, snapshot.Description},
                { m_Names.Col_Snapshots_CreationTime, snapshot.CreationTime.ToString(TIME_FORMAT) },
                { m_Names.Col_Snapshots_ChangingTime, snapshot.ChangingTime.ToString(TIME_FORMAT) },
                { m_Names.Col_Snapshots_IsMerged, Convert.ToInt32(snapshot.IsMerged).ToString()},
                { m_Names.Col_Snapshots_SnapshotGuid, snapshot.Id != default(Guid) ? snapshot.Id.ToString("D").ToUpper() : string.Empty },
                {m_Names.Col_Snapshots_ZoneId, z.ToString()}
            };
            WriteRow(connection, table, item);
            // Every table written below uses this key.
            snapshotDbKey = GetLastId(connection);

            foreach (string ssid in snapshot.HiddenSsids)
            {
                table = m_Names.Table_HiddenNetworks;
                item = new Dictionary<string, object>
                {
                    {m_Names.Col_HiddenNetworks_SnapshotId, snapshotDbKey.ToString()},
                    {m_Names.Col_HiddenNetworks_Ssid, ssid},
                };
                WriteRow(connection, table, item);
            }

            // A ForSelected target writes one row per SSID, leaving out the SSID column for null
            // entries.
            if (snapshot.ActiveScanTargetCurrent.Type == ActiveScanTargetType.ForSelected)
            {
                foreach (string ssid in snapshot.ActiveScanTargetCurrent.Ssids)
                {
                    table = m_Names.Table_ActiveScanNetworks;
                    item = new Dictionary<string, object> {{m_Names.Col_ActiveScanNetworks_SnapshotId, snapshotDbKey.ToString()}};
                    if (ssid != null) item.Add(m_Names.Col_ActiveScanNetworks_Ssid, ssid);
                    WriteRow(connection, table, item);
                }
            }
            else if (snapshot.ActiveScanTargetCurrent.Type == ActiveScanTargetType.ForCurrent)
            {
                // ForCurrent is written as a single row with no SSID, which ReadActiveScanSsids
                // recognizes as a lone null SSID. Other target types write no rows.
                table = m_Names.Table_ActiveScanNetworks;
                item = new Dictionary<string, object> { { m_Names.Col_ActiveScanNetworks_SnapshotId, snapshotDbKey.ToString() } };
                WriteRow(connection, table, item);
            }


            foreach (AccessPointGroup gr in snapshot.AccessPointGroups)
            {
                table = m_Names.Table_AccessPointGroups;
                item = new Dictionary<string, object>
                {
                    {m_Names.Col_AccessPointGroups_Name, gr.Name},
                    {m_Names.Col_AccessPointGroups_SnapshotId, snapshotDbKey.ToString()}
                };
                WriteRow(connection, table, item);

                // Each group's key must be read right after its insert and before its elements are
                // written.
                gDbKey = GetLastId(connection);
                foreach (Mac bssid in gr.Bssids)
                {
                    table = m_Names.Table_AccessPointGroupElements;
                    item = new Dictionary<string, object>
                    {
                        {m_Names.Col_AccessPointGroupElements_Bssid, bssid.ToString()},
                        {m_Names.Col_AccessPointGroupElements_GroupId, gDbKey.ToString()}
                    };
                    WriteRow(connection, table, item);
                }
            }


            // Data points and their scan results are written before checked access points and
            // custom positions.
            foreach (Core.Data.Survey.DataPoint point in snapshot.DataPoints)
                WriteDataPoint(connection, point, snapshotDbKey, scale, token);

            foreach (Mac bssid in snapshot.CheckedBssids)
            {
                table = m_Names.Table_CheckedAccessPoints;
                item = new Dictionary<string, object>
                {
                    {m_Names.Col_CheckedAccessPoints_Bssid, bssid.ToString()},
                    {m_Names.Col_CheckedAccessPoints_SnapshotId, snapshotDbKey.ToString()}
                };
                WriteRow(connection, table, item);
            }

            // Custom positions are divided by scale, the inverse of the multiply in
            // ReadAccessPointCustomPositions.
            foreach (KeyValuePair<Mac, Core.Heatmaps.Shapes.Point> ap in snapshot.CustomPositions)
            {
                table = m_Names.Table_AccessPointCustomPositions;
                item = new Dictionary<string, object>
                {
                    {m_Names.Col_AccessPointCustomPositions_Bssid, ap.Key.ToString()},
                    {m_Names.Col_AccessPointCustomPositions_X, (ap.Value.X/scale).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {m_Names.Col_AccessPointCustomPositions_Y, (ap.Value.Y/scale).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {m_Names.Col_AccessPointCustomPositions_SnapshotId, snapshotDbKey.ToString()}
                };
                WriteRow(connection, table, item);
            }

            token?.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Inserts one data point with its position divided by the zone scale. It then writes one
        /// access point snapshot row per scanned BSSID, plus an active scan row only when that
        /// BSSID has at least one non-default measurement.
        /// </summary>
        private void WriteDataPoint(SQLiteConnection connection, Core.Data.Survey.DataPoint point, long s, double scale, CancellationToken? token)
        {
            Dictionary<string, object> item;
            string table;
            long dbPointKey;

            table = m_Names.Table_DataPoints;
            // Position is stored in unscaled units. For example, X = 250 at scale 25 is stored as
            // 10, which ReadScanPoints multiplies back to 250.
            item = new Dictionary<string, object>
            {
                {m_Names.Col_DataPoints_X, (point.Position.X/scale).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                {m_Names.Col_DataPoints_Y, (point.Position.Y/scale).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                {m_Names.Col_DataPoints_SnapshotId, s.ToString()},
                {m_Names.Col_DataPoints_RouteNumber, point.Route.ToString()},
                { m_Names.Col_DataPoints_CreationTime, point.Time.ToString(TIME_FORMAT) }
            };
            WriteRow(connection, table, item);
            dbPointKey = GetLastId(connection);

            // Both tables below are keyed by this data point's id.
            foreach (Core.Scan.AccessPointScanResult ap in point.ScanResult.Registry.Values)
            {
                table = m_Names.Table_AccessPointSnapshots;
                // The width is written as "MHZ_" plus the integer value of PrimaryWidth, and the
                // band uses the 0/1/2/-1 codes that GetChannel decodes.
                item = new Dictionary<string, object>
                {
                    {m_Names.Col_AccessPointSnapshots_DataPointId, dbPointKey.ToString()},
                    {m_Names.Col_AccessPointSnapshots_Bssid, ap.Bssid.ToString()},
                    {m_Names.Col_AccessPointSnapshots_Ssid, ap.Ssid},
                    {m_Names.Col_AccessPointSnapshots_Rssi, ap.Rssi.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {m_Names.Col_AccessPointSnapshots_Noise, ap.Noise.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {m_Names.Col_AccessPointSnapshots_ChannelPrimary, ap.Channel.BaseNumber.ToString()},
                    {m_Names.Col_AccessPointSnapshots_ChannelCenter, ap.Channel.PrimaryNumber.ToString()},
                    {m_Names.Col_AccessPointSnapshots_ChannelWidth, "MHZ_" + (int) ap.Channel.PrimaryWidth},
                    {m_Names.Col_AccessPointSnapshots_IeData, ap.IeData},
                    {m_Names.Col_AccessPointSnapshots_Type, Convert.ToInt32(ap.Type == AccessPointType.Infrastructure).ToString()},
                    {m_Names.Col_AccessPointSnapshots_PhyTypes, Encode(ap.PhyTypes)},
                    {m_Names.Col_AccessPointSnapshots_Security, SecurityTypeHelpers.Encode(ap.SecurityTypes)},
                    {m_Names.Col_AccessPointSnapshots_WiFiBand, Encode(ap.Channel.Band)}
                };
                WriteRow(connection, table, item);

                // The first three entries are always present; the measurements that follow are
                // added only when they differ from their defaults.
                table = m_Names.Table_ActiveScanResults;
                item = new Dictionary<string, object>
                {
                    {m_Names.Col_ActiveScanResults_DataPointId, dbPointKey.ToString()},
                    {m_Names.Col_ActiveScanResults_Ssid, ap.Ssid},
                    {m_Names.Col_ActiveScanResults_Bssid, ap.Bssid.ToString()}
                };
                if (ap.HttpDownload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.Download))
                    item.Add(m_Names.Col_ActiveScanResults_Download, ap.HttpDownload.ToString(System.Globalization.CultureInfo.InvariantCulture));

                if (ap.HttpUpload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.Upload))
                    item.Add(m_Names.Col_ActiveScanResults_Upload, ap.HttpUpload.ToString(System.Globalization.CultureInfo.InvariantCulture));

                if (ap.Transmit != AccessPointParameters.GetDefaultValue(AccessPointParameterType.Transmit))
                    item.Add(m_Names.Col_ActiveScanResults_Transmit, ap.Transmit.ToString(System.Globalization.CultureInfo.InvariantCulture));

                if (ap.IperfTcpDownload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpDownload))
                    item.Add(m_Names.Col_ActiveScanResults_IperfTcpDownload, ap.IperfTcpDownload.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (ap.IperfTcpUpload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpUpload))
                    item.Add(m_Names.Col_ActiveScanResults_IperfTcpUpload, ap.IperfTcpUpload.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (ap.IperfUdpDownload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload))
                    item.Add(m_Names.Col_ActiveScanResults_IperfUdpDownload, ap.IperfUdpDownload.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (ap.IperfUdpUpload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload))
                    item.Add(m_Names.Col_ActiveScanResults_IperfUdpUpload, ap.IperfUdpUpload.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Jitter is divided by 1000 on write, matching the multiply in ReadScanResult.
                if (ap.IperfUdpJitter != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpJitter))
                    item.Add(m_Names.Col_ActiveScanResults_IperfUdpJitter, (ap.IperfUdpJitter / 1000).ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The limits are compared with the UDP download and upload defaults, the same
                // defaults ReadScanResult uses for them.
                if (ap.IperfUdpDownloadLimit != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload))
                    item.Add(m_Names.Col_ActiveScanResults_IperfUdpDownloadLimit, ap.IperfUdpDownloadLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (ap.IperfUdpUploadLimit != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload))
                    item.Add(m_Names.Col_ActiveScanResults_IperfUdpUploadLimit, ap.IperfUdpUploadLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // More than three entries means at least one measurement was added. Otherwise the
                // active scan row is skipped, and reading falls back to defaults.
                if (3<item.Count)
                    WriteRow(connection, table, item);
            }

          
            token?.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Turns the PHY flags into short tokens joined with "/", in the order Enum.GetValues
        /// yields the values. For example, a value holding the OFDM and HT flags gives "a/n". Flags
        /// without a token are left out.
        /// </summary>
        private string Encode(PhyType type)
        {
            List<string> tmp = new List<string>();
            foreach (PhyType value in Enum.GetValues(typeof(PhyType)))
            {
                if (type.HasFlag(value))
                {
                    string o;
                    switch (value)
                    {
                        case PhyType.A_Ofdm: o = "a"; break;
                        case PhyType.B_HrDsss: o = "b"; break;
                        case PhyType.G_Erp: o = "g"; break;
                        case PhyType.N_Ht: o = "n"; break;
                        case PhyType.Ac_Vht: o = "ac"; break;
                        case PhyType.Ax_He: o = "ax"; break;
                        case PhyType.Be_Eht: o = "be"; break;
                        default: o = null; break;
                    }

                    if (o != null) tmp.Add(o);
                }
            }

            // With no matching flags the result is an empty string.
            return string.Join("/", tmp);
        }

        /// <summary>
        /// Band codes are the inverse of the band mapping in GetChannel; anything else is written
        /// as "-1".
        /// </summary>
        private string Encode(BandType band) => band switch
        {
            BandType.Band24 => "0",
            BandType.Band5 => "1",
            BandType.Band6 => "2",
            _ => "-1"
        };

        /// <summary>
        /// Rewrites project, zone and snapshot names, descriptions and times inside an existing
        /// archive, unzipping to the temporary path and zipping back to the same file. Cancellation
        /// is rethrown unchanged, and any other failure is wrapped in RuntimeException.
        /// </summary>
        public void UpdateProjectDetailsMetadata(string filepath, ProjectBase project, CancellationToken token)
        {
            if (filepath == null) throw new ParameterException("filepath", filepath);
            if (project == null) throw new ParameterException("project", project);

            try
            {
                token.ThrowIfCancellationRequested();

                // The same path is given as both source and target of Zip, so the archive is
                // replaced with the updated contents.
                Zip(filepath, filepath, m_TemporaryPath, root => UpdateProjectDetailsMetadataCore(root, project, token));

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                throw new RuntimeException(e);
            }
        }

        /// <summary>
        /// Runs inside the unpacked archive: normalizes file names, then opens database.db3 and
        /// applies the updates on that connection.
        /// </summary>
        private object UpdateProjectDetailsMetadataCore(string root, ProjectBase project, CancellationToken token)
        {
            var filepath = Path.Combine(root, "database.db3");

            NormalizeFileNamesInDirectory(root);

            return SqLiteConnect(filepath, connection => UpdateProjectDetailsMetadataInternal(connection, project, token));
        }

        /// <summary>
        /// Updates metadata in place, adding optional columns only where the schema has them.
        /// Snapshots are handled before zones, because snapshot queries find their zone by its
        /// stored name, and renaming zones first would break that lookup. Renames happen in two
        /// passes: changed names first move to temporary names, then the final update looks each
        /// row up by its temporary or unchanged name.
        /// </summary>
        private object UpdateProjectDetailsMetadataInternal(SQLiteConnection connection, ProjectBase project, CancellationToken token)
        {
            SQLiteCommand command;
            var timestamp = project.ChangingTime.ToString(TIME_FORMAT);

            
            // Older schemas may lack time or GUID columns, so each optional column is checked
            // before it is named in SQL.
            var hasProjectTime = IsColumnExists(connection, m_Names.Table_Projects, m_Names.Col_Projects_ChangingTime);
            var hasProjectGuid = IsColumnExists(connection, m_Names.Table_Projects, m_Names.Col_Projects_ProjectGuid);
            var hasZoneTime = IsColumnExists(connection, m_Names.Table_Zones, m_Names.Col_Zones_ChangingTime);
            var hasSnapshotTime = IsColumnExists(connection, m_Names.Table_Snapshots, m_Names.Col_Snapshots_ChangingTime);

            if (IsTableExists(connection, m_Names.Table_Projects))
            {
                // The update has no WHERE clause, so it applies to every row of the projects
                // table.
                var sql = "update " + m_Names.Table_Projects + " set " + m_Names.Col_Projects_Name + "=@name, "
                    + m_Names.Col_Projects_Description + "=@description";
                if (hasProjectTime)
                    sql += ", " + m_Names.Col_Projects_ChangingTime + "=@time";
                if (hasProjectGuid)
                    sql += ", " + m_Names.Col_Projects_ProjectGuid + "=@guid";

                command = new SQLiteCommand(sql);
                command.Parameters.AddWithValue("@name", project.Name);
                command.Parameters.AddWithValue("@description", project.Description ?? string.Empty);
                if (hasProjectTime) command.Parameters.AddWithValue("@time", timestamp);
                if (hasProjectGuid) command.Parameters.AddWithValue("@guid", project.Id != default(Guid) ? project.Id.ToString("D").ToUpper() : string.Empty);
                command.Connection = connection;
                command.ExecuteNonQuery();
            }

            token.ThrowIfCancellationRequested();

            // Pairs each stored zone name, read in id order, with an in-memory zone.
            var zonePairs = MatchStoredNames(
                ReadOrderedNames(connection, m_Names.Table_Zones, m_Names.Col_Zones_Name, m_Names.Col_Zones_Id),
                project.Zones.ToList(),
                o => o.Name);

            if (IsTableExists(connection, m_Names.Table_Snapshots))
            {
                foreach (var zonePair in zonePairs)
                {
                    // Snapshot names are read only for the zone whose stored name matches. That
                    // name is inlined as an escaped literal rather than passed as a parameter.
                    var scopedPairs = MatchStoredNames(
                        ReadOrderedNames(connection, m_Names.Table_Snapshots, m_Names.Col_Snapshots_Name, m_Names.Col_Snapshots_Id,
                            "where " + m_Names.Col_Snapshots_ZoneId + "=(select " + m_Names.Col_Zones_Id + " from " + m_Names.Table_Zones +
                            " where " + m_Names.Col_Zones_Name + "='" + EscapeSqlLiteral(zonePair.StoredName) + "')"),
                        zonePair.Item.Snapshots.ToList(), 
                        o => o.Name);
                    var scopedLookupNames = new List<string>();
                    for (var i = 0; i < scopedPairs.Count; i++)
                    {
                        // Names that differ other than by case are parked under a temporary name
                        // first. Otherwise, with snapshots A and B swapped, renaming A to B would
                        // leave two rows named B, and the second update by name would change both.
                        if (!string.Equals(scopedPairs[i].StoredName, scopedPairs[i].Item.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var tmpName = CreateMetadataTempName(i);
                            UpdateSnapshotName(connection, zonePair.StoredName, scopedPairs[i].StoredName, tmpName);
                            scopedLookupNames.Add(tmpName);
                        }
                        else
                        {
                            // Names that are equal ignoring case keep the stored name as their
                            // lookup key. The final update then applies any case change.
                            scopedLookupNames.Add(scopedPairs[i].StoredName);
                        }
                    }

                    for (var i = 0; i < scopedPairs.Count; i++)
                    {
                        UpdateSnapshotDetailsMetadata(connection, zonePair.StoredName, scopedLookupNames[i], scopedPairs[i].Item, hasSnapshotTime);
                        token.ThrowIfCancellationRequested();
                    }
                }
            }

            // Zones go through the same two-pass rename, now that every snapshot lookup by zone
            // name is done.
            var lookupNames = new List<string>();
            for (var i = 0; i < zonePairs.Count; i++)
            {
                if (!string.Equals(zonePairs[i].StoredName, zonePairs[i].Item.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    var tmpName = CreateMetadataTempName(i);
                    UpdateZoneName(connection, zonePairs[i].StoredName, tmpName);
                    lookupNames.Add(tmpName);
                }
                else
                {
                    lookupNames.Add(zonePairs[i].StoredName);
                }
            }

            for (var i = 0; i < zonePairs.Count; i++)
            {
                UpdateZoneDetailsMetadata(connection, lookupNames[i], zonePairs[i].Item, hasZoneTime);
                token.ThrowIfCancellationRequested();
            }

            return null;
        }

        /// <summary>
        /// Renames every zone row whose name equals oldName exactly.
        /// </summary>
        private void UpdateZoneName(SQLiteConnection connection, string oldName, string newName)
        {
            var command = new SQLiteCommand("update " + m_Names.Table_Zones + " set " + m_Names.Col_Zones_Name + "=@newName" +
                " where " + m_Names.Col_Zones_Name + "=@oldName");
            command.Parameters.AddWithValue("@newName", newName);
            command.Parameters.AddWithValue("@oldName", oldName);
            command.Connection = connection;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Sets a zone's final name, description and, when the column exists, changing time. The
        /// row is found by lookupName, which is either its temporary name or its unchanged stored
        /// name.
        /// </summary>
        private void UpdateZoneDetailsMetadata(SQLiteConnection connection, string lookupName, ZoneBase zone, bool hasZoneTime)
        {
            var sql = "update " + m_Names.Table_Zones + " set " + m_Names.Col_Zones_Name + "=@name, "
                + m_Names.Col_Zones_Description + "=@description";
            if (hasZoneTime)
                sql += ", " + m_Names.Col_Zones_ChangingTime + "=@time";

            sql += " where " + m_Names.Col_Zones_Name + "=@lookupName";

            var command = new SQLiteCommand(sql);
            command.Parameters.AddWithValue("@name", zone.Name);
            command.Parameters.AddWithValue("@description", zone.Description ?? string.Empty);
            if (hasZoneTime)
                command.Parameters.AddWithValue("@time", zone.ChangingTime.ToString(TIME_FORMAT));
            command.Parameters.AddWithValue("@lookupName", lookupName);
            command.Connection = connection;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Renames snapshots with the given name, limited to the zone found by its still-unchanged
        /// stored name.
        /// </summary>
        private void UpdateSnapshotName(SQLiteConnection connection, string oldZoneName, string oldSnapshotName, string newSnapshotName)
        {
            var command = new SQLiteCommand("update " + m_Names.Table_Snapshots + " set " + m_Names.Col_Snapshots_Name + "=@newName" +
                " where " + m_Names.Col_Snapshots_Name + "=@oldName and " + m_Names.Col_Snapshots_ZoneId +
                "=(select " + m_Names.Col_Zones_Id + " from " + m_Names.Table_Zones + " where " + m_Names.Col_Zones_Name + "=@zoneName)");
            command.Parameters.AddWithValue("@newName", newSnapshotName);
            command.Parameters.AddWithValue("@oldName", oldSnapshotName);
            command.Parameters.AddWithValue("@zoneName", oldZoneName);
            command.Connection = connection;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Sets a snapshot's final name, description and optional changing time. The row is found
        /// by lookup name within the zone that has the old zone name, which is still in the table
        /// because zones are renamed later.
        /// </summary>
        private void UpdateSnapshotDetailsMetadata(SQLiteConnection connection, string oldZoneName, string lookupName, SnapshotBase snapshot, bool hasSnapshotTime)
        {
            var sql = "update " + m_Names.Table_Snapshots + " set " + m_Names.Col_Snapshots_Name + "=@name, "
                + m_Names.Col_Snapshots_Description + "=@description";
            if (hasSnapshotTime)
                sql += ", " + m_Names.Col_Snapshots_ChangingTime + "=@time";

            sql += " where " + m_Names.Col_Snapshots_Name + "=@lookupName and " + m_Names.Col_Snapshots_ZoneId +
                "=(select " + m_Names.Col_Zones_Id + " from " + m_Names.Table_Zones + " where " + m_Names.Col_Zones_Name + "=@zoneName)";

            var command = new SQLiteCommand(sql);
            command.Parameters.AddWithValue("@name", snapshot.Name);
            command.Parameters.AddWithValue("@description", snapshot.Description ?? string.Empty);
            if (hasSnapshotTime)
                command.Parameters.AddWithValue("@time", snapshot.ChangingTime.ToString(TIME_FORMAT));
            command.Parameters.AddWithValue("@lookupName", lookupName);
            command.Parameters.AddWithValue("@zoneName", oldZoneName);
            command.Connection = connection;
            command.ExecuteNonQuery();
        }

        #endregion Writing Methods
    }
}
