using System;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents AppDeploymentComponent state.
    /// </summary>
    [Flags]
    public enum AppDeploymentComponentState
    {
        /// <summary>
        /// Represents initialized state.
        /// </summary>
        Initialized = 0,

        /// <summary>
        /// Representd successfully prepared state.
        /// </summary>
        Prepared = 1,

        /// <summary>
        /// Represents successfully deployed state.
        /// </summary>
        Deployed = 3,
    }
}
