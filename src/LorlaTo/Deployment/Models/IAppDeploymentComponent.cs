using System;
using System.Deployment.Application;
using System.Threading.Tasks;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Describes a ClickOnce deployment implementation.
    /// </summary>
    public interface IAppDeploymentComponent
    {
        /// <summary>
        /// Raised when preparation or deployment progress changed.
        /// </summary>
        event EventHandler<DownloadProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Gets the component state flags.
        /// </summary>
        AppDeploymentComponentState State { get; }

        /// <summary>
        /// Gets the available deployment version.
        /// </summary>
        Version AvailableVersion { get; }

        /// <summary>
        /// Asynchronous prepare for new version deploying.
        /// </summary>
        /// <param name="uri">Application deployment manifest path.</param>
        Task<IAppDeploymentComponentResult> PrepareAsync(Uri uri);

        /// <summary>
        /// Asynchronous deploy a new version after successful prepared.
        /// </summary>
        Task<IAppDeploymentComponentResult> DeployAsync();

        /// <summary>
        /// Cancel preparation or deployment actions.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Launch an application with specified arguments after successful deployment.
        /// </summary>
        /// <param name="args">Application arguments.</param>
        void Launch(params string[] args);
    }
}
