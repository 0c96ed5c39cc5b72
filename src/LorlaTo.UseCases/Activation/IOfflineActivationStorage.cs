using JetBrains.Annotations;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IOfflineActivationStorage
    /// </summary>
    public interface IOfflineActivationStorage
    {
        /// <summary>
        /// Writes request
        /// </summary>
        /// <param name="filepath">Path of the file to save request to</param>
        /// <param name="request">Request data</param>
        void WriteRequest([NotNull] string filepath, [NotNull] string request);

        /// <summary>
        /// Reads response
        /// </summary>
        /// <param name="filepath">Path of the file to read response from</param>
        [ItemNotNull]
        byte[] ReadResponse([NotNull] string filepath);
    }
}
