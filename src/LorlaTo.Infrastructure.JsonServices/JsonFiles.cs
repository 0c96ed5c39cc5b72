using System;
using System.IO;
using System.Text;
using BaseFramework.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LorlaTo.Infrastructure.JsonServices
{
    /// <summary>
    /// Reads and writes the planning parameter files. Their built-in copies are resources of this
    /// part (Json/). Besides the catalogue (JsonVersions.json) and the preset files, each file starts
    /// with the fields the catalogue lists for it, "JsonVersion" and "AppVersionRequired", then
    /// "WhatsNew" and "WithoutConfirmation" (the lowest version that takes it without a prompt).
    /// </summary>
    internal static class JsonFiles
    {
        public static byte[] ReadResource(string name)
        {
            using (var input = typeof(JsonFiles).Assembly.GetManifestResourceStream("LorlaTo.Infrastructure.JsonServices.Json." + name))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        public static JToken Parse(byte[] bytes)
        {
            // The stream reader skips a byte order mark, which the JSON reader would not.
            using (var reader = new JsonTextReader(new StreamReader(new MemoryStream(bytes))))
            {
                return JToken.ReadFrom(reader);
            }
        }

        /// <summary>
        /// A file that needs a newer program than the given version is refused.
        /// </summary>
        public static JToken Parse(byte[] bytes, Version version)
        {
            var root = Parse(bytes);
            if (Version.TryParse((string)root["AppVersionRequired"], out var required) && version < required)
            {
                throw new ParameterException(nameof(bytes), required);
            }

            return root;
        }

        public static byte[] Write(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Formatting.Indented));
        }
    }
}
