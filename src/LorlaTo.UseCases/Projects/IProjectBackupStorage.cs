using JetBrains.Annotations;

namespace LorlaTo.UseCases.Projects
{
    /// <summary>
    /// IProjectBackupStorage
    /// </summary>
    public interface IProjectBackupStorage
    {
        /// <summary>
        /// Prepares backup directory
        /// </summary>
        /// <param name="filepath">Backup path</param>
        void PrepareDirectory([NotNull] string filepath);

        /// <summary>
        /// Checks if path exists
        /// </summary>
        /// <param name="filepath">Backup path</param>
        bool Exists([NotNull] string filepath);

        /// <summary>
        /// Deletes path
        /// </summary>
        /// <param name="filepath">Backup path</param>
        void Delete([NotNull] string filepath);
    }
}
