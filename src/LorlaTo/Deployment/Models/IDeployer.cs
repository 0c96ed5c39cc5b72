using System;
using System.Deployment.Application;
using System.Threading.Tasks;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Describes deployment service.
    /// </summary>
    public interface IDeployer
    {
        /// <summary>
        /// Raised when PrepareAsync()/DeployAsync() method called.
        /// </summary>
        event EventHandler Started;

        /// <summary>
        /// Raised when preparation or deployment progress changed.
        /// </summary>
        event EventHandler<DownloadProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Gets the current state.
        /// </summary>
        AppDeploymentComponentState State { get; }

        /// <summary>
        /// Gets the newer version.
        /// </summary>
        Version AvailableVersion { get; }

        /// <summary>
        /// Determines whether it is possible to send a crash report.
        /// </summary>
        bool CanReport { get; }

        /// <summary>
        /// Asynchronously prepare to deploy.
        /// </summary>
        Task<AppDeploymentComponentErrorCode> PrepareAsync();

        /// <summary>
        /// Asynchronously deploy to a directory on a computer.
        /// </summary>
        Task<AppDeploymentComponentErrorCode> DeployAsync();

        /// <summary>
        /// Stops any asynchronous deployment operations that aren't yet complete.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Launch an application.
        /// </summary>
        void Launch();

        /// <summary>
        /// Initiate the operation of sending a crash report.
        /// </summary>
        Task ReportAsync();
    }
}
