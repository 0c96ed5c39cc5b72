/*
 * Carries the outcome of an update check through the later steps: no package, a package available,
 * or a package downloaded and verified to a local file. UpdateManagement.CheckForUpdates creates
 * it, Download sets the file path through the internal setter once verification passes, and
 * Install and RemoveDownloaded accept it only when that path is set. The package is fixed at
 * construction, while the path can be set afterwards.
 */
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Installation
{
    /// <summary>
    /// Represents the current status of checking for updates.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class UpdateStatus
    {
        /// <summary>
        /// Null only in a status made by the parameterless constructor, since the other constructor
        /// rejects a null package.
        /// </summary>
        private readonly Package m_AvailablePackage;
        /// <summary>
        /// Changed only by code in this assembly; a non-null value marks the package as downloaded
        /// and verified.
        /// </summary>
        private string m_PackageFilePath;



        /// <summary>
        /// Gets whether the package is available for download and update.
        /// </summary>
        public bool IsPackageAvailable
        {
            get => m_AvailablePackage != null;
        }

        /// <summary>
        /// Gets whether the package was downloaded and verified.
        /// </summary>
        public bool IsPackageDownloaded
        {
            // Depends only on the path, not on the package.
            get => m_PackageFilePath != null;
        }



        /// <summary>
        /// Gets a <see cref="Package"/> that is available for download and update.
        /// </summary>
        public Package AvailablePackage { get => m_AvailablePackage; }

        /// <summary>
        /// Gets or sets a path to the package that was downloaded and verified.
        /// </summary>
        internal string PackageFilePath { get => m_PackageFilePath; set => m_PackageFilePath = value; }



        /// <summary>
        /// Create an instance of <see cref="UpdateStatus"/>
        /// that represents the current status of checking for updates.
        /// </summary>
        public UpdateStatus()
        {
            m_AvailablePackage = null;
            m_PackageFilePath = null;
        }

        /// <summary>
        /// Create an instance of <see cref="UpdateStatus"/>
        /// that represents the current status of checking for updates.
        /// </summary>
        /// <param name="package">
        /// <see cref="Package"/> that is available for download and update.
        /// </param>
        /// <param name="filepath">
        /// Path to the package that was downloaded and verified. Or <b>null</b> if not downloaded.
        /// </param>
        public UpdateStatus(Package package, string filepath = null)
        {
            // A null package throws, so every status built here reports IsPackageAvailable as
            // true.
            if (package == null)
                throw new ParameterException(nameof(package), package);


            m_AvailablePackage = package;
            // A null filepath gives an available but not yet downloaded status.
            m_PackageFilePath = filepath;
        }




        /// <summary>
        /// Gets string used by Debugger visualizer to represent an instance of this class.
        /// </summary>
        /// <returns>
        /// Debugger visualizer string for an instance of this class.
        /// </returns>
        // ReSharper disable once UnusedMember.Local
        private string GetDebuggerDisplay()
        {
            // The debugger view shows the availability flag and the package.
            return (string)DebuggerDisplayHelper.GetDebugName(this)
                    .AndNamed(
                        nameof(IsPackageAvailable),
                        m_AvailablePackage != null,
                        false,
                        true)
                    .AndNamed(
                        nameof(AvailablePackage),
                        m_AvailablePackage,
                        false,
                        m_AvailablePackage != null);
        }
    }
}
