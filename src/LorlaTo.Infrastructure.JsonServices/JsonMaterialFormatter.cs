using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using Newtonsoft.Json.Linq;

namespace LorlaTo.Infrastructure.JsonServices
{
    /// <summary>
    /// Reads the wall materials file (WallMaterials.json: the versioned header, then "Materials")
    /// and reads and writes the material presets file (WallMaterialPresets.json: an array of
    /// materials). A material is written as Id, Type, Name, Absorption and Reflection; Type lists
    /// the wall types it serves, numbered as MaterialManagement.GetMaterialType reads them.
    /// </summary>
    public class JsonMaterialFormatter : IMaterialFormatter
    {
        private readonly Version m_Version;

        public JsonMaterialFormatter(Version version)
        {
            if (version == null)
            {
                throw new ParameterException(nameof(version), version);
            }

            m_Version = version;
        }

        public byte[] ReadDefaultMaterialsBytes()
        {
            return JsonFiles.ReadResource("WallMaterials.json");
        }

        public List<Material> DeserializeMaterials(byte[] bytes)
        {
            return ReadMaterials(JsonFiles.Parse(bytes, m_Version)["Materials"], false);
        }

        /// <summary>
        /// Only the presets of the list are written.
        /// </summary>
        public byte[] SerializeMaterialPresets(IEnumerable<Material> materials)
        {
            return JsonFiles.Write(new JArray(materials.Where(o => o.IsPreset).Select(o => new JObject
            {
                ["Id"] = o.Id,
                ["Type"] = new JArray(Enumerable.Range(1, 5).Where(i => o.Type.HasFlag(MaterialManagement.GetMaterialType(i)))),
                ["Name"] = o.Name,
                ["Absorption"] = o.Absorption,
                ["Reflection"] = o.Reflection
            })));
        }

        public List<Material> DeserializeMaterialPresets(byte[] bytes)
        {
            return ReadMaterials(JsonFiles.Parse(bytes), true);
        }

        private static List<Material> ReadMaterials(JToken materials, bool isPreset)
        {
            return materials.Select(o => new Material(
                o["Type"].Values<int>().Aggregate(MaterialType.None, (type, i) => type | MaterialManagement.GetMaterialType(i)),
                (double)o["Absorption"],
                (double)o["Reflection"],
                (string)o["Name"],
                (int)o["Id"],
                isPreset)).ToList();
        }
    }
}
