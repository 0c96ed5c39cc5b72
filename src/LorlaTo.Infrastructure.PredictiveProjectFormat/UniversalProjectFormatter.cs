/*
 * Reads and writes projects kept as a zip archive that holds a SQLite database named database.db3,
 * a Maps folder of image files and a Parameters folder with two JSON blobs. Import unzips into a
 * temporary folder, reads the first project row and walks down through zones, maps, snapshots,
 * walls, routers and groups, linking each child to its parent through that table's row ids. Export
 * copies an embedded empty database and writes the same hierarchy top-down inside one transaction.
 * While it does so it collects the map images, saves them beside the database and zips the folder.
 * UpdateProject unzips an archive, rewrites name, description and guid columns of rows matched by
 * name, then zips the result to a new path. Each of these operations deletes its temporary folder
 * in a finally block.
 */
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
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
using Helpers = LorlaTo.Infrastructure.UniversalProjectFormat.Helpers;

namespace LorlaTo.Infrastructure.PredictiveProjectFormat
{
    /// <summary>
    /// Implements IProjectFormatter for the .netspp archive; the only state is the temporary root
    /// and the application version given to the constructor.
    /// </summary>
    public class UniversalProjectFormatter : IProjectFormatter
    {
        #region Public properties

        public string FileExtension => ".netspp";

        #endregion


        #region Private members

        /// <summary>
        /// Table and column names of the file schema, shared by import, export and update; changing
        /// one changes the file format, so existing archives would no longer be read the same way.
        /// Table_Maps also names the image folder inside the archive.
        /// </summary>
        private const string Table_Projects = "PredictiveData";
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
        private const string Col_Zones_MapGuid = "MapGuid";
        private const string Col_Zones_ZoneGuid = "ZoneGuid";
        /// <summary>
        /// Zones point to their project row through this column; the file calls it PredictiveId.
        /// </summary>
        private const string Col_Zones_ProjectId = "PredictiveId";

        private const string Table_Snapshots = "Snapshots";
        private const string Col_Snapshots_Id = "_id";
        private const string Col_Snapshots_Name = "Name";
        private const string Col_Snapshots_Description = "Description";
        private const string Col_Snapshots_CreationTime = "Time";
        private const string Col_Snapshots_ChangingTime = "TimeModified";
        private const string Col_Snapshots_IsMerged = "Merged";
        private const string Col_Snapshots_SnapshotGuid = "SnapshotGuid";
        private const string Col_Snapshots_ZoneId = "ZoneId";

        private const string Table_Maps = "Maps";
        private const string Col_Maps_Id = "_id";
        private const string Col_Maps_OriginalFormat = "OriginalName";
        private const string Col_Maps_PngFormat = "PngName";
        private const string Col_Maps_Data = "Data";

        private const string Table_Walls = "Walls";
        private const string Col_Walls_Id = "_id";
        private const string Col_Walls_Name = "Name";
        private const string Col_Walls_Description = "Description";
        private const string Col_Walls_Material = "Material";
        private const string Col_Walls_Type = "Type";
        private const string Col_Walls_OpenDirection = "OpenDirection";
        private const string Col_Walls_StartPointId = "StartPointId";
        private const string Col_Walls_EndPointId = "EndPointId";
        private const string Col_Walls_StartWidth = "StartWidth";
        private const string Col_Walls_EndWidth = "EndWidth";
        private const string Col_Walls_CurveAngle = "CurveAngle";
        private const string Col_Walls_ZoneId = "ZoneId";
        private const string Col_Walls_Absorption = "Absorption";
        private const string Col_Walls_Reflection = "Reflection";
        private const string Col_Walls_Color = "Color";

        private const string Table_WallPoints = "WallsPoints";
        private const string Col_WallPoints_Id = "_id";
        private const string Col_WallPoints_X = "X";
        private const string Col_WallPoints_Y = "Y";
        private const string Col_WallPoints_ZoneId = "ZoneId";

        private const string Table_Routers = "Routers";
        private const string Col_Routers_Id = "_id";
        private const string Col_Routers_Model = "Model";
        private const string Col_Routers_Alias = "Alias";
        private const string Col_Routers_Description = "Description";
        private const string Col_Routers_Channel = "Channel";
        private const string Col_Routers_PhyType = "Mode";
        private const string Col_Routers_X = "x";
        private const string Col_Routers_Y = "y";
        private const string Col_Routers_IsChecked = "IsChecked";
        private const string Col_Routers_DirectionType = "DirectionType";
        private const string Col_Routers_DirectionAngle = "DirectionAngle";
        private const string Col_Routers_WiFiBand = "WiFiBand";
        private const string Col_Routers_Bssid = "BSSID";
        private const string Col_Routers_Ssid = "SSID";
        private const string Col_Routers_Security = "SecurityMode";
        private const string Col_Routers_TransmitPower = "TransmitPower";
        private const string Col_Routers_ChannelWidth = "ChannelWidth";
        private const string Col_Routers_ChannelCenter = "ChannelCenter";
        /// <summary>
        /// Routers and groups both point to their snapshot row through a column named SnapId.
        /// </summary>
        private const string Col_Routers_SnapshotId = "SnapId";

        private const string Table_RouterGroups = "Groups";
        private const string Col_RouterGroups_Id = "_id";
        private const string Col_RouterGroups_Name = "GroupName";
        private const string Col_RouterGroups_SnapshotId = "SnapId";

        private const string Table_RouterGroupElements = "GroupsItems";
        private const string Col_RouterGroupElements_Id = "_id";
        private const string Col_RouterGroupElements_Bssid = "BSSID";
        private const string Col_RouterGroupElements_GroupId = "GroupId";

        /// <summary>
        /// Fallbacks handed to the Get...OrDefault helpers when a text column is absent.
        /// </summary>
        private const string NoName = "";
        private const string NoDescription = "";
        private const string NoAlias = "";
        private const string NoValue = "";
        /// <summary>
        /// The colons are escaped so they are written literally; an unescaped ':' in a .NET custom
        /// format is the culture's time separator, which could differ between machines.
        /// </summary>
        private const string TimeFormat = "yyyy-MM-dd HH\\:mm\\:ss";

        /// <summary>
        /// Schema version written into every exported project row; import also accepts the older
        /// versions listed in IsDatabaseVersionSupported.
        /// </summary>
        private static long GetEmptyDatabaseVersion()
        {
            return 4;
        }

        /// <summary>
        /// Only versions 1 to 4 are read; any other value, including 0 from a missing Version
        /// column, is rejected. UpdateProjectInternal also uses the version and skips guid columns
        /// for versions 1 and 2.
        /// </summary>
        private static bool IsDatabaseVersionSupported(long version)
        {
            return version == 1 ||
                   version == 2 ||
                   version == 3 ||
                   version == 4;
        }

        /// <summary>
        /// Doubles single quotes so a name can be placed inside a quoted SQL literal, for example
        /// Lab's becomes Lab''s; a null input returns null.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Root folder under which every operation creates its own scratch folder and deletes it
        /// again.
        /// </summary>
        private readonly string m_TemporaryPath;
        /// <summary>
        /// Written into the AppVersion column with ToString(4), which throws ArgumentException
        /// unless the version has build and revision parts.
        /// </summary>
        private readonly Version m_AppVersion;

        #endregion


        #region .ctor

        /// <summary>
        /// Both arguments are required; a null one throws ParameterException and nothing is stored.
        /// </summary>
        public UniversalProjectFormatter(string temporary, Version version)
        {
            // check parameters
            if (temporary == null)
                throw new ParameterException(nameof(temporary), temporary);
            if (version == null)
                throw new ParameterException(nameof(version), version);

            // store
            m_TemporaryPath = temporary;
            m_AppVersion = version;
        }

        #endregion


        #region Import

        /// <summary>
        /// Loads the first project in the archive and returns it with an error code; when zones is
        /// non-null, only zones whose revised names appear in it are loaded. A missing file throws
        /// ParameterException before any work, cancellation is rethrown as is, and any other
        /// failure is wrapped in RuntimeException.
        /// </summary>
        public (Project Project, ImportProjectErrorType Error) ImportProject(string filepath, CancellationToken? token = null, IEnumerable<string> zones = null)
        {
            // check
            if (filepath == null || !File.Exists(filepath))
                throw new ParameterException(nameof(filepath), filepath);

            Project prj;
            ImportProjectErrorType err;

            // open temporary folder
            string unzipedPath = Helpers.GenerateTemporaryPath(m_TemporaryPath, nameof(ImportProject));
            string database = Path.Combine(unzipedPath, "database.db3");
            // This Maps path is only used to normalize the unzipped image names; the reader below
            // gets the archive root, so it can reach both Maps and Parameters.
            string catalog = Path.Combine(unzipedPath, Table_Maps);
            try
            {
                // unzip all files to temporary
                Directory.CreateDirectory(unzipedPath);
                // UTF8 decodes entry names the same way ExportProject encodes them.
                ZipFile.ExtractToDirectory(filepath, unzipedPath, Encoding.UTF8);
                Helpers.NormalizeFileNamesInDirectory(catalog);

                // open project from database file
                (prj, err) = OpenProjectFromDatabase(database, unzipedPath, zones, token);
            }
            catch (OperationCanceledException)
            {
                // do not process canceled operation
                throw;
            }
            catch (Exception ex)
            {
                // wrap the exception
                throw new RuntimeException(ex);
            }
            finally
            {
                // garbage collection and wait for aggregation
                GC.Collect();
                // Collection and finalization run before the delete, so objects that are no longer
                // referenced, such as the connection opened by OpenProjectFromDatabase, are
                // finalized before the folder holding database.db3 is removed.
                GC.WaitForPendingFinalizers();

                // reset the temporary path
                Helpers.DeleteDirectorySilently(unzipedPath);
            }
            // prj is non-null only when err is None; the other two outcomes return null.
            return (prj, err);
        }

        /// <summary>
        /// catalog is the archive root here; the connection is passed straight to ReadProject and
        /// this method does not close it.
        /// </summary>
        private (Project, ImportProjectErrorType) OpenProjectFromDatabase(string database, string catalog, IEnumerable<string> zones, CancellationToken? token)
        {
            SQLiteConnection connection = Helpers.OpenDatabaseConnection(database);

            // read project
            return ReadProject(connection, catalog, zones, token);
        }

        /// <summary>
        /// Only the first row of the projects table is considered: a supported version leads to
        /// reading its zones, an unsupported one gives VersionIsNotSupported, and a missing table
        /// or empty table leaves FileIsEmpty.
        /// </summary>
        private (Project, ImportProjectErrorType) ReadProject(SQLiteConnection connection, string catalog, IEnumerable<string> zones, CancellationToken? token)
        {
            Project prj = null;
            // Stays FileIsEmpty when the projects table is missing or has no rows.
            var err = ImportProjectErrorType.FileIsEmpty;

            // open database reader and check for table exists
            if (Helpers.IsDatabaseTableExists(connection, Table_Projects))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_Projects}"))
                {
                    long id = Helpers.GetLongOrDefault(row, Col_Projects_Id, 0);
                    // For a supported row, the name and description are cleaned through
                    // DataHelpers, missing times default to the current UTC time, and the creation
                    // time is then clamped so it never exceeds the changing time, e.g. created
                    // 10:00, changed 09:00 gives both 09:00.
                    if (IsDatabaseVersionSupported(Helpers.GetLongOrDefault(row, Col_Projects_Version, 0)))
                    {
                        // create new empty object
                        prj = new Project(NoName)
                        {
                            // get data fields
                            Name = DataHelpers.GetValidName(DataHelpers.EntityType.Project, Helpers.GetStringOrDefault(row, Col_Projects_Name, NoName)),
                            Description = DataHelpers.GetValidDescription(Helpers.GetStringOrDefault(row, Col_Projects_Description, NoDescription)),
                            OS = Helpers.GetStringOrDefault(row, Col_Projects_Os, NoName),
                            CreationTime = Helpers.GetDateTimeOrDefault(row, Col_Projects_CreationTime, DateTime.UtcNow),
                            ChangingTime = Helpers.GetDateTimeOrDefault(row, Col_Projects_ChangingTime, DateTime.UtcNow),
                            ProjectGuid = Helpers.GetGuidOrDefault(row, Col_Projects_ProjectGuid, Guid.Empty),
                            WallMaterialsJSON = ReadJsonFile(catalog, "WallMaterials.json"),
                            RouterModelsJSON = ReadJsonFile(catalog, "RouterModels.json"),
                        };
                        // fixups
                        if (prj.ChangingTime < prj.CreationTime) prj.CreationTime = prj.ChangingTime;

                        // read zone list and children
                        ReadZones(connection, prj, id, catalog, zones, token);

                        // validate number of zones
                        err = ImportProjectErrorType.None;
                        // A project that ends up with no zones, because every zone was filtered
                        // out or had no map, is discarded and reported as FileIsEmpty. Both paths
                        // then leave the loop.
                        if (prj.Zones.Count > 0)
                            break;

                        prj = null;
                        err = ImportProjectErrorType.FileIsEmpty;
                    }
                    else
                    {
                        // version is not supported
                        err = ImportProjectErrorType.VersionIsNotSupported;
                    }

                    // only the first project is read
                    break;
                }
            }
            // Reached with a null project unless a zone was loaded.
            return (prj, err);
        }

        /// <summary>
        /// Reads catalog/Parameters/filename as raw bytes. Any failure, such as a missing folder or
        /// file, yields null, and ExportProject writes no file for a null value.
        /// </summary>
        private byte[] ReadJsonFile(string catalog, string filename)
        {
            // path for file
            byte[] json = null;
            string filepath = Path.Combine(catalog, "Parameters", filename);
            try
            {
                json = File.ReadAllBytes(filepath);
            }
            catch (Exception)
            {
                // supress exception. folder can be empty
            }
            return json;
        }

        /// <summary>
        /// Builds one Zone per row of this project, loads its map, and keeps it only when the map
        /// resolves to something other than MapSource.Default. Snapshots and walls are read only
        /// for kept zones.
        /// </summary>
        private void ReadZones(SQLiteConnection connection, Project project, long projectId, string catalog, IEnumerable<string> zones, CancellationToken? token)
        {
            // open database reader and check for table exists
            if (Helpers.IsDatabaseTableExists(connection, Table_Zones))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_Zones} where {Col_Zones_ProjectId}={projectId}"))
                {
                    long id = Helpers.GetLongOrDefault(row, Col_Zones_Id, 0);

                    // create new empty object
                    var zone = new Zone(project)
                    {
                        // get data fields
                        Name = DataHelpers.GetRevisedName(DataHelpers.GetValidName(DataHelpers.EntityType.Zone, Helpers.GetStringOrDefault(row, Col_Zones_Name, NoName)), project.Zones.Select(o => o.Name), true, null, false, 32),
                        Description = DataHelpers.GetValidDescription(Helpers.GetStringOrDefault(row, Col_Zones_Description, NoDescription)),
                    };
                    // The filter compares against the revised name, which is made unique against
                    // zones already added. A null filter loads every zone.
                    if (zones == null || zones.Contains(zone.Name))
                    {
                        // read map
                        ReadMap(connection, Helpers.GetLongOrDefault(row, Col_Zones_MapId, 0), zone, catalog);

                        // validate map image
                        if (zone.Map != MapSource.Default)
                        {
                            // The file stores scale divided by 100, so a stored 0.25 becomes 25
                            // here; WriteZone divides by 100 again on export.
                            zone.Scale = (float)Helpers.GetDoubleOrDefault(row, Col_Zones_Scale, 0) * 100f;
                            // A missing map guid gets a fresh one, while missing zone, project and
                            // snapshot guids stay Guid.Empty, which export writes back as an empty
                            // string.
                            zone.MapGuid = Helpers.GetGuidOrDefault(row, Col_Zones_MapGuid, Guid.NewGuid());
                            zone.ZoneGuid = Helpers.GetGuidOrDefault(row, Col_Zones_ZoneGuid, Guid.Empty);
                            // read snapshot list and children
                            ReadSnapshots(connection, zone, id, token);
                            // load walls
                            ReadWalls(connection, zone, id);
                            // Only kept zones join project.Zones, so only they take part in
                            // revising the names of later zones.
                            project.Zones.Add(zone);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes only the first map row with the given id; if there is none, zone.Map is left
        /// unchanged.
        /// </summary>
        private void ReadMap(SQLiteConnection connection, long mapId, Zone zone, string catalog)
        {
            if (Helpers.IsDatabaseTableExists(connection, Table_Maps))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_Maps} where {Col_Maps_Id}={mapId}"))
                {
                    // Both names are Unicode-normalized (form C by default) before being resolved
                    // inside the Maps folder.
                    string png = GetMapFilePath(catalog, Helpers.GetStringOrDefault(row, Col_Maps_PngFormat, NoName).Normalize());
                    string orig = GetMapFilePath(catalog, Helpers.GetStringOrDefault(row, Col_Maps_OriginalFormat, NoName).Normalize());
                    zone.Map = Helpers.GetMapSourceOrDefault(png, orig);
                    break;
                }
            }
        }

        /// <summary>
        /// Resolves a stored file name under catalog/Maps. If the full path lands outside that
        /// folder, e.g. a name of ..\database.db3, the folder path itself is returned instead of
        /// the file path.
        /// </summary>
        private static string GetMapFilePath(string catalog, string name)
        {
            // map files are only taken from the maps folder of the project
            string folder = Path.Combine(catalog, Table_Maps);
            string path = Path.Combine(folder, name);
            // The trailing separator stops a sibling such as Maps2 from passing the prefix test
            // for Maps.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The comparison ignores case, matching case-insensitive Windows paths.
            if (!Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                return folder;
            return path;
        }

        /// <summary>
        /// Reads each snapshot row of the zone, fills its routers and groups, then adds it to the
        /// zone.
        /// </summary>
        private void ReadSnapshots(SQLiteConnection connection, Zone zone, long zoneId, CancellationToken? token)
        {
            // open database reader and check for table exists
            if (Helpers.IsDatabaseTableExists(connection, Table_Snapshots))
            {
                // Uses the literal column name ZoneId, which is the same value as
                // Col_Snapshots_ZoneId.
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_Snapshots} where ZoneId={zoneId}"))
                {
                    long id = Helpers.GetLongOrDefault(row, Col_Snapshots_Id, 0);

                    // create new empty object
                    var snapshot = new Snapshot(zone)
                    {
                        // get data fields
                        Name = DataHelpers.GetRevisedName(DataHelpers.GetValidName(DataHelpers.EntityType.Snapshot, Helpers.GetStringOrDefault(row, Col_Snapshots_Name, NoName)), zone.Snapshots.Select(o => o.Name), true, null, false, 32),
                        Description = DataHelpers.GetValidDescription(Helpers.GetStringOrDefault(row, Col_Snapshots_Description, NoDescription)),
                        CreationTime = Helpers.GetDateTimeOrDefault(row, Col_Snapshots_CreationTime, DateTime.UtcNow),
                        ChangingTime = Helpers.GetDateTimeOrDefault(row, Col_Snapshots_ChangingTime, DateTime.UtcNow),
                        IsMerged = Helpers.GetBooleanOrDefault(row, Col_Snapshots_IsMerged, false),
                        SnapshotGuid = Helpers.GetGuidOrDefault(row, Col_Snapshots_SnapshotGuid, Guid.Empty),
                    };
                    // fixups
                    if (snapshot.ChangingTime < snapshot.CreationTime) snapshot.CreationTime = snapshot.ChangingTime;

                    // read router's properties
                    ReadRouters(connection, snapshot, id);

                    // read router's groups
                    ReadRouterGroups(connection, snapshot, id);

                    zone.Snapshots.Add(snapshot);
                    // Cancellation is checked after each snapshot; the exception leaves
                    // ImportProject unwrapped and no project is returned.
                    token?.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// Loads wall points first, keyed by their row id, then builds walls that refer to two of
        /// those points. Points reached by two or more accepted wall ends become the zone's wall
        /// joints.
        /// </summary>
        private void ReadWalls(SQLiteConnection connection, Zone zone, long zoneId)
        {
            Wall wall;
            // read walls' points
            var points = new Dictionary<long, (Point, Dictionary<Wall, int>)>();
            // Each point carries a dictionary from wall to end marker (1 = start, 2 = end) that is
            // filled as walls are accepted.
            if (Helpers.IsDatabaseTableExists(connection, Table_WallPoints))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_WallPoints} where ZoneId={zoneId}"))
                {
                    var id = Helpers.GetLongOrDefault(row, Col_WallPoints_Id, 0);
                    var x = Helpers.GetDoubleOrDefault(row, Col_WallPoints_X, 0);
                    var y = Helpers.GetDoubleOrDefault(row, Col_WallPoints_Y, 0);
                    // A repeated point id makes Dictionary.Add throw ArgumentException, which
                    // ImportProject wraps in RuntimeException.
                    points.Add(id, (new Point(x, y), new Dictionary<Wall, int>()));
                }
            }
            // read walls
            if (Helpers.IsDatabaseTableExists(connection, Table_Walls))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_Walls} where {Col_Walls_ZoneId}={zoneId}"))
                {
                    var id = Helpers.GetLongOrDefault(row, Col_Walls_Id, 0);

                    // create new empty object
                    wall = new Wall(zone, zone.Walls.Count + 1, "Element")
                    {
                        // get data fields
                        Name = Helpers.GetStringOrDefault(row, Col_Walls_Name, NoName),
                        Description = Helpers.GetStringOrDefault(row, Col_Walls_Description, NoDescription),
                        Material = (int)Helpers.GetLongOrDefault(row, Col_Walls_Material, 0),
                        Type = (int)Helpers.GetLongOrDefault(row, Col_Walls_Type, 0),
                        OpenDirection = (int)Helpers.GetLongOrDefault(row, Col_Walls_OpenDirection, 0),
                        Width = (float)Helpers.GetDoubleOrDefault(row, Col_Walls_StartWidth, 0),
                        Bend = Helpers.GetDoubleOrDefault(row, Col_Walls_CurveAngle, 0),
                        Absorption = (float)Helpers.GetDoubleOrDefault(row, Col_Walls_Absorption, 0),
                        Reflection = (float)Helpers.GetDoubleOrDefault(row, Col_Walls_Reflection, 0),
                        Color = Helpers.GetStringOrDefault(row, Col_Walls_Color, null)
                    };
                    // A wall is kept only if both point ids exist, it has a name and a non-zero
                    // Type, its two ends are different points, and no accepted wall already has
                    // the same material, type, direction, width, bend and endpoints. Only the
                    // StartWidth column is read, and Width takes that value.
                    if (points.TryGetValue(Helpers.GetLongOrDefault(row, Col_Walls_StartPointId, 0), out var startJoint) &&
                        points.TryGetValue(Helpers.GetLongOrDefault(row, Col_Walls_EndPointId, 0), out var endJoint) &&
                        (!string.IsNullOrEmpty(wall.Name) && wall.Type != 0 && startJoint.Item1 != endJoint.Item1) && // not empty
                        !zone.Walls.Any(w => w.Material == wall.Material && w.Type == wall.Type && // not duplicated
                                             w.OpenDirection == wall.OpenDirection && w.Width == wall.Width &&
                                             w.Bend == wall.Bend && w.StartPoint == startJoint.Item1 && w.EndPoint == endJoint.Item1)
                        )
                    {
                        // store wall-joints
                        wall.StartPoint = startJoint.Item1;
                        wall.EndPoint = endJoint.Item1;
                        // Records which end of this wall touches each point, so ReadWalls can
                        // later group walls meeting at the same point into joints.
                        startJoint.Item2.Add(wall, 1);
                        endJoint.Item2.Add(wall, 2);

                        // add wall
                        zone.Walls.Add(wall);
                    }
                }
            }
            // Points used by a single wall end are not turned into joints.
            foreach (var joint in points.Values)
            {
                var dc = joint.Item2;
                if (dc.Count > 1)
                    zone.WallJoints.Add(dc);
            }
        }

        /// <summary>
        /// Each row describes one band of a router. Rows with the same alias and model are merged
        /// into one router with several bands. Rows with the same alias but a different model
        /// create a second router with a revised alias.
        /// </summary>
        private void ReadRouters(SQLiteConnection connection, Snapshot snapshot, long snapshotId)
        {
            RouterBand routerBand;
            string alias;
            int router_num = 0;
            // open database reader and check for table exists
            if (Helpers.IsDatabaseTableExists(connection, Table_Routers))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_Routers} where {Col_Routers_SnapshotId}={snapshotId}"))
                {
                    Helpers.GetLongOrDefault(row, Col_Routers_Id, 0);
                    var model = (int)Helpers.GetLongOrDefault(row, Col_Routers_Model, 0);
                    // Rows with a model of 0 or below, including a missing Model column, are
                    // skipped entirely.
                    if (model > 0)
                    {
                        alias = Helpers.GetStringOrDefault(row, Col_Routers_Alias, NoAlias);
                        // router_num numbers only the routers created by this call, in row order.
                        if (!snapshot.TryGetRouter(alias, out var router))
                        {
                            // create new empty object
                            router = new Router(snapshot, ++router_num)
                            {
                                // get data fields
                                Model = model,
                                Alias = alias,
                                Description = Helpers.GetStringOrDefault(row, Col_Routers_Description, NoDescription),
                                PointCenter = new Point(Helpers.GetDoubleOrDefault(row, Col_Routers_X, 0), Helpers.GetDoubleOrDefault(row, Col_Routers_Y, 0)),
                                DirectionType = (int)Helpers.GetLongOrDefault(row, Col_Routers_DirectionType, 0),
                                DirectionAngle = (float)Helpers.GetDoubleOrDefault(row, Col_Routers_DirectionAngle, 0),
                            };
                            snapshot.Routers.Add(router);
                        }
                        else
                        {
                            if (router.Model != model)
                            {
                                // The new alias is made unique against the aliases already in the
                                // snapshot.
                                alias = DataHelpers.GetRevisedName(alias, snapshot.Routers.Select(o => o.Alias), true, null, false, 32);
                                // then same alias with different model
                                router = new Router(snapshot, ++router_num)
                                {
                                    // get data fields
                                    Model = model,
                                    Alias = alias,
                                    Description = Helpers.GetStringOrDefault(row, Col_Routers_Description, NoDescription),
                                    PointCenter = new Point(Helpers.GetDoubleOrDefault(row, Col_Routers_X, 0), Helpers.GetDoubleOrDefault(row, Col_Routers_Y, 0)),
                                    DirectionType = (int)Helpers.GetLongOrDefault(row, Col_Routers_DirectionType, 0),
                                    DirectionAngle = (float)Helpers.GetDoubleOrDefault(row, Col_Routers_DirectionAngle, 0),
                                };
                                snapshot.Routers.Add(router);
                            }
                        }

                        // decode type
                        var type = (int)Helpers.GetLongOrDefault(row, Col_Routers_Channel, 0);
                        int type_def;
                        // The channel number picks a default band code: channels up to 14 give 0,
                        // up to 176 give 1, higher ones give 2. For example, channel 36 gives 1,
                        // which TryDecodeBandType maps to WiFi5Band. A WiFiBand column, when
                        // present, overrides this default.
                        if (type <= 14) type_def = 0;
                        else if (type <= 176) type_def = 1;
                        else type_def = 2;
                        type_def = (int)Helpers.GetLongOrDefault(row, Col_Routers_WiFiBand, type_def);

                        // A band code other than 0, 1 or 2 drops this band; a router created for
                        // the row stays in the snapshot.
                        if (TryDecodeBandType(type_def, out var band))
                        {
                            // The TryParse result is not checked; Security receives whatever value
                            // the out parameter holds.
                            SecurityTypeHelpers.TryParse(Helpers.GetStringOrDefault(row, Col_Routers_Security, string.Empty), out var security);

                            // create new empty object
                            routerBand = new RouterBand(router, band, 0)
                            {
                                // get data fields
                                Channel = type,
                                Mode = Helpers.GetStringOrDefault(row, Col_Routers_PhyType, null),
                                IsChecked = Helpers.GetBooleanOrDefault(row, Col_Routers_IsChecked, false),
                                Bssid = Helpers.GetMacOrDefault(row, Col_Routers_Bssid, default(Mac)),
                                Ssid = Helpers.GetStringOrDefault(row, Col_Routers_Ssid, string.Empty),
                                Security = security,
                                TransmitPower = Helpers.GetDoubleOrDefault(row, Col_Routers_TransmitPower, -1),
                                ChannelWidth = DecodeBandChannelWidth(Helpers.GetStringOrDefault(row, Col_Routers_ChannelWidth, null)),
                            };

                            // last fixups
                            int center = (int)Helpers.GetLongOrDefault(row, Col_Routers_ChannelCenter, 0);
                            // A missing center (0) or a center below the channel sets the upper
                            // side. For example, channel 6 with center 4 gives 4 - 6 < 0, so true;
                            // with center 8 it is false.
                            routerBand.Is24ChannelSideUpper = (center == 0 || center - routerBand.Channel < 0);

                            router.Bands.Add(routerBand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the snapshot's groups, each with a unique revised name, and their BSSID members.
        /// </summary>
        private void ReadRouterGroups(SQLiteConnection connection, Snapshot snapshot, long snapshotId)
        {
            // open database reader and check for table exists
            if (Helpers.IsDatabaseTableExists(connection, Table_RouterGroups))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_RouterGroups} where {Col_RouterGroups_SnapshotId}={snapshotId}"))
                {
                    long id = Helpers.GetLongOrDefault(row, Col_RouterGroups_Id, 0);

                    // create new empty object
                    var group = new AccessPointGroup(snapshot, null)
                    {
                        // get data fields
                        Name = DataHelpers.GetRevisedName(DataHelpers.GetValidName(DataHelpers.EntityType.Group, Helpers.GetStringOrDefault(row, Col_RouterGroups_Name, NoName)), snapshot.AccessPointGroups.Select(o => o.Name), true, null, false, 32),
                    };

                    // Members are read before the group joins the snapshot, so the group's name is
                    // revised only against groups already added.
                    ReadRouterGroupElements(connection, group, id);
                    snapshot.AccessPointGroups.Add(group);
                }
            }
        }

        private void ReadRouterGroupElements(SQLiteConnection connection, AccessPointGroup group, long groupId)
        {
            // open database reader and check for table exists
            if (Helpers.IsDatabaseTableExists(connection, Table_RouterGroupElements))
            {
                foreach (var row in Helpers.ReadRows(connection, $"select * from {Table_RouterGroupElements} where {Col_RouterGroupElements_GroupId}={groupId}"))
                {
                    // A missing or unreadable BSSID is added as default(Mac) instead of being
                    // skipped.
                    var bssid = Helpers.GetMacOrDefault(row, Col_RouterGroupElements_Bssid, default(Mac));
                    group.Bssids.Add(bssid);
                }
            }
        }

        #endregion


        #region Export

        /// <summary>
        /// Writes the project into a fresh temporary folder laid out like the one ImportProject
        /// expects, then replaces filepath with a zip of that folder. Cancellation is rethrown as
        /// is, and other failures are wrapped in RuntimeException.
        /// </summary>
        public void ExportProject(Project project, string filepath, CancellationToken? token = null)
        {
            if (project == null)
                throw new ParameterException(nameof(project), project);
            if (filepath == null)
                throw new ParameterException(nameof(filepath), filepath);

            string temporary = Helpers.GenerateTemporaryPath(m_TemporaryPath, nameof(ExportProject));
            string database = Path.Combine(temporary, "database.db3");
            string catalog = Path.Combine(temporary, Table_Maps);
            string parameters = Path.Combine(temporary, "Parameters");
            string jsonWallMaterials = Path.Combine(parameters, "WallMaterials.json");
            string jsonRouterModels = Path.Combine(parameters, "RouterModels.json");
            try
            {
                // Map image bytes keyed by file name; they are filled while the database is
                // written and saved to disk afterwards.
                var assets = new Dictionary<string, byte[]>();

                // create directory and save image to the temporary folder
                Directory.CreateDirectory(temporary);
                CreateEmptyDatabase(database);
                // The database must exist, copied from the template, before WriteDatabase opens
                // it.
                WriteDatabase(project, database, assets, token);

                Directory.CreateDirectory(catalog);
                foreach (var kvp in assets)
                {
                    // Keys are bare file names, so a zone whose image name matches an earlier one
                    // overwrites that earlier file.
                    File.WriteAllBytes(Path.Combine(catalog, kvp.Key), kvp.Value);
                }

                Directory.CreateDirectory(parameters);
                // A null JSON blob leaves its file out; on import, ReadJsonFile then returns null
                // again.
                if (project.WallMaterialsJSON != null) File.WriteAllBytes(jsonWallMaterials, project.WallMaterialsJSON);
                if (project.RouterModelsJSON != null) File.WriteAllBytes(jsonRouterModels, project.RouterModelsJSON);

                // zip file
                if (File.Exists(filepath)) File.Delete(filepath);
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                // includeBaseDirectory is false, so database.db3, Maps and Parameters sit at the
                // archive root, where ImportProject looks for them.
                ZipFile.CreateFromDirectory(temporary, filepath, CompressionLevel.Optimal, false, Encoding.UTF8);
            }
            catch (OperationCanceledException)
            {
                // do not process canceled operation
                throw;
            }
            catch (Exception ex)
            {
                // wrap the exception
                throw new RuntimeException(ex);
            }
            finally
            {
                // garbage collection and wait for aggregation
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // delete the temporary file silently
                Helpers.DeleteDirectorySilently(temporary);
            }
        }

        /// <summary>
        /// Copies the embedded template database to filepath; the resource name must match the
        /// embedded file, including its namespace prefix.
        /// </summary>
        private void CreateEmptyDatabase(string filepath)
        {
            string resource = "LorlaTo.Infrastructure.PredictiveProjectFormat.Empty.db3";
            using (Stream input = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
            using (FileStream output = File.Create(filepath))
            {
                input.CopyTo(output);
            }
        }

        /// <summary>
        /// Writes the whole project in one transaction. Any exception, including cancellation,
        /// rolls back and is rethrown. The connection is closed and finalizers run before the
        /// temporary folder is zipped.
        /// </summary>
        private void WriteDatabase(Project project, string filepath, IDictionary<string, byte[]> assets, CancellationToken? token)
        {
            // connect
            using (SQLiteConnection connection = Helpers.OpenDatabaseConnection(filepath))
            {
                // do transaction to optimize sql operations
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        WriteProject(connection, project, assets, token);
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                    transaction.Commit();

                    // close file and wait for full aggregation
                    connection.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
        }

        /// <summary>
        /// Writes the single project row, then each zone with that row's id. The wall point id
        /// returned by each zone is passed on to the next zone.
        /// </summary>
        private void WriteProject(SQLiteConnection connection, Project project, IDictionary<string, byte[]> assets, CancellationToken? token)
        {
            // build the table
            var table = Table_Projects;
            var row = new Dictionary<string, object>()
            {
                { Col_Projects_Name, project.Name },
                { Col_Projects_Description, project.Description },
                { Col_Projects_Version, GetEmptyDatabaseVersion().ToString() },
                { Col_Projects_Author, "LorlaTo for Windows" },
                { Col_Projects_Os, "Windows" },
                { Col_Projects_AppVersion, m_AppVersion.ToString(4) },
                { Col_Projects_CreationTime, project.CreationTime.ToString(TimeFormat) },
                { Col_Projects_ChangingTime, project.ChangingTime.ToString(TimeFormat) },
                { Col_Projects_ProjectGuid, project.ProjectGuid == Guid.Empty ? string.Empty : project.ProjectGuid.ToString("D").ToUpper() },
            };

            // write project row
            Helpers.WriteRow(connection, table, row);
            // GetLastId reads the id of the row just inserted on this connection, so it must come
            // right after WriteRow.
            var id = Helpers.GetLastId(connection);
            long wp = 0;
            foreach (Zone zone in project.Zones)
            {
                // write zone row
                wp = WriteZone(connection, zone, id, wp, assets, token);
            }
        }

        /// <summary>
        /// Saves the zone's images into assets, writes the map row, then writes the zone row that
        /// points to it, followed by walls and snapshots using the zone's new id.
        /// </summary>
        private long WriteZone(SQLiteConnection connection, Zone zone, long p, long wp, IDictionary<string, byte[]> assets, CancellationToken? token)
        {
            // check images
            if (Helpers.TryGetOrRestoreImageBytes(zone.Name, zone.Map.Png, zone.Map.Image, out var png, out var pngBytes)) assets[png] = pngBytes;
            if (Helpers.TryGetOrRestoreImageBytes(zone.Name, zone.Map.Orig, zone.Map.Image, out var orig, out var origBytes)) assets[orig] = origBytes;

            // write map row
            var table = Table_Maps;
            var row = new Dictionary<string, object>()
            {
                { Col_Maps_OriginalFormat, orig },
                { Col_Maps_PngFormat, png },
            };
            Helpers.WriteRow(connection, table, row);
            var mapId = Helpers.GetLastId(connection);

            // build the table
            table = Table_Zones;
            // Scale is stored divided by 100, e.g. 25 becomes 0.25, with invariant culture so the
            // decimal point does not depend on the machine.
            row = new Dictionary<string, object>()
            {
                { Col_Zones_Name, zone.Name },
                { Col_Zones_Description, zone.Description },
                { Col_Zones_MapId, mapId.ToString() },
                { Col_Zones_Scale, (zone.Scale / 100.0f).ToString(CultureInfo.InvariantCulture) },
                { Col_Zones_MapGuid, zone.MapGuid.ToString("D").ToUpper() },
                { Col_Zones_ZoneGuid, zone.ZoneGuid == Guid.Empty ? string.Empty : zone.ZoneGuid.ToString("D").ToUpper() },
                { Col_Zones_ProjectId, p.ToString() },
            };

            // write zone row
            Helpers.WriteRow(connection, table, row);
            // The walls are written before the snapshots, and both use this zone id.
            var id = Helpers.GetLastId(connection);

            // write wall lines
            wp = WriteWalls(connection, zone, id, wp);

            // write snapshots
            foreach (Snapshot snapshot in zone.Snapshots)
            {
                WriteSnapshot(connection, snapshot, id, token);
            }

            // Returns the id of the last wall point written, or the incoming value if this zone
            // wrote none.
            return wp;
        }

        /// <summary>
        /// Writes each non-empty, non-duplicate wall with its two points. A point shared through a
        /// wall joint is written once and its id is reused by every wall in that joint.
        /// </summary>
        private long WriteWalls(SQLiteConnection connection, Zone zone, long z, long wp)
        {
            // Maps each written point id to its point and to the joint dictionary that decides
            // which wall ends may reuse it.
            var processedPoints = new Dictionary<long, (Point, Dictionary<Wall, int>)>();
            foreach (var wall in zone.Walls)
            {
                // Among identical walls only the first in list order is written. For example, with
                // identical walls at indexes 0 and 1, wall 0 passes because 0 < 1, and wall 1
                // fails because 1 < 0 is false.
                if (!string.IsNullOrEmpty(wall.Name) && wall.Type != 0 && // not empty
                    (!zone.Walls.Any(w => w != wall && w.Material == wall.Material && w.Type == wall.Type && // not duplicated
                                          w.OpenDirection == wall.OpenDirection && w.StartPoint == wall.StartPoint && w.EndPoint == wall.EndPoint &&
                                          w.Width == wall.Width && w.Bend == wall.Bend)
                    || zone.Walls.IndexOf(wall) < zone.Walls.IndexOf(zone.Walls.FirstOrDefault(w => w != wall && w.Material == wall.Material && w.Type == wall.Type &&
                                          w.OpenDirection == wall.OpenDirection && w.StartPoint == wall.StartPoint && w.EndPoint == wall.EndPoint &&
                                          w.Width == wall.Width && w.Bend == wall.Bend))))
                {
                    // point 1
                    long pointStartIdEncoded;
                    // An earlier wall may already have written this point, if its joint dictionary
                    // lists this wall's start end.
                    if (!TryGetWallPoints(processedPoints, wall, 1, out pointStartIdEncoded))
                    {
                        Dictionary<Wall, int> d;
                        // With a stored joint, later walls in that joint will find this point id;
                        // without one, the dictionary holds only this wall, so no other wall
                        // reuses the point.
                        if (!zone.TryGetWallJoint(wall, 1, out d))
                        {
                            d = new Dictionary<Wall, int>();
                            d.Add(wall, 1);
                        }
                        // wp is advanced to the newly written point id.
                        wp = WriteWallsPoint(connection, wall.StartPoint, z);
                        pointStartIdEncoded = wp;
                        processedPoints.Add(wp, (wall.StartPoint, d));
                    }

                    // point 2
                    long pointEndIdEncoded;
                    if (!TryGetWallPoints(processedPoints, wall, 2, out pointEndIdEncoded))
                    {
                        Dictionary<Wall, int> d;
                        if (!zone.TryGetWallJoint(wall, 2, out d))
                        {
                            d = new Dictionary<Wall, int>();
                            d.Add(wall, 2);
                        }
                        wp = WriteWallsPoint(connection, wall.EndPoint, z);
                        pointEndIdEncoded = wp;
                        processedPoints.Add(wp, (wall.EndPoint, d));
                    }

                    // write wall line row

                    // build the table
                    var table = Table_Walls;
                    // Width is written to both StartWidth and EndWidth; import reads only
                    // StartWidth.
                    var row = new Dictionary<string, object>()
                    {
                        { Col_Walls_Name, wall.Name },
                        { Col_Walls_Description, wall.Description },
                        { Col_Walls_Material, wall.Material.ToString() },
                        { Col_Walls_Type, wall.Type.ToString() },
                        { Col_Walls_OpenDirection, wall.OpenDirection.ToString() },
                        { Col_Walls_StartPointId, pointStartIdEncoded.ToString() },
                        { Col_Walls_EndPointId, pointEndIdEncoded.ToString() },
                        { Col_Walls_StartWidth, wall.Width.ToString(CultureInfo.InvariantCulture) },
                        { Col_Walls_EndWidth, wall.Width.ToString(CultureInfo.InvariantCulture) },
                        { Col_Walls_CurveAngle, wall.Bend.ToString(CultureInfo.InvariantCulture) },
                        { Col_Walls_ZoneId, z.ToString() },
                        { Col_Walls_Absorption, wall.Absorption.ToString(CultureInfo.InvariantCulture) },
                        { Col_Walls_Reflection, wall.Reflection.ToString(CultureInfo.InvariantCulture) },
                        { Col_Walls_Color, wall.Color }
                    };
                    Helpers.WriteRow(connection, table, row);
                }
            }

            // Returns the last point id written by this zone, or the incoming wp if none was
            // written.
            return wp;
        }

        /// <summary>
        /// Looks for a written point whose joint dictionary maps this wall to the given end (1 =
        /// start, 2 = end). -1 means not found, so no real point id may be -1.
        /// </summary>
        private bool TryGetWallPoints(Dictionary<long, (Point, Dictionary<Wall, int>)> wallsPoints, Wall wall, int jointType, out long idPoint)
        {
            idPoint = -1;
            foreach (var item in wallsPoints)
            {
                Dictionary<Wall, int> wj = item.Value.Item2;
                if (wj.TryGetValue(wall, out var tp))
                {
                    if (tp == jointType)
                    {
                        idPoint = item.Key;
                        break;
                    }
                }
            }
            return idPoint != -1;
        }

        /// <summary>
        /// Inserts one point row for the zone and returns its new row id.
        /// </summary>
        private long WriteWallsPoint(SQLiteConnection connection, Point point, long z)
        {
            // build the table
            var table = Table_WallPoints;
            var row = new Dictionary<string, object>()
            {
                { Col_WallPoints_ZoneId, z.ToString() },
                { Col_WallPoints_X, point.X.ToString(CultureInfo.InvariantCulture) },
                { Col_WallPoints_Y, point.Y.ToString(CultureInfo.InvariantCulture) }
            };
            Helpers.WriteRow(connection, table, row);
            return Helpers.GetLastId(connection);
        }

        /// <summary>
        /// Writes the snapshot row, then its routers and groups under its new id.
        /// </summary>
        private void WriteSnapshot(SQLiteConnection connection, Snapshot snapshot, long z, CancellationToken? token)
        {
            // build the table
            var table = Table_Snapshots;
            var row = new Dictionary<string, object>()
            {
                { Col_Snapshots_Name, snapshot.Name },
                { Col_Snapshots_Description, snapshot.Description },
                { Col_Snapshots_CreationTime, snapshot.CreationTime.ToString(TimeFormat) },
                { Col_Snapshots_ChangingTime, snapshot.ChangingTime.ToString(TimeFormat) },
                { Col_Snapshots_IsMerged, Convert.ToInt32(snapshot.IsMerged).ToString() },
                { Col_Snapshots_SnapshotGuid, snapshot.SnapshotGuid == Guid.Empty ? string.Empty : snapshot.SnapshotGuid.ToString("D").ToUpper() },
                { Col_Snapshots_ZoneId, z.ToString() },
            };

            // write snapshot row
            Helpers.WriteRow(connection, table, row);
            var id = Helpers.GetLastId(connection);

            // One router row is written per band, matching ReadRouters, which turns each row back
            // into a band; a router with no bands writes no row.
            foreach (var router in snapshot.Routers)
            {
                foreach (var band in router.Bands)
                {
                    // write router row
                    WriteRouter(connection, router, band, id, token);
                }
            }

            // Each group row is followed by its member rows, which refer to it through the group
            // id just inserted.
            foreach (var group in snapshot.AccessPointGroups)
            {
                // build the table
                table = Table_RouterGroups;
                row = new Dictionary<string, object>()
                {
                    { Col_RouterGroups_Name, group.Name },
                    { Col_RouterGroups_SnapshotId, id.ToString() },
                };

                // write group row
                Helpers.WriteRow(connection, table, row);
                var groupId = Helpers.GetLastId(connection);
                foreach (var bssid in group.Bssids)
                {
                    // build the table
                    table = Table_RouterGroupElements;
                    row = new Dictionary<string, object>()
                    {
                        { Col_RouterGroupElements_Bssid, bssid.ToString() },
                        { Col_RouterGroupElements_GroupId, groupId.ToString() },
                    };
                    // write group element row
                    Helpers.WriteRow(connection, table, row);
                }
            }

            // Cancellation is checked after the whole snapshot, in addition to the check after
            // each router row.
            token?.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Writes one router row for a single band; router-level fields are repeated in every
        /// band's row so ReadRouters can merge the rows again by alias and model.
        /// </summary>
        private void WriteRouter(SQLiteConnection connection, Router router, RouterBand routerBand, long s, CancellationToken? token)
        {
            // An unknown band type leaves type null, so the WiFiBand value is null and import
            // derives the band from the channel number instead.
            TryEncodeBandType(routerBand.Type, out var type); // encode as number
            // build the table
            var table = Table_Routers;
            // The center column gets the band's primary channel number, which ReadRouters compares
            // with Channel to set Is24ChannelSideUpper.
            var row = new Dictionary<string, object>()
            {
                { Col_Routers_Model, router.Model.ToString() },
                { Col_Routers_Alias, router.Alias },
                { Col_Routers_Description, router.Description },
                { Col_Routers_Channel, routerBand.Channel.ToString() },
                { Col_Routers_PhyType, routerBand.Mode?.ToString() },
                { Col_Routers_X, router.PointCenter.X.ToString(CultureInfo.InvariantCulture) },
                { Col_Routers_Y, router.PointCenter.Y.ToString(CultureInfo.InvariantCulture) },
                { Col_Routers_IsChecked, Convert.ToInt32(routerBand.IsChecked).ToString() },
                { Col_Routers_DirectionType, router.DirectionType.ToString() },
                { Col_Routers_DirectionAngle, router.DirectionAngle.ToString(CultureInfo.InvariantCulture) },
                { Col_Routers_WiFiBand, type },
                { Col_Routers_Bssid, (string)routerBand.Bssid },
                { Col_Routers_Ssid, routerBand.Ssid },
                { Col_Routers_Security, SecurityTypeHelpers.Encode(routerBand.Security) },
                { Col_Routers_TransmitPower, routerBand.TransmitPower.ToString(CultureInfo.InvariantCulture) },
                { Col_Routers_ChannelWidth, EncodeBandChannelWidth(routerBand.ChannelWidth) },
                { Col_Routers_ChannelCenter, routerBand.ChannelStruct.PrimaryNumber.ToString() },
                { Col_Routers_SnapshotId, s.ToString() },
            };
            // write router row
            Helpers.WriteRow(connection, table, row);
            token?.ThrowIfCancellationRequested();
        }


        /// <summary>
        /// Inverse of TryDecodeBandType: the three band types map to the codes 0, 1 and 2.
        /// </summary>
        private bool TryEncodeBandType(BandType type, out string encode)
        {
            switch (type)
            {
                case BandType.WiFi2Band: encode = "0"; break;
                case BandType.WiFi5Band: encode = "1"; break;
                case BandType.WiFi6Band: encode = "2"; break;
                default: encode = null; break;
            }
            return encode != null;
        }

        /// <summary>
        /// Codes 0, 1 and 2 map to the three band types; any other code gives BandType.None and
        /// false.
        /// </summary>
        private bool TryDecodeBandType(int type, out BandType decode)
        {
            switch (type)
            {
                case 0: decode = BandType.WiFi2Band; break;
                case 1: decode = BandType.WiFi5Band; break;
                case 2: decode = BandType.WiFi6Band; break;
                default: decode = BandType.None; break;
            }
            return decode != BandType.None;
        }

        /// <summary>
        /// Widths other than 20, 40, 80 and 160 are written as MHZ_20.
        /// </summary>
        private string EncodeBandChannelWidth(int channel)
        {
            switch (channel)
            {
                case 20: return "MHZ_20";
                case 40: return "MHZ_40";
                case 80: return "MHZ_80";
                case 160: return "MHZ_160";
                default: return "MHZ_20";
            }
        }

        /// <summary>
        /// Unknown or missing text decodes to 20, so an unexpected width reads back as 20 MHz.
        /// </summary>
        private int DecodeBandChannelWidth(string channel)
        {
            switch (channel)
            {
                case "MHZ_20": return 20;
                case "MHZ_40": return 40;
                case "MHZ_80": return 80;
                case "MHZ_160": return 160;
                default: return 20;
            }
        }

        #endregion


        #region Copy

        /// <summary>
        /// Copies the archive file byte for byte, overwriting target and creating its folder.
        /// Cancellation is checked once before the copy, and copy failures are wrapped in
        /// RuntimeException.
        /// </summary>
        public void CopyProject(string origin, string target, CancellationToken? token)
        {
            // check parameters
            if (origin == null || !File.Exists(origin))
                throw new ParameterException(nameof(origin), origin);
            if (target == null)
                throw new ParameterException(nameof(target), target);
            token?.ThrowIfCancellationRequested();

            // make copy
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(origin, target, true);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        #endregion


        #region Update Project

        /// <summary>
        /// Rewrites the selected project, zone and snapshot records of the archive at origin and
        /// saves the result to target. The token is checked only once, before the archive is
        /// unzipped.
        /// </summary>
        public void UpdateProject(string origin, string target, UpdatingPart? project, UpdatingPart? zone, UpdatingPart? snapshot, CancellationToken? token)
        {
            token?.ThrowIfCancellationRequested();
            UnZip(origin, target, (connection) =>
            {
                UpdateProjectInternal(connection, project, zone, snapshot);
            });
        }

        #region UnZip and SQLite helpers

        /// <summary>
        /// Unzips origin into a scratch folder, runs operation against its database in a
        /// transaction, then zips the folder to target, replacing any existing file. Every
        /// exception, cancellation included, is wrapped in RuntimeException, and the folder is
        /// always deleted.
        /// </summary>
        private void UnZip(string origin, string target, Action<SQLiteConnection> operation)
        {
            // open temporary folder
            string unzipedPath = Helpers.GenerateTemporaryPath(m_TemporaryPath, "UpdatingProject");
            string database = Path.Combine(unzipedPath, "database.db3");
            string catalog = Path.Combine(unzipedPath, Table_Maps);
            try
            {
                // unzip all files to temporary
                Directory.CreateDirectory(unzipedPath);
                ZipFile.ExtractToDirectory(origin, unzipedPath, Encoding.UTF8);
                Helpers.NormalizeFileNamesInDirectory(catalog);
                // The database connection is closed inside SqLiteConnect before the folder is
                // zipped, so the archive gets the committed file.
                SqLiteConnect(database, operation);

                // zip file
                if (File.Exists(target)) File.Delete(target);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                ZipFile.CreateFromDirectory(unzipedPath, target, CompressionLevel.Optimal, false, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // wrap the exception
                throw new RuntimeException(ex);
            }
            finally
            {
                // garbage collection and wait for aggregation
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // reset the temporary path
                Helpers.DeleteDirectorySilently(unzipedPath);
            }
        }

        /// <summary>
        /// Runs operation in one transaction: any exception rolls back and is rethrown, and success
        /// commits before the connection is closed.
        /// </summary>
        private void SqLiteConnect(string database, Action<SQLiteConnection> operation)
        {
            // connect
            using (SQLiteConnection connection = Helpers.OpenDatabaseConnection(database))
            {
                // do transaction to optimize sql operations
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        operation(connection);
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                    transaction.Commit();

                    // close file and wait for full aggregation
                    connection.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
        }

        #endregion

        #endregion



        #region Update Project

        /// <summary>
        /// Matches project rows by their current name. The zone update runs only inside a matched
        /// project with a supported version, and the snapshot update only inside a matched zone, so
        /// each level needs the one above it.
        /// </summary>
        private void UpdateProjectInternal(SQLiteConnection connection, UpdatingPart? project, UpdatingPart? zone,
            UpdatingPart? snapshot)
        {
            // open database reader and check for table exists
            if (project.HasValue && Helpers.IsDatabaseTableExists(connection, Table_Projects))
                foreach (var rowp in Helpers.ReadRows(connection, $"select * from {Table_Projects} where {Col_Projects_Name}='{EscapeSqlString(project.Value.Name)}'"))
                {
                    // The values are passed as ? parameters, while the name used to find the row
                    // is embedded as an escaped literal.
                    long pid = Helpers.GetLongOrDefault(rowp, Col_Projects_Id, 0);
                    var ver = Helpers.GetLongOrDefault(rowp, Col_Projects_Version, 0);
                    // Unsupported versions are skipped silently; for versions 1 and 2 the guid
                    // column is left untouched.
                    if (!IsDatabaseVersionSupported(ver)) continue;

                    // update project
                    if (ver <= 2) SQLiteCommand.Execute($"update {Table_Projects} set {Col_Projects_Name}=?, {Col_Projects_Description}=?, {Col_Projects_ChangingTime}=? where {Col_Projects_Id}=?", SQLiteExecuteType.NonQuery, connection, project.Value.Info.Name, project.Value.Info.Description, project.Value.Info.ChangingTime.ToString(TimeFormat), pid);
                    else SQLiteCommand.Execute($"update {Table_Projects} set {Col_Projects_Name}=?, {Col_Projects_Description}=?, {Col_Projects_ChangingTime}=?, {Col_Projects_ProjectGuid}=? where {Col_Projects_Id}=?", SQLiteExecuteType.NonQuery, connection, project.Value.Info.Name, project.Value.Info.Description, project.Value.Info.ChangingTime.ToString(TimeFormat), project.Value.Info.Guid.ToString("D").ToUpper(), pid);

                    // update zone
                    UpdateZoneInternal(connection, zone, snapshot, pid, ver);
                }
        }

        /// <summary>
        /// Updates zones with the given name inside the given project; every matching row is
        /// rewritten, and each one then updates its own snapshots.
        /// </summary>
        private void UpdateZoneInternal(SQLiteConnection connection, UpdatingPart? zone, UpdatingPart? snapshot, long projectId, long version)
        {
            // open database reader and check for table exists
            if (zone.HasValue && Helpers.IsDatabaseTableExists(connection, Table_Zones))
                foreach (var rowp in Helpers.ReadRows(connection, $"select * from {Table_Zones} where {Col_Zones_Name}='{EscapeSqlString(zone.Value.Name)}' and {Col_Zones_ProjectId}='{projectId}'"))
                {
                    // The zone's row id, which the snapshot lookup uses as ZoneId.
                    long pid = Helpers.GetLongOrDefault(rowp, Col_Zones_Id, 0);

                    // update zone
                    if (version <= 2) SQLiteCommand.Execute($"update {Table_Zones} set {Col_Zones_Name}=?, {Col_Zones_Description}=? where {Col_Zones_Id}=?", SQLiteExecuteType.NonQuery, connection, zone.Value.Info.Name, zone.Value.Info.Description, pid);
                    else SQLiteCommand.Execute($"update {Table_Zones} set {Col_Zones_Name}=?, {Col_Zones_Description}=?, {Col_Zones_ZoneGuid}=? where {Col_Zones_Id}=?", SQLiteExecuteType.NonQuery, connection, zone.Value.Info.Name, zone.Value.Info.Description, zone.Value.Info.Guid.ToString("D").ToUpper(), pid);

                    // update snapshot
                    UpdateSnapshotInternal(connection, snapshot, pid, version);
                }
        }

        /// <summary>
        /// Updates every snapshot row with the given name inside the given zone; only the name and
        /// description change, plus the guid for versions 3 and 4.
        /// </summary>
        private void UpdateSnapshotInternal(SQLiteConnection connection, UpdatingPart? snapshot, long zoneId, long version)
        {
            // open database reader and check for table exists
            if (snapshot.HasValue && Helpers.IsDatabaseTableExists(connection, Table_Snapshots))
                foreach (var rowp in Helpers.ReadRows(connection, $"select * from {Table_Snapshots} where {Col_Snapshots_Name}='{EscapeSqlString(snapshot.Value.Name)}' and {Col_Snapshots_ZoneId}='{zoneId}'"))
                {
                    // update snapshot
                    long pid = Helpers.GetLongOrDefault(rowp, Col_Snapshots_Id, 0);
                    // The update keys on the row id, so it affects only the row that matched by
                    // name.
                    if (version <= 2) SQLiteCommand.Execute($"update {Table_Snapshots} set {Col_Snapshots_Name}=?, {Col_Snapshots_Description}=? where {Col_Snapshots_Id}=?", SQLiteExecuteType.NonQuery, connection, snapshot.Value.Info.Name, snapshot.Value.Info.Description, pid);
                    else SQLiteCommand.Execute($"update {Table_Snapshots} set {Col_Snapshots_Name}=?, {Col_Snapshots_Description}=?, {Col_Snapshots_SnapshotGuid}=? where {Col_Snapshots_Id}=?", SQLiteExecuteType.NonQuery, connection, snapshot.Value.Info.Name, snapshot.Value.Info.Description, snapshot.Value.Info.Guid.ToString("D").ToUpper(), pid);
                }
        }

        #endregion
    }
}
