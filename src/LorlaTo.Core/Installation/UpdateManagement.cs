using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Installation
{
    /// <summary>
    /// Provides Updates Management functionality for the LorlaTo product.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class UpdateManagement : Notifying, IDisposable
    {
        private const string DOWNLOADED_FILE_EXTENSION = "package";
        private const string INSTALLED_FILE_EXTENSION = "exe";

        private readonly Downloader m_Downloader;
        private readonly Uri m_Uri;
        private readonly string m_Product;
        private readonly Version m_Version;
        private readonly uint m_Channel;
        private readonly string m_WorkDirectory;
        private readonly string m_PemPublic;
        private readonly IDebug m_Debug;



        /// <summary>
        /// Occurs when the progress of downloading a package changes.
        /// </summary>
        public event Downloader.ProgressChangedEventHandler ProgressChanged
        {
            add
            {
                m_Downloader.ProgressChanged += value;
            }
            remove
            {
                m_Downloader.ProgressChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when downloading a package is completed.
        /// </summary>
        public event EventHandler Completed
        {
            add
            {
                m_Downloader.Completed += value;
            }
            remove
            {
                m_Downloader.Completed -= value;
            }
        }



        /// <summary>
        /// Create an instance of <see cref="UpdateManagement"/> class
        /// that provides functionality for checking updates from the update server
        /// and downloading available packages.
        /// </summary>
        /// <param name="uri">
        /// URL for checking for updates.
        /// </param>
        /// <param name="product">
        /// A product's name to check for updates.
        /// </param>
        /// <param name="version">
        /// A product's version to check for updates.
        /// </param>
        /// <param name="channel">
        /// An identifier of the release channel.
        /// </param>
        /// <param name="directory">
        /// Directory for downloaded packages. 
        /// </param>
        /// <param name="pemPublic">
        /// Public key used for verification a file digital sign.
        /// </param>
        /// <param name="debug">
        /// IDebug interface for debugging log.
        /// </param>
        public UpdateManagement(Uri uri, string product, Version version, uint channel, string directory, string pemPublic, IDebug debug = null)
        {
            if (uri == null)
                throw new ParameterException(nameof(uri), uri);

            if (product == null)
                throw new ParameterException(nameof(product), product);

            if (version == null)
                throw new ParameterException(nameof(version), version);

            if (directory == null)
                throw new ParameterException(nameof(directory), directory);

            if (pemPublic == null)
                throw new ParameterException(nameof(pemPublic), pemPublic);


            m_Downloader = new Downloader(debug);
            m_Uri = uri;
            m_Product = product;
            m_Version = version;
            m_Channel = channel;
            m_WorkDirectory = directory;
            m_PemPublic = pemPublic;
            m_Debug = debug;
        }



        /// <summary>
        /// Release resources that used by instance of <see cref="UpdateManagement"/>.
        /// </summary>
        public void Dispose() => m_Downloader.Dispose();



        /// <summary>
        /// Check for updates from update server for the product.
        /// </summary>
        /// <returns>
        /// Status of checking for updates.
        /// </returns>
        public UpdateStatus CheckForUpdates()
        {
            Package checkedPackage = null;
            try
            {
                m_Debug?.Log(ImportanceType.Verbose, "Try to check for updates.");

                var packages = Formatter.TryLoadManifest(m_Uri.ToString(), out var manifest) 
                    ? manifest.Packages
                        .Where(o => (
                            o.ProductName == m_Product &&
                            o.Channel == m_Channel &&
                            o.MinVersion <= m_Version &&
                            m_Version < o.TargetVersion
                        ))
                        .ToList()
                    : new List<Package>();

                var maxTarget = packages.Max(o => o.TargetVersion);
                var maxMin = packages.Where(o => o.TargetVersion == maxTarget).Max(o => o.MinVersion);

                checkedPackage = packages.Find(o => o.MinVersion == maxMin && o.TargetVersion == maxTarget);
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while checking for updates.");
                throw;
            }


            UpdateStatus status;
            if (checkedPackage != null)
            {
                if (TryGetDownloaded(checkedPackage, out var filepath))
                {
                    // update is downloaded
                    status = new UpdateStatus(checkedPackage, filepath);
                    m_Debug?.Log(ImportanceType.Verbose, $"Available update version: { status.AvailablePackage.TargetVersion }. Update already downloaded.");
                }
                else
                {
                    // update available
                    status = new UpdateStatus(checkedPackage);
                    m_Debug?.Log(ImportanceType.Verbose, $"Available update version: { status.AvailablePackage.TargetVersion }");
                }
            }
            else
            {
                // no updates
                status = new UpdateStatus();
                m_Debug?.Log(ImportanceType.Verbose, "No updates available.");
            }


            return status;
        }



        /// <summary>
        /// Download and verify a package for update from LorlaTo product.
        /// </summary>
        /// <param name="status">
        /// Current status of checking for updates.
        /// </param>
        /// <param name="token">
        /// <see cref="CancellationToken"/> for cancellation.
        /// </param>
        public void Download(UpdateStatus status, CancellationToken token)
        {
            if (status == null || !status.IsPackageAvailable)
                throw new ParameterException(nameof(status), status);


            try
            {
                Directory.CreateDirectory(m_WorkDirectory);
                // random file name for downloading in case only part of the product need update
                string filepath;
                do
                {
                    filepath = Path.Combine(m_WorkDirectory,
                                 GenerateDownloadedFileName(
                                     status.AvailablePackage.ProductName,
                                     status.AvailablePackage.TargetVersion,
                                    5) + "." + DOWNLOADED_FILE_EXTENSION);
                } while (File.Exists(filepath));

                m_Debug?.Log(ImportanceType.Verbose, "Try to download package to: " + filepath);
                m_Downloader.RunDownloadOperation(status.AvailablePackage.TargetUri, filepath, token);

                m_Debug?.Log(ImportanceType.Verbose, "Try to verify package from: " + filepath);
                if (VerifyDownloadedFile(status.AvailablePackage, filepath))
                {
                    status.PackageFilePath = filepath;
                    m_Debug?.Log(ImportanceType.Verbose, "The package was verified.");
                }
                else
                {
                    File.Delete(filepath);
                    m_Debug?.Log(ImportanceType.Verbose, "The package wasn't verified.");
                    m_Debug?.Log(ImportanceType.Verbose, "The downloaded package was deleted from: " + filepath);
                }
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while downloading package.");
                throw;
            }
        }



        /// <summary>
        /// Remove a downloaded package from working directory.
        /// </summary>
        /// <param name="status">
        /// Current status of checking for updates.
        /// </param>
        public void RemoveDownloaded(UpdateStatus status)
        {
            if (status == null || !status.IsPackageDownloaded)
                throw new ParameterException(nameof(status), status);


            try
            {
                if (File.Exists(status.PackageFilePath))
                {
                    File.Delete(status.PackageFilePath);
                    m_Debug?.Log(ImportanceType.Verbose, "The downloaded package was deleted from: " + status.PackageFilePath);
                }
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while deleting downloaded package.");
            }
        }





        /// <summary>
        /// Try to find a downloaded package for the specified product name and version
        /// in the working directory and verify it as downloaded.
        /// </summary>
        /// <param name="package">
        /// Package containing information about its product name and version.
        /// </param>
        /// <param name="filepath">
        /// If file checking was verified set <see cref="filepath"/> to path of the downloaded file.
        /// </param>
        /// <returns>
        /// True if package was found and verified; otherwise, return false.
        /// </returns>
        private bool TryGetDownloaded(Package package, out string filepath)
        {
            var filename = GenerateDownloadedFileName(package.ProductName, package.TargetVersion, 0);


            filepath = null;
            try
            {
                if (Directory.Exists(m_WorkDirectory))
                {
                    foreach (var file in Directory.EnumerateFiles(m_WorkDirectory, "*." + DOWNLOADED_FILE_EXTENSION, SearchOption.TopDirectoryOnly))
                    {
                        if (Path.GetFileNameWithoutExtension(file).StartsWith(filename) && VerifyDownloadedFile(package, file))
                        {
                            filepath = file;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while looking for downloaded packages.");
            }


            return filepath != null;
        }

        /// <summary>
        /// Verify a downloaded package for compliance with hash code.
        /// </summary>
        /// <param name="package">
        /// Package for downloading containing its digital sign.
        /// </param>
        /// <param name="filepath">
        /// Relative local path to the downloaded file.
        /// </param>
        /// <returns>
        /// True if verified; otherwise, return false.
        /// </returns>
        private bool VerifyDownloadedFile(Package package, string filepath)
        {
            var result = false;
            try
            {
                var thumbprint = GetThumbprintFromSignedFile(filepath);
                result = IsFileSignatureValid(filepath) && RsaKeyHelper.Verify(m_PemPublic, thumbprint, package.HashCode);
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while verifying a certificate thumbprint.");
            }


            return result;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WinTrustFileInfo
        {
            public uint cbStruct;
            [MarshalAs(UnmanagedType.LPWStr)] public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WinTrustData pWVTData);

        /// <summary>
        /// Verify the Authenticode signature of a file, including the integrity of its contents.
        /// </summary>
        internal static bool IsFileSignatureValid(string filepath)
        {
            var fileInfo = new WinTrustFileInfo { cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo)), pcwszFilePath = filepath };
            var pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            try
            {
                Marshal.StructureToPtr(fileInfo, pFile, false);
                // WTD_UI_NONE = 2, WTD_CHOICE_FILE = 1
                var data = new WinTrustData { cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustData)), dwUIChoice = 2, dwUnionChoice = 1, pFile = pFile };
                // WINTRUST_ACTION_GENERIC_VERIFY_V2
                return WinVerifyTrust(IntPtr.Zero, new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE"), ref data) == 0;
            }
            finally
            {
                Marshal.DestroyStructure(pFile, typeof(WinTrustFileInfo));
                Marshal.FreeHGlobal(pFile);
            }
        }



        /// <summary>
        /// Generate a downloaded package file name.
        /// </summary>
        /// <param name="name">
        /// A product's name.
        /// </param>
        /// <param name="ver">
        /// A product's version.
        /// </param>
        /// <param name="random">
        /// Random sequence number.
        /// </param>
        /// <returns>
        /// Generated downloaded package file name.
        /// </returns>
        private string GenerateDownloadedFileName(string name, Version ver, int random)
        {
            return $"Update_{ name }_{ ver.Major }_{ ver.Minor }_{ ver.Build }_{ ver.Revision }_{ Hashing.GetRandomString(random) }";
        }





        /// <summary>
        /// Start installation for specified status.
        /// </summary>
        /// <param name="status">
        /// Current status of checking for updates.
        /// </param>
        public void Install(UpdateStatus status)
        {
            if (status == null || !status.IsPackageDownloaded)
                throw new ParameterException(nameof(status), status);


            try
            {
                Directory.CreateDirectory(m_WorkDirectory);
                // random file name for installer in case only part of the product need update
                string filepath;
                do
                {
                    filepath = Path.Combine(m_WorkDirectory,
                                 GenerateInstalledFileName(
                                     status.AvailablePackage.ProductName,
                                     status.AvailablePackage.TargetVersion,
                                     5) + "." + INSTALLED_FILE_EXTENSION);
                } while (File.Exists(filepath));

                m_Debug?.Log(ImportanceType.Verbose, "Try to install package from: " + filepath);
                m_Debug?.Log(ImportanceType.Verbose, "Parameters for installation: " + status.AvailablePackage.InstallationParameters);
                File.Move(status.PackageFilePath, filepath);

                Process.Start(filepath, status.AvailablePackage.InstallationParameters);
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while installing package.");
                throw;
            }
        }



        /// <summary>
        /// Remove installed package from working directory.
        /// </summary>
        public void RemoveInstalled()
        {
            try
            {
                if (TryGetInstalled(out var filepath))
                {
                    File.Delete(filepath);
                    m_Debug?.Log(ImportanceType.Verbose, "The installed package was deleted from: " + filepath);
                }
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while deleting installed package.");
            }
        }





        /// <summary>
        /// Try to find an installed package for product specified in constructor
        /// in the working directory and verify it as installed.
        /// </summary>
        /// <param name="filepath">
        /// If file checking was verified set <see cref="filepath"/> to path of the downloaded file.
        /// </param>
        /// <returns>
        /// True if package was found and verified; otherwise, return false.
        /// </returns>
        private bool TryGetInstalled(out string filepath)
        {
            var filename = GenerateInstalledFileName(m_Product, m_Version, 0);


            filepath = null;
            try
            {
                if (Directory.Exists(m_WorkDirectory))
                {
                    foreach (var file in Directory.EnumerateFiles(m_WorkDirectory, "*." + INSTALLED_FILE_EXTENSION, SearchOption.TopDirectoryOnly))
                    {
                        if (Path.GetFileNameWithoutExtension(file).StartsWith(filename) && VerifyInstalledFile(file))
                        {
                            filepath = file;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Debug, e, "An error occurred while looking for installed packages.");
            }


            return filepath != null;
        }

        /// <summary>
        /// Verify an installed package for compliance with executing process.
        /// </summary>
        /// <param name="filepath">
        /// Relative local path to the installed file.
        /// </param>
        /// <returns>
        /// True if verified; otherwise, return false.
        /// </returns>
        private bool VerifyInstalledFile(string filepath)
        {
            return
                GetThumbprintFromSignedFile(filepath) ==
                GetThumbprintFromSignedFile(Assembly.GetEntryAssembly().Location);
        }



        /// <summary>
        /// Generate an installed package file name.
        /// </summary>
        /// <param name="name">
        /// A product's name.
        /// </param>
        /// <param name="ver">
        /// A product's version.
        /// </param>
        /// <param name="random">
        /// Random sequence number.
        /// </param>
        /// <returns>
        /// Generated installed package file name.
        /// </returns>
        private string GenerateInstalledFileName(string name, Version ver, int random)
        {
            return $"Install_{ name }_{ ver.Major }_{ ver.Minor }_{ ver.Build }_{ ver.Revision }_{ Hashing.GetRandomString(random) }";
        }





        /// <summary>
        /// Get a thumbprint from an x.509 certificate with private key for the installed file.
        /// </summary>
        /// <param name="filepath">
        /// Installed file containing a digital sign of x.509 certificate.
        /// </param>
        /// <returns>
        /// The SHA-1 thumbprint for the certificate.
        /// </returns>
        private string GetThumbprintFromSignedFile(string filepath)
        {
            var cert = new X509Certificate2(
                X509Certificate.CreateFromSignedFile(filepath));

            return cert.Thumbprint.ToUpper();
        }

        /// <summary>
        /// Get a sign from PEM private key for the specified thumbprint.
        /// </summary>
        /// <param name="pemFilepath">
        /// PEM key file path. It used for signing its SHA-1 thumbprint.
        /// </param>
        /// <param name="thumbprint">
        /// Certificate SHA-1 thumbprint that used for signing by PEM private key.
        /// </param>
        /// <returns>
        /// Signed bytes in string hex format.
        /// </returns>
        public string GetSignForThumbprint(string pemFilepath, string thumbprint)
        {
            if (pemFilepath == null)
                throw new ParameterException(nameof(pemFilepath), pemFilepath);

            if (thumbprint == null)
                throw new ParameterException(nameof(thumbprint), thumbprint);


            return RsaKeyHelper.Sign(File.ReadAllText(pemFilepath), thumbprint.ToUpper());
        }

        /// <summary>
        /// Get a sign from PEM private key for the specified certificate.
        /// </summary>
        /// <param name="pemFilepath">
        /// PEM key file path. It used for signing its SHA-1 thumbprint.
        /// </param>
        /// <param name="certFilepath">
        /// X509 certificate with private key file path. Used for getting its SHA-1 thumbprint to be signed by the PEM key.
        /// </param>
        /// <param name="certPassword">
        /// Password for X509 certificate with private key.
        /// </param>
        /// <returns>
        /// Signed bytes in string hex format.
        /// </returns>
        public string GetSignForCertificate(string pemFilepath, string certFilepath, string certPassword = null)
        {
            if (pemFilepath == null)
                throw new ParameterException(nameof(pemFilepath), pemFilepath);

            if (certFilepath == null)
                throw new ParameterException(nameof(certFilepath), certFilepath);


            var pem = File.ReadAllText(pemFilepath);
            var cert = certPassword != null
                ? new X509Certificate2(certFilepath, certPassword)
                : new X509Certificate2(certFilepath);


            return RsaKeyHelper.Sign(pem, cert.Thumbprint.ToUpper());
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
            return (string)DebuggerDisplayHelper.GetDebugName(this);
        }
    }
}
