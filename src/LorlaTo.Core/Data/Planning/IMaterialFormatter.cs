/*
 * Converts Material lists and material presets to and from byte arrays, and supplies the default
 * material bytes.
 */
using System.Collections.Generic;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Planning
{
    public interface IMaterialFormatter
    {
        byte[] ReadDefaultMaterialsBytes();
        List<Material> DeserializeMaterials(byte[] bytes);
        byte[] SerializeMaterialPresets(IEnumerable<Material> materials);
        List<Material> DeserializeMaterialPresets(byte[] bytes);
    }
}
