using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Supplies wall materials, router vendors and models, and reads, writes and versions the
    /// parameter, material, router model and preset files as byte arrays.
    /// </summary>
    public interface IParametersProvider
    {
        /// <summary>
        /// All material dictionary.
        /// </summary>
        Dictionary<int, WallMaterial> WallMaterials { get; }

        /// <summary>
        /// All material dictionary, filled using a type.
        /// </summary>
        Dictionary<int, List<WallMaterial>> WallMaterialsByType { get; }

        /// <summary>
        /// Router vendors with their models.
        /// </summary>
        List<Vendor> Vendors { get; }

        /// <summary>
        /// Import parameters from memory of LorlaTo
        /// </summary>
        /// <param name="bytes">Bytes of irenderconfig.irc</param>
        /// <returns>Was deserialization successful</returns>
        bool DeserializeParameters(byte[] bytes);

        /// <summary>
        /// Import WallMaterials from memory of LorlaTo
        /// </summary>
        /// <param name="bytes">Bytes of materials.wme</param>
        Dictionary<int, List<WallMaterial>> DeserializeWallMaterials(byte[] bytes);

        /// <summary>
        /// Get default bytes of irenderconfig.irc from embedded resource
        /// </summary>
        /// <returns>Bytes of irenderconfig.irc</returns>
        byte[] GetDefaultParameters();

        /// <summary>
        /// Get default bytes of materials.wme from embedded resource
        /// </summary>
        /// <returns>Bytes of materials.wme</returns>
        byte[] GetDefaultWallMaterials();

        /// <summary>
        /// Get default bytes of sensors.xml from embedded resource
        /// </summary>
        /// <returns>Bytes of sensors.xml</returns>
        byte[] GetDefaultRouterModels();

        /// <summary>
        /// Import router models from memory of LorlaTo
        /// </summary>
        /// <param name="bytes">Bytes of sensors.xml</param>
        /// <returns>Deserialized vendors</returns>
        List<Vendor> DeserializeRouterModels(byte[] bytes);

        /// <summary>
        /// Try to get version from bytes. This version used for check new version of parameter file.
        /// </summary>
        /// <param name="bytes">Bytes of irenderconfig.irc</param>
        /// <returns>Version of file</returns>
        Version GetVersionFile(byte[] bytes);

        /// <summary>
        /// Try to get version and historical comments from bytes. This version used for check new version of parameter file.
        /// </summary>
        /// <param name="bytes">Bytes of irenderconfig.irc</param>
        /// <param name="whatsNew">Historical comments</param>
        /// <returns>Version of file</returns>
        Version GetVersionFile(byte[] bytes, out string whatsNew);

        /// <summary>
        /// Try to get version from bytes using the given attribute. This version used for check new version of parameter file.
        /// </summary>
        /// <param name="bytes">Bytes of irenderconfig.irc</param>
        /// <param name="name">Name of attribute to check</param>
        /// <param name="version">Version of file</param>
        bool TryGetVersionFileFromParameters(byte[] bytes, string name, out Version version);

        /// <summary>
        /// Try to get version from bytes. This version used for check new version of parameter file.
        /// </summary>
        /// <param name="bytes">Bytes of irenderconfig.irc</param>
        /// <param name="oldVersion">Old version</param>
        /// <returns>Is without confirmation update parameters</returns>
        bool GetWithoutConfirmationFromParameters(byte[] bytes, Version oldVersion);

        /// <summary>
        /// Reads router model presets from the bytes of a preset file into vendors.
        /// </summary>
        List<Vendor> DeserializeRouterModelPresets(byte[] bytes);

        /// <summary>
        /// Writes the current router model presets as bytes for a preset file.
        /// </summary>
        byte[] SerializeRouterModelPresets();

        /// <summary>
        /// Looks up a router model by id; returns false when no model has that id.
        /// </summary>
        bool TryGetRouterModel(int id, out RouterModel model);

        /// <summary>
        /// Import router model presets from memory of LorlaTo
        /// </summary>
        /// <param name="bytes">Bytes of preset file</param>
        /// <returns>deserialized data</returns>
        List<RouterModel> DeserializeImportedRouterModelPresets(byte[] bytes);

        /// <summary>
        /// Import wall material presets from memory of LorlaTo
        /// </summary>
        /// <param name="bytes">Bytes of preset file</param>
        /// <returns>deserialized data</returns>
        Dictionary<int, List<WallMaterial>> DeserializeWallMaterialPresets(byte[] bytes);

        /// <summary>
        /// Export wall material presets
        /// </summary>
        /// <returns>serialized data</returns>
        byte[] SerializeWallMaterialPresets();
    }
}
