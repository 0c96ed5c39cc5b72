using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Infrastructure.JsonServices.Data;
using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.JsonServices
{
    /// <summary>
    /// Reads the catalogue of parameter files (JsonVersions.json: an array of ParametersJsonFile),
    /// the router vendors and models (RouterModels.json: the versioned header, then "Vendors", an
    /// array of VendorJSON) and the router model presets (RouterModelPresets.json: an array of
    /// PresetRouterModelJSON). Modes are written as "a", "b", "g", "n", "ac", "ax", "be", security
    /// types as SecurityTypeHelpers encodes them and band types by their number.
    /// </summary>
    public class ParametersProvider : IParametersProvider
    {
        private static readonly Dictionary<string, PhyType> s_Modes = new Dictionary<string, PhyType>
        {
            { "a", PhyType.A_Ofdm },
            { "b", PhyType.B_HrDsss },
            { "g", PhyType.G_Erp },
            { "n", PhyType.N_Ht },
            { "ac", PhyType.Ac_Vht },
            { "ax", PhyType.Ax_He },
            { "be", PhyType.Be_Eht }
        };

        private readonly Version m_Version;
        private readonly List<Vendor> m_Vendors;

        public List<Vendor> Vendors => m_Vendors;

        public ParametersProvider(Version version)
        {
            if (version == null)
            {
                throw new ParameterException(nameof(version), version);
            }

            m_Version = version;
            m_Vendors = new List<Vendor>();
        }

        public bool DeserializeParameters(byte[] bytes)
        {
            return JsonFiles.Parse(bytes).ToObject<ParametersJsonFile[]>() != null;
        }

        public byte[] GetDefaultParameters()
        {
            return JsonFiles.ReadResource("JsonVersions.json");
        }

        public byte[] GetDefaultRouterModels()
        {
            return JsonFiles.ReadResource("RouterModels.json");
        }

        /// <summary>
        /// Replaces the vendors with those of the file, presets included.
        /// </summary>
        public List<Vendor> DeserializeRouterModels(byte[] bytes)
        {
            var vendors = new List<Vendor>();
            foreach (var json in JsonFiles.Parse(bytes, m_Version)["Vendors"].ToObject<VendorJSON[]>())
            {
                Mac.TryParse(json.BSSID, out var bssid);
                var vendor = new Vendor { Name = json.Name, Bssid = bssid };
                foreach (var model in json.Model ?? new RouterModelJSON[0])
                {
                    vendor.Models.Add(ToRouterModel(vendor, model));
                }

                vendors.Add(vendor);
            }

            m_Vendors.Clear();
            m_Vendors.AddRange(vendors);
            return m_Vendors;
        }

        public Version GetVersionFile(byte[] bytes)
        {
            return GetVersionFile(bytes, out _);
        }

        public Version GetVersionFile(byte[] bytes, out string whatsNew)
        {
            var root = JsonFiles.Parse(bytes);
            whatsNew = (string)root["WhatsNew"];
            return Version.Parse((string)root["JsonVersion"]);
        }

        /// <summary>
        /// False when the catalogue does not list the file or the file needs a newer program.
        /// </summary>
        public bool TryGetVersionFileFromParameters(byte[] bytes, string name, out Version version)
        {
            version = null;
            var file = JsonFiles.Parse(bytes).ToObject<ParametersJsonFile[]>().FirstOrDefault(o => o.Name == name);
            return file != null && Version.TryParse(file.JsonVersion, out version)
                && (!Version.TryParse(file.AppVersionRequired, out var required) || required <= m_Version);
        }

        public bool GetWithoutConfirmationFromParameters(byte[] bytes, Version oldVersion)
        {
            return Version.TryParse((string)JsonFiles.Parse(bytes)["WithoutConfirmation"], out var lowest) && lowest <= oldVersion;
        }

        /// <summary>
        /// Adds the presets to the vendors of their models.
        /// </summary>
        public List<Vendor> DeserializeRouterModelPresets(byte[] bytes)
        {
            foreach (var preset in DeserializeImportedRouterModelPresets(bytes))
            {
                preset.Parent.Models.Add(preset);
            }

            return m_Vendors;
        }

        /// <summary>
        /// Null when there are no presets: the presets file is then deleted, not written empty.
        /// </summary>
        public byte[] SerializeRouterModelPresets()
        {
            var presets = m_Vendors.SelectMany(o => o.Models).Where(o => o.IsPreset).Select(o => new PresetRouterModelJSON
            {
                ModelId = o.Id,
                Name = o.Name,
                Bands = o.BandPresets?.Select(b => new PresetRouterModelBandJSON
                {
                    SSID = b.Ssid,
                    Type = (int)b.Type,
                    IsChecked = b.IsChecked,
                    Power = b.Power,
                    Mode = s_Modes.Where(m => b.PhyTypes.HasFlag(m.Value)).Select(m => m.Key).ToArray(),
                    Channel = b.Channel,
                    ChannelWidth = b.ChannelWidth,
                    ChannelCenter = b.ChannelCenter,
                    Security = b.Security.Encode(),
                    DirectionType = b.AntennaType,
                    DirectionAngle = (float)b.HorizontalAngle,
                    VerticalAngle = (float)b.VerticalAngle,
                    Antenna = b.Antenna == null ? null : JsonConvert.DeserializeObject<AntennaModelJSON>(b.Antenna)
                }).ToArray()
            }).ToArray();

            return presets.Length == 0 ? null : JsonFiles.Write(presets);
        }

        /// <summary>
        /// The first model of that id; a preset keeps the id of the model it was made from.
        /// </summary>
        public bool TryGetRouterModel(int id, out RouterModel model)
        {
            model = m_Vendors.SelectMany(o => o.Models).FirstOrDefault(o => o.Id == id);
            return model != null;
        }

        /// <summary>
        /// Each preset is a copy of its model with the band settings of the file, for the bands
        /// the model has; a preset whose model is not loaded is skipped.
        /// </summary>
        public List<RouterModel> DeserializeImportedRouterModelPresets(byte[] bytes)
        {
            var result = new List<RouterModel>();
            foreach (var json in JsonFiles.Parse(bytes).ToObject<PresetRouterModelJSON[]>())
            {
                if (TryGetRouterModel(json.ModelId, out var source))
                {
                    var preset = new RouterModel(source.Parent, source) { Name = json.Name, IsPreset = true, BandPresets = new List<RouterModelBandPreset>() };
                    foreach (var band in json.Bands ?? new PresetRouterModelBandJSON[0])
                    {
                        if (preset.Bands.TryGetValue((BandType)band.Type, out var modelBand))
                        {
                            SecurityTypeHelpers.TryParse(band.Security ?? string.Empty, out var security);
                            preset.BandPresets.Add(new RouterModelBandPreset(modelBand, (BandType)band.Type)
                            {
                                Ssid = band.SSID ?? string.Empty,
                                IsChecked = band.IsChecked,
                                Power = band.Power,
                                PhyTypes = ToPhyTypes(band.Mode),
                                Channel = band.Channel,
                                ChannelWidth = band.ChannelWidth,
                                ChannelCenter = band.ChannelCenter,
                                Security = security,
                                AntennaType = band.DirectionType,
                                HorizontalAngle = band.DirectionAngle,
                                VerticalAngle = band.VerticalAngle,
                                Antenna = band.Antenna == null ? null : JsonConvert.SerializeObject(band.Antenna)
                            });
                        }
                    }

                    result.Add(preset);
                }
            }

            return result;
        }

        private static RouterModel ToRouterModel(Vendor vendor, RouterModelJSON json)
        {
            var model = new RouterModel(vendor) { Id = json.Id, Name = json.Name, Power = json.Power };
            foreach (var security in json.Security ?? new string[0])
            {
                SecurityTypeHelpers.TryParse(security, out var type);
                model.Security.Add(type);
            }

            foreach (var band in json.Band ?? new Dictionary<int, RouterModelBandJSON>())
            {
                model.Bands.Add((BandType)band.Key, new RouterModelBand(model, (BandType)band.Key) { PhyTypes = ToPhyTypes(band.Value.Mode), Channels = band.Value.Channel });
            }

            return model;
        }

        /// <summary>
        /// Unknown modes are left out.
        /// </summary>
        private static PhyType ToPhyTypes(string[] modes)
        {
            return (modes ?? new string[0]).Aggregate(PhyType.Unknown, (type, mode) => s_Modes.TryGetValue(mode, out var flag) ? type | flag : type);
        }
    }
}
