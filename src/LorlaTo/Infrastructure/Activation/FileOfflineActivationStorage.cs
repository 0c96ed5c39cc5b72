/*
 * Stores offline activation data on disk: the request is written as text, replacing any existing
 * file, and the response is read back as raw bytes.
 */
using LorlaTo.UseCases.Activation;
using System.IO;

namespace LorlaTo.Infrastructure.Activation
{
    public sealed class FileOfflineActivationStorage : IOfflineActivationStorage
    {
        public void WriteRequest(string filepath, string request)
        {
            File.WriteAllText(filepath, request);
        }

        public byte[] ReadResponse(string filepath)
        {
            return File.ReadAllBytes(filepath);
        }
    }
}
