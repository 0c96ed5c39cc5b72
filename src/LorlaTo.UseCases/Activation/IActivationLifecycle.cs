using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// IActivationLifecycle
    /// </summary>
    public interface IActivationLifecycle
    {
        /// <summary>
        /// Gets the license
        /// </summary>
        [NotNull]
        License License { get; }

        /// <summary>
        /// Gets value if promo discount is enabled
        /// </summary>
        bool IsPromoDiscountEnabled { get; }

        /// <summary>
        /// Gets value if reactivation is required
        /// </summary>
        bool IsReactivationNeeded { get; }

        /// <summary>
        /// Initializes lifecycle
        /// </summary>
        Task Initialize();

        /// <summary>
        /// Initializes promo discount state
        /// </summary>
        Task InitializePromoDiscount();

        /// <summary>
        /// Performs check against server
        /// </summary>
        /// <param name="force">Whether to force check</param>
        Task<ActivationCheckResult> Check(bool force = false);

        /// <summary>
        /// Gets last check result (null if there wasn't any yet)
        /// </summary>
        [CanBeNull]
        ActivationCheckResult LastCheckResult { get; }

        /// <summary>
        /// Gets next activation check delay
        /// </summary>
        TimeSpan NextCheckDelay { get; }

        /// <summary>
        /// Gets value indicating whether check is in progress
        /// </summary>
        bool IsCheckInProgress { get; }
    }
}
