using System;
using System.ComponentModel;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents the <see langword="static"/> class that provide extension <see langword="methods"/> for
    /// the <see cref="AppDeploymentComponentErrorCode"/> <see langword="enum"/>.
    /// </summary>
    public static class AppDeploymentComponentErrorCodeExtension
    {
        /// <summary>
        /// Checks whether the <see cref="AppDeploymentComponentErrorCode"/> value should be reported or not.
        /// </summary>
        /// <remarks>
        /// This is an extension method for the <see cref="AppDeploymentComponentErrorCode"/> <see langword="enum"/>.
        /// </remarks>
        /// <param name="code">
        /// Incoming <see cref="AppDeploymentComponentErrorCode"/> value.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the <paramref name="code"/> should be reported, otherwise <see langword="false"/>.
        /// </returns>
        /// <exception cref="InvalidEnumArgumentException">
        /// The <see langword="parameter"/> named <paramref name="code"/> is out of the <see langword="enum"/> value set.
        /// </exception>
        public static Boolean IsReportable(this AppDeploymentComponentErrorCode code)
        {
            // Undefined values, such as casts from arbitrary integers, throw here instead of
            // reaching the default branch, which would report them as true.
            if (!Enum.IsDefined(typeof(AppDeploymentComponentErrorCode), code)) { throw new InvalidEnumArgumentException("code", (int)code, typeof(AppDeploymentComponentErrorCode)); }

            switch (code)
            {
                // None, ParallelCall and Cancel are not failures to send: they mean success, an
                // overlapping call that was turned away, or a user action.
                case AppDeploymentComponentErrorCode.None:
                case AppDeploymentComponentErrorCode.ParallelCall:
                case AppDeploymentComponentErrorCode.Cancel:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Checks whether the <see cref="AppDeploymentComponentErrorCode"/> value can be mutable or not.
        /// </summary>
        /// <remarks>
        /// This is an extension method for the <see cref="AppDeploymentComponentErrorCode"/> <see langword="enum"/>.
        /// </remarks>
        /// <param name="code">
        /// Incoming <see cref="AppDeploymentComponentErrorCode"/> value.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the <paramref name="code"/> can be mutable, otherwise <see langword="false"/>.
        /// </returns>
        /// <exception cref="InvalidEnumArgumentException">
        /// The <see langword="parameter"/> named <paramref name="code"/> is out of the <see langword="enum"/> value set.
        /// </exception>
        /// <remarks>
        /// Deployment services may encounter different errors, which may change after repeatedly.
        /// </remarks>
        public static Boolean IsMutable(this AppDeploymentComponentErrorCode code)
        {
            // Undefined values throw for the same reason as in IsReportable, instead of falling
            // through to the default branch.
            if (!Enum.IsDefined(typeof(AppDeploymentComponentErrorCode), code)) { throw new InvalidEnumArgumentException("code", (int)code, typeof(AppDeploymentComponentErrorCode)); }

            switch (code)
            {
                // These codes are treated as fixed. Every other defined code returns true,
                // including None.
                case AppDeploymentComponentErrorCode.AccessDenied:
                case AppDeploymentComponentErrorCode.DownloadManifestFail:
                case AppDeploymentComponentErrorCode.UriMismatch:
                case AppDeploymentComponentErrorCode.Unknown:
                case AppDeploymentComponentErrorCode.DownloadOperationTimeout:
                    return false;

                default:
                    return true;
            }
        }
    }
}
