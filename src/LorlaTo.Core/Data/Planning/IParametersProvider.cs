/*
 * Declares work on byte-array payloads: turning parameters, router models and presets into Vendor
 * or RouterModel lists, and serialising presets back to bytes. It also supplies default payloads
 * and reads a Version from bytes, optionally with whatsNew text. RouterModel lookup by integer id
 * uses the Try pattern, and the current Vendors list is exposed.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Planning
{
    public interface IParametersProvider
    {
        List<Vendor> Vendors { get; }
        bool DeserializeParameters(byte[] bytes);
        byte[] GetDefaultParameters();
        byte[] GetDefaultRouterModels();
        List<Vendor> DeserializeRouterModels(byte[] bytes);
        Version GetVersionFile(byte[] bytes);
        Version GetVersionFile(byte[] bytes, out string whatsNew);
        bool TryGetVersionFileFromParameters(byte[] bytes, string name, out Version version);
        bool GetWithoutConfirmationFromParameters(byte[] bytes, Version oldVersion);
        List<Vendor> DeserializeRouterModelPresets(byte[] bytes);
        byte[] SerializeRouterModelPresets();
        bool TryGetRouterModel(int id, out RouterModel model);
        List<RouterModel> DeserializeImportedRouterModelPresets(byte[] bytes);
    }
}
