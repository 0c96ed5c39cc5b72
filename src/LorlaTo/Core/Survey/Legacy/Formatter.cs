/*
 * Reads and writes survey projects in a binary-serialized legacy format and converts them to and
 * from the current Survey object model. ReadProject calls Deserialize, which runs a
 * BinaryFormatter restricted by the nested TypeBinder, and then copies the legacy Project, Zone,
 * Snapshot, Vertex and Network objects into their current counterparts, translating enum values
 * when the file's Version is not 1. WriteProject walks the current model the other way, builds
 * legacy objects stamped with Version 1, and hands them to Serialize. The two directions share no
 * state apart from the optional debug logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Infrastructure;
using LorlaTo.Localization;

namespace LorlaTo.Core.Survey.Legacy
{
    /// <summary>
    /// Stateless apart from the logger, so one instance can be reused for any number of reads and
    /// writes.
    /// </summary>
    public class Formatter : IProjectFormatter
    {
        /// <summary>
        /// Optional logger. Every call goes through ?., so a null logger only silences the
        /// warnings; it never changes the return values.
        /// </summary>
        private readonly IDebug m_Debug;

        public Formatter(IDebug debug = null)
        {
            m_Debug = debug;
        }

        /// <summary>
        /// Builds a new current-model Project from a legacy stream. It returns null when the stream
        /// holds neither a legacy Project nor a legacy Snapshot, or when deserialization fails, so
        /// callers must check for null instead of catching.
        /// </summary>
        public LorlaTo.Core.Survey.Project ReadProject(Stream stream)
        {
            if (stream == null)
            {
                throw new ParameterException("stream", stream);
            }

            LorlaTo.Core.Survey.Project project;

            // legacy comes back true only when the stream held a bare legacy Snapshot that
            // Deserialize wrapped into a one-zone project.
            var ooProject = Deserialize(stream, out bool legacy);

            if (ooProject != null)
            {
                project = new LorlaTo.Core.Survey.Project();
                project.Name = ooProject.Name;
                project.Description = ooProject.Description;
                project.Location = ooProject.Location;
                project.OwnerName = ooProject.OwnerName;
                project.OwnerCompanyName = ooProject.OwnerCompanyName;
                project.OwnerCompanyLogo = ooProject.OwnerCompanyLogo;
                project.CustomerName = ooProject.CustomerName;
                foreach (var ooZone in ooProject.Zones)
                {
                    var zone = new LorlaTo.Core.Survey.Zone();
                    zone.Name = ooZone.Name;
                    zone.Description = ooZone.Description;
                    // Each legacy snapshot can hold several lists of points in its Registry. Every
                    // list becomes its own current Snapshot first, and they are combined further
                    // down.
                    foreach (var ooSnapshot in ooZone.Snapshots)
                    {
                        var snapshots = new List<LorlaTo.Core.Survey.Snapshot>();

                        foreach (var v in ooSnapshot.Registry)
                        {
                            // All snapshots built from one legacy snapshot share the same map
                            // image, scale and guess-area diameter.
                            var snapshot = new LorlaTo.Core.Survey.Snapshot(ooSnapshot.MapImage);
                            snapshot.PixelsPerMeter = ooSnapshot.PixelsPerMeter;
                            snapshot.GuessAreaDiameter = ooSnapshot.GuessAreaDiameter;
                            var points = new List<LorlaTo.Survey.II.Vertex>();

                            foreach (var ooPoint in v)
                            {
                                var aps = new List<AccessPointSnapshot>();
                                foreach (var ooNetwork in ooPoint.Result.Networks)
                                {
                                    AccessPointType networkType;
                                    // Version 1 files store enum values in the current numbering
                                    // and are copied as they are. Any other version is renumbered
                                    // below.
                                    if (ooProject.Version == 1)
                                    {
                                        networkType = ooNetwork.NetworkType;
                                    }
                                    else
                                    {
                                        // Renumbering maps 2 to 0 and moves every other value up
                                        // by one: 0 becomes 1, 1 becomes 2, 3 becomes 4.
                                        var networkTypeInt = (int) ooNetwork.NetworkType;
                                        networkType = (AccessPointType) (networkTypeInt == 2 ? 0 : networkTypeInt + 1);
                                    }

                                    var channel = (int) ooNetwork.Channel;
                                    var phyList = new List<PhyType>();
                                    foreach (var ooPhyType in ooNetwork.PhyTypes)
                                    {
                                        if (ooProject.Version == 1)
                                        {
                                            phyList.Add(ooPhyType);
                                        }
                                        else
                                        {
                                            // Each stored value n becomes 2^n, except that 2^n
                                            // equal to 0x40 becomes 0. For example, 3 gives 8, and
                                            // 6 gives 64, which is 0x40, so it gives 0.
                                            var phyModeAsInt = (int) ooPhyType;
                                            var phyMode =
                                                (PhyType) (Math.Pow(2, phyModeAsInt) == 0x40
                                                    ? 0
                                                    : Math.Pow(2, phyModeAsInt));
                                            phyList.Add(phyMode);
                                        }
                                    }

                                    PhyType phyType;
                                    // A network with no PHY entries gets PhyType 0 instead of
                                    // failing on the index below.
                                    if (phyList.Count == 0)
                                    {
                                        phyType = (PhyType) 0;
                                    }
                                    else
                                    {
                                        // Sorting ascending and taking the last entry picks the
                                        // largest numeric value. For example, [8, 2, 16] gives 16,
                                        // while phyList itself keeps every entry for the access
                                        // point.
                                        phyList.Sort();
                                        phyType = phyList[phyList.Count - 1];
                                    }

                                    SecurityType securityType;
                                    if (ooProject.Version == 1)
                                    {
                                        securityType = ooNetwork.SecurityType;
                                    }
                                    else
                                    {
                                        // Fixed renumbering table: 0→1, 1→2, 2→4, 3→6, 4→3, 5→5,
                                        // 6→7, 7→0. Any value outside 0–7 also becomes 0.
                                        var securityModeAsInt = (int) ooNetwork.SecurityType;
                                        int securityModeTrans;
                                        switch (securityModeAsInt)
                                        {
                                            case 0:
                                                securityModeTrans = 1;
                                                break;
                                            case 1:
                                                securityModeTrans = 2;
                                                break;
                                            case 2:
                                                securityModeTrans = 4;
                                                break;
                                            case 3:
                                                securityModeTrans = 6;
                                                break;
                                            case 4:
                                                securityModeTrans = 3;
                                                break;
                                            case 5:
                                                securityModeTrans = 5;
                                                break;
                                            case 6:
                                                securityModeTrans = 7;
                                                break;
                                            case 7:
                                                securityModeTrans = 0;
                                                break;
                                            default:
                                                securityModeTrans = 0;
                                                break;
                                        }

                                        securityType = (SecurityType) securityModeTrans;
                                    }

                                    // The stored channel is only a number. Its full description is
                                    // rebuilt from the chosen phyType, the channel and the parsed
                                    // information elements.
                                    var ie = LorlaTo.Infrastructure.IeParser.Parse(ooNetwork.IeData);
                                    var channelDescription = Utils.GetChannelDescriptionFrom(phyType, channel, ie);

                                    var ap = new AccessPointSnapshot(
                                        new Mac(ooNetwork.Bssid),
                                        ooNetwork.Ssid,
                                        networkType,
                                        channelDescription,
                                        phyType,
                                        phyList,
                                        securityType,
                                        ooNetwork.Rssi,
                                        ooNetwork.IeData)
                                    {
                                        HttpDownloadBitsPerSec = ooNetwork.HttpDownloadBitsPerSec,
                                        HttpUploadBitsPerSec = ooNetwork.HttpUploadBitsPerSec,
                                        TransmitRateBitsPerSec = ooNetwork.TransmitRateBitsPerSec
                                    };

                                    aps.Add(ap);
                                }

                                // Scan times are converted to UTC on load. WriteProject stores
                                // Time unconverted, so a round trip yields the UTC form of that
                                // value.
                                var scanResult = new LorlaTo.Core.Data.ScanResult(aps,
                                    ooPoint.Result.Time.ToUniversalTime());
                                var pi = new LorlaTo.Survey.II.Vertex(ooPoint.X, ooPoint.Y, scanResult);
                                points.Add(pi);
                            }

                            snapshot.AddRangePoints(points);
                            snapshots.Add(snapshot);
                        }

                        // Any count other than one, including zero when Registry is empty, goes
                        // through the list constructor of Snapshot.
                        LorlaTo.Core.Survey.Snapshot outSnapshot;
                        // merge multiple snapshots to single if required
                        if (snapshots.Count == 1)
                        {
                            outSnapshot = snapshots[0];
                        }
                        else
                        {
                            outSnapshot = new LorlaTo.Core.Survey.Snapshot(snapshots);
                        }

                        outSnapshot.Name = ooSnapshot.Name;
                        outSnapshot.Description = ooSnapshot.Description;
                        outSnapshot.SelectedBssids = ooSnapshot.SelectedBssids.Select(o => new Mac(o)).ToList();
                        // A missing ActiveScanProfiles list becomes an empty list, while missing
                        // alias, group and location dictionaries are simply skipped below.
                        outSnapshot.ActiveScanProfiles = ooSnapshot.ActiveScanProfiles ?? new List<string>();

                        if (ooSnapshot.Aliases != null)
                        {
                            foreach (var alias in ooSnapshot.Aliases)
                            {
                                outSnapshot.AliasList.Add(new Mac(alias.Key), alias.Value);
                            }
                        }

                        if (ooSnapshot.CustomGroups != null)
                        {
                            foreach (var customGroup in ooSnapshot.CustomGroups)
                            {
                                outSnapshot.CustomGroups.Add(customGroup.Key,
                                    customGroup.Value.Select(o => new Mac(o)).ToList());
                            }
                        }

                        if (ooSnapshot.AccessPointLocations != null)
                        {
                            foreach (var location in ooSnapshot.AccessPointLocations)
                            {
                                // old bssids have brackets, so remove them if needed
                                string bssid;
                                // A bracketed key takes the 17 characters after the '[' as the
                                // BSSID. For example, "[00:11:22:33:44:55]" gives
                                // "00:11:22:33:44:55".
                                if (location.Key[0] == '[')
                                {
                                    bssid = location.Key.Substring(1, 17);
                                }
                                else
                                {
                                    bssid = location.Key;
                                }

                                var mac = new Mac(bssid);
                                // A bracketed and an unbracketed key can normalise to the same
                                // Mac. Only the first one seen is kept, and later duplicates are
                                // dropped without error.
                                if (!outSnapshot.AccessPointLocations.ContainsKey(mac))
                                {
                                    outSnapshot.AccessPointLocations.Add(mac, location.Value);
                                }
                            }
                        }

                        zone.Snapshots.Add(outSnapshot);
                    }

                    project.Zones.Add(zone);
                }

                // Marks the freshly loaded project as unchanged and records whether it came from a
                // bare snapshot.
                project.HasChanges = false;
                project.IsLegacy = legacy;
            }
            else
            {
                project = null;
            }

            return project;
        }

        /// <summary>
        /// Runs the BinaryFormatter with TypeBinder attached and normalises the result to a legacy
        /// Project. A stored Project is returned as is, a stored Snapshot is wrapped in a new
        /// project with one default zone, and anything else, including a failed read, gives null
        /// with legacy false.
        /// </summary>
        private Project Deserialize(Stream stream, out bool legacy)
        {
            var typeBinder = new TypeBinder();
            var formatter = new BinaryFormatter();
            // The binder must be set before Deserialize. Without it, the old type and assembly
            // names in the stream would not resolve, and the read would not be limited to the
            // listed legacy types.
            formatter.Binder = typeBinder;

            object graph;

            try
            {
                // A type rejected by TypeBinder raises SerializationException inside this call, so
                // it is logged and turned into a null graph like any other unreadable stream.
                graph = formatter.Deserialize(stream);
            }
            catch (SerializationException e)
            {
                m_Debug?.Log(ImportanceType.MinorWarning, e, "Unable to deserialize object from a stream.");
                graph = null;
            }

            Project project;
            if (graph is Project)
            {
                project = graph as Project;
                legacy = false;
            }
            else if (graph is Snapshot)
            {
                // a single legacy snapshot: create a project object to wrap the snapshot
                project = new Project();
                project.Description = string.Empty;
                project.Location = string.Empty;
                project.OwnerName = string.Empty;
                project.OwnerCompanyName = string.Empty;
                project.CustomerName = string.Empty;
                project.Zones = new List<Zone>();

                var defaultZone = new Zone();
                defaultZone.Name = Lang.SRV_DEFAULT_ZONE_NAME;
                defaultZone.Description = string.Empty;
                defaultZone.Snapshots = new List<Snapshot>();

                var snapshot = graph as Snapshot;
                // The snapshot's own name becomes the project name, and the snapshot itself is
                // renamed to the localized default. This happens after the snapshot has been
                // placed in a zone with the localized default zone name.
                project.Name = snapshot.Name;
                snapshot.Name = Lang.SRV_DEFAULT_SNAPSHOT_NAME;
                snapshot.Description = string.Empty;
                defaultZone.Snapshots.Add(snapshot);

                project.Zones.Add(defaultZone);
                legacy = true;
            }
            else
            {
                project = null;
                legacy = false;
            }

            return project;
        }

        /// <summary>
        /// Converts the current project into legacy objects and writes them with BinaryFormatter.
        /// It throws for a null stream or project and otherwise returns whatever Serialize reports,
        /// so false means the write failed and was logged.
        /// </summary>
        public bool WriteProject(Stream stream, LorlaTo.Core.Survey.Project src)
        {
            if (stream == null)
            {
                throw new ParameterException("stream", stream);
            }

            if (src == null)
            {
                throw new ParameterException("src", src);
            }

            if ((stream != null) && (src != null))
            {
                var ooProject = new LorlaTo.Core.Survey.Legacy.Project();
                ooProject.Name = src.Name;
                ooProject.Description = src.Description;
                ooProject.Location = src.Location;
                ooProject.OwnerName = src.OwnerName;
                ooProject.OwnerCompanyName = src.OwnerCompanyName;
                ooProject.OwnerCompanyLogo = src.OwnerCompanyLogo;
                ooProject.CustomerName = src.CustomerName;
                ooProject.Zones = new List<LorlaTo.Core.Survey.Legacy.Zone>();
                // Version 1 tells ReadProject that the enum values written below are already in
                // the current numbering, so a file written here is read back without the
                // renumbering step.
                ooProject.Version = 1;

                foreach (var zone in src.Zones)
                {
                    var ooZone = new LorlaTo.Core.Survey.Legacy.Zone();
                    ooZone.Name = zone.Name;
                    ooZone.Description = zone.Description;
                    ooZone.Snapshots = new List<LorlaTo.Core.Survey.Legacy.Snapshot>();

                    foreach (var snapshot in zone.Snapshots)
                    {
                        // Mac keys and lists are stored as strings. ReadProject turns them back
                        // into Mac objects with new Mac(string).
                        var ooSnapshot = new LorlaTo.Core.Survey.Legacy.Snapshot
                        {
                            Name = snapshot.Name,
                            Description = snapshot.Description,
                            MapImage = snapshot.MapImage,
                            PixelsPerMeter = snapshot.PixelsPerMeter,
                            GuessAreaDiameter = snapshot.GuessAreaDiameter,
                            SelectedBssids = snapshot.SelectedBssids.Select(o => o.ToString()).ToList(),
                            ActiveScanProfiles = snapshot.ActiveScanProfiles,
                            Aliases = snapshot.AliasList.ToDictionary(o => o.Key.ToString(), o => o.Value),
                            CustomGroups = snapshot.CustomGroups
                                .ToDictionary(o => o.Key, o => o.Value.Select(t => t.ToString()).ToList()),
                            AccessPointLocations = snapshot.AccessPointLocations
                                .ToDictionary(o => o.Key.ToString(), o => o.Value),
                            Registry = new List<List<Vertex>>()
                        };

                        // Each scan point group becomes one Registry list. This mirrors
                        // ReadProject, which makes one snapshot per list and merges them again.
                        foreach (var scanPoints in snapshot.ScanPointGroups)
                        {
                            var points = new List<LorlaTo.Core.Survey.Legacy.Vertex>();

                            foreach (var point in scanPoints)
                            {
                                var p = new LorlaTo.Core.Survey.Legacy.Vertex();
                                p.X = point.X;
                                p.Y = point.Y;

                                // A vertex whose Weight is not a ScanResult is stored with a null
                                // Result.
                                var srcResult = point.Weight as LorlaTo.Core.Data.ScanResult;

                                Result result;
                                if (srcResult != null)
                                {
                                    result = new Result();
                                    result.Time = srcResult.Time;
                                    result.Networks = new List<Network>();
                                    foreach (var srcNetwork in srcResult.Networks)
                                    {
                                        var network = new Network();
                                        // Per-network time is not kept; only the scan result's
                                        // Time carries a timestamp.
                                        network.Time = DateTime.MinValue;
                                        network.Bssid = srcNetwork.Bssid.ToString();
                                        network.Ssid = srcNetwork.Ssid;
                                        network.Rssi = srcNetwork.Rssi;
                                        // Only the channel number is stored. ReadProject rebuilds
                                        // the channel description from this number, the PHY type
                                        // and IeData.
                                        network.Channel = (uint) srcNetwork.Channel.Number;
                                        network.PhyTypes = new List<PhyType>();
                                        foreach (var rawPhy in srcNetwork.PhyTypes)
                                        {
                                            network.PhyTypes.Add(rawPhy);
                                        }

                                        // Security, type and PHY values are written in current
                                        // numbering, which matches the Version 1 branch of
                                        // ReadProject.
                                        network.SecurityType = srcNetwork.Security;
                                        network.NetworkType = srcNetwork.Type;
                                        network.HttpDownloadBitsPerSec = srcNetwork.HttpDownloadBitsPerSec;
                                        network.HttpUploadBitsPerSec = srcNetwork.HttpUploadBitsPerSec;
                                        network.TransmitRateBitsPerSec = srcNetwork.TransmitRateBitsPerSec;
                                        network.IeData = srcNetwork.IeData;
                                        result.Networks.Add(network);
                                    }
                                }
                                else
                                {
                                    result = null;
                                }

                                p.Result = result;
                                points.Add(p);
                            }

                            ooSnapshot.Registry.Add(points);
                        }

                        ooZone.Snapshots.Add(ooSnapshot);
                    }

                    ooProject.Zones.Add(ooZone);
                }

                return Serialize(stream, ooProject);
            }

            return false;
        }

        /// <summary>
        /// Writes the whole legacy graph and flushes the stream. Any exception is caught and
        /// logged, and false is returned, so callers never see serialization errors as exceptions.
        /// </summary>
        private bool Serialize(Stream stream, Project project)
        {
            var binFormatter = new BinaryFormatter();

            try
            {
                binFormatter.Serialize(stream, project);
                // Flushing only pushes buffered bytes out; the stream stays open and is still
                // owned by the caller.
                stream.Flush();
                return true;
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.MinorWarning, e, "Unable to serialize object into a stream.");
                return false;
            }
        }

        /// <summary>
        /// Redirects type names found in old streams to the legacy classes in the running assembly,
        /// and refuses to bind any type outside a fixed set.
        /// </summary>
        private class TypeBinder : SerializationBinder
        {
            private readonly string m_Pattern;
            private readonly Dictionary<string, string> m_TypeNamesDictionary;
            private readonly HashSet<Type> m_Types;

            public TypeBinder()
            {
                // Matches the assembly identity of any of the four historic assembly names. It
                // stops at ']' so that assembly-qualified names nested inside generic type
                // arguments are matched one at a time.
                m_Pattern =
                    @"(LorlaTo|LorlaTo\(Beta\)|HiveRadarWSS|HiveRadarWSS_Beta), Version=[^,]+, Culture=[^,]+, PublicKeyToken=[^\]]+";

                // Plain substring renames from old full type names to the legacy classes. Because
                // Replace matches substrings, "LorlaTo.WlanNetwork+PHYMode" must be replaced
                // before "LorlaTo.WlanNetwork". Otherwise it would become
                // "...Legacy.Network+PHYMode" and no longer map to PhyType.
                m_TypeNamesDictionary = new Dictionary<string, string>(3)
                {
                    {"LorlaTo.Survey.Project", "LorlaTo.Core.Survey.Legacy.Project"},
                    {"LorlaTo.Survey.Zone", "LorlaTo.Core.Survey.Legacy.Zone"},
                    {"LorlaTo.SurveyData", "LorlaTo.Core.Survey.Legacy.Snapshot"},
                    {"LorlaTo.PointNS", "LorlaTo.Core.Survey.Legacy.Vertex"},
                    {"LorlaTo.DataPoint", "LorlaTo.Core.Survey.Legacy.Vertex"},
                    {"LorlaTo.Survey.DataPoint", "LorlaTo.Core.Survey.Legacy.Vertex"},
                    {"LorlaTo.Survey.II.Vertex", "LorlaTo.Core.Survey.Legacy.Vertex"},
                    {"LorlaTo.WlanScanResult", "LorlaTo.Core.Survey.Legacy.Result"},
                    {"LorlaTo.WlanNetwork+PHYMode", "LorlaTo.Core.Survey.Legacy.PhyType"},
                    {"LorlaTo.WlanNetwork+SecurityMode", "LorlaTo.Core.Survey.Legacy.SecurityType"},
                    {"LorlaTo.WlanNetwork+NetworkType", "LorlaTo.Core.Survey.Legacy.NetworkType"},
                    {"LorlaTo.WlanNetwork", "LorlaTo.Core.Survey.Legacy.Network"}
                };

                // the types a legacy project holds; no other is bound
                m_Types = new HashSet<Type>
                {
                    typeof(Project), typeof(Zone), typeof(Snapshot), typeof(Vertex), typeof(Result),
                    typeof(Network), typeof(PhyType), typeof(SecurityType), typeof(NetworkType),
                    typeof(List<Zone>), typeof(List<Snapshot>), typeof(List<List<Vertex>>), typeof(List<Vertex>),
                    typeof(List<Network>), typeof(List<PhyType>), typeof(List<string>),
                    typeof(Dictionary<string, string>), typeof(Dictionary<string, List<string>>), typeof(Dictionary<string, System.Drawing.PointF>),
                    typeof(KeyValuePair<string, string>), typeof(KeyValuePair<string, List<string>>), typeof(KeyValuePair<string, System.Drawing.PointF>),
                    EqualityComparer<string>.Default.GetType(),
                    typeof(System.Drawing.Bitmap), typeof(System.Drawing.Imaging.Metafile), typeof(System.Drawing.PointF), typeof(string), typeof(DateTime)
                };
            }


            /// <summary>
            /// Rewrites both names to the running assembly and the legacy class names, resolves the
            /// type, and then lets it through only if it is primitive or in m_Types. Arrays are
            /// judged by their element type, and anything else throws SerializationException.
            /// </summary>
            public override Type BindToType(string asm, string type)
            {
                //Check for NULLs.
                if ((asm != null) && (type != null))
                {
                    // assembly originally app name and version
                    // but now we use app name and assembly version, which changes every time
                    // so load current version for our binding
                    var currentAssembly = Assembly.GetExecutingAssembly();
                    // The type name is rewritten as well as the assembly, because generic types
                    // such as List<Zone> embed the assembly-qualified names of their arguments.
                    asm = Regex.Replace(asm, m_Pattern, currentAssembly.FullName);
                    type = Regex.Replace(type, m_Pattern, currentAssembly.FullName);

                    // Every entry is applied to every type name, so one name can be changed by
                    // more than one entry if it contains more than one key.
                    foreach (var kvp in m_TypeNamesDictionary)
                    {
                        type = type.Replace(kvp.Key, kvp.Value);
                    }
                }

                // When asm or type was null, no rewriting is done and the lookup runs on the raw
                // names. A failed lookup leaves result null, which the check below rejects.
                var result = Type.GetType(type + ", " + asm);
                // For an array such as PhyType[] the element type is checked, so arrays of allowed
                // types or of primitives are accepted.
                var element = (result != null) && result.IsArray ? result.GetElementType() : result;
                // Primitive element types are always allowed. Every other type must appear exactly
                // in m_Types, so a generic list of any element type not listed there is rejected.
                if ((element == null) || (!element.IsPrimitive && !m_Types.Contains(element)))
                {
                    throw new SerializationException($"The type {type} is not a type of a legacy project.");
                }

                return result;
            }
        }
    }
}
