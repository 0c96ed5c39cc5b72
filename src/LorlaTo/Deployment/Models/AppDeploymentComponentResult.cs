using System;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represensts the <see langword="class"/> that hold informations of an <see cref="AppDeploymentComponent"/> method's result. This is a read-only <see langword="class"/>.
    /// </summary>
    public class AppDeploymentComponentResult : IAppDeploymentComponentResult
    {
        /// <summary>
        /// Gets the error code for an <see cref="AppDeploymentComponent"/> method.
        /// </summary>
        public AppDeploymentComponentErrorCode ErrorCode { get; }

        /// <summary>
        /// Gets the error exception object of the <see cref="ErrorCode"/>.
        /// </summary>
        /// <remarks>
        /// If there are no error exists for the <see cref="ErrorCode"/>, the value will be <see langword="null"/>.
        /// </remarks>
        public Exception Exception { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppDeploymentComponentResult"/> <see langword="class"/>.
        /// </summary>
        /// <param name="code">
        /// The state of the <see cref="AppDeploymentComponent"/> operation result.
        /// </param>
        /// <param name="exception">
        /// The exception(s) thrown during the operation. For <see langword="default"/>, it's value is <see langword="null"/>.
        /// </param>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">
        /// The <see langword="parameter"/> named <paramref name="code"/> is out of bounds.
        /// </exception>
        public AppDeploymentComponentResult(AppDeploymentComponentErrorCode code, Exception exception = null)
        {
            // Undefined codes are rejected, so ErrorCode is always a named member. Exception may
            // be null for any code, including failure codes.
            if (!Enum.IsDefined(typeof(AppDeploymentComponentErrorCode), code)) { throw new System.ComponentModel.InvalidEnumArgumentException("code", (int)code, typeof(AppDeploymentComponentErrorCode)); }

            ErrorCode = code;
            Exception = exception;
        }

        /// <summary>
        /// Converts the numeric value of the current <see cref="AppDeploymentComponentResult"/> <see langword="object"/> to its equivalent string representation.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents the state of this <see cref="AppDeploymentComponentResult"/> <see langword="object"/>.
        /// </returns>
        public override string ToString()
        {
            // Because the code is always defined, this returns the member name, for example
            // "Cancel", and never null.
            return Enum.GetName(typeof(AppDeploymentComponentErrorCode), ErrorCode);
        }
    }
}
