/*
 * Imports a project from a zip archive that holds a SQLite database and map images, rebuilding a
 * Project with its zones, snapshots, scan points and networks. ReadProject extracts the archive
 * into a fixed folder under the user's application data and opens the database from there. The
 * readers then walk down from the SurveyData table through Zones, Snapshots, ScanPoints and
 * WlanNetworks, each level querying the same open connection with the parent row's id. Zone values
 * for scale and diameter are passed down so scan-point coordinates and guess areas come out in
 * pixels. Writing is not done: WriteProject only checks its arguments.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Infrastructure;
using LorlaTo.Survey.II;

namespace LorlaTo.Core.Survey.Universal

{
    /// <summary>
    /// Provides ability for import LorlaTo project only
    /// </summary>
    public class SqLiteFormatter: IProjectFormatter
    {
        /// <summary>
        /// Optional logger; every use goes through the null-conditional operator, so without one,
        /// warnings about failed reads or images are silently dropped.
        /// </summary>
        private readonly IDebug m_Debug;

        #region Construction and Destruction

        /// <summary>
        /// Passing no logger is allowed and only turns off the warning output.
        /// </summary>
        public SqLiteFormatter(IDebug debug = null)
        {
            m_Debug = debug;
        }
        #endregion

        #region IFormatter Members

        /// <summary>
        /// Reads project from a specified <see cref="Stream"/>
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> instance to read from</param>
        /// <returns>An instance of <see cref="Project"/> when read, otherwise; null</returns>
        public Project ReadProject(Stream stream)
        {
            // A null stream throws here, before the try block, so the caller gets this exception
            // instead of a null result.
            if (stream == null)
            {
                throw new ParameterException("stream", stream);
            }

            Project project = null;
            // The extraction folder is fixed, so only one import can use it at a time; any earlier
            // contents are removed first.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Peldatro", "LorlaTo", "CurrentProject");

            // Any failure in extraction or in the reading chain below, including the
            // InvalidDataException from scan points and duplicate-key exceptions from aliases or
            // groups, lands in the catch and turns into a null result.
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }

                Directory.CreateDirectory(path);
                // leaveOpen is true so disposing the archive leaves the caller's stream open for
                // the caller to close.
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
                {
                    zip.ExtractToDirectory(path);
                }

                // The database is expected at database.db3 in the archive root, and map images
                // under a Maps subfolder of the same directory.
                project = OpenFromDatabase(path, Path.Combine(path, "database.db3"));
                // Reached only on success; maps were already copied into memory by LoadImage, so
                // the folder can be removed while the project is still in use.
                Directory.Delete(path, true);
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Warning, e, "Unable to read project. An error occurred.");
            }

            return project;
        }

        /// <summary>
        /// Holds one connection open for the whole read; every nested query below runs on it while
        /// the outer readers are still open, and it is closed when the project is built.
        /// </summary>
        private Project OpenFromDatabase(string dirpath, string filepath)
        {
            Project project;
            // The provider is looked up by its invariant name, so the System.Data.SQLite factory
            // must be registered, and the casts assume that provider.
            using (var connection = (SQLiteConnection) ((SQLiteFactory) DbProviderFactories.GetFactory("System.Data.SQLite")).CreateConnection())
            {
                connection.ConnectionString = $"Data Source = {filepath}";
                connection.Open();
                project = ReadSingleProject(dirpath, connection);
            }

            return project;
        }

        /// <summary>
        /// Reads only the first SurveyData row; any further rows are ignored, and an empty table
        /// gives null.
        /// </summary>
        private Project ReadSingleProject(string dirpath, SQLiteConnection connection)
        {
            Project project = null;

            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = "SELECT * FROM SurveyData";

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var projId = reader.GetInt64(0);
                        // Only a row whose fourth column equals 1 is imported; any other value
                        // gives a null project even though the database opened.
                        if (reader.GetInt64(3) == 1)
                        {
                            project = new Project();
                            project.Name = reader.GetString(1);
                            project.Description = reader.GetString(2);
                            // True only when the sixth column is not NULL and equals "IOS"
                            // ignoring case; NULL or any other text gives false.
                            project.IsFromIOS = !reader.IsDBNull(5) && string.Equals(reader.GetString(5), "IOS", StringComparison.CurrentCultureIgnoreCase);

                            var zones = ReadZones(dirpath, connection, projId);
                            project.Zones.AddRange(zones);
                            // Cleared after the zones are added so the freshly imported project
                            // does not start out marked as modified.
                            project.HasChanges = false;
                            project.IsLegacy = true;
                        }
                        else
                        {
                            project = null;
                        }
                    }
                }
            }

            return project;
        }

        /// <summary>
        /// Each zone row supplies a map id, a scale and a diameter that are handed down to its
        /// snapshots.
        /// </summary>
        private List<Zone> ReadZones(string dirpath, SQLiteConnection connection, long projectId)
        {
            var zones = new List<Zone>();

            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM Zones WHERE SurveyId={projectId}";

                using (var reader = command.ExecuteReader())
                {
                    zones.Capacity = reader.StepCount;

                    while (reader.Read())
                    {
                        var zoneId = reader.GetInt64(0);
                        var zone = new Zone();
                        zone.Name = reader.GetString(1);
                        zone.Description = reader.GetString(4);
                        var mapId = reader.GetInt64(2);
                        // A map that cannot be found or loaded comes back as null, and the zone's
                        // snapshots are then built with a null map.
                        var map = ReadMapImage(dirpath, connection, mapId);

                        // The stored value is multiplied by 100 to get pixels per meter; for
                        // example 0.5 becomes 50 px/m.
                        var scale = reader.GetDouble(3) * 100f; // px/m
                        // The stored value is divided by 100 to get meters; for example 300
                        // becomes 3 m, and with 50 px/m the snapshots later get a guess area of
                        // 150 px.
                        var diameter = (float)(reader.GetDouble(5) / 100); // m
                        var snapshots = ReadSnapshots(connection, zoneId, map, (float)scale, diameter);
                        zone.Snapshots.AddRange(snapshots);

                        zones.Add(zone);
                    }
                }
            }

            return zones;
        }

        /// <summary>
        /// Returns null when no Maps row has this id or when neither file named in the row can be
        /// loaded.
        /// </summary>
        private Image ReadMapImage(string dirpath, SQLiteConnection connection, long mapId)
        {
            Image map = null;

            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM Maps WHERE _id={mapId}";

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var filepath = reader.GetString(1);
                        // The file named in the second column is tried first; only if it fails to
                        // load is the third column's file tried.
                        map = LoadImage(Path.Combine(dirpath, "Maps", filepath));
                        if (map == null)
                        {
                            filepath = reader.GetString(2);
                            map = LoadImage(Path.Combine(dirpath, "Maps", filepath));
                        }
                    }
                }
            }

            return map;
        }

        /// <summary>
        /// Returns null instead of throwing for a missing or unreadable file, logging a warning, so
        /// ReadMapImage can fall back to the other file name.
        /// </summary>
        private Image LoadImage(string filepath)
        {
            Image image;
            try
            {
                using (var fs = File.OpenRead(filepath))
                {
                    // The image is copied into a new Bitmap because an image made by
                    // Image.FromStream needs its stream kept open; the copy lets the file stream
                    // close here.
                    image = new Bitmap(Image.FromStream(fs));
                }
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Warning, e, "Unable to open image for map.");
                image = null;
            }

            return image;
        }

        /// <summary>
        /// Builds one Snapshot per Snapshots row; each scan-point group of that row becomes a
        /// sub-snapshot sharing the zone's map and scale.
        /// </summary>
        private List<Snapshot> ReadSnapshots(SQLiteConnection connection, long zoneId, Image map, float scale,
            float diameter)
        {
            var snapshots = new List<Snapshot>();

            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM Snapshots WHERE ZoneId={zoneId}";

                using (var reader = command.ExecuteReader())
                {
                    snapshots.Capacity = reader.StepCount;

                    while (reader.Read())
                    {
                        var snapId = reader.GetInt64(0);
                        // Scale is in px/m, so stored point coordinates come back already
                        // converted to pixels.
                        var points = ReadScanPoints(connection, snapId, scale);
                        // ReadScanPoints always returns at least one list, so a snapshot with no
                        // scan points still gets one empty sub-snapshot.
                        var subsnaps = new List<Snapshot>(points.Count);

                        for (int i = 0; i < points.Count; i ++)
                        {
                            Snapshot subsnap;

                                subsnap = new Snapshot(map);
                                subsnap.PixelsPerMeter = scale;
                                // The diameter in meters times pixels per meter gives the guess
                                // area diameter in pixels, e.g. 50 × 3 = 150.
                                subsnap.GuessAreaDiameter = scale * diameter;

                                subsnap.AddRangePoints(points[i]);
                                subsnaps.Add(subsnap);
                        }

                        Snapshot snapshot;
                        // A single group is used as the snapshot directly; two or more are wrapped
                        // in a combined Snapshot built from the list.
                        if (subsnaps.Count == 1)
                        {
                            snapshot = subsnaps[0];
                        }
                        else
                        {
                            snapshot = new Snapshot(subsnaps);
                        }

                        snapshot.Name = reader.GetString(2);
                        snapshot.Description = reader.GetString(3);
                        var selections = ReadSelectedNetworks(connection, snapId);
                        // When the database has no selected networks, the first network from the
                        // snapshot's full list becomes the selection; a snapshot with no networks
                        // keeps an empty selection.
                        if (selections.Count == 0)
                        {
                            var list = snapshot.GetFullNetworkList();
                            if (list.Count != 0)
                            {
                                selections.Add(list[0].Bssid);
                            }
                        }
                        snapshot.SelectedBssids = selections;

                        var profiles = ReadActiveScanProfiles(connection, snapId);
                        snapshot.ActiveScanProfiles = profiles;

                        // Aliases and custom groups are added one by one into the snapshot's
                        // existing collections rather than replacing them.
                        var aliases = ReadAliases(connection, snapId);
                        foreach (var pair in aliases)
                        {
                            snapshot.AliasList.Add(pair.Key, pair.Value);
                        }

                        var groups = ReadCustomGroups(connection, snapId);
                        foreach (var g in groups)
                        {
                            snapshot.CustomGroups.Add(g.Key, g.Value);
                        }

                        snapshots.Add(snapshot);
                    }
                }
            }

            return snapshots;
        }

        /// <summary>
        /// Returns scan points grouped by the sub-snapshot index in the fifth column, each point's
        /// weight holding the networks seen there and its UTC time.
        /// </summary>
        private List<List<Vertex>> ReadScanPoints(SQLiteConnection connection, long snapshotId, double scale)
        {
            var sublists = new List<List<Vertex>>();
            long pointCount;

            using (var countCommand = connection.CreateCommand())
            {
                countCommand.CommandType = System.Data.CommandType.Text;
                countCommand.CommandText = $"SELECT COUNT(*) FROM ScanPoints WHERE SnapId={snapshotId}";
                // The total point count is the upper bound accepted for a sub-snapshot index
                // below.
                pointCount = Convert.ToInt64(countCommand.ExecuteScalar());
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                // Rows come in SnapPathNum order, so within each group the vertices keep that
                // order.
                command.CommandText = $"SELECT * FROM ScanPoints WHERE SnapId={snapshotId} ORDER BY SnapPathNum";

                using (var reader = command.ExecuteReader())
                {
                    // The first list is created even if no rows follow, giving index 0 a list in
                    // every case.
                    List<Vertex> sublist = new List<Vertex>();
                    sublists.Add(sublist);
                    while (reader.Read())
                    {
                        var pointId = reader.GetInt64(0);
                        var subsnapId = reader.GetInt64(4);
                        // An index below zero, above the point count or not fitting in an int
                        // aborts the read; the exception reaches ReadProject, which returns null.
                        if (subsnapId < 0 || subsnapId > pointCount || subsnapId >= int.MaxValue)
                        {
                            throw new InvalidDataException($"Scan point {pointId} has an invalid sub-snapshot index {subsnapId}.");
                        }

                        // Missing lists are added up to the index so indices can arrive out of
                        // order or skip values; for example index 2 seen when one list exists adds
                        // two lists, and index 1 stays empty until a point uses it.
                        while (sublists.Count <= subsnapId)
                        {
                            sublist = new List<Vertex>();
                            sublists.Add(sublist);
                        }

                        // The second and third columns are multiplied by px/m; with 50 px/m a
                        // stored 2.0 becomes 100.
                        var vertex = new Vertex(reader.GetDouble(1) * scale, reader.GetDouble(2) * scale, null);

                        var sr = new ScanResult(ReadNetworks(connection, pointId),
                            reader.GetDateTime(5).ToUniversalTime());

                        vertex.Weight = sr;
                        sublists[(int)subsnapId].Add(vertex);
                    }
                }
            }

            return sublists;
        }

        /// <summary>
        /// Builds one AccessPointSnapshot per WlanNetworks row of the scan point and then adds any
        /// speed values from ActiveScansData.
        /// </summary>
        private List<AccessPointSnapshot> ReadNetworks(SQLiteConnection connection, long pointId)
        {
            var networks = new List<AccessPointSnapshot>();
            AccessPointSnapshot network;
            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM WlanNetworks WHERE ScanPointId={pointId}";

                // GetBlob below needs the row's key, which the KeyInfo behavior makes the reader
                // return.
                using (var reader = command.ExecuteReader(System.Data.CommandBehavior.KeyInfo))
                {
                    networks.Capacity = reader.StepCount;

                    while (reader.Read())
                    {
                        var bssid = reader.GetString(2);
                        // The upper-cased BSSID is used for the Mac, while the original text is
                        // kept for the ActiveScansData lookup.
                        var bssidUpper = bssid.ToUpper();
                        var ssid = reader.GetString(3);
                        // A stored 1 means an infrastructure access point; every other value,
                        // including 0, is treated as an IBSS network.
                        var type = reader.GetInt64(10) == 1
                            ? AccessPointType.InfrastructureAccessPoint
                            : AccessPointType.IBssNetwork;
                        var channel = (int)reader.GetInt64(6);
                        var prim = (int)reader.GetInt64(7);
                        var chanWidth = ParseChannelWidth(reader.GetString(8));
                        var chDesc = Utils.GetChannelDescriptionFrom(channel, prim, chanWidth);
                        // PHY type is not read from the database and always starts as Unknown.
                        var calcPhyType = PhyType.Unknown;
                        var phy = new List<PhyType>() {PhyType.Unknown};
                        var sec = ParseSecurity_2(reader.GetString(12));
                        var sign = reader.GetDouble(4);
                        var ies = new byte[] {};
                        // A NULL information-element column leaves an empty byte array.
                        if (!reader.IsDBNull(9))
                        {
                            using (var blob = reader.GetBlob(9, true))
                            {
                                ies = new byte[blob.GetCount()];
                                blob.Read(ies, ies.Length, 0);
                            }
                        }

                        network = new AccessPointSnapshot(new Mac(bssidUpper), ssid, type, chDesc, calcPhyType, phy,
                            sec, sign, ies);
                        
                        SetSpeedParametersToNetwork(connection, network, pointId, bssid);

                        networks.Add(network);
                    }
                }
            }
            return networks;
        }

        /// <summary>
        /// Maps stored width names to MHz; unrecognised text falls back to 20, and the 80+80 form
        /// counts as 160.
        /// </summary>
        private int ParseChannelWidth(string value)
        {
            switch (value)
            {
                case "MHZ_20":
                    return 20;
                case "MHZ_40":
                    return 40;
                case "MHZ_80":
                    return 80;
                case "MHZ_160":
                case "MHZ_80_PLUS":
                    return 160;
                default:
                    return 20;
            }
        }

        /// <summary>
        /// Parses a Security from legacy type to new one
        /// </summary>
        /// <param name="value">Security we wish to convert</param>
        /// <returns>Converted security value</returns>
        private SecurityType ParseSecurity(string value)
        {
            if (value.Contains("SAE"))
            {
                return SecurityType.Wpa3Tkip;
            }

            if (value.Contains("WPA2-PSK"))
            {
                return SecurityType.Wpa2TkipCcmp;
            }

            if (value.Contains("WPA2-EAP"))
            {
                return SecurityType.Wpa2Auth;
            }
            
            if (value.Contains("WPA-PSK"))
            {
                return SecurityType.WpaTkipCcmp;
            }

            if (value.Contains("WPA-EAP"))
            {
                return SecurityType.WpaUnknown;
            }

            if (value.Contains("WEP"))
            {
                return SecurityType.Wep;
            }

            if (!value.Equals(string.Empty))
            {
                return SecurityType.Open;
            }
            
            return SecurityType.Unknown;
        }

        /// <summary>
        /// Parses a Security from legacy type to new one
        /// </summary>
        /// <param name="value">Security we wish to convert</param>
        /// <returns>Converted security value</returns>
        private SecurityType ParseSecurity_2(string value)
        {
            // We need to get all securities and then select the highest one
            Dictionary<string, SecurityType> map = new Dictionary<string, SecurityType>(9)
            {
                {"[Unknown]", SecurityType.Unknown},
                {"[Open]", SecurityType.Open},
                {"[WEP]", SecurityType.Wep},
                {"[WPA Personal]", SecurityType.WpaTkipCcmp},
                {"[WPA Enterprise]", SecurityType.WpaUnknown},
                {"[WPA2 Personal]", SecurityType.Wpa2TkipCcmp},
                {"[WPA2 Enterprise]", SecurityType.Wpa2Auth},
                {"[WPA3 Personal]", SecurityType.Wpa3Tkip},
                {"[WPA3 Enterprise]", SecurityType.Wpa3Tkip}
            };

            List<SecurityType> secs = new List<SecurityType>();

            foreach (var toMap in map)
            {
                if (value.Contains(toMap.Key) && !secs.Contains(toMap.Value))
                {
                    secs.Add(toMap.Value);
                }
            }

            // Text with no known tag, including an empty string, gives Unknown.
            if (secs.Count == 0)
                return SecurityType.Unknown;

            return secs.Max();
        }

        /// <summary>
        /// Fills the speed properties from ActiveScansData rows that match the scan point and
        /// BSSID; with several matching rows the last one wins per property.
        /// </summary>
        private void SetSpeedParametersToNetwork(SQLiteConnection connection, AccessPointSnapshot network,
            long pointId, string bssid)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText =
                    $"SELECT * FROM ActiveScansData WHERE ScanPointId={pointId} AND BSSID=@bssid";
                // The BSSID is bound as a parameter in its stored case, so the match depends on
                // the case the database uses in both tables.
                command.Parameters.AddWithValue("@bssid", bssid);

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var value = reader.GetValue(4);
                        double mbps;
                        // Only a value read back as a double is applied; NULL or other types leave
                        // the property unchanged.
                        if (value is double)
                        {
                            mbps = (double) value;
                            // The stored value is in Mbps and is multiplied by one million; for
                            // example 54.0 becomes 54,000,000 bits per second.
                            network.HttpDownloadBitsPerSec = 1000000 * mbps;
                        }

                        value = reader.GetValue(5);
                        if (value is double)
                        {
                            mbps = (double) value;
                            network.HttpUploadBitsPerSec = 1000000 * mbps;
                        }

                        value = reader.GetValue(6);
                        if (value is double)
                        {
                            mbps = (double) value;
                            network.TransmitRateBitsPerSec = 1000000 * mbps;
                        }
                    }
                }
            }
        }

        private List<Mac> ReadSelectedNetworks(SQLiteConnection connection, long snapshotId)
        {
            var selections = new List<Mac>();
            Mac bssid;
            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM SelectedNetworks WHERE SnapId={snapshotId}";

                using (var reader = command.ExecuteReader())
                {
                    selections.Capacity = reader.StepCount;

                    while (reader.Read())
                    {
                        // Selected BSSIDs are upper-cased before building the Mac, matching the
                        // upper-cased BSSIDs given to networks in ReadNetworks.
                        bssid = new Mac(reader.GetString(1).ToUpper());
                        selections.Add(bssid);
                    }
                }
            }

            return selections;
        }

        private List<string> ReadActiveScanProfiles(SQLiteConnection connection, long snapshotId)
        {
            var profiles = new List<string>();
            string name;
            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM ActiveScans WHERE SnapId={snapshotId}";

                using (var reader = command.ExecuteReader())
                {
                    profiles.Capacity = reader.StepCount;

                    while (reader.Read())
                    {
                        // Rows with a NULL name are skipped, so the list can be shorter than the
                        // row count.
                        if (!reader.IsDBNull(1))
                        {
                            name = reader.GetString(1);
                            profiles.Add(name);
                        }
                    }
                }
            }

            return profiles;
        }

        /// <summary>
        /// A BSSID listed twice for the same snapshot makes Dictionary.Add throw, which ends the
        /// whole import with a null project.
        /// </summary>
        private Dictionary<Mac, string> ReadAliases(SQLiteConnection connection, long snapshotId)
        {
            var aliases = new Dictionary<Mac, string>();
            Mac bssid;
            string alias;
            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM Aliases WHERE SnapId={snapshotId}";

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The BSSID text is used as stored here, without upper-casing.
                        bssid = new Mac(reader.GetString(1));
                        alias = reader.GetString(2);
                        aliases.Add(bssid, alias);
                    }
                }
            }

            return aliases;
        }

        /// <summary>
        /// Group names are the keys, so two groups with the same name in one snapshot make Add
        /// throw and the import fail.
        /// </summary>
        private Dictionary<string, List<Mac>> ReadCustomGroups(SQLiteConnection connection, long snapshotId)
        {
            var groups = new Dictionary<string, List<Mac>>();
            List<Mac> items;
            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM Groups WHERE SnapId={snapshotId}";

                using (var reader = command.ExecuteReader())
                {
                    string groupName;
                    long groupId;

                    while (reader.Read())
                    {
                        groupId = reader.GetInt64(0);
                        groupName = reader.GetString(1);
                        items = ReadCustomGroupItems(connection, groupId);

                        groups.Add(groupName, items);
                    }
                }
            }

            return groups;
        }

        /// <summary>
        /// Returns the group's BSSIDs in table order; a group with no items gives an empty list.
        /// </summary>
        private List<Mac> ReadCustomGroupItems(SQLiteConnection connection, long groupId)
        {
            var items = new List<Mac>();
            Mac bssid;
            using (var command = connection.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = $"SELECT * FROM GroupsItems WHERE GroupId={groupId}";

                using (var reader = command.ExecuteReader())
                {
                    items.Capacity = reader.StepCount;

                    while (reader.Read())
                    {
                        bssid = new Mac(reader.GetString(1));
                        items.Add(bssid);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Writes project to a specified <see cref="Stream"/>
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> instance to write to</param>
        /// <param name="project">The <see cref="Project"/> to write</param>
        /// <returns>true when succeed, otherwise; false</returns>
        public bool WriteProject(Stream stream, Project project)
        {
            // Both arguments are checked and throw on null before anything else happens.
            if (stream == null)
            {
                throw new ParameterException("stream", stream);
            }

            if (project == null)
            {
                throw new ParameterException("project", project);
            }

            return false;
        }
        #endregion

    }
}
