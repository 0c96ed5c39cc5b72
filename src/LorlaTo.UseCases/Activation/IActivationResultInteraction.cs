using System;
using JetBrains.Annotations;
using LorlaTo.Base.Enums;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IActivationResultInteraction
    /// </summary>
    public interface IActivationResultInteraction
    {
        /// <summary>
        /// Handles activation success
        /// </summary>
        /// <param name="licenseType">Obtained license type</param>
        void HandleSuccess(LicenseType licenseType);

        /// <summary>
        /// Handles max HIDs error
        /// </summary>
        void HandleMaxHidsError();

        /// <summary>
        /// Handles subscription has not started yet error
        /// </summary>
        /// <param name="time">Value of subscription start time property</param>
        void HandleSubscriptionNotStartedError(DateTime time);

        /// <summary>
        /// Handles subscription paused error
        /// </summary>
        void HandleSubscriptionPausedError();

        /// <summary>
        /// Handles subscription past due error
        /// </summary>
        void HandleSubscriptionPastDueError();

        /// <summary>
        /// Handles subscription expired error
        /// </summary>
        void HandleSubscriptionExpiredError();

        /// <summary>
        /// Handles other problem
        /// </summary>
        void HandleOtherError();
    }
}
