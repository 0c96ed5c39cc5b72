using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Infrastructure.JsonServices.Data;
using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.JsonServices
{
    /// <summary>
    /// Encodes one antenna as an AntennaModelJSON object (projects and router presets keep it so),
    /// and lists of antennas as an array of AntennaVendorJSON, the models grouped by vendor: the
    /// antenna files the program exports and imports through the antenna parser.
    /// </summary>
    public class JsonAntennaFormatter : IAntennaFormatter
    {
        /// <summary>
        /// Null or empty text gives null: a band with a default antenna keeps no encoded one.
        /// </summary>
        public Antenna Decode(string encoded)
        {
            return string.IsNullOrEmpty(encoded) ? null : ToAntenna(JsonConvert.DeserializeObject<AntennaModelJSON>(encoded), null);
        }

        public IEnumerable<Antenna> DecodeMany(string encoded)
        {
            return JsonConvert.DeserializeObject<AntennaVendorJSON[]>(encoded)
                .SelectMany(v => (v.Model ?? new AntennaModelJSON[0]).Select(m => ToAntenna(m, v.Name)))
                .ToList();
        }

        public string Encode(Antenna antenna)
        {
            return JsonConvert.SerializeObject(ToJson(antenna, true));
        }

        public string EncodeMany(IEnumerable<Antenna> antennas)
        {
            return JsonConvert.SerializeObject(antennas
                .GroupBy(o => o.VendorName)
                .Select(g => new AntennaVendorJSON { Name = g.Key, Model = g.Select(o => ToJson(o, false)).ToArray() })
                .ToArray());
        }

        /// <summary>
        /// A model nested under a vendor takes the vendor's name.
        /// </summary>
        private static Antenna ToAntenna(AntennaModelJSON json, string vendor)
        {
            return json == null ? null : new Antenna
            {
                Name = json.Name,
                VendorName = vendor ?? json.Vendor,
                Horizontal = json.Horizontal,
                Vertical = json.Vertical,
                Gain = json.Gain
            };
        }

        private static AntennaModelJSON ToJson(Antenna antenna, bool serializeVendor)
        {
            return new AntennaModelJSON
            {
                Name = antenna.Name,
                Vendor = antenna.VendorName,
                Horizontal = antenna.Horizontal,
                Vertical = antenna.Vertical,
                Gain = antenna.Gain,
                SerializeVendor = serializeVendor
            };
        }
    }
}
