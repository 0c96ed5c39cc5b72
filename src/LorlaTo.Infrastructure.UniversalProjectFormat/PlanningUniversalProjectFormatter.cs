/*
 * Reads and writes a planning project stored as an SQLite database in a folder, with map images
 * under "Maps" and JSON blobs under "Parameters". Import starts in ReadProject and goes top-down:
 * the project row, then buildings, antennas and zones. Each zone pulls in its map, snapshots (with
 * routers and router groups), walls, path points and cutouts, and parent row ids are passed down
 * to filter the child rows. Export in WriteProject follows the same order: each row is inserted
 * and its id read back before the children that reference it are written, while image and JSON
 * bytes go into the assets dictionary. UpdateProjectDetailsMetadata edits names, descriptions and
 * a few fields of an existing file in place. The Details import purpose loads only metadata and
 * marks the project as having deferred scan data, which export refuses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Shapes;
using BaseFramework;
using BaseFramework.Exceptions;
using AppearanceType = LorlaTo.Base.Enums.AppearanceType;

namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
	/// <summary>
	/// Reports AppearanceType.Planning and the ".netspp" extension. Every table and column name it
	/// uses comes from m_Names.
	/// </summary>
	public class PlanningUniversalProjectFormatter : BaseUniversalProjectFormatter
	{
		/// <summary>
		/// The PlanningNames instance created in the constructor call to the base, held with its
		/// concrete type so the planning table and column names can be reached directly.
		/// </summary>
		private readonly PlanningNames m_Names;
		/// <summary>
		/// Turns an antenna into a text body and back. That text is stored Base64-encoded in the
		/// antennas table.
		/// </summary>
		private readonly IAntennaFormatter m_AntennaFormatter;
		/// <summary>
		/// Supplies the fallback omnidirectional and directional antennas for router rows whose
		/// antenna id cannot be resolved.
		/// </summary>
		private readonly IAntennaProvider m_AntennaProvider;

		public override AppearanceType AppearanceTypeCurrent
		{
			get { return AppearanceType.Planning; }
		}

		public override string FileExtension
		{
			get { return ".netspp"; }
		}

		/// <summary>
		/// Both antenna dependencies are required and are rejected with ParameterException when
		/// null. The temporary path and version go straight to the base constructor together with a
		/// new PlanningNames.
		/// </summary>
		public PlanningUniversalProjectFormatter (IAntennaFormatter antFormatter, IAntennaProvider antProvider,
			string temporary, Version version) : base (temporary, version, new PlanningNames())
		{
			if (antFormatter == null)
				throw new ParameterException ("antFormatter", antFormatter);
			if (antProvider == null)
				throw new ParameterException("antProvider", antProvider);

			// m_BaseNames is cast back to PlanningNames so the planning-specific names are
			// available without a cast at each use.
			m_Names = m_BaseNames as PlanningNames;
			m_AntennaFormatter = antFormatter;
			m_AntennaProvider = antProvider;
		}

		/// <summary>
		/// Builds the Project from the first row of the projects table only. A supported version
		/// builds the project and breaks out of the loop, while an unsupported one throws
		/// ProjectVersionUnsupported at once, so later rows are never read. A missing or empty
		/// table ends in NoProjectImported. With purpose Details, router models and antennas are
		/// skipped, HasDeferredScanData is set and zones load metadata only. Progress is reported
		/// once, at 5.0, before any reading.
		/// </summary>
		protected override ProjectBase ReadProject(string root, SQLiteConnection connection,
			ProjectManagementBase management, Card card, CancellationToken? token, ProjectImportPurposeType purpose,
			IProgress<double> progress)
		{
			Project project = null;
			if (progress != null)
			{
				progress.Report(5.0);
			}

			// projects
			if (IsTableExists(connection, m_Names.Table_Projects))
			{
				string query = "select * from " + m_Names.Table_Projects;

				foreach (var row in ReadRows(connection, query))
				{
					var id = row.GetLongOrDefault(m_Names.Col_Projects_Id, 0L);
					var version = row.GetLongOrDefault(m_Names.Col_Projects_Version, 0L);

					if (IsProjectVersionSupported(version))
					{
						project = new Project(
							(ProjectManagement)management,
							card,
							Naming.GetLegalFrom(row.GetStringOrDefault(m_Names.Col_Projects_Name, ""), Naming.Rule.Project))
						{
							Description = GetLegalDescriptionFrom(row.GetStringOrDefault(m_Names.Col_Projects_Description, "")),
							Os = ParseOsType(row.GetStringOrDefault(m_Names.Col_Projects_Author, "")),
							ChangingTime = row.GetDateTimeOrDefault(m_Names.Col_Projects_ChangingTime, DateTime.UtcNow),
							CreationTime = new DateTime(Math.Min(row.GetDateTimeOrDefault(m_Names.Col_Projects_CreationTime, DateTime.UtcNow).Ticks, 
								row.GetDateTimeOrDefault(m_Names.Col_Projects_ChangingTime, DateTime.UtcNow).Ticks), DateTimeKind.Utc),
							Id = row.GetGuidOrDefault(m_Names.Col_Projects_ProjectGuid, default(Guid))
						};

						// Wall materials are read for every purpose. A missing or unreadable file
						// leaves the property null, and WriteProject then leaves it out of the
						// assets.
						project.WallMaterialsJSON = ReadJsonFile(root, "WallMaterials.json");

						if (purpose != ProjectImportPurposeType.Details)
						{
							project.RouterModelsJSON = ReadJsonFile(root, "RouterModels.json");
						}

						// Buildings must be read before zones because ReadZones resolves each
						// zone's building id column through this dictionary, which is keyed by
						// building row id.
						var buildings = ReadBuildings(connection, project, id, version, token);

						Dictionary<long, Antenna> antennas;
						// An empty antenna map is passed on, so no antenna id can be resolved in
						// this mode. Metadata-only snapshots only count routers and never look
						// antennas up.
						if (purpose == ProjectImportPurposeType.Details)
						{
							project.HasDeferredScanData = true;
							antennas = new Dictionary<long, Antenna>();
						}
						else
						{
							antennas = ReadAntennas(connection, project);
						}

						// zones
						int importedZoneCount, zoneRowCount;
						ReadZones (connection, project, id, root, buildings, antennas, version, token, purpose, out zoneRowCount, out importedZoneCount);

						// If zone rows exist but every one was rolled back (for example 3 rows,
						// none with a usable map), the import fails. A project with no zone rows
						// at all still imports, with zero zones.
						if (0 < zoneRowCount && importedZoneCount == 0)
						{
							throw new ProjectImportingException(ProjectImportingErrorType.NoZoneImported);
						}

						// Ensure the project is valid after formatting.
						project.MarkAsCompleted();
						break;
					}
					throw new ProjectImportingException(ProjectImportingErrorType.ProjectVersionUnsupported);
				}
			}

			if (project == null) {
				throw new ProjectImportingException (ProjectImportingErrorType.NoProjectImported);
			}

			return project;
		}

		/// <summary>
		/// Reads catalog/Parameters/filename in full. Any exception, such as a missing file, is
		/// swallowed and null is returned, so callers treat null as "no such asset".
		/// </summary>
		private byte[] ReadJsonFile(string catalog, string filename)
		{
			byte[] byteData = null;
			var path = Path.Combine(catalog, "Parameters", filename);
			try
			{
				byteData = File.ReadAllBytes(path);
			}
			catch (Exception)
			{
			}
			return byteData;
		}

		/// <summary>
		/// Turns the zone rows of one project, in id order, into Zone objects. Every row is counted
		/// in zoneRowCount but only kept zones in importedZoneCount, so ReadProject can tell "no
		/// zones" from "all zones dropped". In metadata-only mode, a zone whose preview the card
		/// already has skips the map image and walls and records only the map pixel size. Snapshots
		/// are read in both modes; path points and cutouts only in full mode.
		/// </summary>
		private void ReadZones(SQLiteConnection connection, Project project, long projectId, string catalog, Dictionary<long, Building> buildings, Dictionary<long, Antenna> antennas,
			long version, CancellationToken? token, ProjectImportPurposeType purpose, out int zoneRowCount, out int importedZoneCount)
		{
			Zone zone;
			double x, y;
			long id;

			var metadataOnly = purpose == ProjectImportPurposeType.Details;
			zoneRowCount = 0;
			importedZoneCount = 0;

			if (IsTableExists(connection, m_Names.Table_Zones))
			{
				string query =
					string.Format(
						"select * from {0} where {1}={2} order by {3}",
						m_Names.Table_Zones, m_Names.Col_Zones_ProjectId, projectId, m_Names.Col_Zones_Id);

				foreach (var row in ReadRows(connection, query))
				{
					zoneRowCount++;
					id = row.GetLongOrDefault(m_Names.Col_Zones_Id, 0L);
					zone = (Zone) project.CreateZone (Naming.GetLegalFrom (row.GetStringOrDefault (m_Names.Col_Zones_Name, ""), Naming.Rule.Zone));
					zone.Description = GetLegalDescriptionFrom(row.GetStringOrDefault (m_Names.Col_Zones_Description, ""));
					// Can be true only for Details imports whose card has a preview for the
					// legalised zone name. For a full import it is always false, so the map image
					// and walls are always loaded.
					var hasPreviewFile = metadataOnly && project.Card != null && project.Card.HasZonePreviewImage(zone.Name);
					if (!hasPreviewFile)
					{
						// Zone includes map reference between zone and maps
						ReadMap (connection, row.GetLongOrDefault (m_Names.Col_Zones_MapId, 0L), zone, catalog);
					} 
					else
					{
						ReadMapPixelSize(connection, row.GetLongOrDefault (m_Names.Col_Zones_MapId, 0L), zone, catalog);
					}

					// Without a preview, a zone whose map stayed MapSource.Default is removed from
					// project.Zones, and its snapshots, walls and other children are never read.
					if (!hasPreviewFile && zone.Map == MapSource.Default)
					{
						// No image exists, zone is invalid, roll back..
						project.Zones.Remove(zone);
					}
					else
					{
						// Zone is valid, continue importing..
						zone.MapScale = row.GetDoubleOrDefault (m_Names.Col_Zones_Scale, 0.0) * 100.0;
						// A missing map Guid gets a fresh random one, while a missing zone Guid
						// stays empty. The scale on the line above is stored as a fraction and
						// kept as a percentage, so a stored 0.25 becomes 25, and WriteZone divides
						// by 100 again.
						zone.MapId = row.GetGuidOrDefault (m_Names.Col_Zones_MapGuid, Guid.NewGuid());
						zone.Id = row.GetGuidOrDefault (m_Names.Col_Zones_ZoneGuid, default(Guid));
						Building building;
						zone.Building = buildings.TryGetValue (row.GetLongOrDefault (m_Names.Col_Zones_BuildingId, 0L), out building) ?
							building : null;
						// Floor becomes one more than the building's Floors count at this moment,
						// or 0 when the zone has no known building. An unknown or missing building
						// id leaves Building null.
						zone.Floor = building != null ? building.Floors.Count + 1 : 0;
						// Height is clamped to the range 1 to 1000. A missing value (0.0) becomes
						// 1, and 1500 becomes 1000.
						zone.Height = Math.Max(1, Math.Min(row.GetDoubleOrDefault(m_Names.Col_Zones_Height, 0.0), 1000.0));
						zone.Overlap.Name = row.GetStringOrDefault (m_Names.Col_Zones_OverlapName, "");
						zone.Overlap.Thickness = row.GetDoubleOrDefault (m_Names.Col_Zones_OverlapThickness, 0.0);
						// Absorption and reflection default to -1.0 when their columns are absent.
						// The update path writes the same -1 when a zone has no overlap material.
						zone.Overlap.Material = new Material (MaterialType.Overlap,
							row.GetDoubleOrDefault (m_Names.Col_Zones_OverlapAbsorption, -1.0),
							row.GetDoubleOrDefault (m_Names.Col_Zones_OverlapReflection, -1.0));
						x = row.GetDoubleOrDefault (m_Names.Col_Zones_AlignOffsetX, double.NaN);
						y = row.GetDoubleOrDefault (m_Names.Col_Zones_AlignOffsetY, double.NaN);
						// The zone counts as aligned only when both offsets are present. WriteZone
						// writes null offsets for unaligned zones; they read back as NaN and leave
						// IsAligned false.
						if (!double.IsNaN(x) && !double.IsNaN(y))
						{
							zone.AlignOffset = new Point (x, y);
							zone.IsAligned = true;
						}

						// Snapshots must be read before the times below, because older files
						// derive zone times from snapshot times.
						ReadSnapshots (connection, zone, id, antennas, version, token, purpose);

						// Walls are skipped together with the map image when a preview exists, so
						// preview-backed zones come back without walls.
						if (!hasPreviewFile)
						{
							// thumbnail requires walls
							ReadWalls (connection, zone, id);
						}

						if (!metadataOnly)
						{
							ReadPathPoints (connection, zone, id);
							ReadCutouts (connection, zone, id);
						}

						// Version 6 and later store zone times, and the changing time falls back
						// to the creation time. Older files use the earliest snapshot creation and
						// the latest snapshot change: snapshots created at t1 and t3 and changed
						// at t2 and t5 give t1 and t5. With no snapshots, the project times are
						// used.
						if (version >= 6)
						{
							zone.CreationTime =  row.GetDateTimeOrDefault (m_Names.Col_Zones_CreationTime, DateTime.UtcNow);
							zone.ChangingTime = row.GetDateTimeOrDefault (m_Names.Col_Zones_ChangingTime, zone.CreationTime);
						}
						else
						{
							// Inferring times from snapshots
							if (0 < zone.Snapshots.Count)
							{
								zone.CreationTime = zone.Snapshots.Min(s => s.CreationTime);
								zone.ChangingTime = zone.Snapshots.Max(s => s.ChangingTime);
							}
							else
							{
								zone.CreationTime = project.CreationTime;
								zone.ChangingTime = project.ChangingTime;
							}
						}

						// Only zones that reach this point are added to the project and counted as
						// imported.
						zone.MarkAsCompleted();
						project.Zones.Add(zone);
						importedZoneCount++;
					}
				}
			}
		}

		/// <summary>
		/// Looks up the map row by id and uses only the first match. The stored file names are
		/// Unicode-normalised (form C) and joined with catalog/Maps, and GetMapSourceOrDefault
		/// chooses the source. With no matching row or no maps table, zone.Map is left untouched.
		/// </summary>
		private void ReadMap(SQLiteConnection connection, long mapId, Zone zone, string catalog)
		{
			if (IsTableExists(connection, m_Names.Table_Maps))
			{
				string query = string.Format(
					"select * from {0} where {1}={2}",
					m_Names.Table_Maps, m_Names.Col_Maps_Id, mapId);

				foreach (var row in ReadRows(connection, query))
				{
					var pngPath = Path.Combine (catalog, "Maps", row.GetStringOrDefault (m_Names.Col_Maps_PngFormat, "").Normalize());
					var originalPath = Path.Combine (catalog, "Maps", row.GetStringOrDefault (m_Names.Col_Maps_OriginalFormat, "").Normalize());
					zone.Map = GetMapSourceOrDefault(pngPath, originalPath);
					break;
				}
			}
		}

		/// <summary>
		/// Metadata-only counterpart of ReadMap. Instead of loading an image, it asks
		/// ImageManagement for the pixel size of the PNG, falling back to the original file, and
		/// hands that size to the zone as deferred. If neither file yields a size, the loop exits
		/// and the zone gets no size.
		/// </summary>
		private void ReadMapPixelSize (SQLiteConnection connection, long mapId, Zone zone, string catalog)
		{
			if (IsTableExists(connection, m_Names.Table_Maps))
			{
				var query = string.Format(
					"select * from {0} where {1}={2}",
					m_Names.Table_Maps, m_Names.Col_Maps_Id, mapId);

				foreach (var row in ReadRows(connection, query))
				{
					var pngPath = ResolveExistingFilePath (Path.Combine (catalog, "Maps", row.GetStringOrDefault (m_Names.Col_Maps_PngFormat, "").Normalize()));
					var originalPath = ResolveExistingFilePath (Path.Combine (catalog, "Maps", row.GetStringOrDefault (m_Names.Col_Maps_OriginalFormat, "").Normalize()));
					int w, h;
					if (!ImageManagement.TryGetPixelSize (pngPath, out w, out h)
						&& !ImageManagement.TryGetPixelSize (originalPath, out w, out h)) break;
					zone.SetDeferredMapPixelSize (w, h);
					break; // return first
				}
			}
		}
		/// <summary>
		/// Returns the directory entry that equals filepath under the culture-aware, case-sensitive
		/// invariant comparison, which treats canonically equivalent Unicode forms as equal. For
		/// example, a decomposed accented name on disk matches the composed name from the database,
		/// and the on-disk spelling is returned. With no match or no directory, the input comes
		/// back unchanged.
		/// </summary>
		static string ResolveExistingFilePath(string filepath) {
			var result = filepath;
			var directory = Path.GetDirectoryName(filepath);
			if (Directory.Exists (directory)) {
				foreach (var existingFileName in Directory.EnumerateFiles (directory)) {
					if (string.Equals (existingFileName, filepath, StringComparison.InvariantCulture)) {
						result = existingFileName;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Groups the zone's path point rows by path number into polygons, and adds each polygon
		/// with at least three points to zone.Cuttings. For example, path 0 with four points
		/// becomes a cutting, while path 1 with two points is dropped. Points keep the row order
		/// the query returns, which has no order by clause.
		/// </summary>
		private void ReadPathPoints (SQLiteConnection connection, Zone zone, long zoneId)
		{
			if (IsTableExists(connection, m_Names.Table_PathPoints))
			{
				string query = string.Format("select * from {0} where {1}={2}",
					m_Names.Table_PathPoints, m_Names.Col_PathPoints_ZoneId, zoneId);

				var segments = new Dictionary<long, List<Point>> ();
				List<Point> segment;
				foreach(var row in ReadRows(connection, query)) {
					var id = row.GetLongOrDefault (m_Names.Col_PathPoints_Id, 0L);
					var x = row.GetDoubleOrDefault(m_Names.Col_PathPoints_X, 0.0);
					var y = row.GetDoubleOrDefault(m_Names.Col_PathPoints_Y, 0.0);
					var pathNum = (int)row.GetLongOrDefault(m_Names.Col_PathPoints_PathNum, 0L);
					if (!segments.TryGetValue (pathNum, out segment)) {
						segment = new List<Point> ();
						segments.Add (pathNum, segment);
					}
					segment.Add (new Point (x, y));
				}

				foreach (var path in segments.Values) {
					if (3 <= path.Count) {
						zone.Cuttings.Add (new Cutting (path));
					}
				}
			}
		}

		/// <summary>
		/// Reads a zone's snapshots in id order. Full imports load routers and router groups;
		/// Details imports only store the count from CountRouters. Cancellation is checked after
		/// each snapshot is added, so a cancel leaves the snapshots read so far attached to the
		/// zone.
		/// </summary>
		private void ReadSnapshots(SQLiteConnection connection, Zone zone, long zoneId, Dictionary<long, Antenna> antennas, long version,
			CancellationToken? token, ProjectImportPurposeType purpose)
		{
			Snapshot snapshot;
			long id;

			var metadataOnly = purpose == ProjectImportPurposeType.Details;

			if (IsTableExists(connection, m_Names.Table_Snapshots))
			{
				string query = string.Format(
					"select * from {0} where {1}={2} order by {3}",
					m_Names.Table_Snapshots, m_Names.Col_Snapshots_ZoneId, zoneId, m_Names.Col_Snapshots_Id);

				foreach (var row in ReadRows(connection, query))
				{
					id = row.GetLongOrDefault(m_Names.Col_Snapshots_Id, 0L);
					snapshot = (Snapshot)zone.CreateSnapshot(Naming.GetLegalFrom(row.GetStringOrDefault(m_Names.Col_Snapshots_Name, ""), Naming.Rule.Snapshot));
					snapshot.Description = GetLegalDescriptionFrom(row.GetStringOrDefault (m_Names.Col_Snapshots_Description, ""));
					snapshot.IsMerged = row.GetBooleanOrDefault (m_Names.Col_Snapshots_IsMerged, false);
					snapshot.Id = row.GetGuidOrDefault(m_Names.Col_Snapshots_SnapshotGuid, default(Guid));

					if (metadataOnly)
					{
						var count = CountRouters(connection, id);
						snapshot.SetDeferredRouterCount(count);
					}
					else
					{
						ReadRouters(connection, snapshot, id, antennas);
						ReadRouterGroups(connection, snapshot, id);
					}

					// From version 6, creation time is clamped to no later than changing time.
					// Older files only have a "Time" column, which is used for both.
					if (version >= 6) {
						snapshot.ChangingTime = row.GetDateTimeOrDefault (m_Names.Col_Snapshots_ChangingTime, DateTime.UtcNow);
						snapshot.CreationTime = new DateTime(Math.Min(row.GetDateTimeOrDefault(m_Names.Col_Snapshots_CreationTime, DateTime.UtcNow).Ticks,
							snapshot.ChangingTime.Ticks), DateTimeKind.Utc);
					}
					else {
						snapshot.CreationTime = row.GetDateTimeOrDefault ("Time", DateTime.UtcNow);
						snapshot.ChangingTime = snapshot.CreationTime;
					}

					snapshot.MarkAsCompleted();
					zone.Snapshots.Add(snapshot);
					if (token != null)
					{
						token.Value.ThrowIfCancellationRequested();
					}
				}
			}
		}

		/// <summary>
		/// Counts distinct aliases among the snapshot's router rows that have a positive model, the
		/// same rows ReadRouters keeps. A NULL or missing result counts as 0. The snapshot id is
		/// formatted directly into the SQL text.
		/// </summary>
		private int CountRouters(SQLiteConnection connection, long snapshotId)
		{
			int result = 0;
			if (IsTableExists(connection, m_Names.Table_Routers))
			{
				SQLiteCommand tableCommand = new SQLiteCommand(string.Format(
					"select count(distinct {0}) from {1} where {2}={3} and 0 < {4}",
					m_Names.Col_Routers_Alias, m_Names.Table_Routers, m_Names.Col_Routers_SnapshotId,
					snapshotId, m_Names.Col_Routers_Model)) { Connection = connection };
				var countObj = tableCommand.ExecuteScalar();
				if (countObj != null && countObj != DBNull.Value)
				{
					result = Convert.ToInt32(countObj);
				}
			}
			return result;
		}

		/// <summary>
		/// First loads every wall point of the zone into wallJoints, keyed by point id, each with
		/// an empty map from wall to end (1 = start, 2 = end). A wall row is kept only if both
		/// point ids resolve, it has a name and a non-zero type, its ends differ, and the zone has
		/// no identical wall (same material id, type, direction, width, bend, ends, absorption and
		/// reflection). Each kept wall registers itself on both of its joints.
		/// </summary>
		private void ReadWalls(SQLiteConnection connection, Zone zone, long zoneId)
		{
			Wall wall;
			double x, y;
			long id;
			var wallJoints = new Dictionary<long, ValueTuple<Point, Dictionary<Wall, int>>> ();
			if (IsTableExists(connection, m_Names.Table_WallPoints))
			{
				string query = string.Format("select * from {0} where {1}={2}",
					m_Names.Table_WallPoints, m_Names.Col_WallPoints_ZoneId, zoneId);
				foreach(var row in ReadRows(connection, query)) {
					id = row.GetLongOrDefault (m_Names.Col_WallPoints_Id, 0L);
					x = row.GetDoubleOrDefault(m_Names.Col_WallPoints_X, 0.0);
					y = row.GetDoubleOrDefault(m_Names.Col_WallPoints_Y, 0.0);
					wallJoints.Add (id, new ValueTuple<Point, Dictionary<Wall, int>>(new Point (x, y), 
						new Dictionary<Wall, int> ()));
				}
			}

			if (IsTableExists(connection, m_Names.Table_Walls))
			{
				string query = string.Format(
					"select * from {0} where {1}={2}",
					m_Names.Table_Walls, m_Names.Col_Walls_ZoneId, zoneId);

				foreach (var row in ReadRows(connection, query))
				{
					id = row.GetLongOrDefault(m_Names.Col_Walls_Id, 0L);
					wall = new Wall(zone, zone.Walls.Count + 1, "Element");
					wall.Name = row.GetStringOrDefault(m_Names.Col_Walls_Name, "");
					wall.Description = row.GetStringOrDefault (m_Names.Col_Walls_Description, "");
					wall.Type = (int)row.GetLongOrDefault(m_Names.Col_Walls_Type, 0L);
					wall.Material = ReadWallMaterial(row, wall.Type);
					wall.OpenDirection = (int)row.GetLongOrDefault(m_Names.Col_Walls_OpenDirection, 0L);
					wall.Width = (Single)row.GetDoubleOrDefault(m_Names.Col_Walls_StartWidth, 0.0);
					wall.Bend = row.GetDoubleOrDefault(m_Names.Col_Walls_CurveAngle, 0.0);
					wall.Color = row.GetStringOrDefault(m_Names.Col_Walls_Color, default(string));
					ValueTuple<Point, Dictionary<Wall, int>> startJoint;
					ValueTuple<Point, Dictionary<Wall, int>> endJoint;
					// For example, a row whose start and end ids both lead to the point (2, 3) is
					// rejected. So is a second row that repeats an already accepted wall exactly.
					if (wallJoints.TryGetValue (row.GetLongOrDefault (m_Names.Col_Walls_StartPointId, 0L), out startJoint) 
						&& wallJoints.TryGetValue (row.GetLongOrDefault (m_Names.Col_Walls_EndPointId, 0L), out endJoint)
						&& !string.IsNullOrEmpty (wall.Name) && wall.Type != 0
						&& (startJoint.Item1 != endJoint.Item1)
						&& !zone.Walls.Any(w => w.Material.Id == wall.Material.Id
							&& w.Type == wall.Type && w.OpenDirection == wall.OpenDirection
							&& w.Width == wall.Width && w.Bend == wall.Bend
							&& w.Begin == startJoint.Item1 && w.End == endJoint.Item1
							&& w.Material.Absorption == wall.Material.Absorption
							&& w.Material.Reflection == wall.Material.Reflection)) {
						wall.Begin = startJoint.Item1;
						wall.End = endJoint.Item1;
						startJoint.Item2.Add (wall, 1);
						endJoint.Item2.Add (wall, 2);
						zone.Walls.Add(wall);
					}
				}
			}

			// Points shared by two or more kept walls become zone wall joints. For example, point
			// 7 that ends wall A and starts wall B yields {A: 2, B: 1}. Points used by one wall or
			// by none are discarded.
			foreach (var joint in wallJoints.Values) {
				var jointWalls = joint.Item2;
				if (1 < jointWalls.Count) {
					zone.WallJoints.Add (jointWalls);
				}
			}
		}

		/// <summary>
		/// Combines the material type that EncodeMaterial maps from the wall type, the stored
		/// absorption and reflection (-1.0 when absent), and the stored material column value.
		/// </summary>
		private Material ReadWallMaterial(Row row, int type)
		{
			int materialType = (int)row.GetLongOrDefault(m_Names.Col_Walls_Material, 0L);
			var absorption = row.GetDoubleOrDefault(m_Names.Col_Walls_Absorption, -1.0);
			var reflection = row.GetDoubleOrDefault(m_Names.Col_Walls_Reflection, -1.0);
			return new Material(EncodeMaterial(type), absorption, reflection, null, materialType, false);
		}
		/// <summary>
		/// Merges the snapshot's router rows into routers by alias, where each row is one band.
		/// Rows sharing alias and model add bands to one Router. A row whose alias already belongs
		/// to a router of another model gets a revised unique alias and its own Router. Rows with a
		/// non-positive model are ignored. Routers are numbered from 1 in creation order, and
		/// position, description and height come from the row that created the router.
		/// </summary>
		private void ReadRouters(SQLiteConnection connection, Snapshot snapshot, long snapshotId, Dictionary<long, Antenna> antennas)
		{
			Router router = null;
			RouterBand band;
			long antennaId;
			SecurityType security;
			string name;

			var counter = 0;

			if (IsTableExists(connection, m_Names.Table_Routers)) {
				const string query = "select * from {0} where {1}={2}";
				string reviseQuery = string.Format (query, m_Names.Table_Routers, m_Names.Col_Routers_SnapshotId, snapshotId);

				foreach (var routersRow in ReadRows(connection, reviseQuery))
				{
					routersRow.GetLongOrDefault (m_Names.Col_Routers_Id, 0L);
					var model = (int)routersRow.GetLongOrDefault (m_Names.Col_Routers_Model, 0L);

					if (0 < model) {
						name = routersRow.GetStringOrDefault (m_Names.Col_Routers_Alias, "");

						if (!snapshot.TryGetRouter (name, out router)) {
							router = new Router (snapshot, ++counter);
							router.Model = model;
							router.Alias = name;
							router.Description = routersRow.GetStringOrDefault (m_Names.Col_Routers_Description, "");
							router.Position = new Point (
								routersRow.GetDoubleOrDefault (m_Names.Col_Routers_X, 0.0),
								routersRow.GetDoubleOrDefault (m_Names.Col_Routers_Y, 0.0));
							router.Height = routersRow.GetDoubleOrDefault (m_Names.Col_Routers_Height, 1.0);
							snapshot.Routers.Add (router);
						} else if (router.Model != model) {// Name is not unique per model
							name = Naming.Revise (name, snapshot.Routers.Select (o => o.Alias), true);
							router = new Router (snapshot, ++counter);
							router.Model = model;
							router.Alias = name;
							router.Description = routersRow.GetStringOrDefault (m_Names.Col_Routers_Description, "");
							router.Position = new Point (
								routersRow.GetDoubleOrDefault (m_Names.Col_Routers_X, 0.0),
								routersRow.GetDoubleOrDefault (m_Names.Col_Routers_Y, 0.0));
							router.Height = routersRow.GetDoubleOrDefault (m_Names.Col_Routers_Height, 1.0);
							snapshot.Routers.Add (router);
						}

						var channel = (int)routersRow.GetLongOrDefault (m_Names.Col_Routers_Channel, 0L);
						// Rows without a band column infer the band from the channel: below 15
						// gives 0, below 177 gives 1, otherwise 2. For example, channel 11 gives
						// 0, 36 gives 1 and 181 gives 2. A missing channel reads as 0 and so gives
						// 0.
						int wifibandType = (int)routersRow.GetLongOrDefault (
							m_Names.Col_Routers_WiFiBand, 
							channel < 15 ? 0 : channel < 177 ? 1 : 2); // 2_4 - 0, 5 - 1, 6 - 2

						BandType bandType;
						// A band code outside 0 to 2 drops that row's band. A router created for
						// that row still stays in the snapshot.
						if (TryDecodeBandType (wifibandType, out bandType)) {
							band = new RouterBand (router, bandType, 0);
							band.Channel = channel;
							band.PhyTypes = ParsePhyTypes (routersRow.GetStringOrDefault (m_Names.Col_Routers_PhyType));
							band.IsChecked = routersRow.GetBooleanOrDefault(m_Names.Col_Routers_IsChecked, false);
							band.Bssid = band.CheckBssid(routersRow.GetMacOrDefault(m_Names.Col_Routers_Bssid, default(Mac)));
							band.Ssid = routersRow.GetStringOrDefault(m_Names.Col_Routers_Ssid, string.Empty);
							SecurityTypeHelpers.TryParse (routersRow.GetStringOrDefault (m_Names.Col_Routers_Security, string.Empty), out security);
							band.Security = security;
							band.TransmitPower = routersRow.GetDoubleOrDefault (m_Names.Col_Routers_TransmitPower, -1.0);
							band.ChannelWidth = DecodeBandChannelWidth (routersRow.GetStringOrDefault(m_Names.Col_Routers_ChannelWidth));
							var channelCenter = (int)routersRow.GetLongOrDefault(m_Names.Col_Routers_ChannelCenter, 0L);
							// The flag is true when no center is stored (0) or the center lies
							// below the channel. For example, channel 3 with center 1 gives true,
							// and channel 1 with center 3 gives false.
							band.Is24ChannelSideUpper = channelCenter == 0 || channelCenter - band.Channel < 0;
							band.DirectionType = (int)routersRow.GetLongOrDefault(m_Names.Col_Routers_DirectionType, 0L);
							band.HorizontalAngle = routersRow.GetDoubleOrDefault(m_Names.Col_Routers_DirectionAngle, 0.0);
							band.VerticalAngle = routersRow.GetDoubleOrDefault(m_Names.Col_Routers_VerticalAngle, 0.0);

							// When the antenna column is absent (-1), transmit power is lowered by
							// 5 for direction type 0 and by 10 otherwise, floored at 0, and no
							// antenna is assigned. For example, 20 becomes 15 or 10, and 3 becomes
							// 0.
							antennaId = routersRow.GetLongOrDefault(m_Names.Col_Routers_AntennaId, -1);
							if (antennaId == -1)
							{
								band.TransmitPower = Math.Max(0, band.TransmitPower - (band.DirectionType == 0 ? 5.0 : 10.0));
							}
							else
							{
								Antenna antenna;
								// An id of 0, which WriteSnapshot writes for bands without a known
								// antenna, or an id that ReadAntennas did not load, falls back to
								// the provider's default antenna for the direction type.
								if(0 < antennaId && antennas.TryGetValue(antennaId, out antenna))
								{
									band.Antenna = antenna;
								}
								else
								{
									// Defaults antennas
									band.Antenna = band.DirectionType == 0 ? m_AntennaProvider.Omnidirectional : m_AntennaProvider.Directional;
								}
							}

							router.Bands.Add(band);
						}
					}
				}
			}
		}

		/// <summary>
		/// Decodes each antennas row (Base64 text, then the antenna formatter) and adds the antenna
		/// to project.Antennas and to the returned map keyed by row id, which ReadRouters uses.
		/// Rows for which Decode returns null are skipped. Invalid Base64 throws a
		/// ParameterException from DecodeBase64, and a repeated row id makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<long, Antenna> ReadAntennas(SQLiteConnection connection, Project project)
		{
			Dictionary<long, Antenna> result = new Dictionary<long, Antenna>();
			if (IsTableExists(connection, m_Names.Table_Antennas))
			{
				Antenna antenna;
				string antennaBody;
				long antennaId;

				foreach (var row in ReadRows(connection, "select * from " + m_Names.Table_Antennas))
				{
					antennaId = row.GetLongOrDefault(m_Names.Col_Antennas_Id, 0L);
					antennaBody = DecodeBase64(row.GetStringOrDefault(m_Names.Col_Antennas_AntennaData));

					antenna = m_AntennaFormatter.Decode(antennaBody);
					if (antenna != null)
					{
						if (!string.IsNullOrEmpty(antenna.Name))
						{
							antenna.Name = row.GetStringOrDefault(m_Names.Col_Antennas_Name, "");
						}
						if (!string.IsNullOrEmpty(antenna.VendorName))
						{
							antenna.VendorName = row.GetStringOrDefault(m_Names.Col_Antennas_Vendor, "");
						}
						project.Antennas.Add(antenna);
						result.Add(antennaId, antenna);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates one access point group per row for the snapshot and fills it with the BSSIDs
		/// whose element rows reference that group's id.
		/// </summary>
		private void ReadRouterGroups(SQLiteConnection connection, Snapshot snapshot, long snapshotId)
		{
			if (IsTableExists(connection, m_Names.Table_RouterGroups))
			{
				AccessPointGroup group;
				long id;

				string query = string.Format(
					"select * from {0} where {1}={2}",
					m_Names.Table_RouterGroups, m_Names.Col_RouterGroups_SnapshotId, snapshotId);

				foreach (var row in ReadRows(connection, query))
				{
					id = row.GetLongOrDefault(m_Names.Col_RouterGroups_Id, 0L);
					group = snapshot.CreateAccessPointGroup(Naming.GetLegalFrom(row.GetStringOrDefault(m_Names.Col_RouterGroups_Name, "")));

					ReadRouterGroupElements(connection, group, id);
					group.MarkAsCompleted();
					snapshot.AccessPointGroups.Add(group);
				}
			}
		}

		/// <summary>
		/// Every element row is added, duplicates included. The value falls back to default(Mac)
		/// when the row gives none.
		/// </summary>
		private void ReadRouterGroupElements(SQLiteConnection connection, AccessPointGroup group, long groupId)
		{
			if (IsTableExists(connection, m_Names.Table_RouterGroupElements))
			{
				Mac mac;

				string query = string.Format(
					"select * from {0} where {1}={2}",
					m_Names.Table_RouterGroupElements, m_Names.Col_RouterGroupElements_GroupId, groupId);

				foreach (var row in ReadRows(connection, query))
				{
					mac = row.GetMacOrDefault (m_Names.Col_RouterGroupElements_Bssid, default(Mac));
					group.Bssids.Add(mac);
				}
			}
		}

		/// <summary>
		/// Reads buildings in id order, adds each one to project.Buildings and returns them keyed
		/// by row id for ReadZones. From version 6 the stored times are used, with creation clamped
		/// to no later than the project's changing time; older files copy the project's times.
		/// Cancellation is checked after each building.
		/// </summary>
		private Dictionary<long, Building> ReadBuildings (SQLiteConnection connection, Project project, long projectId,
			long version, CancellationToken? token)
		{
			var result = new Dictionary<long, Building> ();
			if (IsTableExists(connection, m_Names.Table_Buildings)) {
				Building building;
				long id;

				string query = string.Format(
					"select * from {0} where {1}={2} order by {3}",
					m_Names.Table_Buildings, m_Names.Col_Zones_ProjectId, projectId, m_Names.Col_Buildings_Id);

				foreach (var row in ReadRows (connection, query)) {
					id = row.GetLongOrDefault (m_Names.Col_Buildings_Id, 0L);
					building = new Building (
						project,
						Naming.GetLegalFrom (row.GetStringOrDefault (m_Names.Col_Buildings_Name, "")));
					building.Description = GetLegalDescriptionFrom(row.GetStringOrDefault (m_Names.Col_Buildings_Description, ""));

					if (version >= 6) {
						building.ChangingTime = row.GetDateTimeOrDefault (m_Names.Col_Buildings_ChangingTime, DateTime.UtcNow);
						building.CreationTime = new DateTime (Math.Min (row.GetDateTimeOrDefault (m_Names.Col_Buildings_CreationTime, DateTime.UtcNow).Ticks,
							project.ChangingTime.Ticks), DateTimeKind.Utc);
					} else {
						// Inferring from a project parameters, any actual value in the universal project format v5 were not maintained
						building.CreationTime = project.CreationTime;
						building.ChangingTime = project.ChangingTime;
					}
					building.MarkAsCompleted();
					project.Buildings.Add (building);
					result.Add (id, building);
					if (token != null) {
						token.Value.ThrowIfCancellationRequested();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Uses the same grouping as ReadPathPoints, but by cutout number. Polygons with at least
		/// three points go to zone.Overlap.Cuttings instead of zone.Cuttings.
		/// </summary>
		private void ReadCutouts(SQLiteConnection connection, Zone zone, long zoneId)
		{
			if (IsTableExists(connection, m_Names.Table_CutoutsPoints))
			{
				string query = string.Format(
					"select * from {0} where {1}={2}",
					m_Names.Table_CutoutsPoints, m_Names.Col_CutoutsPoints_ZoneId, zoneId);

				// collect all points by segmentNums
				var segments = new Dictionary<int,List<Point>>();

				foreach(var row in ReadRows(connection, query)) {
					row.GetLongOrDefault(m_Names.Col_CutoutsPoints_Id, 0L);
					var cutoutNum = (int)row.GetLongOrDefault(m_Names.Col_CutoutsPoints_CutoutNum, 0L);

					// try add new if numSegment doesn't exist
					List<Point> points;
					if (!segments.TryGetValue (cutoutNum, out points))
					{
						points = new List<Point> ();
						segments.Add(cutoutNum, points);
					}

					var point = new Point (row.GetDoubleOrDefault (m_Names.Col_CutoutsPoints_X, 0.0),
						row.GetDoubleOrDefault (m_Names.Col_CutoutsPoints_Y, 0.0));
					points.Add(point);
				}

				// try add list with points into cuttings
				foreach(var kvSegment in segments) {
					if (3 <= kvSegment.Value.Count) {
						zone.Overlap.Cuttings.Add (new Cutting(kvSegment.Value));
					}
				}
			}
		}

		/// <summary>
		/// Writes the whole project into the database and collects the file assets. Projects with
		/// deferred scan data are refused with RuntimeException. The order matters: the project row
		/// first for its id, then antennas so router rows can reference theirs, then buildings for
		/// the zones, then zones by floor. Each id comes from GetLastId right after its insert, so
		/// no other insert may come in between. Always returns null.
		/// </summary>
		protected override object WriteProject(SQLiteConnection connection, ProjectBase project,
			IDictionary<string, byte[]> assets, CancellationToken? token)
		{
			if (project.HasDeferredScanData)
			{
				throw new RuntimeException("Cannot export a project with deferred scan data. Use UpdateProjectDetailsMetadata instead.");
			}

			// The JSON blobs are stored under Parameters, where ReadJsonFile looks for them; null
			// blobs are left out.
			if (((Project)project).WallMaterialsJSON != null) assets[Path.Combine("Parameters", "WallMaterials.json")] = ((Project)project).WallMaterialsJSON;
			if (((Project)project).RouterModelsJSON != null) assets[Path.Combine("Parameters", "RouterModels.json")] = ((Project)project).RouterModelsJSON;
			Dictionary<String, Object> row;
			long projectId, antennaId;
			string tableProjects = m_Names.Table_Projects;

			// GENERATE QUERY CREATE PROJECT
			// create project row insert
			row = new Dictionary<string, object>
			{
				{m_Names.Col_Projects_Name, project.Name},
				{m_Names.Col_Projects_Description, project.Description},
				{m_Names.Col_Projects_Version, GetEmptyDatabaseVersion().ToString()},
				{m_Names.Col_Projects_Author, "LorlaTo for Windows"},
				{m_Names.Col_Projects_Os, "Windows"},
				{m_Names.Col_Projects_AppVersion, m_AppVersion.ToString(4)},
				{m_Names.Col_Projects_CreationTime, project.CreationTime.ToString(TIME_FORMAT)},
				{m_Names.Col_Projects_ChangingTime, project.ChangingTime.ToString(TIME_FORMAT)},
				{m_Names.Col_Projects_ProjectGuid, project.Id != default(Guid) ? project.Id.ToString ("D").ToUpper () : String.Empty}
			};

			// insert generated query into database
			WriteRow(connection, tableProjects, row);

			// row id
			projectId = GetLastId(connection);

			// WRITE ANTENNAS ROWS
			var antennas = new Dictionary<Antenna, long>();
			foreach (var antenna in ((Project)project).Antennas)
			{
				antennaId = WriteAntenna(connection, antenna, token);
				antennas.Add(antenna, antennaId);
			}

			// WRITE BUILDINGS ROWS
			long newId;
			var parentBuildingDictionary = new Dictionary<Building, long>();
			foreach (var building in project.Buildings)
			{
				newId = WriteBuilding(connection, building, projectId, token);
				parentBuildingDictionary.Add(building, newId);
			}

			// WRITE ZONES ROWS
			long zoneProjectId = 0;
			// Zones are written in ascending floor order. zoneProjectId carries the last written
			// wall point id from one WriteZone call to the next through the ref parameter.
			foreach (var zone in project.Zones.OrderBy(o => o.Floor))
			{
				WriteZone(connection, (Zone)zone, projectId, assets, token, parentBuildingDictionary, antennas, ref zoneProjectId);
			}

			return null;
		}

		/// <summary>
		/// Writes one zone. First the image bytes go into assets under Maps, then a maps row with
		/// the two file names, then the zone row pointing at that map, the project and the building
		/// (null when the building is unknown). Walls, snapshots, path points and overlap cutouts
		/// follow, all referencing the new zone id, which is returned.
		/// </summary>
		private long WriteZone(SQLiteConnection connection, Zone zone, long projectId, IDictionary<string, byte[]> assets, CancellationToken? token,
			Dictionary<Building, long> builings, Dictionary<Antenna, long> antennas, ref long wp)
		{
			Dictionary<String, Object> row;
			long zoneId, mapId, buildingId;
			string tableZones = m_Names.Table_Zones;

			// ENCODE IMAGES
			string mapPngFileName, mapOrigFileName;
			byte[] mapPngBytes, mapOrigBytes;
			// An image is added to assets only when TryGetOrRestoreImageBytes succeeds. The file
			// names it returns go into the maps row below.
			if (TryGetOrRestoreImageBytes(zone.Name, zone.Map.Png, zone.Map.Image, out mapPngFileName, out mapPngBytes)) {
				assets [Path.Combine ("Maps", mapPngFileName)] = mapPngBytes;
			}
			if (TryGetOrRestoreImageBytes(zone.Name, zone.Map.Orig, zone.Map.Image, out mapOrigFileName, out mapOrigBytes)) {
				assets [Path.Combine ("Maps", mapOrigFileName)] = mapOrigBytes;
			}
			// GENERATE QUERY CREATE MAP
			// create map row insert
			string tableMaps = m_Names.Table_Maps;
			// ReadMap joins these names with the Maps folder, so they must equal the asset keys
			// above without the "Maps" prefix.
			row = new Dictionary <string, object> {
				{m_Names.Col_Maps_OriginalFormat, mapOrigFileName},
				{m_Names.Col_Maps_PngFormat, mapPngFileName}
			};

			// insert generated query into database
			WriteRow (connection, tableMaps, row);

			// row id
			mapId = GetLastId(connection);

			// GENERATE QUERY CREATE ZONE
			// create zone row insert
			row = new Dictionary<string, object>
			{
				{m_Names.Col_Zones_Name, zone.Name},
				{m_Names.Col_Zones_Description, zone.Description},
				{m_Names.Col_Zones_MapId, mapId.ToString()},
				{m_Names.Col_Zones_Scale, (zone.MapScale / 100.0).ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Zones_MapGuid, zone.MapId.ToString("D").ToUpper()},
				{m_Names.Col_Zones_BuildingId, zone.Building != null && builings.TryGetValue(zone.Building, out buildingId) ? buildingId.ToString() : null},
				{m_Names.Col_Zones_Height, zone.Height.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Zones_OverlapName, zone.Overlap.Name},
				{m_Names.Col_Zones_OverlapThickness, zone.Overlap.Thickness.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Zones_OverlapAbsorption, zone.Overlap.Material.Absorption.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Zones_OverlapReflection, zone.Overlap.Material.Reflection.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Zones_AlignOffsetX, zone.IsAligned ? zone.AlignOffset.X.ToString(CultureInfo.InvariantCulture.NumberFormat) : null},
				{m_Names.Col_Zones_AlignOffsetY, zone.IsAligned ? zone.AlignOffset.Y.ToString(CultureInfo.InvariantCulture.NumberFormat) : null},
				{m_Names.Col_Zones_ZoneGuid, zone.Id != default(Guid) ? zone.Id.ToString ("D").ToUpper () : String.Empty},
				{m_Names.Col_Zones_ProjectId, projectId.ToString()},
				{m_Names.Col_Zones_CreationTime, zone.CreationTime.ToString(TIME_FORMAT)},
				{m_Names.Col_Zones_ChangingTime, zone.ChangingTime.ToString(TIME_FORMAT)}
			};

			// insert generated query into database
			WriteRow(connection, tableZones, row);

			// row id
			zoneId = GetLastId(connection);

			// WALLS
			wp = WriteWalls (connection, zone, zoneId, wp);

			// SNAPSHOTS
			foreach (Snapshot snapshot in zone.Snapshots)
			{
				// Snapshots are written after walls. The antennas map gives the row id
				// WriteProject wrote for each Antenna.
				WriteSnapshot(connection, snapshot, zoneId, token, antennas);
			}

			// WRITE CUTTINGS POINTS
			var pathNum = 0;
			// Each cutting becomes a run of path point rows sharing pathNum 0, 1, 2 and so on, in
			// list order. ReadPathPoints regroups them by that number.
			foreach (var path in zone.Cuttings)
			{
				foreach (var point in path.Points)
				{
					WritePathPoint(connection, point, zoneId, pathNum);
				}
				pathNum++;
			}

			// WRITE CUTOUTS POINTS
			pathNum = 0;
			// Overlap cuttings are numbered again from 0 and go to a separate table that
			// ReadCutouts reads.
			foreach (var overlapPath in zone.Overlap.Cuttings)
			{
				WriteCutout(connection, overlapPath, zoneId, pathNum, token);
				pathNum++;
			}

			return zoneId;
		}

		private void WritePathPoint(SQLiteConnection connection, Point point, long z, int pathNum)
		{
			Dictionary<String, Object> row;
			String tablePathPoints = m_Names.Table_PathPoints;
			row = new Dictionary<string, object>
			{
				{ m_Names.Col_PathPoints_X, point.X.ToString(CultureInfo.InvariantCulture.NumberFormat) },
				{ m_Names.Col_PathPoints_Y, point.Y.ToString(CultureInfo.InvariantCulture.NumberFormat) },
				{ m_Names.Col_PathPoints_PathNum, pathNum.ToString() },
				{ m_Names.Col_PathPoints_ZoneId, z.ToString() },
			};
			WriteRow(connection, tablePathPoints, row);
		}

		/// <summary>
		/// Writes a zone's walls, skipping walls ReadWalls would reject (no name or type 0) and
		/// every repeat of an identical wall after its first occurrence. Wall points are written
		/// only when first needed and are shared through joints, so walls meeting at a joint
		/// reference the same point row. Returns the last wall point id written, or the incoming wp
		/// when none was written.
		/// </summary>
		private long WriteWalls(SQLiteConnection connection, Zone zone, long z, long wp)
		{
			var jointDictionary = new Dictionary<long, ValueTuple<Point, Dictionary<Wall, int>>>();
			Dictionary<Wall, int> joints = default(Dictionary<Wall, int>);
			long idWp1, idWp2;
			Dictionary<String, Object> row;
			String tableWalls = m_Names.Table_Walls;
			foreach (var wall in zone.Walls)
			{
				// A wall is skipped when another equal wall exists and this wall's index is not
				// below that other wall's index. For equal walls at indexes 0 and 2: for index 0
				// the first other is at 2, and 0 ≥ 2 fails, so it is kept; for index 2 the first
				// other is at 0, so it is skipped. Material is compared by reference here.
				if (string.IsNullOrEmpty(wall.Name) || wall.Type == 0 ||
					(zone.Walls.Any(w => w != wall && w.Material == wall.Material && 
						w.Type == wall.Type && w.OpenDirection == wall.OpenDirection && w.Begin == wall.Begin
						&& w.End == wall.End && w.Width == wall.Width && w.Bend == wall.Bend)
					&& zone.Walls.IndexOf(wall) >= zone.Walls.IndexOf(zone.Walls.FirstOrDefault(w =>
						w != wall && w.Material == wall.Material && w.Type == wall.Type && w.OpenDirection == wall.OpenDirection
						&& w.Begin == wall.Begin && w.End == wall.End && w.Width == wall.Width && w.Bend == wall.Bend))))
					continue;
				// An end already written is found through the joint maps stored so far. For
				// example, if A's end wrote point 12 with joint {A: 2, B: 1}, B's start finds B: 1
				// there and reuses 12. Otherwise the zone's joint for this end is used, or a joint
				// holding only this wall, and a new point row is written.
				if (!TryGetWallPoints(jointDictionary, wall, 1, out idWp1)) {
					if (!zone.TryGetWallJoint (wall, 1, out joints)) {
						joints = new Dictionary<Wall, int> ();
						joints.Add (wall, 1);
					}
					wp = WriteWallsPoint (connection, wall.Begin, z);
					idWp1 = wp;
					jointDictionary.Add (wp, new ValueTuple<Point, Dictionary<Wall, int>> (wall.Begin, joints));
				}
				if (!TryGetWallPoints(jointDictionary, wall, 2, out idWp2)) {
					if (!zone.TryGetWallJoint (wall, 2, out joints)) {
						joints = new Dictionary<Wall, int> ();
						joints.Add (wall, 2);
					}
					wp = WriteWallsPoint (connection, wall.End, z);
					idWp2 = wp;
					jointDictionary.Add (wp, new ValueTuple<Point, Dictionary<Wall, int>> (wall.End, joints));
				}
				row = new Dictionary<string, object> {
					{ m_Names.Col_Walls_Name, wall.Name },
					{ m_Names.Col_Walls_Description, wall.Description },
					{ m_Names.Col_Walls_Material, wall.Material.Id.ToString() },
					{ m_Names.Col_Walls_Type, wall.Type.ToString() },
					{ m_Names.Col_Walls_OpenDirection, wall.OpenDirection.ToString() },
					{ m_Names.Col_Walls_StartPointId, idWp1.ToString() },
					{ m_Names.Col_Walls_EndPointId, idWp2.ToString() },
					{ m_Names.Col_Walls_StartWidth, wall.Width.ToString(CultureInfo.InvariantCulture.NumberFormat) },
					{ m_Names.Col_Walls_EndWidth, wall.Width.ToString(CultureInfo.InvariantCulture.NumberFormat) },
					{ m_Names.Col_Walls_CurveAngle, wall.Bend.ToString(CultureInfo.InvariantCulture.NumberFormat) },
					{ m_Names.Col_Walls_ZoneId, z.ToString() },
					{ m_Names.Col_Walls_Absorption, wall.Material.Absorption.ToString(CultureInfo.InvariantCulture.NumberFormat) },
					{ m_Names.Col_Walls_Reflection, wall.Material.Reflection.ToString(CultureInfo.InvariantCulture.NumberFormat) },
					{ m_Names.Col_Walls_Color, wall.Color }
				};
				WriteRow(connection, tableWalls, row);
			}
			return wp;
		}

		/// <summary>
		/// Searches the points written so far for one whose joint map lists this wall with the
		/// given end (1 start, 2 end) and returns its id. -1 marks "not found", so this relies on
		/// no written point having id -1.
		/// </summary>
		bool TryGetWallPoints(Dictionary<long, ValueTuple<Point, Dictionary<Wall, int>>> wallsPoints, 
			Wall wall, int jointType, out long idPoint) {
			idPoint = -1L;
			int type;
			foreach (var pair in wallsPoints) {
				if (pair.Value.Item2.TryGetValue (wall, out type) && type == jointType) {
					idPoint = pair.Key;
					break;
				}
			}
			return idPoint != -1L;
		}

		/// <summary>
		/// Inserts one wall point and returns its id from GetLastId. WriteWalls uses that id as the
		/// joint key and as the wall's start or end reference.
		/// </summary>
		long WriteWallsPoint(SQLiteConnection connection, Point point, long z)
		{
			Dictionary<String, Object> row;
			String tableWallPoints = m_Names.Table_WallPoints;
			row = new Dictionary<string, object>
			{
				{ m_Names.Col_WallPoints_ZoneId, z.ToString() },
				{ m_Names.Col_WallPoints_X, point.X.ToString(CultureInfo.InvariantCulture.NumberFormat) },
				{ m_Names.Col_WallPoints_Y, point.Y.ToString(CultureInfo.InvariantCulture.NumberFormat) },
			};
			WriteRow(connection, tableWallPoints, row);
			return GetLastId(connection);
		}

		/// <summary>
		/// Writes the snapshot row, then one router row per band, so a router with no bands writes
		/// nothing and does not come back on import. Then each access point group is written with
		/// one element row per BSSID. Bands whose antenna is null or not in the map get antenna id
		/// 0, which ReadRouters turns into a default antenna. Cancellation is checked once, at the
		/// end.
		/// </summary>
		private void WriteSnapshot(SQLiteConnection connection, Snapshot snapshot, long z, CancellationToken? token, Dictionary<Antenna, long> antennas)
		{
			Dictionary<String, Object> row;
			long snapshotId;

			// snapshot row insert
			String tableSnapshots = m_Names.Table_Snapshots;
			row = new Dictionary<string, object>
			{
				{m_Names.Col_Snapshots_Name, snapshot.Name},
				{m_Names.Col_Snapshots_Description, snapshot.Description},
				{m_Names.Col_Snapshots_CreationTime, snapshot.CreationTime.ToString(TIME_FORMAT)},
				{m_Names.Col_Snapshots_ChangingTime, snapshot.ChangingTime.ToString(TIME_FORMAT)},
				{m_Names.Col_Snapshots_IsMerged, Convert.ToInt32(snapshot.IsMerged).ToString()},
				{m_Names.Col_Snapshots_SnapshotGuid, snapshot.Id != default(Guid) ? snapshot.Id.ToString ("D").ToUpper () : String.Empty},
				{m_Names.Col_Snapshots_ZoneId, z.ToString()}
			};
			WriteRow(connection, tableSnapshots, row);

			// row id
			snapshotId = GetLastId(connection);

			// SAVE ROUTERS
			foreach (var router in snapshot.Routers)
			{
				foreach (var routerBand in router.Bands)
				{
					long antennaId;
					if(routerBand.Antenna == null || !antennas.TryGetValue(routerBand.Antenna, out antennaId))
					{
						antennaId = 0;
					}
					WriteRouter(connection, router, routerBand, snapshotId, antennaId, token);
				}
			}

			String tableRouterGroups = m_Names.Table_RouterGroups;
			String tableRouterGroupElements = m_Names.Table_RouterGroupElements;

			// SAVE ROUTER GROUPS
			long routerGroupId;
			foreach (var group in snapshot.AccessPointGroups)
			{
				// group row insert
				row = new Dictionary<string, object>
				{
					{m_Names.Col_RouterGroups_Name, group.Name},
					{m_Names.Col_RouterGroups_SnapshotId, snapshotId.ToString()}
				};
				WriteRow (connection, tableRouterGroups, row);
				routerGroupId = GetLastId(connection);

				foreach (var bssid in group.Bssids)
				{
					// group item row insert
					row = new Dictionary<string, object>
					{
						{m_Names.Col_RouterGroupElements_Bssid, bssid.ToString()},
						{m_Names.Col_RouterGroupElements_GroupId, routerGroupId.ToString()}
					};
					WriteRow (connection, tableRouterGroupElements, row);
				}
			}

			if (token != null)
			{
				token.Value.ThrowIfCancellationRequested();
			}
		}

		/// <summary>
		/// Flattens one router band into a row that repeats the router's model, alias, description,
		/// position and height, so ReadRouters can merge rows back by alias and model. The band
		/// column is null when TryEncodeBandType does not know the band type.
		/// </summary>
		private void WriteRouter(SQLiteConnection connection, Router router, RouterBand routerBand, long s, long a, CancellationToken? token)
		{
			Dictionary<String, Object> row;
			string wifiband;

			// encode
			TryEncodeBandType(routerBand.Type, out wifiband);

			// create router row insert
			String tableRouters = m_Names.Table_Routers;
			row = new Dictionary<string, object>
			{
				{m_Names.Col_Routers_Model, router.Model.ToString()},
				{m_Names.Col_Routers_Alias, router.Alias},
				{m_Names.Col_Routers_Description, router.Description},
				{m_Names.Col_Routers_Channel, routerBand.Channel.ToString()},
				{m_Names.Col_Routers_PhyType, Encode(routerBand.PhyTypes)},
				{m_Names.Col_Routers_X, router.Position.X.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Routers_Y, router.Position.Y.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Routers_IsChecked, Convert.ToInt64 (routerBand.IsChecked).ToString()},
				{m_Names.Col_Routers_DirectionType, routerBand.DirectionType.ToString()},
				{m_Names.Col_Routers_DirectionAngle, routerBand.HorizontalAngle.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Routers_WiFiBand, wifiband},
				{m_Names.Col_Routers_Bssid, (string)routerBand.Bssid},
				{m_Names.Col_Routers_Ssid, routerBand.Ssid},
				{m_Names.Col_Routers_Security, SecurityTypeHelpers.Encode(routerBand.Security)},
				{m_Names.Col_Routers_TransmitPower, routerBand.TransmitPower.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Routers_ChannelWidth, EncodeBandChannelWidth (routerBand.ChannelWidth)},
				{m_Names.Col_Routers_ChannelCenter, routerBand.ChannelStruct.PrimaryNumber.ToString()},
				{m_Names.Col_Routers_SnapshotId, s.ToString()},
				{m_Names.Col_Routers_Height, router.Height.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Routers_VerticalAngle, routerBand.VerticalAngle.ToString(CultureInfo.InvariantCulture.NumberFormat)},
				{m_Names.Col_Routers_AntennaId, a.ToString()},
			};

			// insert generated query into database
			WriteRow(connection, tableRouters, row);

			if (token != null)
			{
				token.Value.ThrowIfCancellationRequested();
			}
		}

		/// <summary>
		/// Inserts a building row and returns its id. Cancellation is checked between the insert
		/// and GetLastId.
		/// </summary>
		private Int64 WriteBuilding(SQLiteConnection connection, Building building, Int64 p, CancellationToken? token)
		{
			Dictionary<String, Object> row;
			String tableBuildings = m_Names.Table_Buildings;
			row = new Dictionary<string, object>
			{
				{m_Names.Col_Buildings_Name, building.Name},
				{m_Names.Col_Buildings_Description, building.Description},
				{m_Names.Col_Buildings_CreationTime, building.CreationTime.ToString(TIME_FORMAT)},
				{m_Names.Col_Buildings_ChangingTime, building.ChangingTime.ToString(TIME_FORMAT)},
				{m_Names.Col_Buildings_ProjectId, p.ToString()}
			};

			// insert generated query into database
			WriteRow (connection, tableBuildings, row);

			// yield execution
			if (token != null)
			{
				token.Value.ThrowIfCancellationRequested();
			}

			// row id
			return GetLastId(connection);
		}

		/// <summary>
		/// Writes each polygon point as one row tagged with cutoutNum and checks cancellation after
		/// each point. ReadCutouts drops polygons with fewer than three points.
		/// </summary>
		private void WriteCutout(SQLiteConnection connection, Cutting polygon, Int64 z, Int32 cutoutNum, CancellationToken? token)
		{
			Dictionary<String, Object> row;
			String tableCutouts = m_Names.Table_CutoutsPoints;
			foreach (var point in polygon.Points)
			{
				row = new Dictionary<string, object>
				{
					{m_Names.Col_CutoutsPoints_CutoutNum, cutoutNum.ToString()},
					{m_Names.Col_CutoutsPoints_X, point.X.ToString(CultureInfo.InvariantCulture.NumberFormat)},
					{m_Names.Col_CutoutsPoints_Y, point.Y.ToString(CultureInfo.InvariantCulture.NumberFormat)},
					{m_Names.Col_CutoutsPoints_ZoneId, z.ToString()}
				};

				// insert generated query into database
				WriteRow(connection, tableCutouts, row);

				// yield execution
				if (token != null)
				{
					token.Value.ThrowIfCancellationRequested();
				}
			}
		}

		/// <summary>
		/// Encodes the antenna with the formatter, stores that text Base64-encoded next to the name
		/// and vendor, and returns the row id that router rows reference. ReadAntennas reverses
		/// this with DecodeBase64 and the formatter's Decode.
		/// </summary>
		private long WriteAntenna(SQLiteConnection connection, Antenna antenna, CancellationToken? token)
		{
			Dictionary<String, Object> row;
			string antennaBody = m_AntennaFormatter.Encode(antenna);

			// create antenna row insert
			string tableAntennas = m_Names.Table_Antennas;
			row = new Dictionary<string, object>
			{
				{m_Names.Col_Antennas_Name, antenna.Name},
				{m_Names.Col_Antennas_Vendor, antenna.VendorName},
				{m_Names.Col_Antennas_AntennaData, EncodeBase64(antennaBody)}
			};

			// insert generated query into database
			WriteRow(connection, tableAntennas, row);

			if (token != null)
			{
				token.Value.ThrowIfCancellationRequested();
			}

			// row id
			return GetLastId(connection);
		}

		// encode/decode

		private Boolean TryEncodeBandType(BandType type, out String encode)
		{
			// Band codes are 0, 1 and 2 for Band24, Band5 and Band6, the inverse of
			// TryDecodeBandType. Any other type yields null and false.
			switch (type)
			{
				case BandType.Band24:
					encode = "0";
					break;
				case BandType.Band5:
					encode = "1";
					break;
				case BandType.Band6:
					encode = "2";
					break;
				default:
					encode = null;
					break;
			}
			return encode != null;
		}
		private Boolean TryDecodeBandType(Int32 type, out BandType decode)
		{
			// Unknown also serves as the failure marker, so a code such as 3 or -1 returns false.
			switch (type)
			{
				case 0:
					decode = BandType.Band24;
					break;
				case 1:
					decode = BandType.Band5;
					break;
				case 2:
					decode = BandType.Band6;
					break;
				default:
					decode = BandType.Unknown;
					break;
			}
			return decode != BandType.Unknown;
		}

		/// <summary>
		/// Only 20, 40, 80 and 160 have names of their own. Any other width, such as 60, is stored
		/// as "MHZ_20", and DecodeBandChannelWidth likewise turns unknown or null text into 20.
		/// </summary>
		private String EncodeBandChannelWidth(Int32 channel)
		{
			switch (channel)
			{
				case 20:
					return "MHZ_20";
				case 40:
					return "MHZ_40";
				case 80:
					return "MHZ_80";
				case 160:
					return "MHZ_160";
				default:
					return "MHZ_20";
			}
		}
		private Int32 DecodeBandChannelWidth(String channel)
		{
			switch (channel)
			{
				case "MHZ_20":
					return 20;
				case "MHZ_40":
					return 40;
				case "MHZ_80":
					return 80;
				case "MHZ_160":
					return 160;
				default:
					return 20;
			}
		}

		/// <summary>
		/// Encodes the text as UTF-8, then Base64. Null input gives an empty string, which
		/// DecodeBase64 turns back into an empty string.
		/// </summary>
		private String EncodeBase64(string encode)
		{
			if (encode != null)
			{
				try
				{
					return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(encode));
				}
				catch (FormatException e)
				{
					throw new ParameterException("encode", encode, e);
				}
			}
			return "";
		}
		/// <summary>
		/// Invalid Base64 is wrapped in a ParameterException that carries the offending text. Null
		/// input gives an empty string.
		/// </summary>
		private String DecodeBase64(string encoded)
		{
			if (encoded != null)
			{
				try
				{
					var valueBytes = Convert.FromBase64String(encoded);
					return System.Text.Encoding.UTF8.GetString(valueBytes);
				}
				catch (FormatException e)
				{
					throw new ParameterException("encoded", encoded, e);
				}
			}
			return String.Empty;
		}

		/// <summary>
		/// Maps the wall type column to a material type: 1 wall, 2 door, 3 window, 4 shelf.
		/// Anything else, including 0, gives MaterialType.None.
		/// </summary>
		private MaterialType EncodeMaterial(int type)
		{
			switch (type)
			{
				case 1: return MaterialType.Wall;
				case 2: return MaterialType.Door;
				case 3: return MaterialType.Window;
				case 4: return MaterialType.Shelf;
				default: return MaterialType.None;
			}
		}

		/// <summary>
		/// Zip receives filepath as both source and destination, plus the temporary path, and calls
		/// back with a root folder in which the database is updated. Cancellation exceptions pass
		/// through unchanged; any other exception is wrapped in RuntimeException.
		/// </summary>
		[SuppressMessage ("ReSharper", "RedundantAssignment", Justification = "Complex string manipulations")]
		public void UpdateProjectDetailsMetadata(string filepath, ProjectBase project, CancellationToken token)
		{
			if (filepath == null)
			{
				throw new ParameterException("filepath", filepath);
			}
			if (project == null)
			{
				throw new ParameterException("project", project);
			}
			try
			{
				token.ThrowIfCancellationRequested();
				Zip(filepath, filepath, m_TemporaryPath, 
					root => UpdateProjectDetailsMetadataCore(root, project, token));
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new RuntimeException(e);
			}
		}
		/// <summary>
		/// Normalises the file names in root before opening root/database.db3 through
		/// SqLiteConnect.
		/// </summary>
		object UpdateProjectDetailsMetadataCore(string root, ProjectBase project, CancellationToken token)
		{
			var dataFilepath = Path.Combine(root, "database.db3");
			NormalizeFileNamesInDirectory(root);

			return SqLiteConnect(dataFilepath, connection => UpdateProjectDetailsMetadataInternal(connection, project, token));
		}
		/// <summary>
		/// Brings stored names, descriptions and changing times in line with the in-memory project,
		/// finding rows by their stored names. Optional columns are probed first, so each update
		/// sets only columns that exist in this file.
		/// </summary>
		object UpdateProjectDetailsMetadataInternal(SQLiteConnection connection, ProjectBase project, CancellationToken token)
		{
			SQLiteCommand command;
			var time = project.ChangingTime.ToString(TIME_FORMAT);
			string query, tempName;
			int i;

			// Table's field existent check
			bool hasProjectTime = IsColumnExists(connection, m_Names.Table_Projects, m_Names.Col_Projects_ChangingTime);
			bool hasProjectGuid = IsColumnExists(connection, m_Names.Table_Projects, m_Names.Col_Projects_ProjectGuid);
			bool hasZoneTime = IsColumnExists(connection, m_Names.Table_Zones, m_Names.Col_Zones_ChangingTime);
			bool hasSnapshotTime = IsColumnExists(connection, m_Names.Table_Snapshots, m_Names.Col_Snapshots_ChangingTime);
			bool hasOverlap = IsColumnExists(connection, m_Names.Table_Zones, m_Names.Col_Zones_OverlapName);
			bool hasHeight = IsColumnExists(connection, m_Names.Table_Zones, m_Names.Col_Zones_Height);
			bool hasBuildingTime = IsTableExists(connection, m_Names.Table_Buildings) && IsColumnExists(connection, m_Names.Table_Buildings, m_Names.Col_Buildings_ChangingTime);

			// Updates every row of the projects table, since there is no where clause. The Guid is
			// written upper-case, or as an empty string when it is empty.
			if (IsTableExists(connection, m_Names.Table_Projects))
			{
				query = "update " + m_Names.Table_Projects + " set " + m_Names.Col_Projects_Name + "=@name, "
					+ m_Names.Col_Projects_Description + "=@description";
				if (hasProjectTime)
				{
					query += ", " + m_Names.Col_Projects_ChangingTime + "=@time";
				}
				if (hasProjectGuid)
				{
					query += ", " + m_Names.Col_Projects_ProjectGuid + "=@guid";
				}
				command = new SQLiteCommand(query);
				command.Parameters.AddWithValue("@name", project.Name);
				command.Parameters.AddWithValue("@description", project.Description ?? string.Empty);
				if (hasProjectTime)
				{
					command.Parameters.AddWithValue("@time", time);
				}
				if (hasProjectGuid)
				{
					command.Parameters.AddWithValue("@guid", project.Id != default(Guid) ?
						project.Id.ToString ("D").ToUpper () : String.Empty);
				}
				command.Connection = connection;
				command.ExecuteNonQuery();
			}
			token.ThrowIfCancellationRequested();

			// Zones
			var zoneNames = MatchStoredNames(ReadOrderedNames(connection, m_Names.Table_Zones, 
				m_Names.Col_Zones_Name, m_Names.Col_Zones_Id), project.Zones.ToList(), o => o.Name);
			// Pairs come from MatchStoredNames: Item1 is the stored name and Item2 the object
			// whose values are written. Snapshots are updated before zones are renamed, because
			// their zone lookup uses the stored zone name, which the passes below may change.
			if (IsTableExists(connection, m_Names.Table_Snapshots))
			{
				foreach (var zonePair in zoneNames)
				{
					var zone = zonePair.Item2;
					// The stored zone name is escaped and embedded in the where clause that lists
					// this zone's snapshots in id order.
					var snapshotNames = MatchStoredNames(ReadOrderedNames(connection, m_Names.Table_Snapshots,
						m_Names.Col_Snapshots_Name, m_Names.Col_Snapshots_Id,
						$"where {m_Names.Col_Snapshots_ZoneId}=(select {m_Names.Col_Zones_Id} from {m_Names.Table_Zones} where {m_Names.Col_Zones_Name}='{EscapeSqlLiteral(zonePair.Item1)}')"), zonePair.Item2.Snapshots.ToList(), o => o.Name);

					var renamedItemNames = new List<string>();
					// Renaming runs in two passes to avoid collisions. Names that change first
					// move to a temporary name, then the second pass looks up that temporary or
					// unchanged name and sets the final one. Swapping "A" and "B" directly would
					// leave two rows named "B" after the first update, and the second update would
					// rewrite both. Names equal ignoring case skip the temporary step, and the
					// second pass still applies the new casing.
					for (i = 0; i < snapshotNames.Count; i++)
					{
						if (!string.Equals(snapshotNames[i].Item1, snapshotNames[i].Item2.Name, StringComparison.InvariantCultureIgnoreCase))
						{
							tempName = CreateMetadataTempName(i);
							UpdateSnapshotName(connection, zonePair.Item1, snapshotNames[i].Item1, tempName);
							renamedItemNames.Add(tempName);
						}
						else
						{
							renamedItemNames.Add(snapshotNames[i].Item1);
						}
					}

					for (i = 0; i < snapshotNames.Count; i++)
					{
						UpdateSnapshotDetailsMetadata(connection, zonePair.Item1, renamedItemNames[i], snapshotNames[i].Item2, hasSnapshotTime);
					    token.ThrowIfCancellationRequested();
					}
				}
			}

			var renamedZoneNames = new List<string>();
			// Zones use the same two-pass rename, matched by stored name across the whole zones
			// table.
			for (i = 0; i < zoneNames.Count; i++)
			{
				if (!string.Equals(zoneNames[i].Item1, zoneNames[i].Item2.Name, StringComparison.InvariantCultureIgnoreCase))
				{
					tempName = CreateMetadataTempName(i);
					UpdateZoneName(connection, zoneNames[i].Item1, tempName);
					renamedZoneNames.Add(tempName);
				}
				else
				{
					renamedZoneNames.Add(zoneNames[i].Item1);
				}
			}

			for (i = 0; i < zoneNames.Count; i++)
			{
				UpdateZoneDetailsMetadata(connection, renamedZoneNames[i], zoneNames[i].Item2, hasZoneTime, hasOverlap, hasHeight);
			    token.ThrowIfCancellationRequested();
			}

			// Buildings are updated the same way, and only when the table exists.
			if (IsTableExists(connection, m_Names.Table_Buildings))
			{
				// Buildings
				var buildingNames = MatchStoredNames(ReadOrderedNames(connection, m_Names.Table_Buildings,
					m_Names.Col_Buildings_Name, m_Names.Col_Buildings_Id), project.Buildings.ToList(), o => o.Name);

				var renamedBuildingNames = new List<string>();
				for (i = 0; i < buildingNames.Count; i++)
				{
					if (!string.Equals(buildingNames[i].Item1, buildingNames[i].Item2.Name, StringComparison.InvariantCultureIgnoreCase))
					{
						tempName = CreateMetadataTempName(i);
						UpdateBuildingName(connection, buildingNames[i].Item1, tempName);
						renamedBuildingNames.Add(tempName);
					}
					else
					{
						renamedBuildingNames.Add(buildingNames[i].Item1);
					}
				}

				for (i = 0; i < buildingNames.Count; i++)
				{
					UpdateBuildingDetailsMetadata(connection, renamedBuildingNames[i], buildingNames[i].Item2, hasBuildingTime);
					token.ThrowIfCancellationRequested();
				}
			}

			return null;
		}

		/// <summary>
		/// Renames every zone row that has exactly oldName. It is used only to move a zone to a
		/// temporary name.
		/// </summary>
		private void UpdateZoneName(SQLiteConnection connection, string oldName, string newName)
		{
			var cmd = new SQLiteCommand("update " + m_Names.Table_Zones + " set " + m_Names.Col_Zones_Name + "=@newName where " + m_Names.Col_Zones_Name + "=@oldName");
			cmd.Parameters.AddWithValue("@newName", newName);
			cmd.Parameters.AddWithValue("@oldName", oldName);
			cmd.Connection = connection;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Sets name, description and the optional time, height and overlap fields on the zone row
		/// found by lookupName, which is either the old name or the temporary one. A missing
		/// overlap material writes -1, the same default ReadZones uses.
		/// </summary>
		private void UpdateZoneDetailsMetadata(SQLiteConnection connection, string lookupName, ZoneBase zone, bool hasZoneTime, bool hasOverlap, bool hasHeight)
		{
			var query = "update " + m_Names.Table_Zones + " set " + m_Names.Col_Zones_Name + "=@name, " + m_Names.Col_Zones_Description + "=@description";
			if (hasZoneTime)
			{
				query += ", " + m_Names.Col_Zones_ChangingTime + "=@time";
			}
			if (hasHeight)
			{
				query += ", " + m_Names.Col_Zones_Height + "=@height";
			}
			if (hasOverlap)
			{
				query += ", " + m_Names.Col_Zones_OverlapName + "=@overlapName, " + m_Names.Col_Zones_OverlapThickness + "=@overlapThickness, " + m_Names.Col_Zones_OverlapAbsorption + "=@overlapAbsorption, " + m_Names.Col_Zones_OverlapReflection + "=@overlapReflection";
			}
			var cmd = new SQLiteCommand(query + " where " + m_Names.Col_Zones_Name + "=@lookupName");
			cmd.Parameters.AddWithValue("@name", zone.Name);
			cmd.Parameters.AddWithValue("@description", zone.Description ?? string.Empty);
			if (hasZoneTime)
			{
				cmd.Parameters.AddWithValue("@time", zone.ChangingTime.ToString(TIME_FORMAT));
			}
			if (hasHeight)
			{
				cmd.Parameters.AddWithValue("@height", zone.Height.ToString(CultureInfo.InvariantCulture));
			}
			if (hasOverlap)
			{
				cmd.Parameters.AddWithValue("@overlapName", zone.Overlap.Name ?? string.Empty);
                cmd.Parameters.AddWithValue("@overlapThickness", zone.Overlap.Thickness.ToString(CultureInfo.InvariantCulture));
				cmd.Parameters.AddWithValue("@overlapAbsorption", (zone.Overlap?.Material?.Absorption ?? -1).ToString(CultureInfo.InvariantCulture));
				cmd.Parameters.AddWithValue("@overlapReflection", (zone.Overlap?.Material?.Reflection ?? -1).ToString(CultureInfo.InvariantCulture));
			}
			cmd.Parameters.AddWithValue("@lookupName", lookupName);
			cmd.Connection = connection;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Moves a snapshot to a temporary name, finding its zone through the zone's stored name.
		/// </summary>
		private void UpdateSnapshotName(SQLiteConnection connection, string oldZoneName, string oldSnapshotName, string newSnapshotName)
		{
			var cmd = new SQLiteCommand("update " + m_Names.Table_Snapshots + " set " + m_Names.Col_Snapshots_Name + "=@newName" +
			                            " where " + m_Names.Col_Snapshots_Name + "=@oldName" +
			                            " and " + m_Names.Col_Snapshots_ZoneId + "=(select " + m_Names.Col_Zones_Id + " from " + m_Names.Table_Zones + " where " + m_Names.Col_Zones_Name + "=@zoneName)");
			cmd.Parameters.AddWithValue("@newName", newSnapshotName);
			cmd.Parameters.AddWithValue("@oldName", oldSnapshotName);
			cmd.Parameters.AddWithValue("@zoneName", oldZoneName);
			cmd.Connection = connection;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Updates the snapshot row found by lookupName within the zone whose stored name is
		/// oldZoneName. Zones have not been renamed yet when this runs.
		/// </summary>
		private void UpdateSnapshotDetailsMetadata (SQLiteConnection connection, string oldZoneName, string lookupName, SnapshotBase snapshot, bool hasSnapshotTime)
		{
			var query = "update " + m_Names.Table_Snapshots + " set " + m_Names.Col_Snapshots_Name + "=@name, " + m_Names.Col_Snapshots_Description + "=@description";
			if (hasSnapshotTime)
			{
				query += ", " + m_Names.Col_Snapshots_ChangingTime + "=@time";
			}
			var cmd = new SQLiteCommand(query +
				" where " + m_Names.Col_Snapshots_Name + "=@lookupName" +
				" and " + m_Names.Col_Snapshots_ZoneId + "=(select " + m_Names.Col_Zones_Id + " from " + m_Names.Table_Zones +" where "+ m_Names.Col_Zones_Name +"=@zoneName)");
			cmd.Parameters.AddWithValue("@name", snapshot.Name);
			cmd.Parameters.AddWithValue("@description", snapshot.Description ?? string.Empty);
			if (hasSnapshotTime)
			{
				cmd.Parameters.AddWithValue("@time", snapshot.ChangingTime.ToString(TIME_FORMAT));
			}
			cmd.Parameters.AddWithValue("@lookupName", lookupName);
			cmd.Parameters.AddWithValue("@zoneName", oldZoneName);
			cmd.Connection = connection;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Renames every building row that has exactly oldName. It is used only to move a building
		/// to a temporary name.
		/// </summary>
		private void UpdateBuildingName(SQLiteConnection connection, string oldName, string newName)
		{
			var cmd = new SQLiteCommand("update " + m_Names.Table_Buildings + " set " + m_Names.Col_Buildings_Name + "=@newName where " + m_Names.Col_Buildings_Name + "=@oldName");
			cmd.Parameters.AddWithValue("@newName", newName);
			cmd.Parameters.AddWithValue("@oldName", oldName);
			cmd.Connection = connection;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Sets name, description and, when the column exists, changing time on the building row
		/// found by its old or temporary name.
		/// </summary>
		private void UpdateBuildingDetailsMetadata(SQLiteConnection connection, string lookupName, Building building, bool hasBuildingTime)
		{
			var query = "update " + m_Names.Table_Buildings + " set " + m_Names.Col_Buildings_Name + "=@name, " + m_Names.Col_Buildings_Description + "=@description";
			if (hasBuildingTime)
			{
				query += ", " + m_Names.Col_Buildings_ChangingTime + "=@time";
			}
			var cmd = new SQLiteCommand(query + " where " + m_Names.Col_Buildings_Name + "=@lookupName");
			cmd.Parameters.AddWithValue("@name", building.Name);
			cmd.Parameters.AddWithValue("@description", building.Description ?? string.Empty);
			if (hasBuildingTime)
			{
				cmd.Parameters.AddWithValue("@time", building.ChangingTime.ToString(TIME_FORMAT));
			}
			cmd.Parameters.AddWithValue("@lookupName", lookupName);
			cmd.Connection = connection;
			cmd.ExecuteNonQuery();
		}
	}
}
