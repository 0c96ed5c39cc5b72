/*
 * Converts a survey project to and from a zip archive that holds a SQLite database named
 * database.db3 and a Maps folder of map images. Import extracts the archive to a temporary folder
 * and reads the single project row. It then walks zones, their map row, snapshots, scan points and
 * per-point scan results, building the domain objects; stored coordinates are multiplied by the
 * zone scale. Export copies an embedded empty database, inserts every row inside one transaction,
 * writes the collected image bytes into Maps and zips the folder. Update extracts, rewrites names,
 * descriptions and GUIDs in place, then re-zips. Each path deletes its temporary folder in a
 * finally block after forcing a garbage collection.
 */
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Scan;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Infrastructure.UniversalProjectFormat;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using DataHelpers = LorlaTo.Core.Data.Helpers;
using EntityType = LorlaTo.Core.Data.Helpers.EntityType;
using Helpers = LorlaTo.Infrastructure.UniversalProjectFormat.Helpers;

namespace LorlaTo.Infrastructure.SurveyProjectFormat;

/// <summary>
/// Holds only the temporary root folder and the application version; every other value is passed
/// down the call chains, so each import, export or update call works on its own temporary folder.
/// </summary>
public class UniversalProjectFormatter : IProjectFormatter
{
    #region Constants

    /// <summary>
    /// Root under which Helpers.GenerateTemporaryPath creates a fresh working folder for each
    /// import, export or update call; the constructor rejects null.
    /// </summary>
    private readonly string m_TemporaryPath;
    /// <summary>
    /// Written into the AppVersion column of exported projects as Version.ToString(4), so it must
    /// define all four components or export fails.
    /// </summary>
    private readonly Version m_AppVersion;

    /// <summary>
    /// Table and column names of the stored database. The constant names follow the domain model
    /// while the string values are the names actually stored, e.g. Table_DataPoints is ScanPoints
    /// and Col_Zones_ProjectId is SurveyId; renaming a value breaks compatibility with existing
    /// files.
    /// </summary>
    private const string Table_Projects = "SurveyData";
    private const string Col_Projects_Id = "_id";
    private const string Col_Projects_Name = "Name";
    private const string Col_Projects_Description = "Description";
    private const string Col_Projects_Version = "Version";
    private const string Col_Projects_Author = "Author";
    private const string Col_Projects_Os = "OS";
    private const string Col_Projects_AppVersion = "AppVersion";
    private const string Col_Projects_CreationTime = "TimeCreated";
    private const string Col_Projects_ChangingTime = "TimeModified";
    private const string Col_Projects_ProjectGuid = "ProjectGuid";

    private const string Table_Zones = "Zones";
    private const string Col_Zones_Id = "_id";
    private const string Col_Zones_Name = "Name";
    private const string Col_Zones_Description = "Description";
    private const string Col_Zones_MapId = "MapId";
    private const string Col_Zones_Scale = "Scale";
    /// <summary>
    /// Stored as a diameter, while the model keeps a radius; ReadZones and WriteZone convert
    /// between the two.
    /// </summary>
    private const string Col_Zones_DataPointSize = "ScanDiameterCm";
    private const string Col_Zones_MapGuid = "MapGuid";
    private const string Col_Zones_ZoneGuid = "ZoneGuid";
    private const string Col_Zones_ProjectId = "SurveyId";

    private const string Table_Snapshots = "Snapshots";
    private const string Col_Snapshots_Id = "_id";
    private const string Col_Snapshots_Name = "Name";
    private const string Col_Snapshots_Description = "Description";
    private const string Col_Snapshots_CreationTime = "Time";
    private const string Col_Snapshots_IsMerged = "Merged";
    private const string Col_Snapshots_SnapshotGuid = "SnapshotGuid";
    private const string Col_Snapshots_ZoneId = "ZoneId";

    private const string Table_Maps = "Maps";
    private const string Col_Maps_Id = "_id";
    private const string Col_Maps_OriginalFormat = "OriginalName";
    private const string Col_Maps_PngFormat = "PngName";
    private const string Col_Maps_Data = "Data";

    private const string Table_DataPoints = "ScanPoints";
    private const string Col_DataPoints_Id = "_id";
    private const string Col_DataPoints_X = "x";
    private const string Col_DataPoints_Y = "y";
    private const string Col_DataPoints_RouteNumber = "SnapPathNum";
    private const string Col_DataPoints_CreationTime = "Time";
    private const string Col_DataPoints_SnapshotId = "SnapId";

    private const string Table_AccessPointSnapshots = "WlanNetworks";
    private const string Col_AccessPointSnapshots_Id = "_id";
    private const string Col_AccessPointSnapshots_Bssid = "BSSID";
    private const string Col_AccessPointSnapshots_Ssid = "SSID";
    /// <summary>
    /// Holds 1 for an ad-hoc network and anything else for a managed one; ReadScanResult and
    /// WriteDataPoint convert it to and from AccessPointType.
    /// </summary>
    private const string Col_AccessPointSnapshots_Type = "IBSS";
    private const string Col_AccessPointSnapshots_ChannelPrimary = "ChannelPrimary";
    private const string Col_AccessPointSnapshots_ChannelCenter = "ChannelCenter";
    private const string Col_AccessPointSnapshots_ChannelWidth = "ChannelWidth";
    private const string Col_AccessPointSnapshots_WiFiBand = "WiFiBand";
    private const string Col_AccessPointSnapshots_PhyTypes = "PHYModes";
    private const string Col_AccessPointSnapshots_Security = "SecurityMode";
    private const string Col_AccessPointSnapshots_Rssi = "RSSI";
    private const string Col_AccessPointSnapshots_Noise = "Noise";
    private const string Col_AccessPointSnapshots_IeData = "ieData";
    private const string Col_AccessPointSnapshots_DataPointId = "ScanPointId";

    private const string Table_HiddenNetworks = "HiddenNetworks";
    private const string Col_HiddenNetworks_Id = "_id";
    private const string Col_HiddenNetworks_Ssid = "SSID";
    private const string Col_HiddenNetworks_SnapshotId = "SnapId";

    private const string Table_ActiveScanNetworks = "ActiveScans";
    private const string Col_ActiveScanNetworks_Id = "_id";
    private const string Col_ActiveScanNetworks_Ssid = "SSID";
    private const string Col_ActiveScanNetworks_SnapshotId = "SnapId";

    private const string Table_Aliases = "Aliases";
    private const string Col_Aliases_Id = "_id";
    private const string Col_Aliases_Bssid = "BSSID";
    private const string Col_Aliases_Alias = "Alias";
    private const string Col_Aliases_SnapshotId = "SnapId";

    private const string Table_AccessPointGroups = "Groups";
    private const string Col_AccessPointGroups_Id = "_id";
    private const string Col_AccessPointGroups_Name = "GroupName";
    private const string Col_AccessPointGroups_SnapshotId = "SnapId";

    private const string Table_AccessPointGroupElements = "GroupsItems";
    private const string Col_AccessPointGroupElements_Id = "_id";
    private const string Col_AccessPointGroupElements_Bssid = "BSSID";
    private const string Col_AccessPointGroupElements_GroupId = "GroupId";

    private const string Table_ActiveScanResults = "ActiveScansData";
    private const string Col_ActiveScanResults_Id = "_id";
    private const string Col_ActiveScanResults_Ssid = "SSID";
    private const string Col_ActiveScanResults_Bssid = "BSSID";
    private const string Col_ActiveScanResults_Transmit = "WirelessTransmitRate";
    private const string Col_ActiveScanResults_Download = "DownloadSpeed";
    private const string Col_ActiveScanResults_Upload = "UploadSpeed";
    private const string Col_ActiveScanResults_IperfTcpDownload = "IperfTCPDownloadSpeed";
    private const string Col_ActiveScanResults_IperfTcpUpload = "IperfTCPUploadSpeed";
    private const string Col_ActiveScanResults_IperfUdpDownloadLimit = "IperfUDPDownloadRate";
    private const string Col_ActiveScanResults_IperfUdpDownload = "IperfUDPDownloadSpeed";
    private const string Col_ActiveScanResults_IperfUdpUploadLimit = "IperfUDPUploadRate";
    private const string Col_ActiveScanResults_IperfUdpUpload = "IperfUDPUploadSpeed";
    private const string Col_ActiveScanResults_IperfUdpJitter = "IperfUDPJitter";
    private const string Col_ActiveScanResults_DataPointId = "ScanPointId";

    private const string Table_CheckedAccessPoints = "SelectedNetworks";
    private const string Col_CheckedAccessPoints_Id = "_id";
    private const string Col_CheckedAccessPoints_Bssid = "BSSID";
    private const string Col_CheckedAccessPoints_SnapshotId = "SnapId";

    private const string Table_AccessPointCustomPositions = "ManualAccessPointPosition";
    private const string Col_AccessPointCustomPositions_Id = "_id";
    private const string Col_AccessPointCustomPositions_Bssid = "BSSID";
    private const string Col_AccessPointCustomPositions_X = "x";
    private const string Col_AccessPointCustomPositions_Y = "y";
    private const string Col_AccessPointCustomPositions_MaxRssi = "maxRSSI";
    private const string Col_AccessPointCustomPositions_SnapshotId = "SnapId";

    /// <summary>
    /// Fallback values passed to the Helpers.Get...OrDefault readers when a column is missing;
    /// names and descriptions still go through DataHelpers validation afterwards, so the empty
    /// fallback is never used as is.
    /// </summary>
    private const string NoName = "";
    private const string NoDescription = "";
    private const string NoSsid = "";
    private const string NoAlias = "";
    private const string NoValue = "";

    /// <summary>
    /// The colons are escaped because an unescaped ':' in a custom .NET format string is the
    /// culture's time separator, which could differ from a colon; escaped, the written text always
    /// uses literal colons.
    /// </summary>
    private const string TimeFormat = "yyyy-MM-dd HH\\:mm\\:ss";

    #endregion

    /// <summary>
    /// Extension of the zip archives this formatter reads and writes.
    /// </summary>
    public string FileExtension => ".netspu";

    /// <summary>
    /// Both arguments are required: a null temporary path or version throws ParameterException
    /// before any state is set.
    /// </summary>
    public UniversalProjectFormatter(string? temporary, Version? version)
    {
        if (temporary == null)
            throw new ParameterException(nameof(temporary), temporary);

        if (version == null)
            throw new ParameterException(nameof(version), version);

        m_TemporaryPath = temporary;
        m_AppVersion = version;
    }


    #region Importing

    /// <summary>
    /// Version number written into the Version column of every exported project; it is also the
    /// highest value IsDatabaseVersionSupported accepts.
    /// </summary>
    private static long GetEmptyDatabaseVersion()
    {
        return 4;
    }

    /// <summary>
    /// Only versions 1 through 4 can be read or updated; ReadProject reports any other value as
    /// UnsupportedVersion and UpdateProjectInternal silently skips such rows.
    /// </summary>
    private static bool IsDatabaseVersionSupported(long version)
    {
        return version == 1 || version == 2 || version == 3 || version == 4;
    }

    /// <summary>
    /// Returns the project with None, or null with NoData or UnsupportedVersion. The optional zones
    /// list restricts which zones are loaded by name. A null or nonexistent path throws
    /// ParameterException before anything is touched. Cancellation propagates unchanged, and every
    /// other failure is wrapped in RuntimeException.
    /// </summary>
    public (Project?, ImportProjectErrorType) ImportProject(string? filepath,
                                                            CancellationToken? token = null,
                                                            IEnumerable<string>? zones = null)
    {
        if (filepath == null || File.Exists(filepath) == false)
            throw new ParameterException(nameof(filepath), filepath);

        Project? project;
        ImportProjectErrorType errorType;

        // The archive is always extracted to a new temporary folder, so the source file is only
        // read and never modified.
        var catalog = Helpers.GenerateTemporaryPath(m_TemporaryPath, nameof(ImportProject));
        var database = Path.Combine(catalog, "database.db3");
        var maps = Path.Combine(catalog, Table_Maps);

        try
        {
            Directory.CreateDirectory(catalog);
            // The archive is expected to contain database.db3 and a Maps folder at its root, which
            // is the layout ExportProject produces with includeBaseDirectory set to false.
            ZipFile.ExtractToDirectory(filepath, catalog, Encoding.UTF8);
            // Map file names on disk are passed through Helpers.NormalizeFileNamesInDirectory;
            // ReadMap likewise applies string.Normalize to the names stored in the database before
            // building paths, so both sides go through normalization.
            Helpers.NormalizeFileNamesInDirectory(maps);

            (project, errorType) = OpenProjectFromDatabase(database, catalog, zones, token);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown as is, so callers can tell it apart from the
            // RuntimeException used for every other failure below.
            throw;
        }
        catch (Exception e)
        {
            throw new RuntimeException(e);
        }
        finally
        {
            // Forcing a collection and waiting for finalizers lets connection objects that were
            // not disposed here be finalized before the temporary folder is deleted. Deletion runs
            // whether the import succeeded, failed or was cancelled.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Helpers.DeleteDirectorySilently(catalog);
        }

        return (project, errorType);
    }

    /// <summary>
    /// Opens the extracted database through Helpers and passes the connection straight to
    /// ReadProject, which returns the whole result.
    /// </summary>
    private (Project?, ImportProjectErrorType) OpenProjectFromDatabase(string database, string catalog, IEnumerable<string>? zones, CancellationToken? token)
    {
        var connection = Helpers.OpenDatabaseConnection(database);
        return ReadProject(connection, catalog, zones, token);
    }

    /// <summary>
    /// Only the first row of SurveyData is considered: a supported version builds the project,
    /// while any other version yields UnsupportedVersion. A missing table or an empty table leaves
    /// the initial NoData. A project whose zones were all skipped or filtered out is also turned
    /// into null with NoData.
    /// </summary>
    private (Project?, ImportProjectErrorType) ReadProject(SQLiteConnection connection,
                                                           string catalog,
                                                           IEnumerable<string>? zones,
                                                           CancellationToken? token)
    {
        Project? project = null;
        ImportProjectErrorType errorType = ImportProjectErrorType.NoData;

        if (Helpers.IsDatabaseTableExists(connection, Table_Projects))
        {
            var query = $"select * from {Table_Projects}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            // Both branches end with break, so a second project row in the table is never read.
            foreach (var row in rows)
            {
                var id = Helpers.GetLongOrDefault(row, Col_Projects_Id, 0);
                var version = Helpers.GetLongOrDefault(row, Col_Projects_Version, 0);
                // The row's _id, defaulting to 0, is what ReadZones matches against each zone's
                // SurveyId column.
                if (IsDatabaseVersionSupported(version))
                {
                    project = new Project();
                    project.Name = DataHelpers.GetValidName(EntityType.Project, Helpers.GetStringOrDefault(row, Col_Projects_Name, NoName));
                    project.Description = DataHelpers.GetValidDescription(Helpers.GetStringOrDefault(row, Col_Projects_Description, NoDescription));
                    project.Platform = ParsePlatform(Helpers.GetStringOrDefault(row, Col_Projects_Os, NoValue));
                    project.CreationTime = Helpers.GetDateTimeOrDefault(row, Col_Projects_CreationTime, DateTime.UtcNow);
                    project.ChangingTime = Helpers.GetDateTimeOrDefault(row, Col_Projects_ChangingTime, DateTime.UtcNow);
                    project.ProjectGuid = Helpers.GetGuidOrDefault(row, Col_Projects_ProjectGuid, default);

                    // Keeps the invariant CreationTime <= ChangingTime, for example when only one
                    // column is present and the other falls back to the current UTC time.
                    if (project.ChangingTime < project.CreationTime)
                        project.CreationTime = project.ChangingTime;

                    ReadProjectAliases(connection, project);
                    ReadZones(connection, project, id, catalog, zones, token);

                    errorType = ImportProjectErrorType.None;
                    // Zones are only added after a map was found, so a file with projects but no
                    // usable maps reports NoData rather than an empty project.
                    if (project.Zones.Count == 0)
                    {
                        project = null;
                        errorType = ImportProjectErrorType.NoData;
                    }

                    break;
                }

                // Reached only when the first row's version is unsupported, because the supported
                // branch breaks out of the loop.
                errorType = ImportProjectErrorType.UnsupportedVersion;
                break;
            }
        }

        return (project, errorType);
    }


    /// <summary>
    /// Reads every alias row regardless of its SnapId column into the project-wide default alias
    /// storage; a missing BSSID falls back to the default MAC value and the alias text is trimmed.
    /// </summary>
    private void ReadProjectAliases(SQLiteConnection connection, Project project)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_Aliases))
        {
            var query = $"select * from {Table_Aliases}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var bssid = Helpers.GetMacOrDefault(row, Col_Aliases_Bssid, default);
                var alias = DataHelpers.GetTrimmedName(Helpers.GetStringOrDefault(row, Col_Aliases_Alias, NoAlias));
                project.AliasStorageDefault.Set(bssid, alias);
            }
        }
    }

    /// <summary>
    /// Loads the zones whose SurveyId equals projectId. Each zone gets a unique, validated name, is
    /// optionally filtered by that name, and is kept only when its map could be loaded. Then its
    /// scale, point size, GUIDs and snapshots are read and it is appended to the project.
    /// </summary>
    private void ReadZones(SQLiteConnection connection,
                           Project project,
                           long projectId,
                           string catalog,
                           IEnumerable<string>? zones,
                           CancellationToken? token)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_Zones))
        {
            var query = $"select * from {Table_Zones} where {Col_Zones_ProjectId}={projectId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var id = Helpers.GetLongOrDefault(row, Col_Zones_Id, 0);

                var zone = new Zone(project);
                // GetRevisedName makes the name distinct from zones already added, so two rows
                // both named Floor would not end up with the same zone name; only kept zones take
                // part in that check.
                zone.Name = DataHelpers.GetRevisedName(DataHelpers.GetValidName(EntityType.Zone,
                                                                                Helpers.GetStringOrDefault(row, Col_Zones_Name, NoName)),
                                                       project.Zones.Select(o => o.Name));
                zone.Description = DataHelpers.GetValidDescription(Helpers.GetStringOrDefault(row, Col_Zones_Description, NoDescription));

                // The filter is compared against the revised name rather than the stored one, so a
                // caller must pass names as they appear after validation and revision.
                if (zones == null || zones.Contains(zone.Name))
                {
                    ReadMap(connection, Helpers.GetLongOrDefault(row, Col_Zones_MapId, 0), zone, catalog);
                    // ReadMap leaves zone.Map unchanged when the Maps table or row is missing, and
                    // a zone whose map is still MapSource.Default is dropped together with all its
                    // snapshots.
                    if (object.ReferenceEquals(zone.Map, Core.Data.MapSource.Default) == false)
                    {
                        // The stored scale is multiplied by 100 and WriteZone divides by 100
                        // again: a stored 0.5 becomes 50 in the model and is written back as 0.5.
                        zone.Scale = Helpers.GetDoubleOrDefault(row, Col_Zones_Scale, 0) * 100;
                        // Converts the stored diameter into a radius divided by 100: a stored 30
                        // gives 0.5 * 0.3 = 0.15, and WriteZone writes 200 * 0.15 = 30 back.
                        zone.DataPointRadius = 0.5 * (Helpers.GetDoubleOrDefault(row, Col_Zones_DataPointSize, 0) / 100);
                        // A missing map GUID gets a new random one on every import, whereas
                        // missing zone, snapshot and project GUIDs stay at the empty Guid, which
                        // the writers store as an empty string.
                        zone.MapGuid = Helpers.GetGuidOrDefault(row, Col_Zones_MapGuid, Guid.NewGuid());
                        zone.ZoneGuid = Helpers.GetGuidOrDefault(row, Col_Zones_ZoneGuid, default);

                        ReadSnapshots(connection, zone, id, token);
                        project.Zones.Add(zone);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses only the first Maps row with the given id and builds paths to its PNG and original
    /// files inside the extracted Maps folder; Helpers.GetMapSourceOrDefault decides what MapSource
    /// results from those two paths.
    /// </summary>
    private void ReadMap(SQLiteConnection connection,
                         long mapId,
                         Zone zone,
                         string catalog)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_Maps))
        {
            var query = $"select * from {Table_Maps} where {Col_Maps_Id}={mapId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                // When a name column is missing, the empty fallback makes Path.Combine return the
                // Maps folder path itself rather than a file path.
                var png = Path.Combine(catalog, Table_Maps, Helpers.GetStringOrDefault(row, Col_Maps_PngFormat, NoName).Normalize());
                var orig = Path.Combine(catalog, Table_Maps, Helpers.GetStringOrDefault(row, Col_Maps_OriginalFormat, NoName).Normalize());

                zone.Map = Helpers.GetMapSourceOrDefault(png, orig);
                break;
            }
        }
    }

    /// <summary>
    /// Builds every snapshot of one zone. Children are read in a fixed sequence, and the snapshot
    /// is only appended to the zone once all of them are loaded. Snapshot names are made unique
    /// within the zone in the same way as zone names.
    /// </summary>
    private void ReadSnapshots(SQLiteConnection connection,
                               Zone zone,
                               long zoneId,
                               CancellationToken? token)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_Snapshots))
        {
            var query = $"select * from {Table_Snapshots} where {Col_Snapshots_ZoneId}={zoneId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var id = Helpers.GetLongOrDefault(row, Col_Snapshots_Id, 0);

                var snapshot = new Snapshot(zone);
                snapshot.Name = DataHelpers.GetRevisedName(DataHelpers.GetValidName(EntityType.Snapshot,
                                                                                    Helpers.GetStringOrDefault(row, Col_Snapshots_Name, NoName)),
                                                           zone.Snapshots.Select(o => o.Name));
                snapshot.Description = DataHelpers.GetValidDescription(Helpers.GetStringOrDefault(row, Col_Snapshots_Description, NoDescription));
                snapshot.CreationTime = Helpers.GetDateTimeOrDefault(row, Col_Snapshots_CreationTime, DateTime.UtcNow);
                snapshot.IsMerged = Helpers.GetBooleanOrDefault(row, Col_Snapshots_IsMerged, false);
                snapshot.SnapshotGuid = Helpers.GetGuidOrDefault(row, Col_Snapshots_SnapshotGuid, default);

                // The zone scale is passed down so that stored point and custom-position
                // coordinates are converted with the same factor the zone was read with.
                ReadScanPoints(connection, snapshot, id, zone.Scale, token);
                ReadCheckedAccessPoints(connection, snapshot, id);
                ReadAccessPointCustomPositions(connection, snapshot, id, zone.Scale);
                ReadHiddenSsids(connection, snapshot, id);
                ReadActiveScanSsids(connection, snapshot, id);
                ReadAccessPointGroups(connection, snapshot, id);

                // Compared after all child data is loaded, so CreationTime is pulled back to
                // BeginTime whenever the snapshot's BeginTime is earlier.
                if (snapshot.BeginTime < snapshot.CreationTime)
                    snapshot.CreationTime = snapshot.BeginTime;

                zone.Snapshots.Add(snapshot);
            }
        }
    }

    /// <summary>
    /// Adds the data points of one snapshot in route-number order, with coordinates multiplied by
    /// scale. Begin and EndDataPointTransaction bracket the additions even when the table is
    /// absent. Cancellation is checked after each point, so a cancel leaves the method before
    /// EndDataPointTransaction.
    /// </summary>
    private void ReadScanPoints(SQLiteConnection connection,
                                Snapshot snapshot,
                                long snapshotId,
                                double scale,
                                CancellationToken? token)
    {
        // Must be paired with EndDataPointTransaction below; all points of the snapshot are added
        // between the two calls.
        snapshot.BeginDataPointTransaction();
        if (Helpers.IsDatabaseTableExists(connection, Table_DataPoints))
        {
            // Ordering by SnapPathNum makes points arrive sorted by route regardless of their row
            // order in the file.
            var query = $"select * from {Table_DataPoints} where {Col_DataPoints_SnapshotId}={snapshotId} " +
                        $"order by {Col_DataPoints_RouteNumber}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var id = Helpers.GetLongOrDefault(row, Col_DataPoints_Id, 0);
                var route = Helpers.GetLongOrDefault(row, Col_DataPoints_RouteNumber, 0);
                var time = Helpers.GetDateTimeOrDefault(row, Col_DataPoints_CreationTime, DateTime.UtcNow);
                // Stored coordinates are unscaled: with scale 50, a stored x of 10 becomes 500,
                // and WriteDataPoint divides by the same scale to store 10 again.
                var x = Helpers.GetDoubleOrDefault(row, Col_DataPoints_X, 0) * scale;
                var y = Helpers.GetDoubleOrDefault(row, Col_DataPoints_Y, 0) * scale;

                var results = ReadScanResult(connection, id);

                var point = new DataPoint(snapshot, (int)route, new Point(x, y), time, results);
                snapshot.DataPoints.Add(point);

                // Checked once per point, so a large snapshot can be cancelled between points
                // rather than only at its end.
                token?.ThrowIfCancellationRequested();
            }
        }

        snapshot.EndDataPointTransaction();
    }

    /// <summary>
    /// Builds the frozen scan result of one data point in two passes. The first reads the passive
    /// WlanNetworks rows into a registry keyed by BSSID. The second merges ActiveScansData
    /// measurements into those entries. Active rows whose BSSID has no passive row are ignored, so
    /// the passes must stay in this order.
    /// </summary>
    private ScanResult ReadScanResult(SQLiteConnection connection, long dataPointId)
    {
        var scan = new ScanResult();

        #region Aps

        if (Helpers.IsDatabaseTableExists(connection, Table_AccessPointSnapshots))
        {
            var query = $"select * from {Table_AccessPointSnapshots} " +
                        $"where {Col_AccessPointSnapshots_DataPointId}={dataPointId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.KeyInfo);
            foreach (var row in rows)
            {
                var bssid = Helpers.GetMacOrDefault(row, Col_AccessPointSnapshots_Bssid, default);
                var result = new AccessPointScanResult(bssid);
                result.Ssid = Helpers.GetStringOrDefault(row, Col_AccessPointSnapshots_Ssid, NoSsid);
                // Only the value 1 means ad hoc; 0, a missing column or any other number gives
                // Managed.
                result.Type = Helpers.GetLongOrDefault(row, Col_AccessPointSnapshots_Type, 0) == 1 ? AccessPointType.Adhoc : AccessPointType.Managed;

                // ChannelPrimary is passed to GetChannel as its base value and ChannelCenter as
                // its primary value; WriteDataPoint stores BaseNumber and PrimaryNumber into the
                // same two columns, so the mapping round-trips.
                var primary = (int)Helpers.GetLongOrDefault(row, Col_AccessPointSnapshots_ChannelPrimary, 0);
                var center = (int)Helpers.GetLongOrDefault(row, Col_AccessPointSnapshots_ChannelCenter, 0);
                ParseChannelWidth(Helpers.GetStringOrDefault(row, Col_AccessPointSnapshots_ChannelWidth, NoValue));
                var wifiband = (int)Helpers.GetLongOrDefault(row, Col_AccessPointSnapshots_WiFiBand, -1);
                // A missing WiFiBand column reads as -1, which GetChannel treats as an unknown
                // band and handles with the legacy number conversion.
                result.Channel = GetChannel(primary, center, wifiband);

                result.PhyTypes = ParsePhyTypes(Helpers.GetStringOrDefault(row, Col_AccessPointSnapshots_PhyTypes, NoValue));
                // Text that SecurityTypeHelpers cannot parse, including a missing column, gives
                // SecurityType.None rather than an error.
                result.SecurityTypes = SecurityTypeHelpers.TryParse(Helpers.GetStringOrDefault(row, Col_AccessPointSnapshots_Security, NoValue), out var value)
                                           ? value
                                           : SecurityType.None;
                result.Rssi = Helpers.GetDoubleOrDefault(row, Col_AccessPointSnapshots_Rssi, AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi));
                result.Noise = Helpers.GetDoubleOrDefault(row, Col_AccessPointSnapshots_Noise, AccessPointParameters.GetDefaultValue(AccessPointParameterType.Noise));
                // IeData stays null when the column is missing; WriteDataPoint writes the value
                // back unchanged.
                result.IeData = Helpers.GetBlobOrDefault(row, Col_AccessPointSnapshots_IeData, null);

                // Entries are keyed by their BSSID so the active-scan pass below can find them
                // with TryGetValue.
                scan.Registry.Set(result.Bssid, result);
            }
        }

        #endregion

        #region Active Scan

        // Missing measurement columns fall back to the defaults from AccessPointParameters, the
        // same values WriteDataPoint compares against when it decides which columns to write.
        if (Helpers.IsDatabaseTableExists(connection, Table_ActiveScanResults))
        {
            var query = $"select * from {Table_ActiveScanResults} " +
                        $"where {Col_ActiveScanResults_DataPointId}={dataPointId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.KeyInfo);
            foreach (var row in rows)
            {
                var bssid = Helpers.GetMacOrDefault(row, Col_ActiveScanResults_Bssid, default);
                // Only BSSIDs already registered by the passive pass receive active-scan values.
                if (scan.Registry.TryGetValue(bssid, out var result))
                {
                    result.Transmit = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_Transmit, AccessPointParameters.GetDefaultValue(AccessPointParameterType.TxRate));
                    result.HttpDownload = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_Download, AccessPointParameters.GetDefaultValue(AccessPointParameterType.HttpDl));
                    result.HttpUpload = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_Upload, AccessPointParameters.GetDefaultValue(AccessPointParameterType.HttpUl));
                    result.IperfTcpDownload = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_IperfTcpDownload, AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpTcpDl));
                    result.IperfTcpUpload = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_IperfTcpUpload, AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpTcpUl));
                    result.IperfUdpDownloadLimit = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_IperfUdpDownloadLimit, AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpDl));
                    result.IperfUdpDownload = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_IperfUdpDownload, AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpDl));
                    result.IperfUdpUploadLimit = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_IperfUdpUploadLimit, AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpUl));
                    result.IperfUdpUpload = Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_IperfUdpUpload, AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpUl));
                    // Jitter is stored in units 1000 times larger than the model's. The fallback
                    // is pre-divided by 1000 so that a missing column gives exactly the default
                    // after the multiplication: with a default d, 1000 * (0.001 * d) = d. A stored
                    // 0.004 becomes 4.
                    result.IperfUdpJitter = 1000 * Helpers.GetDoubleOrDefault(row, Col_ActiveScanResults_IperfUdpJitter, 0.001 * AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpJitter));
                }
            }
        }

        #endregion

        // Freeze comes only after both passes have written their values into the entries.
        scan.Freeze();

        return scan;
    }

    /// <summary>
    /// Adds each SelectedNetworks BSSID of the snapshot to CheckedBssids; a missing BSSID column
    /// adds the default MAC value.
    /// </summary>
    private void ReadCheckedAccessPoints(SQLiteConnection connection,
                                         Snapshot snapshot,
                                         long snapshotId)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_CheckedAccessPoints))
        {
            var query = $"select * from {Table_CheckedAccessPoints} where {Col_CheckedAccessPoints_SnapshotId}={snapshotId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var bssid = Helpers.GetMacOrDefault(row, Col_CheckedAccessPoints_Bssid, default);
                snapshot.CheckedBssids.Add(bssid);
            }
        }
    }

    /// <summary>
    /// Reads manually placed access point positions, scaling stored coordinates like data points;
    /// the stored maxRSSI column is not read.
    /// </summary>
    private void ReadAccessPointCustomPositions(SQLiteConnection connection,
                                                Snapshot snapshot,
                                                long snapshotId,
                                                double scale)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_AccessPointCustomPositions))
        {
            var query = $"select * from {Table_AccessPointCustomPositions} " +
                        $"where {Col_AccessPointCustomPositions_SnapshotId}={snapshotId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var bssid = Helpers.GetMacOrDefault(row, Col_AccessPointCustomPositions_Bssid, default);
                var x = Helpers.GetDoubleOrDefault(row, Col_AccessPointCustomPositions_X, 0) * scale;
                var y = Helpers.GetDoubleOrDefault(row, Col_AccessPointCustomPositions_Y, 0) * scale;
                var point = new Point(x, y);

                // Assigned through the indexer, so a later row for the same BSSID replaces the
                // earlier position.
                snapshot.CustomPositions[bssid] = point;
            }
        }
    }

    /// <summary>
    /// Missing SSID columns fall back to null, and that null is added to HiddenSsids as is.
    /// </summary>
    private void ReadHiddenSsids(SQLiteConnection connection,
                                 Snapshot snapshot,
                                 long snapshotId)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_HiddenNetworks))
        {
            var query = $"select * from {Table_HiddenNetworks} where {Col_HiddenNetworks_SnapshotId}={snapshotId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var ssid = Helpers.GetStringOrDefault(row, Col_HiddenNetworks_Ssid, null);
                snapshot.HiddenSsids.Add(ssid);
            }
        }
    }

    /// <summary>
    /// Turns the ActiveScans rows into the snapshot's active-scan target. Exactly one row with no
    /// SSID means the current-network target, which is what WriteSnapshot writes for a Zone-type
    /// target. Any other selection, including an empty one or several rows, goes through
    /// ActiveScanTarget.TryCreateForSelected.
    /// </summary>
    private void ReadActiveScanSsids(SQLiteConnection connection,
                                     Snapshot snapshot,
                                     long snapshotId)
    {
        var selection = new List<string?>();
        if (Helpers.IsDatabaseTableExists(connection, Table_ActiveScanNetworks))
        {
            var query = $"select * from {Table_ActiveScanNetworks} where {Col_ActiveScanNetworks_SnapshotId}={snapshotId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var ssid = Helpers.GetStringOrDefault(row, Col_ActiveScanNetworks_Ssid, null);
                selection.Add(ssid);
            }
        }

        // Example: one row with a null SSID gives ForCurrent, while rows with "a" and null are
        // passed to TryCreateForSelected as the list ["a", null].
        var target = selection.Count == 1 && ReferenceEquals(selection[0], null) ? ActiveScanTarget.ForCurrent
                   : ActiveScanTarget.TryCreateForSelected(selection);
        snapshot.ActiveScanTargetCurrent = target;
    }

    /// <summary>
    /// Creates each access point group with a unique validated name within the snapshot, then fills
    /// it with the BSSIDs whose GroupsItems rows reference the group's _id.
    /// </summary>
    private void ReadAccessPointGroups(SQLiteConnection connection,
                                       Snapshot snapshot,
                                       long snapshotId)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_AccessPointGroups))
        {
            var query = $"select * from {Table_AccessPointGroups} where {Col_AccessPointGroups_SnapshotId}={snapshotId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var id = Helpers.GetLongOrDefault(row, Col_AccessPointGroups_Id, 0);

                var group = new AccessPointGroup(snapshot);
                // The name is revised before the group is added, so it is only compared against
                // groups read earlier for the same snapshot.
                group.Name = DataHelpers.GetRevisedName(DataHelpers.GetValidName(EntityType.AccessPointGroup,
                                                                                 Helpers.GetStringOrDefault(row, Col_AccessPointGroups_Name, NoName)),
                                                        snapshot.AccessPointGroups.Select(o => o.Name));
                ReadAccessPointGroupElements(connection, group, id);

                snapshot.AccessPointGroups.Add(group);
            }
        }
    }

    /// <summary>
    /// A missing BSSID column adds the default MAC value to the group.
    /// </summary>
    private void ReadAccessPointGroupElements(SQLiteConnection connection,
                                              AccessPointGroup group,
                                              long groupId)
    {
        if (Helpers.IsDatabaseTableExists(connection, Table_AccessPointGroupElements))
        {
            var query = $"select * from {Table_AccessPointGroupElements} where {Col_AccessPointGroupElements_GroupId}={groupId}";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                var bssid = Helpers.GetMacOrDefault(row, Col_AccessPointGroupElements_Bssid, default);
                group.Bssids.Add(bssid);
            }
        }
    }

    /// <summary>
    /// Matching is case-insensitive through ToLower and needs the full platform text; any other
    /// value, including an empty one, gives Undefined.
    /// </summary>
    private PlatformType ParsePlatform(string value) => value.ToLower() switch
    {
        "lorlato for windows" => PlatformType.Windows,
        "lorlato for mac" => PlatformType.Mac,
        "lorlato for android" => PlatformType.Android,
        "lorlato for ios" => PlatformType.Ios,
        _ => PlatformType.Undefined
    };


    /// <summary>
    /// Unknown or missing width text falls back to 20, and MHZ_80_PLUS is counted as 160.
    /// </summary>
    private int ParseChannelWidth(string? value) => value switch
        {
            "MHZ_20" => 20,
            "MHZ_40" => 40,
            "MHZ_80" => 80,
            "MHZ_160" => 160,
            "MHZ_80_PLUS" => 160,
            _ => 20,
        };

    /// <summary>
    /// Values of 1000 or more are taken as frequencies as they are; smaller values are channel
    /// numbers converted through Channel. With an unknown band the legacy conversion is tried
    /// first, otherwise the band-specific one. If either side ends at 0 the result is
    /// Channel.Default. Example: base 5180 with primary 0 uses 5180 for both frequencies.
    /// </summary>
    private Channel GetChannel(int baseFrequency, int primaryFrequency, int wifiband = -1)
    {
        // A zero primary value means the column was absent or empty, so the base value is reused
        // for it.
        if (primaryFrequency == 0)
            primaryFrequency = baseFrequency;

        // Inverse of Encode(BandType): 0, 1 and 2 select a band and any other number, including
        // the -1 fallback, means unknown.
        BandType bandRef = wifiband switch
        {
            0 => BandType.Band2p4GHz,
            1 => BandType.Band5GHz,
            2 => BandType.Band6GHz,
            _ => BandType.None,
        };

        double cFq;
        double pFq;

        // The empty braces only end the else-if chain: the Try... call itself has already stored
        // the converted value in cFq.
        if (1000 <= baseFrequency)
            cFq = baseFrequency;
        else
        if (bandRef == BandType.None && Channel.TryConvertLegacyNumberToFrequency(baseFrequency, out cFq))
            { }
        else
        if (Channel.TryConvertNumberToFrequency(baseFrequency, bandRef, out cFq))
            { }
        else
            cFq = 0;

        if (1000 <= primaryFrequency)
            pFq = primaryFrequency;
        else
        if (bandRef == BandType.None && Channel.TryConvertLegacyNumberToFrequency(primaryFrequency, out pFq))
            { }
        else
        if (Channel.TryConvertNumberToFrequency(primaryFrequency, bandRef, out pFq))
            { }
        else
            pFq = 0;

        // Returning Channel.Default when either conversion fails avoids constructing a Channel
        // from a zero frequency.
        return cFq == 0 || pFq == 0 ? Channel.Default : new Channel(cFq, pFq);
    }

    /// <summary>
    /// Splits the lowercased text on '/' and ORs the matching flags, so "b/g/N" gives b | g | n.
    /// Unknown tokens and an empty string add nothing, and an empty value therefore yields 0.
    /// </summary>
    private PhyType ParsePhyTypes(string value)
    {
        PhyType types = 0;
        foreach (var extracted in value.ToLower().Split('/'))
        {
            types |= extracted switch
            {
                "a" => PhyType.phy80211a,
                "b" => PhyType.phy80211b,
                "g" => PhyType.phy80211g,
                "n" => PhyType.phy80211n,
                "ac"=> PhyType.phy80211ac,
                "ax"=> PhyType.phy80211ax,
                _ => 0,
            };
        }

        return types;
    }

    #endregion

    #region Exporting

    /// <summary>
    /// Both arguments are required and checked before any file work. An existing file at filepath
    /// is replaced only after the database and assets were written successfully, so a failure
    /// before zipping leaves it untouched. Cancellation propagates unchanged and other failures are
    /// wrapped in RuntimeException.
    /// </summary>
    public void ExportProject(Project? project, string? filepath, CancellationToken? token = null)
    {
        if (project == null)
            throw new ParameterException(nameof(project), project);

        if (filepath == null)
            throw new ParameterException(nameof(filepath), filepath);

        var catalog = Helpers.GenerateTemporaryPath(m_TemporaryPath, nameof(ExportProject));
        var database = Path.Combine(catalog, "database.db3");
        var maps = Path.Combine(catalog, Table_Maps);

        try
        {
            // Map image bytes keyed by file name, filled by WriteZone and written into the Maps
            // folder afterwards; zones sharing a file name keep the last bytes written.
            var assets = new Dictionary<string, byte[]>();

            Directory.CreateDirectory(catalog);
            // The schema comes from the embedded empty database, so this class never creates
            // tables itself.
            CreateEmptyDatabase(database);
            // Must run after CreateEmptyDatabase, because WriteDatabase opens the existing file
            // and only inserts rows.
            WriteDatabase(project, database, assets, token);

            // Created after the database is written, because the asset names are only known once
            // WriteZone has run for every zone.
            Directory.CreateDirectory(maps);
            foreach (var assetInfo in assets)
                File.WriteAllBytes(Path.Combine(maps, assetInfo.Key), assetInfo.Value);

            // The existing file is deleted first because ZipFile.CreateFromDirectory fails when
            // the destination already exists.
            if (File.Exists(filepath))
                File.Delete(filepath);

            Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            // includeBaseDirectory is false, so database.db3 and Maps sit at the root of the
            // archive, as ImportProject expects.
            ZipFile.CreateFromDirectory(catalog, filepath, CompressionLevel.Optimal, false, Encoding.UTF8);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new RuntimeException(e);
        }
        finally
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Helpers.DeleteDirectorySilently(catalog);
        }
    }

    /// <summary>
    /// Copies the embedded resource named here byte for byte into a new file, overwriting any
    /// existing file at that path.
    /// </summary>
    private void CreateEmptyDatabase(string filepath)
    {
        using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LorlaTo.Infrastructure.SurveyProjectFormat.Empty.db3"))
        using (var file = File.Create(filepath))
            stream.CopyTo(file);
    }

    /// <summary>
    /// All rows are inserted in a single transaction: any exception, including cancellation, rolls
    /// it back and is rethrown, so no partial database is committed. After commit the connection is
    /// closed and finalizers are run before the file is zipped.
    /// </summary>
    private void WriteDatabase(Project project, string filepath, IDictionary<string, byte[]> assets, CancellationToken? token)
    {
        using (var connection = Helpers.OpenDatabaseConnection(filepath))
        using (var transaction = connection.BeginTransaction())
        {
            try
            {
                WriteProject(connection, project, assets, token);
            }
            catch (Exception)
            {
                // Rollback discards every row written so far, including rows of zones and
                // snapshots that had already finished.
                transaction.Rollback();
                throw;
            }

            // Commit happens only when WriteProject returned normally.
            transaction.Commit();
            connection.Close();

            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>
    /// Writes the project row first and uses its new id as the parent key for zones. Aliases are
    /// written project-wide with a null SnapId, and each zone then writes its own map, snapshots
    /// and points.
    /// </summary>
    private void WriteProject(SQLiteConnection connection, Project project, IDictionary<string, byte[]> assets, CancellationToken? token)
    {
        var table = Table_Projects;
        // Version is always the GetEmptyDatabaseVersion value, and Author and OS are fixed texts.
        // AppVersion uses Version.ToString(4), which throws ArgumentException when fewer than four
        // components are defined. An empty project GUID is stored as an empty string and any other
        // as an uppercase D-format text.
        var row = new Dictionary<string, object>
                      {
                          { Col_Projects_Name, project.Name },
                          { Col_Projects_Description, project.Description },
                          { Col_Projects_Version, GetEmptyDatabaseVersion().ToString() },
                          { Col_Projects_Author, "LorlaTo for Windows" },
                          { Col_Projects_Os, "Windows" },
                          { Col_Projects_AppVersion, m_AppVersion.ToString(4) },
                          { Col_Projects_CreationTime, project.CreationTime.ToString(TimeFormat) },
                          { Col_Projects_ChangingTime, project.ChangingTime.ToString(TimeFormat) },
                          { Col_Projects_ProjectGuid, project.ProjectGuid == default ? string.Empty : project.ProjectGuid.ToString("D").ToUpper()},
                      };
        // Helpers.GetLastId is read immediately after the insert so it refers to this project row
        // before any child rows are written.
        Helpers.WriteRow(connection, table, row);
        long projectId = Helpers.GetLastId(connection);

        // Writing aliases
        {
            // A null SnapId marks the alias as project-wide; ReadProjectAliases reads all alias
            // rows regardless of this column.
            foreach (var alias in project.AliasStorageDefault)
            {
                table = Table_Aliases;
                row = new Dictionary<string, object>
                          {
                              { Col_Aliases_Bssid, alias.Key.ToString() },
                              { Col_Aliases_Alias, alias.Value},
                              { Col_Aliases_SnapshotId, null }
                          };
                Helpers.WriteRow(connection, table, row);
            }
        }

        // Writing zones
        {
            foreach (var zone in project.Zones)
                WriteZone(connection, zone, projectId, assets, token);
        }
    }

    /// <summary>
    /// Collects the zone's PNG and original image bytes into assets, writes a Maps row naming the
    /// two files, then the zone row pointing at that map and at project p. Snapshots follow with
    /// the zone's scale.
    /// </summary>
    private void WriteZone(SQLiteConnection connection, Zone zone, long p, IDictionary<string, byte[]> assets, CancellationToken? token)
    {
        string table;
        Dictionary<string, object> row;

        // The out file names are written to the Maps row whether or not the call succeeded; only
        // the bytes depend on success.
        if (Helpers.TryGetOrRestoreImageBytes(zone.Name, zone.Map.Png, zone.Map.Image, out var asset0file, out var asset0data))
            assets[asset0file] = asset0data;
        if (Helpers.TryGetOrRestoreImageBytes(zone.Name, zone.Map.Orig, zone.Map.Image, out var asset1file, out var asset1data))
            assets[asset1file] = asset1data;
        // The map row stores file names, not bytes; the bytes reach the archive through the assets
        // dictionary.
        var asset0index = asset0file;
        var asset1index = asset1file;

        table = Table_Maps;
        row = new Dictionary<string, object>
                  {
                      { Col_Maps_OriginalFormat, asset1index },
                      { Col_Maps_PngFormat, asset0index },
                  };
        Helpers.WriteRow(connection, table, row);
        long mapId = Helpers.GetLastId(connection);

        table = Table_Zones;
        // Scale is divided by 100 and the radius turned into a diameter times 100, the inverses of
        // ReadZones. Numbers use the invariant culture so that a decimal comma never reaches the
        // file.
        row = new Dictionary<string, object>
                    {
                        { Col_Zones_Name, zone.Name },
                        { Col_Zones_Description, zone.Description },
                        { Col_Zones_MapId, mapId.ToString() },
                        { Col_Zones_Scale, (zone.Scale / 100d).ToString(CultureInfo.InvariantCulture) },
                        { Col_Zones_DataPointSize, (200 * zone.DataPointRadius).ToString(CultureInfo.InvariantCulture) },
                        { Col_Zones_MapGuid, zone.MapGuid.ToString("D").ToUpper() },
                        { Col_Zones_ZoneGuid, zone.ZoneGuid == default ? string.Empty : zone.ZoneGuid.ToString("D").ToUpper() },
                        { Col_Zones_ProjectId, p.ToString() },
                    };
        Helpers.WriteRow(connection, table, row);
        long zoneId = Helpers.GetLastId(connection);

        // Each snapshot receives the zone id just inserted and the zone scale for its coordinate
        // conversion.
        foreach (var snapshot in zone.Snapshots)
            WriteSnapshot(connection, snapshot, zoneId, zone.Scale, token);
    }

    /// <summary>
    /// Writes the snapshot row and then its hidden SSIDs, active-scan target, groups with their
    /// BSSIDs, data points, checked BSSIDs and custom positions, all keyed by the new snapshot id.
    /// Cancellation is checked once at the end, in addition to the per-point checks.
    /// </summary>
    private void WriteSnapshot(SQLiteConnection connection, Snapshot snapshot, long z, double scale, CancellationToken? token)
    {
        string table;
        Dictionary<string, object> row;

        table = Table_Snapshots;
        row = new Dictionary<string, object>
                    {
                        { Col_Snapshots_Name, snapshot.Name },
                        { Col_Snapshots_Description, snapshot.Description },
                        { Col_Snapshots_CreationTime, snapshot.CreationTime.ToString(TimeFormat) },
                        { Col_Snapshots_IsMerged, Convert.ToInt32(snapshot.IsMerged).ToString() },
                        { Col_Snapshots_SnapshotGuid, snapshot.SnapshotGuid == default ? string.Empty : snapshot.SnapshotGuid.ToString("D").ToUpper() },
                        { Col_Snapshots_ZoneId, z.ToString() },
                    };
        Helpers.WriteRow(connection, table, row);
        long snapshotId = Helpers.GetLastId(connection);

        // Each hidden SSID becomes one row, written as is.
        foreach (var ssid in snapshot.HiddenSsids)
        {
            table = Table_HiddenNetworks;
            row = new Dictionary<string, object>
                      {
                          { Col_HiddenNetworks_SnapshotId, snapshotId.ToString() },
                          { Col_HiddenNetworks_Ssid, ssid },
                      };
            Helpers.WriteRow(connection, table, row);
        }

        // For a Network target each SSID gets one row, and a null SSID leaves the column out so it
        // reads back as null.
        if (snapshot.ActiveScanTargetCurrent.Type == ActiveScanTargetType.Network)
        {
            foreach (var ssid in snapshot.ActiveScanTargetCurrent.Ssids!)
            {
                table = Table_ActiveScanNetworks;
                row = new Dictionary<string, object>
                          {
                              { Col_ActiveScanNetworks_SnapshotId, snapshotId.ToString() },
                          };
                if (ssid != null)
                    row.Add(Col_ActiveScanNetworks_Ssid, ssid);
                Helpers.WriteRow(connection, table, row);
            }
        }
        else if (snapshot.ActiveScanTargetCurrent.Type == ActiveScanTargetType.Zone)
        {
            // A Zone target is stored as a single row without an SSID, which ReadActiveScanSsids
            // turns back into ForCurrent when it is the only row. Targets of any other type write
            // no rows.
            table = Table_ActiveScanNetworks;
            row = new Dictionary<string, object>
                      {
                          { Col_ActiveScanNetworks_SnapshotId, snapshotId.ToString() },
                      };
            Helpers.WriteRow(connection, table, row);
        }

        // The group id returned right after the group insert becomes the GroupId of each of its
        // BSSID rows.
        foreach (var group in snapshot.AccessPointGroups)
        {
            table = Table_AccessPointGroups;
            row = new Dictionary<string, object>
                      {
                          { Col_AccessPointGroups_Name, group.Name },
                          { Col_AccessPointGroups_SnapshotId, snapshotId.ToString() },
                      };
            Helpers.WriteRow(connection, table, row);
            long groupId = Helpers.GetLastId(connection);

            foreach (var bssid in group.Bssids)
            {
                table = Table_AccessPointGroupElements;
                row = new Dictionary<string, object>
                          {
                              { Col_AccessPointGroupElements_Bssid, bssid.ToString() },
                              { Col_AccessPointGroupElements_GroupId, groupId.ToString() },
                          };
                Helpers.WriteRow(connection, table, row);
            }
        }

        {
            // Data points are written before checked BSSIDs and custom positions; ReadSnapshots
            // reads these tables by snapshot id, so their order in the file does not matter for
            // import.
            foreach (var point in snapshot.DataPoints)
                WriteDataPoint(connection, point, snapshotId, scale, token);
        }

        // Writing checked aps
        {
            foreach (var bssid in snapshot.CheckedBssids)
            {
                table = Table_CheckedAccessPoints;
                row = new Dictionary<string, object>
                          {
                              { Col_CheckedAccessPoints_Bssid, bssid.ToString() },
                              { Col_CheckedAccessPoints_SnapshotId, snapshotId.ToString() },
                          };
                Helpers.WriteRow(connection, table, row);
            }
        }

        // Writing custom ap positions
        {
            // Positions are divided by the zone scale, the inverse of
            // ReadAccessPointCustomPositions; the maxRSSI column is not written.
            foreach (var positionInfo in snapshot.CustomPositions)
            {
                table = Table_AccessPointCustomPositions;
                row = new Dictionary<string, object>
                          {
                              { Col_AccessPointCustomPositions_Bssid, positionInfo.Key.ToString() },
                              { Col_AccessPointCustomPositions_X, (positionInfo.Value.X / scale).ToString(CultureInfo.InvariantCulture) },
                              { Col_AccessPointCustomPositions_Y, (positionInfo.Value.Y / scale).ToString(CultureInfo.InvariantCulture) },
                              { Col_AccessPointCustomPositions_SnapshotId, snapshotId.ToString() },
                          };
                Helpers.WriteRow(connection, table, row);
            }
        }

        // Cancellation here still rolls back the whole export, because WriteDatabase catches every
        // exception.
        token?.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Writes one ScanPoints row for the point, then for each access point one WlanNetworks row
    /// and, when any active measurement differs from its default, one ActiveScansData row.
    /// Coordinates are divided by scale, the inverse of ReadScanPoints.
    /// </summary>
    private void WriteDataPoint(SQLiteConnection connection, DataPoint point, long s, double scale, CancellationToken? token)
    {
        string table;
        Dictionary<string, object> row;

        table = Table_DataPoints;
        // Route is written as its number so that ReadScanPoints can order by it.
        row = new Dictionary<string, object>
                  {
                      { Col_DataPoints_X, (point.Position.X / scale).ToString(CultureInfo.InvariantCulture) },
                      { Col_DataPoints_Y, (point.Position.Y / scale).ToString(CultureInfo.InvariantCulture) },
                      { Col_DataPoints_SnapshotId, s.ToString() },
                      { Col_DataPoints_RouteNumber, point.Route.ToString() },
                      { Col_DataPoints_CreationTime, point.Time.ToString(TimeFormat) },
                  };

        Helpers.WriteRow(connection, table, row);
        long pointId = Helpers.GetLastId(connection);

        // Writing individual survey data
        {
            // Every registry entry produces a passive row, which ReadScanResult needs before it
            // will accept the matching active-scan values.
            foreach (var ap in point.ScanResult.Registry.Values)
            {
                table = Table_AccessPointSnapshots;
                // BaseNumber and PrimaryNumber go into the ChannelPrimary and ChannelCenter
                // columns, matching how ReadScanResult passes them to GetChannel. The width is
                // MHZ_ followed by the integer value of PrimaryWidth, e.g. a value of 40 gives
                // MHZ_40.
                row = new Dictionary<string, object>
                          {
                              { Col_AccessPointSnapshots_DataPointId, pointId.ToString() },
                              { Col_AccessPointSnapshots_Bssid, ap.Bssid.ToString() },
                              { Col_AccessPointSnapshots_Ssid, ap.Ssid },
                              { Col_AccessPointSnapshots_Rssi, ap.Rssi.ToString(CultureInfo.InvariantCulture) },
                              { Col_AccessPointSnapshots_Noise, ap.Noise.ToString(CultureInfo.InvariantCulture) },
                              { Col_AccessPointSnapshots_ChannelPrimary, ap.Channel.BaseNumber.ToString() },
                              { Col_AccessPointSnapshots_ChannelCenter, ap.Channel.PrimaryNumber.ToString() },
                              { Col_AccessPointSnapshots_ChannelWidth, "MHZ_" + (int)ap.Channel.PrimaryWidth },
                              { Col_AccessPointSnapshots_IeData, ap.IeData },
                              { Col_AccessPointSnapshots_Type, Convert.ToInt32(ap.Type == AccessPointType.Adhoc).ToString() },
                              { Col_AccessPointSnapshots_PhyTypes, Encode(ap.PhyTypes) },
                              { Col_AccessPointSnapshots_Security, SecurityTypeHelpers.Encode(ap.SecurityTypes) },
                              { Col_AccessPointSnapshots_WiFiBand, Encode(ap.Channel.Band) },
                          };
                Helpers.WriteRow(connection, table, row);

                // The row starts with three key columns, DataPointId, SSID and BSSID, and
                // measurements are added only when they differ from the reader's defaults.
                table = Table_ActiveScanResults;
                row = new Dictionary<string, object>
                          {
                              { Col_ActiveScanResults_DataPointId, pointId.ToString() },
                              { Col_ActiveScanResults_Ssid, ap.Ssid},
                              { Col_ActiveScanResults_Bssid, ap.Bssid.ToString()},
                          };
                // Values equal to their default are left out, and ReadScanResult substitutes the
                // same default when the column is missing, so they round-trip unchanged.
                if (ap.HttpDownload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.HttpDl))
                    row.Add(Col_ActiveScanResults_Download, ap.HttpDownload.ToString(CultureInfo.InvariantCulture));
                if (ap.HttpUpload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.HttpUl))
                    row.Add(Col_ActiveScanResults_Upload, ap.HttpUpload.ToString(CultureInfo.InvariantCulture));
                if (ap.Transmit != AccessPointParameters.GetDefaultValue(AccessPointParameterType.TxRate))
                    row.Add(Col_ActiveScanResults_Transmit, ap.Transmit.ToString(CultureInfo.InvariantCulture));
                if (ap.IperfTcpDownload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpTcpDl))
                    row.Add(Col_ActiveScanResults_IperfTcpDownload, ap.IperfTcpDownload.ToString(CultureInfo.InvariantCulture));
                if (ap.IperfTcpUpload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpTcpUl))
                    row.Add(Col_ActiveScanResults_IperfTcpUpload, ap.IperfTcpUpload.ToString(CultureInfo.InvariantCulture));
                if (ap.IperfUdpDownload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpDl))
                    row.Add(Col_ActiveScanResults_IperfUdpDownload, ap.IperfUdpDownload.ToString(CultureInfo.InvariantCulture));
                if (ap.IperfUdpUpload != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpUl))
                    row.Add(Col_ActiveScanResults_IperfUdpUpload, ap.IperfUdpUpload.ToString(CultureInfo.InvariantCulture));
                // Jitter is divided by 1000 to match the multiplication in ReadScanResult: a model
                // value of 4 is stored as 0.004.
                if (ap.IperfUdpJitter != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpJitter))
                    row.Add(Col_ActiveScanResults_IperfUdpJitter, (ap.IperfUdpJitter / 1000).ToString(CultureInfo.InvariantCulture));
                if (ap.IperfUdpDownloadLimit != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpDl))
                    row.Add(Col_ActiveScanResults_IperfUdpDownloadLimit, ap.IperfUdpDownloadLimit.ToString(CultureInfo.InvariantCulture));
                if (ap.IperfUdpUploadLimit != AccessPointParameters.GetDefaultValue(AccessPointParameterType.IpUdpUl))
                    row.Add(Col_ActiveScanResults_IperfUdpUploadLimit, ap.IperfUdpUploadLimit.ToString(CultureInfo.InvariantCulture));

                // More than the three key columns means at least one measurement was added;
                // otherwise the row is not written at all.
                if (3 < row.Count)
                    Helpers.WriteRow(connection, table, row);
            }
        }

        token?.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Emits a symbol for each flag set in type, in the order Enum.GetValues returns them, joined
    /// by '/'. Members with no listed symbol map to null and are skipped, and no set flags gives an
    /// empty string. ParsePhyTypes reads the result back.
    /// </summary>
    private string Encode(PhyType type)
    {
        var values = new List<string>();

        foreach (PhyType extracted in Enum.GetValues(typeof(PhyType)))
            if (type.HasFlag(extracted))
                if (extracted switch
                {
                    PhyType.phy80211a => "a",
                    PhyType.phy80211b => "b",
                    PhyType.phy80211g => "g",
                    PhyType.phy80211n => "n",
                    PhyType.phy80211ac=> "ac",
                    PhyType.phy80211ax=> "ax",
                    _ => null,
                } is string symbol)
                    values.Add(symbol);

        return string.Join("/", values);
    }

    /// <summary>
    /// Inverse of the band switch in GetChannel; an unknown band becomes -1, the same value the
    /// reader uses when the column is missing.
    /// </summary>
    private string Encode(BandType band) => band switch
    {
        BandType.Band2p4GHz => "0",
        BandType.Band5GHz   => "1",
        BandType.Band6GHz   => "2",
        _ => "-1",
    };

    #endregion


    /// <summary>
    /// Copies the archive file as is, overwriting target and creating its folder first. A null or
    /// nonexistent origin and a null target throw ParameterException. Cancellation is checked only
    /// before copying, and copy failures are wrapped in RuntimeException.
    /// </summary>
    public void CopyProject(string? origin,
                            string? target,
                            CancellationToken? token)
    {
        if (origin == null || File.Exists(origin) == false)
            throw new ParameterException(nameof(origin), origin);

        if (target == null)
            throw new ParameterException(nameof(target), target);

        token?.ThrowIfCancellationRequested();

        try
        {
            // Path.GetDirectoryName supplies the folder of target, which is created if it does not
            // exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(origin, target, true);
        }
        catch (Exception e)
        {
            throw new RuntimeException(e);
        }
    }

    /// <summary>
    /// Renames and re-describes one project, zone and snapshot inside an archive, writing the
    /// result to target. Parts are located by their current Name and updated from Info.
    /// Cancellation is checked only before the work starts.
    /// </summary>
    public void UpdateProject(string? origin,
                              string? target,
                              UpdatingPart? project,
                              UpdatingPart? zone,
                              UpdatingPart? snapshot,
                              CancellationToken? token)
    {
        token?.ThrowIfCancellationRequested();
        UnZip(origin, target, connection => UpdateProjectInternal(connection, project, zone, snapshot));
    }

    /// <summary>
    /// Extracts origin into a fresh temporary folder, runs operation on its database in a
    /// transaction, then replaces target with a zip of the folder. Because origin is fully
    /// extracted before target is deleted, origin and target may be the same path. Every failure,
    /// cancellation included, is wrapped in RuntimeException.
    /// </summary>
    private void UnZip(string? origin,
                       string? target,
                       Action<SQLiteConnection> operation)
    {
        var catalog = Helpers.GenerateTemporaryPath(m_TemporaryPath, "UpdatingProject");
        var database = Path.Combine(catalog, "database.db3");
        var maps = Path.Combine(catalog, Table_Maps);

        try
        {
            Directory.CreateDirectory(catalog);
            ZipFile.ExtractToDirectory(origin, catalog, Encoding.UTF8);
            Helpers.NormalizeFileNamesInDirectory(maps);
            SqLiteConnect(database, operation);

            // ZipFile.CreateFromDirectory needs a destination that does not exist yet, so any old
            // target file is removed first.
            if (File.Exists(target))
                File.Delete(target);

            Directory.CreateDirectory(Path.GetDirectoryName(target));
            ZipFile.CreateFromDirectory(catalog, target, CompressionLevel.Optimal, false, Encoding.UTF8);
        }
        catch (Exception e)
        {
            throw new RuntimeException(e);
        }
        finally
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Helpers.DeleteDirectorySilently(catalog);
        }
    }

    /// <summary>
    /// Runs operation inside one transaction, rolling back and rethrowing on any exception. After
    /// commit the connection is closed and finalizers are run so the database file can be zipped.
    /// </summary>
    private void SqLiteConnect(string database,
                               Action<SQLiteConnection> operation)
    {
        using (var connection = Helpers.OpenDatabaseConnection(database))
        using (var transaction = connection.BeginTransaction())
        {
            try
            {
                operation(connection);
            }
            catch
            {
                transaction.Rollback();
                throw;
            }

            transaction.Commit();
            connection.Close();

            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>
    /// Doubles single quotes so a value stays inside a quoted SQL literal, e.g. it's becomes it''s.
    /// A null value stays null and interpolates as nothing, giving ''.
    /// </summary>
    private static string? EscapeSqlText(string? value) => value?.Replace("'", "''");

    /// <summary>
    /// Updates every SurveyData row whose Name equals the project's current name and whose version
    /// is supported, then descends into its zones. With project null nothing is updated, even when
    /// zone or snapshot are given.
    /// </summary>
    private void UpdateProjectInternal(SQLiteConnection connection,
                                       UpdatingPart? project,
                                       UpdatingPart? zone,
                                       UpdatingPart? snapshot)
    {
        if (project != null && Helpers.IsDatabaseTableExists(connection, Table_Projects))
        {
            long pid;
            long version;

            // Matches by name, so every project row carrying that name is updated.
            var query = "select * from SurveyData where Name='" + EscapeSqlText(project.Value.Name) + "'";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                pid = Helpers.GetLongOrDefault(row, Col_Projects_Id, 0);
                version = Helpers.GetLongOrDefault(row, Col_Projects_Version, 0);

                if (IsDatabaseVersionSupported(version))
                {
                    // Versions 1 and 2 receive the same update without the ProjectGuid column;
                    // versions 3 and 4 also store the GUID in uppercase D format.
                    if (version <= 2)
                        SQLiteCommand.Execute($"update {Table_Projects}" +
                                              $" set {Col_Projects_Name}='{EscapeSqlText(project.Value.Info.Name)}'" +
                                              $"   , {Col_Projects_Description}='{EscapeSqlText(project.Value.Info.Description)}'" +
                                              $"   , {Col_Projects_ChangingTime}='{project.Value.Info.ChangingTime.ToString(TimeFormat)}'" +
                                              $" where {Col_Projects_Id}='{pid}'", SQLiteExecuteType.NonQuery, CommandBehavior.Default, connection);
                    else
                        SQLiteCommand.Execute($"update {Table_Projects}" +
                                              $" set {Col_Projects_Name}='{EscapeSqlText(project.Value.Info.Name)}'" +
                                              $"   , {Col_Projects_Description}='{EscapeSqlText(project.Value.Info.Description)}'" +
                                              $"   , {Col_Projects_ChangingTime}='{project.Value.Info.ChangingTime.ToString(TimeFormat)}'" +
                                              $"   , {Col_Projects_ProjectGuid}='{project.Value.Info.Guid.ToString("D").ToUpper()}'" +
                                              $" where {Col_Projects_Id}='{pid}'", SQLiteExecuteType.NonQuery, CommandBehavior.Default, connection);

                    // The version of the matched project decides which update form is used for its
                    // zones and snapshots too.
                    UpdateZoneInternal(connection, zone, snapshot, pid, version);
                }
            }
        }
    }

    /// <summary>
    /// Updates every zone of projectId whose Name equals the zone's current name, using the same
    /// version split as the project, then descends into its snapshots. With zone null, snapshots
    /// are not updated either.
    /// </summary>
    private void UpdateZoneInternal(SQLiteConnection connection,
                                    UpdatingPart? zone,
                                    UpdatingPart? snapshot,
                                    long projectId,
                                    long version)
    {
        // The select is built from the old name and runs after the project row has been updated,
        // so the project rename does not affect which zones match.
        if (zone != null && Helpers.IsDatabaseTableExists(connection, Table_Zones))
        {
            var query = $"select * from {Table_Zones}" +
                        $" where {Col_Zones_Name}='{EscapeSqlText(zone.Value.Name)}'" +
                        $"   and {Col_Zones_ProjectId}='{projectId}'";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                long zid = Helpers.GetLongOrDefault(row, Col_Zones_Id, 0);
                // ZoneGuid is written only for versions above 2.
                if (version <= 2)
                    SQLiteCommand.Execute($"update {Table_Zones}" +
                                          $" set {Col_Zones_Name}='{EscapeSqlText(zone.Value.Info.Name)}'" +
                                          $"   , {Col_Zones_Description}='{EscapeSqlText(zone.Value.Info.Description)}'" +
                                          $" where {Col_Zones_Id}='{zid}'", SQLiteExecuteType.NonQuery, CommandBehavior.Default, connection);
                else
                    SQLiteCommand.Execute($"update {Table_Zones}" +
                                          $" set {Col_Zones_Name}='{EscapeSqlText(zone.Value.Info.Name)}'" +
                                          $"   , {Col_Zones_Description}='{EscapeSqlText(zone.Value.Info.Description)}'" +
                                          $"   , {Col_Zones_ZoneGuid}='{zone.Value.Info.Guid.ToString("D").ToUpper()}'" +
                                          $" where {Col_Zones_Id}='{zid}'", SQLiteExecuteType.NonQuery, CommandBehavior.Default, connection);

                // Snapshots are looked up under this zone's id, so equal snapshot names in other
                // zones are left unchanged.
                UpdateSnapshotInternal(connection, snapshot, zid, version);
            }
        }
    }

    /// <summary>
    /// Updates every snapshot of zoneId whose Name equals the snapshot's current name, writing the
    /// new name and description and, for versions above 2, the SnapshotGuid.
    /// </summary>
    private void UpdateSnapshotInternal(SQLiteConnection connection,
                                        UpdatingPart? snapshot,
                                        long zoneId,
                                        long version)
    {
        if (snapshot != null && Helpers.IsDatabaseTableExists(connection, Table_Snapshots))
        {
            long snapid;
            var query = $"select * from {Table_Snapshots}" +
                        $" where {Col_Snapshots_Name}='{EscapeSqlText(snapshot.Value.Name)}'" +
                        $"   and {Col_Snapshots_ZoneId}='{zoneId}'";
            var rows = Helpers.ReadRows(connection, query, CommandBehavior.Default);
            foreach (var row in rows)
            {
                snapid = Helpers.GetLongOrDefault(row, Col_Snapshots_Id, 0);

                // Both forms write the same name and description; only versions above 2 also get
                // the GUID column, as with projects and zones.
                if (version <= 2)
                    SQLiteCommand.Execute($"update {Table_Snapshots}" +
                                          $" set {Col_Snapshots_Name}='{EscapeSqlText(snapshot.Value.Info.Name)}'" +
                                          $"   , {Col_Snapshots_Description}='{EscapeSqlText(snapshot.Value.Info.Description)}'" +
                                          $" where {Col_Snapshots_Id}='{snapid}'", SQLiteExecuteType.NonQuery, CommandBehavior.Default, connection);
                else
                    SQLiteCommand.Execute($"update {Table_Snapshots}" +
                                          $" set {Col_Snapshots_Name}='{EscapeSqlText(snapshot.Value.Info.Name)}'" +
                                          $"   , {Col_Snapshots_Description}='{EscapeSqlText(snapshot.Value.Info.Description)}'" +
                                          $"   , {Col_Snapshots_SnapshotGuid}='{snapshot.Value.Info.Guid.ToString("D").ToUpper()}'" +
                                          $" where {Col_Snapshots_Id}='{snapid}'", SQLiteExecuteType.NonQuery, CommandBehavior.Default, connection);
            }
        }
    }
}
