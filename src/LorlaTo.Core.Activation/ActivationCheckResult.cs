using System;

using BaseFramework.Exceptions;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Represents result of the license state check.
    /// </summary>
    public sealed class ActivationCheckResult
    {
        private readonly License m_License;
        private readonly DateTime m_AttemptTime;
        private readonly DateTime m_CompletionTime;
        private readonly Exception m_Error;
        private readonly ActivationResultCode? m_OnlineResult;

        /// <summary>
        /// Gets resulting license.
        /// </summary>
        public License License
        {
            get { return m_License; }
        }

        /// <summary>
        /// When the check was attempted, as UTC.
        /// </summary>
        public DateTime AttemptTime
        {
            get { return m_AttemptTime; }
        }

        /// <summary>
        /// When the check was completed, as UTC.
        /// </summary>
        public DateTime CompletionTime
        {
            get { return m_CompletionTime; }
        }

        /// <summary>
        /// Error of the current state check.
        /// </summary>
        public Exception Error
        {
            get { return m_Error; }
        }

        /// <summary>
        /// If the license state was successfully updated.
        /// </summary>
        public bool IsStateUpdated
        {
            get { return m_Error == null; }
        }

        /// <summary>
        /// Raw result received from the Activation Service, non-normalized direct activation result.
        /// </summary>
        public ActivationResultCode? OnlineResult
        {
            get { return m_OnlineResult; }
        }

        /// <summary>
        /// Determines whether license state is critical, and another check should be made after a short timeout.
        /// </summary>
        public bool IsRetryNeeded
        {
            get
            {
                // A failed check never asks for a quick retry: the previous license is kept and
                // only the regular schedule brings the next check.
                if (! IsStateUpdated)
                    return false;

                // Null covers both "no online result" and NotRequired, which the constructor
                // stores as null.
                switch (m_OnlineResult)
                {
                    // These codes are final answers from the service, and checking again soon
                    // would not change them. Any other code asks for another check after a short
                    // timeout.
                    case null:
                    case ActivationResultCode.Activated:
                    case ActivationResultCode.Oem:
                    case ActivationResultCode.BadKey:
                    case ActivationResultCode.MaxHids:
                    case ActivationResultCode.SubscriptionNotStarted:
                    case ActivationResultCode.SubscriptionPaused:
                    case ActivationResultCode.SubscriptionPastDue:
                    case ActivationResultCode.SubscriptionExpired:
                    case ActivationResultCode.Expired:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ActivationCheckResult(License license, DateTime attemptTime, DateTime completionTime, Exception error = null)
            : this(license, attemptTime, completionTime, error, null)
        {
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ActivationCheckResult(License license, DateTime attemptTime, DateTime completionTime, Exception error, ActivationResultCode? onlineResult)
        {
            m_License = license;
            m_AttemptTime = attemptTime;
            m_CompletionTime = completionTime;
            m_Error = error;
            // NotRequired is stored as null, so OnlineResult never holds NotRequired and
            // IsRetryNeeded treats it as "no online result". A null argument stays null.
            m_OnlineResult = onlineResult.GetValueOrDefault(ActivationResultCode.NotRequired) != ActivationResultCode.NotRequired ? onlineResult : default(ActivationResultCode?);
        }
    }
}
