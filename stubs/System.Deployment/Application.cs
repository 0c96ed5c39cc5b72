// Stand-in for System.Deployment (ClickOnce), which Mono ships empty: only the members the installer
// uses, for its tests under Mono; the installer itself builds against the framework's.
using System;
using System.ComponentModel;

[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Deployment.Application
{
    /// <summary>
    /// ClickOnce, with only the members the installer uses. This machine has no ClickOnce, so the
    /// manager is refused as on any platform that doesn't support it.
    /// </summary>
    public class InPlaceHostingManager : IDisposable
    {
        public InPlaceHostingManager(Uri deploymentManifest, bool launchInHostProcess)
        {
            throw new PlatformNotSupportedException("ClickOnce is not supported on this platform.");
        }

        public event EventHandler<GetManifestCompletedEventArgs> GetManifestCompleted;
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
        public event EventHandler<DownloadApplicationCompletedEventArgs> DownloadApplicationCompleted;

        public void GetManifestAsync() { throw new PlatformNotSupportedException(); }
        public void AssertApplicationRequirements(bool grantApplicationTrust) { throw new PlatformNotSupportedException(); }
        public void DownloadApplicationAsync() { throw new PlatformNotSupportedException(); }
        public void CancelAsync() { throw new PlatformNotSupportedException(); }
        public void Dispose() { }
    }

    public enum DeploymentProgressState
    {
        DownloadingDeploymentInformation,
        DownloadingApplicationInformation,
        DownloadingApplicationFiles
    }

    public class DownloadProgressChangedEventArgs : ProgressChangedEventArgs
    {
        internal DownloadProgressChangedEventArgs() : base(0, null) { }
        public long BytesDownloaded { get; }
        public long TotalBytesToDownload { get; }
        public DeploymentProgressState State { get; }
    }

    public class GetManifestCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetManifestCompletedEventArgs() : base(null, false, null) { }
        public ApplicationIdentity ApplicationIdentity { get; }
        public Version Version { get; }
        public ActivationContext ActivationContext { get; }
    }

    public class DownloadApplicationCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal DownloadApplicationCompletedEventArgs() : base(null, false, null) { }
    }

    public class DeploymentException : SystemException { }

    public class DeploymentDownloadException : DeploymentException { }
}
