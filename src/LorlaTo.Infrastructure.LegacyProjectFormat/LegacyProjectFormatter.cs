/*
 * Imports a legacy binary-serialized survey project file into the current project model.
 * Deserialize reads the file through a BinaryFormatter whose TypeBinder remaps old assembly and
 * type names onto local Types classes and rejects any other type. ImportProject then walks the
 * legacy zones, snapshots, vertices and networks and rebuilds them as Project, Zone, Snapshot,
 * DataPoint and AccessPointScanResult objects, with the Convert overloads translating network
 * type, PHY type and security codes by the legacy project's Version. Zones that end without a map
 * image are dropped, dates are derived from the snapshots' begin and end times, and failures other
 * than cancellation surface as ProjectImportingException.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Core.Scan;
using Naming = LorlaTo.Base.Helpers.Constraints.Naming;
using Network = LorlaTo.Infrastructure.LegacyProjectFormat.Types.Network;
using SecurityType = LorlaTo.Infrastructure.LegacyProjectFormat.Types.SecurityType;

namespace LorlaTo.Infrastructure.LegacyProjectFormat
{
	/// <summary>
	/// This formatter may works with a wrong file. Just do not create project based on random file.
	/// </summary>
    public class LegacyProjectFormatter : IProjectFormatter
    {
        /// <summary>
        /// Parser for the raw IE bytes of each legacy network; when it returns a result, that
        /// result supplies the network's channel.
        /// </summary>
        private readonly IIeDataParser m_IeDataParser;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="parser">IE data parser</param>
        /// <exception cref="ParameterException"><paramref name="parser"/> can not be null.</exception>
        public LegacyProjectFormatter(IIeDataParser parser)
        {
            // A null parser is rejected here so ImportProject can call it without further checks.
            if (null == parser)
            {
                throw new ParameterException(nameof(parser), parser);
            }
            
            m_IeDataParser = parser;
        }

        #region IFormatter

        /// <summary>
        /// Gets a project's file extension.
        /// </summary>
        public string FileExtension => @".netspw";

        /// <summary>
        /// Imports a project.
        /// </summary>
        /// <param name="filepath">Path to file</param>
        /// <param name="management">Project management</param>
        /// <param name="card">NIC Card</param>
        /// <param name="token">Token for importing operation</param>
        /// <param name="purpose">Import purpose</param>
        /// <param name="progress">Progress of importing</param>
        /// <returns>Project</returns>
        /// <exception cref="ParameterException"><paramref name="filepath"/> is null or does not exist
        ///     <br/>-or-<br/>
        ///     <paramref name="management"/> is null
        ///     <br/>-or-<br/>
        ///     <paramref name="card"/> is null
        ///     <br/>-or-<br/>
        ///     <paramref name="purpose"/> is out of range</exception>
        /// <exception cref="ProjectImportingException">The project can not be imported.</exception>
        public ProjectBase ImportProject(string filepath, ProjectManagementBase management, Card card, CancellationToken? token, ProjectImportPurposeType purpose, IProgress<double> progress = null)
        {
            // This check sits outside the try block, so a null or missing path throws
            // ParameterException and is not wrapped as an import error.
            if (null == filepath || false == File.Exists(filepath))
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            if (null == management)
            {
                throw new ParameterException(nameof(management), management);
            }

            if (null == card)
            {
                throw new ParameterException(nameof(card), card);
            }

            // Enum.IsDefined rejects any purpose value cast from an integer that is not a declared
            // member.
            if (false == Enum.IsDefined(typeof(ProjectImportPurposeType), purpose))
            {
                throw new ParameterException(nameof(purpose), purpose);
            }

            // These working variables are declared once and reused for every zone, snapshot, point
            // and network in the loops below.
            var legacyProject = null as Types.Project;
            var project = null as Project;
            var zone = null as Zone;
            var snapshot = null as Snapshot;
            var point = null as DataPoint;
            var group = null as AccessPointGroup;
            var report = null as ScanResult;
            var network = null as AccessPointScanResult;
            // bssid receives each Mac.TryParse result for aliases, selected BSSIDs, group members
            // and AP positions.
            var bssid = Mac.Default;
            // A null token becomes CancellationToken.None, so the per-point cancellation check
            // then never fires.
            var ct = token ?? CancellationToken.None;
            // k is the first progress value reported; after each snapshot 95 is reported.
            var k = 5d;

            if (null != progress)
            {
                progress.Report(k);
            }
            
            // The whole conversion runs in one try block so any failure other than cancellation
            // and ProjectImportingException is wrapped as an Unknown import error with the
            // original as inner exception.
            try
            {
                // The file stream stays open for the whole conversion and is disposed when the
                // using block ends, also on failure.
                using (var file = File.OpenRead(filepath))
                {
                    // Deserialize
                    legacyProject = Deserialize(file);


                    // Deserialize returns null for unreadable or disallowed content, which leads
                    // to the else branch below. The new project gets a name legalized by the
                    // project naming rule and a legalized description.
                    if (null != legacyProject)
                    {
                        // Fill project in

                        // Project
                        project = new Project(management as ProjectManagement, card, Naming.GetLegalFrom(legacyProject.Name, Naming.Rule.Project))
                        {
                            Description = Constraints.GetLegalDescriptionFrom(legacyProject.Description)
                        };

                        // Zones
                        var zonesWasFound = 0;
                        // zonesWasFound counts every legacy zone, kept or not, so the check after
                        // the loop can tell an empty legacy project from one whose zones were all
                        // dropped.
                        foreach (var legacyZone in legacyProject.Zones)
                        {
                            zonesWasFound++;

                            // Legacy zone
                            zone = project.CreateZone(Naming.GetLegalFrom(legacyZone.Name, Naming.Rule.Zone)) as Zone;
                            // The zone is created by the project with a name legalized by the zone
                            // rule; it is added to project.Zones only after its snapshots are
                            // built and a map was found.
                            zone.Description = Constraints.GetLegalDescriptionFrom(legacyZone.Description);
                            
                            // Legacy snapshots
                            foreach (var legacySnapshot in legacyZone.Snapshots)
                            {
                                // Each legacy snapshot becomes a snapshot created by the zone,
                                // with name and description legalized the same way.
                                snapshot = (Snapshot)zone.CreateSnapshot(Naming.GetLegalFrom(legacySnapshot.Name, Naming.Rule.Snapshot));
                                snapshot.Description = Constraints.GetLegalDescriptionFrom(legacySnapshot.Description);

                                // Map image
                                if (MapSource.Default == zone.Map &&
                                    256 <= legacySnapshot.MapImage.Width &&
                                    256 <= legacySnapshot.MapImage.Height &&
                                    Math.Max(legacySnapshot.MapImage.Width, legacySnapshot.MapImage.Height) / Math.Min(legacySnapshot.MapImage.Width, legacySnapshot.MapImage.Height) <= 183.10546875)
                                {
                                    // Only the first snapshot whose bitmap passes the test sets
                                    // the zone map, because later ones see a non-default zone.Map.
                                    // Both sides must be at least 256 pixels and the longer side
                                    // divided by the shorter, in integer division, must not exceed
                                    // 183.10546875; for a 1000 by 300 image that quotient is 3.
                                    using (var ms = new MemoryStream())
                                    {
                                        // The bitmap is re-encoded as PNG into memory so its bytes
                                        // can go through ImageManagement.GetImage.
                                        legacySnapshot.MapImage.Save(ms, ImageFormat.Png);

                                        var mapImage = ImageManagement.GetImage(ms.ToArray());
                                        zone.Map = MapSource.CreatePngMapSource(mapImage);
                                        // Scale is kept in pixels per meter and the radius is
                                        // derived from the guess-area diameter: 60 pixels at 20
                                        // pixels per meter gives 60 / 20 / 2 = 1.5 meters.
                                        zone.MapScale = legacySnapshot.PixelsPerMeter;
                                        zone.DataPointRadius = legacySnapshot.GuessAreaDiameter / legacySnapshot.PixelsPerMeter / 2;
                                    }
                                }

                                // Legacy data points
                                snapshot.BeginDataPointTransaction();
                                // Points are added between BeginDataPointTransaction and
                                // EndDataPointTransaction. vertexNumber counts outer Registry
                                // lists, not points, so all points in one inner list share a
                                // number: for Registry [[a, b], [c]], a and b get 0 and c gets 1.
                                var vertexNumber = 0;
                                foreach(var legacyPoints in legacySnapshot.Registry)
                                {
                                    foreach(var legacyPoint in legacyPoints)
                                    {
                                        // Each legacy point gets a fresh ScanResult that collects
                                        // one AccessPointScanResult per legacy network, keyed by
                                        // BSSID.
                                        report = new ScanResult();

                                        // Available networks
                                        foreach (var legacyNetwork in legacyPoint.Result.Networks)
                                        {
                                            network = new AccessPointScanResult(new Mac(legacyNetwork.Bssid));
                                            network.Ssid = legacyNetwork.Ssid;
                                            // Network type, PHY types and security are translated
                                            // by the Convert overloads, which depend on the legacy
                                            // project's Version.
                                            network.Type = Convert(legacyNetwork.NetworkType, legacyProject.Version);

                                            
                                            // The legacy channel number is turned into a
                                            // frequency, which goes to the IE parser as an int
                                            // together with the raw IE bytes and the BSSID bytes.
                                            var channel = 0d;
                                            Channel.TryConvertLegacyNumberToFrequency((int)legacyNetwork.Channel, out channel);
                                            var ieData = m_IeDataParser.Parse(legacyNetwork.IeData, network.Bssid.Bytes, (int)channel);
                                            // A parsed IE result supplies the channel; when the
                                            // parser returns null the channel is built from the
                                            // converted frequency instead.
                                            if(null != ieData)
                                            {
                                                network.Channel = ieData.Channel;
                                            }
                                            else
                                            {
                                                network.Channel = new Channel(channel);
                                            }

                                            // PHY types start at Unknown and each converted legacy
                                            // PHY is OR-ed in, so a network listing two modes ends
                                            // with both flags set.
                                            network.PhyTypes = PhyType.Unknown;
                                            foreach(var phy in legacyNetwork.PhyTypes)
                                            {
                                                network.PhyTypes |= Convert(phy, legacyProject.Version);
                                            }

                                            network.SecurityTypes = Convert(legacyNetwork.SecurityType, legacyProject.Version);
                                            network.Rssi = legacyNetwork.Rssi;
                                            // Legacy networks carry no noise value, so the
                                            // parameter's default is used.
                                            network.Noise = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Noise);
                                            network.IeData = legacyNetwork.IeData;
                                            // Networks are stored under their BSSID, the key the
                                            // second pass uses to find them again.
                                            report.Registry.Set(network.Bssid, network);
                                        }

                                        // Active scan profiles
                                        foreach (var legacyNetwork in legacyPoint.Result.Networks)
                                        {
                                            // Second pass over the same networks: only those whose
                                            // SSID is in the snapshot's active scan profiles get
                                            // throughput values. The same profile list later sets
                                            // the snapshot's active scan target: a list holding
                                            // exactly one null entry means ForCurrent, anything
                                            // else goes to ActiveScanTarget.TryCreateForSelected.
                                            if (legacySnapshot.ActiveScanProfiles.Contains(legacyNetwork.Ssid))
                                            {
                                                var networkBssid = new Mac(legacyNetwork.Bssid);
                                                // A network not found in the registry is skipped
                                                // rather than recreated.
                                                if(false == report.Registry.TryGetValue(networkBssid, out network))
                                                {
                                                    continue;
                                                }

                                                // Legacy rates are in bits per second and become
                                                // megabits per second: 54,000,000 becomes 54. Iperf
                                                // values have no legacy source and take parameter
                                                // defaults.
                                                network.Transmit = legacyNetwork.TransmitRateBitsPerSec / 1000000d;
                                                network.HttpDownload = legacyNetwork.HttpDownloadBitsPerSec / 1000000d;
                                                network.HttpUpload = legacyNetwork.HttpUploadBitsPerSec / 1000000d;
                                                network.IperfTcpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpDownload);
                                                network.IperfTcpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpUpload);
                                                network.IperfUdpDownloadLimit = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload);
                                                network.IperfUdpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload);
                                                network.IperfUdpUploadLimit = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload);
                                                network.IperfUdpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload);
                                                network.IperfUdpJitter = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpJitter);
                                            }
                                        }

                                        // Freeze comes after both passes, once every network of
                                        // this point holds all its values.
                                        report.Freeze();

                                        // Data point
                                        point = new DataPoint(snapshot, vertexNumber, new Point(legacyPoint.X, legacyPoint.Y), legacyPoint.Result.Time.ToUniversalTime(), report);
                                        // The point carries its vertex number, its legacy X and Y
                                        // position and its scan time converted to UTC.
                                        snapshot.DataPoints.Add(point);
                                        // Cancellation is checked after each point, so a cancelled
                                        // import stops mid-snapshot and the
                                        // OperationCanceledException is rethrown unchanged.
                                        ct.ThrowIfCancellationRequested();
                                    }

                                    
                                    // Incremented once per outer list, after all of its points.
                                    vertexNumber++;
                                }

                                // Fix dates
                                snapshot.CreationTime = snapshot.BeginTime;
                                // Creation time is the snapshot's BeginTime and changing time is
                                // the later of BeginTime and EndTime, marked as UTC.
                                snapshot.ChangingTime = new DateTime(Math.Max(snapshot.BeginTime.Ticks, snapshot.EndTime.Ticks), DateTimeKind.Utc);
                                // The point transaction is closed only after all points are added
                                // and the dates are set; the token is passed along.
                                snapshot.EndDataPointTransaction(ct);
                                
                                // Report
                                if (null != progress)
                                {
                                    // After each snapshot progress is reported as 95, whatever
                                    // number of snapshots remain.
                                    progress.Report(95);
                                }

                                // Aliases
                                foreach(var alias in legacySnapshot.Aliases)
                                {
                                    // Alias keys that do not parse as a MAC are skipped; values
                                    // are cut to 32 characters and stored in the project-wide
                                    // default alias storage, so aliases from every snapshot share
                                    // one store.
                                    if (false == Mac.TryParse(alias.Key, out bssid))
                                    {
                                        continue;
                                    }
                                    
                                    project.AliasStorageDefault.Set(bssid, Constraints.TrimToLength(alias.Value, 32));
                                }

                                // Selected BSSIDs
                                foreach(var b in legacySnapshot.SelectedBssids)
                                {
                                    // Selected BSSIDs become checked BSSIDs; strings that do not
                                    // parse are dropped.
                                    if (Mac.TryParse(b, out bssid))
                                    {
                                        snapshot.CheckedBssids.Add(bssid);
                                    }
                                }

                                // Active scan targets
                                snapshot.ActiveScanTargetCurrent = (legacySnapshot.ActiveScanProfiles.Count == 1 && null == legacySnapshot.ActiveScanProfiles[0] ? ActiveScanTarget.ForCurrent : ActiveScanTarget.TryCreateForSelected(legacySnapshot.ActiveScanProfiles));

                                // Custom groups
                                foreach (var g in legacySnapshot.CustomGroups)
                                {
                                    // Each custom group becomes an access point group with a name
                                    // legalized by the common rule; members that do not parse are
                                    // skipped, and the group is marked completed before it is
                                    // added to the snapshot.
                                    group = snapshot.CreateAccessPointGroup(Naming.GetLegalFrom(g.Key, Naming.Rule.Common));
                                    foreach(var b in g.Value)
                                    {
                                        if (Mac.TryParse(b, out bssid))
                                        {
                                            group.Bssids.Add(bssid);
                                        }
                                    }

                                    group.MarkAsCompleted();
                                    snapshot.AccessPointGroups.Add(group);
                                }

                                // Positions of APs
                                foreach (var g in legacySnapshot.AccessPointLocations)
                                {
                                    // AP positions whose keys are not MACs are ignored; the rest
                                    // are written through the indexer, with their PointF
                                    // coordinates copied into a Point.
                                    if (false == Mac.TryParse(g.Key, out bssid))
                                    {
                                        continue;
                                    }

                                    snapshot.CustomPositions[bssid] = new Point(g.Value.X, g.Value.Y);
                                }
                                
                                // The snapshot is marked completed only after its points, aliases,
                                // groups and positions are set, and is then added to the zone.
                                snapshot.MarkAsCompleted();
                                zone.Snapshots.Add(snapshot);
                            }

                            // Fix dates
                            zone.ChangingTime = zone.Snapshots.Cast<Snapshot>().Max(o => o.EndTime);
                            // Changing time is the latest snapshot EndTime and creation time the
                            // earliest BeginTime, but never later than that changing time. With no
                            // snapshots Max throws InvalidOperationException, which the outer
                            // catch turns into an Unknown import error.
                            zone.CreationTime = new DateTime(Math.Min(zone.Snapshots.Cast<Snapshot>().Min(o => o.BeginTime).Ticks, zone.ChangingTime.Ticks), DateTimeKind.Utc);

                            // Good heatmaps?
                            if (MapSource.Default == zone.Map)
                            {
                                // A zone that received no map from any of its snapshots is removed
                                // and not added, even though its snapshots were built.
                                project.Zones.Remove(zone);
                                continue;
                            }

                            // Add the legacy zone
                            zone.MarkAsCompleted();
                            // Kept zones are marked completed before being added to the project.
                            project.Zones.Add(zone);
                        }

                        // Fix dates
                        if (0 < project.Zones.Count)
                        {
                            // Project dates span all snapshots of the kept zones, computed like
                            // zone dates; they stay untouched when no zone was kept.
                            project.ChangingTime = project.Zones.SelectMany(o => o.Snapshots).Cast<Snapshot>().Max(o => o.EndTime);
                            project.CreationTime = new DateTime(Math.Min(project.Zones.SelectMany(o => o.Snapshots).Cast<Snapshot>().Min(o => o.BeginTime).Ticks, project.ChangingTime.Ticks), DateTimeKind.Utc);
                        }

                        // Check zones
                        if (0 < zonesWasFound && 0 == project.Zones.Count)
                        {
                            // Thrown only when legacy zones existed but all were dropped for
                            // lacking a map; two zones with no usable image trigger it, while a
                            // legacy project with no zones imports as an empty project.
                            throw new ProjectImportingException(ProjectImportingErrorType.NoZoneImported);
                        }

                        // Mark project's structure as completed
                        project.MarkAsCompleted();
                    }
                    else
                    {
                        // Deserialization gave null, so the content was not a readable legacy
                        // project or snapshot.
                        throw new ProjectImportingException(ProjectImportingErrorType.LegacyProjectDeserializitionFailure);
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is rethrown as is so callers see OperationCanceledException and not
                // an import error; this catch has to stay ahead of the general one.
                throw;
            }
            catch (ProjectImportingException)
            {
                // Import errors raised above pass through without another wrapper.
                throw;
            }
            catch (Exception e)
            {
                // Every other exception is wrapped with error type Unknown, keeping the original
                // as inner exception.
                throw new ProjectImportingException(ProjectImportingErrorType.Unknown, e);
            }

            
            
            // Reaching this point means the project was built and marked completed, since a null
            // legacy project throws above.
            return project;
        }

        /// <summary>
        /// Deserializes data from a stream.
        /// </summary>
        /// <param name="stream">Stream</param>
        /// <returns>Project or null</returns>
        private Types.Project Deserialize(Stream stream)
        {
            // The binder is set before Deserialize so every type name in the stream goes through
            // TypeBinder.BindToType.
            var binder = new TypeBinder();
            var formatter = (IFormatter)new BinaryFormatter();
            formatter.Binder = binder;

            var instance = null as object;
            try
            {
                // SerializationException, including the one the binder throws for a disallowed
                // type, yields null; other exceptions reach the caller.
                instance = formatter.Deserialize(stream);
            }
            catch (SerializationException)
            {
                instance = null;
            }
            
            // A project root is returned as is.
            if(instance is Types.Project)
            {
                return instance as Types.Project;
            }
            // A lone snapshot root is wrapped in a new project with empty text fields and one zone
            // named "New zone" that holds it.
            if(instance is Types.Snapshot)
            {
                var project = new Types.Project();
                project.Description = string.Empty;
                project.Location = string.Empty;
                project.OwnerName = string.Empty;
                project.OwnerCompanyName = string.Empty;
                project.CustomerName = string.Empty;
                project.Zones = new List<Types.Zone>();

                var zone = new Types.Zone();
                zone.Name = "New zone";
                zone.Description = string.Empty;
                zone.Snapshots = new List<Types.Snapshot>();

                var snapshot = instance as Types.Snapshot;
                // The project name is copied before the snapshot is renamed; swapping these two
                // steps would name the project "New snapshot".
                project.Name = snapshot.Name;
                snapshot.Name = "New snapshot";
                snapshot.Description = string.Empty;

                zone.Snapshots.Add(snapshot);
                project.Zones.Add(zone);
                return project;
            }

            // Any other root type, or a failed read, gives null, which ImportProject reports as a
            // deserialization failure.
            return null;
        }

        /// <summary>
        /// Converts an item to higher version.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="ver">Current version</param>
        /// <returns>Value in latest version</returns>
        private AccessPointType Convert(Types.NetworkType value, int ver)
        {
            // Version 0 stores network types offset by one from the current enum: the value that
            // casts to AdHoc becomes Infrastructure and every other value is raised by one.
            // Version 1 and any other version cast directly.
            switch (ver)
            {
                case 0:
                {
                    var newValue = (AccessPointType)(int)value;
                    return (AccessPointType)(AccessPointType.AdHoc == newValue ? AccessPointType.Infrastructure : newValue + 1);
                }
                case 1:
                default:
                {
                    return (AccessPointType)value;
                }
            }
        }

        /// <summary>
        /// Converts an item to higher version.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="ver">Current version</param>
        /// <returns>Value in latest version</returns>
        private PhyType Convert(Types.PhyType value, int ver)
        {
            // Version 0 stores a PHY type as a bit position, turned into a flag as 2 to that
            // power: 3 gives 8. Position 6 gives 64, which maps to Unknown. Other versions cast
            // directly.
            switch (ver)
            {
                case 0:
                {
                    var newValue = (int)Math.Pow(2, (int)value);
                    return (PhyType)(64 == newValue ? PhyType.Unknown : (PhyType)newValue);
                }
                case 1:
                default:
                {
                    return (PhyType)value;
                }
            }
        }

        /// <summary>
        /// Converts an item to higher version.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="ver">Current version</param>
        /// <returns>Value in latest version</returns>
        private LorlaTo.Base.Enums.SecurityType Convert(SecurityType value, int ver)
        {
            // The two tables order the WPA codes differently: code 3 is Wpa2Enterprise in version
            // 0 but WpaEnterprise in version 1, and codes 4, 5 and 6 also differ. Codes outside a
            // table give Unknown, and every version other than 0 uses the version 1 table.
            switch (ver)
            {
                case 0:
                {
                    switch ((int)value)
                    {
                        case 0: return LorlaTo.Base.Enums.SecurityType.Open;
                        case 1: return LorlaTo.Base.Enums.SecurityType.Wep;
                        case 2: return LorlaTo.Base.Enums.SecurityType.Wpa2Personal;
                        case 3: return LorlaTo.Base.Enums.SecurityType.Wpa2Enterprise;
                        case 4: return LorlaTo.Base.Enums.SecurityType.WpaEnterprise;
                        case 5: return LorlaTo.Base.Enums.SecurityType.WpaPersonal;
                        case 6: return LorlaTo.Base.Enums.SecurityType.WpaEnterprise;
                        default: return LorlaTo.Base.Enums.SecurityType.Unknown;
                    }
                }
                case 1:
                default:
                {
                    switch ((int)value)
                    {
                        case 0: return LorlaTo.Base.Enums.SecurityType.Open;
                        case 1: return LorlaTo.Base.Enums.SecurityType.Wep;
                        case 2: return LorlaTo.Base.Enums.SecurityType.Wpa2Personal;
                        case 3: return LorlaTo.Base.Enums.SecurityType.WpaEnterprise;
                        case 4: return LorlaTo.Base.Enums.SecurityType.Wpa2Enterprise;
                        case 5: return LorlaTo.Base.Enums.SecurityType.WpaEnterprise;
                        case 6: return LorlaTo.Base.Enums.SecurityType.WpaPersonal;
                        case 7: return LorlaTo.Base.Enums.SecurityType.Unknown;
                        default: return LorlaTo.Base.Enums.SecurityType.Unknown;
                    }
                }
            }
        }

        /// <summary>
        /// Support of legacy projects that named with namespace "LorlaTo".
        /// Binds only the types a legacy project holds.
        /// </summary>
        private class TypeBinder : SerializationBinder
        {
            /// <summary>
            /// Matches a legacy assembly display name with any version, culture and public key
            /// token, so every build of those assemblies is recognized.
            /// </summary>
            private string m_Pattern;
            /// <summary>
            /// Legacy full type names mapped to the local Types classes; replacement is plain
            /// substring, so the nested enum entries of the network class sit ahead of the class
            /// itself, whose name is their prefix.
            /// </summary>
            private Dictionary<string, string> m_TypeNamesDictionary;
            private HashSet<Type> m_Types;
            public TypeBinder()
            {
                m_Pattern = @"(LorlaTo|LorlaTo\(Beta\)|HiveRadarWSS|HiveRadarWSS_Beta), Version=[^,]+, Culture=[^,]+, PublicKeyToken=[^\]]+";
                m_TypeNamesDictionary = new Dictionary<string, string>()
                {
                    // Project formatter
                    { "LorlaTo.Survey.Project", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Project" },
                    { "LorlaTo.Core.Survey.Legacy.Project", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Project" },
                    { "LorlaTo.Survey.Zone", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Zone" },
                    { "LorlaTo.Core.Survey.Legacy.Zone", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Zone" },
                    { "LorlaTo.SurveyData", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Snapshot" },
                    { "LorlaTo.Core.Survey.Legacy.Snapshot", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Snapshot" },
                    { "LorlaTo.PointNS", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Vertex" },
                    { "LorlaTo.DataPoint", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Vertex" },
                    { "LorlaTo.Survey.DataPoint", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Vertex" },
                    { "LorlaTo.Survey.II.Vertex", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Vertex" },
                    { "LorlaTo.Core.Survey.Legacy.Vertex", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Vertex" },
                    { "LorlaTo.WlanScanResult", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Result" },
                    { "LorlaTo.Core.Survey.Legacy.Result", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Result" },
                    { "LorlaTo.WlanNetwork+PHYMode", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.PhyType" },
                    { "LorlaTo.Core.Survey.Legacy.PhyType", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.PhyType" },
                    { "LorlaTo.WlanNetwork+SecurityMode", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.SecurityType" },
                    { "LorlaTo.Core.Survey.Legacy.SecurityType", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.SecurityType" },
                    { "LorlaTo.WlanNetwork+NetworkType", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.NetworkType" },
                    { "LorlaTo.Core.Survey.Legacy.NetworkType", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.NetworkType" },
                    { "LorlaTo.WlanNetwork", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Network" },
                    { "LorlaTo.Core.Survey.Legacy.Network", "LorlaTo.Infrastructure.LegacyProjectFormat.Types.Network" },
                };
                // Allow list checked after a type resolves: the legacy types, the generic
                // collections and key-value pairs built from them, the runtime type of the default
                // string comparer that serialized dictionaries carry, and the drawing types for
                // map images and AP positions.
                m_Types = new HashSet<Type>()
                {
                    typeof(Types.Project), typeof(Types.Zone), typeof(Types.Snapshot), typeof(Types.Vertex), typeof(Types.Result),
                    typeof(Network), typeof(Types.PhyType), typeof(SecurityType), typeof(Types.NetworkType),
                    typeof(List<Types.Zone>), typeof(List<Types.Snapshot>), typeof(List<List<Types.Vertex>>), typeof(List<Types.Vertex>),
                    typeof(List<Network>), typeof(List<Types.PhyType>), typeof(List<string>),
                    typeof(Dictionary<string, string>), typeof(Dictionary<string, List<string>>), typeof(Dictionary<string, System.Drawing.PointF>),
                    typeof(KeyValuePair<string, string>), typeof(KeyValuePair<string, List<string>>), typeof(KeyValuePair<string, System.Drawing.PointF>),
                    EqualityComparer<string>.Default.GetType(),
                    typeof(System.Drawing.Bitmap), typeof(Metafile), typeof(System.Drawing.PointF), typeof(string), typeof(DateTime)
                };
            }

            /// <summary>
            /// Legacy assembly names are replaced by this assembly's full name in both strings; the
            /// type string is included because generic arguments carry assembly names inside it.
            /// Then legacy type names are swapped for local ones.
            /// </summary>
            public override Type BindToType(string asm, string type)
            {
                if (null != asm && null != type)
                {
                    var asmAssembly = Assembly.GetExecutingAssembly();
                    asm = Regex.Replace(asm, m_Pattern, asmAssembly.FullName);
                    type = Regex.Replace(type, m_Pattern, asmAssembly.FullName);

                    foreach(var pair in m_TypeNamesDictionary)
                    {
                        type = type.Replace(pair.Key, pair.Value);
                    }
                }

                // The rewritten type is resolved against the rewritten assembly; for an array the
                // element type is what gets checked.
                var result = Type.GetType(type + ", " + asm);
                var element = true == result?.IsArray ? result.GetElementType() : result;
                // A type that does not resolve, or is neither primitive nor in the allow list,
                // throws SerializationException, which Deserialize turns into null, so a stream
                // naming any other type fails the whole import.
                if (null == element || (false == element.IsPrimitive && false == m_Types.Contains(element)))
                {
                    throw new SerializationException($"The type {type} is not a type of a legacy project.");
                }

                return result;
            }
        }
        #endregion

        #region IExporter

        /// <summary>
        /// Exports a project to a file.
        /// </summary>
        /// <param name="project">Project</param>
        /// <param name="filepath">Path to file</param>
        /// <param name="token">Token</param>
        public void ExportProject(ProjectBase project, string filepath, CancellationToken? token)
        {
            // Arguments are checked as on import: a null project or null path throws
            // ParameterException.
            if (null == project)
            {
                throw new ParameterException(nameof(project), project);
            }

            if(null == filepath)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }
        }
        #endregion

        #region IRepository

        /// <summary>
        /// Renames a project at the path.
        /// </summary>
        /// <param name="origin">Origin path of project</param>
        /// <param name="target">Target path of project</param>
        /// <param name="oldName">Old name of project</param>
        /// <param name="newName">New name of project</param>
        /// <param name="time">New time of project</param>
        /// <param name="guid">New GUID of project</param>
        /// <param name="token"> Token</param>
        public void RenameProject(string origin, string target, string oldName, string newName, DateTime time, Guid guid, CancellationToken token)
        {
        }

        #endregion
    }
}
