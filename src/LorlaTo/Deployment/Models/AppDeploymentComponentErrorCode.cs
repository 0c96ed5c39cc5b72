namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents AppDeploymentComponent prepare and deploy error codes.
    /// </summary>
    public enum AppDeploymentComponentErrorCode
    {
        /// <summary>
        /// Success.
        /// </summary>
        None = 0,

        /// <summary>
        /// Canceled.
        /// </summary>
        Cancel = 1,

        /// <summary>
        /// Caused due to asynchronous prepare or deploy method called in parallel in multi-thread environment.
        /// </summary>
        ParallelCall = 2,

        /// <summary>
        /// Unknown error.
        /// </summary>
        Unknown = 10,

        /// <summary>
        /// Caused due to platform name not actual.
        /// </summary>
        PlatformObsolete = 11,

        /// <summary>
        /// Caused due to downloaded files verification fail.
        /// </summary>
        VerificationFail = 12,

        /// <summary>
        /// Caused due to incorrect URI format.
        /// </summary>
        UriFormat = 13,

        /// <summary>
        /// Caused due to URI scheme not match.
        /// </summary>
        UriMismatch = 14,

        /// <summary>
        /// Caused due to manifest download fail.
        /// </summary>
        DownloadManifestFail = 15,

        /// <summary>
        /// Caused due to deployment files download fail.
        /// </summary>
        DownloadFilesFail = 16,

        /// <summary>
        /// Caused due to downloading time-out.
        /// </summary>
        DownloadOperationTimeout = 17,

        /// <summary>
        /// Caused due to security manager restrictions.
        /// </summary>
        AccessDenied = 18,
    }
}
