using System;
using JetBrains.Annotations;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IActivationLifecycleInteraction
    /// </summary>
    public interface IActivationLifecycleInteraction
    {
        /// <summary>
        /// Handles bad local time error
        /// </summary>
        void HandleBadLocalTimeError();

        /// <summary>
        /// Handles grace period (entered online)
        /// </summary>
        /// <param name="days">Subscription is paid in advance to this number of days</param>
        void HandleGracePeriod(int days);

        /// <summary>
        /// Handles subscription not started error
        /// </summary>
        /// <param name="time">Time when subscription started</param>
        void HandleSubscriptionNotStartedError(DateTime time);

        /// <summary>
        /// Handles subscription is paused error
        /// </summary>
        void HandleSubscriptionPausedError();

        /// <summary>
        /// Handles subscription is past due error
        /// </summary>
        void HandleSubscriptionPastDueError();

        /// <summary>
        /// Handles subscription expired error
        /// </summary>
        void HandleSubscriptionExpiredError();

        /// <summary>
        /// Handles demo expired error
        /// </summary>
        void HandleDemoExpiredError();
    }
}
