using System;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Describes an operation result (preparation or deployment).
    /// </summary>
    public interface IAppDeploymentComponentResult
    {
        /// <summary>
        /// Gets an operation error code.
        /// </summary>
        AppDeploymentComponentErrorCode ErrorCode { get; }

        /// <summary>
        /// Gets an operation error exception.
        /// </summary>
        Exception Exception { get; }
    }
}
