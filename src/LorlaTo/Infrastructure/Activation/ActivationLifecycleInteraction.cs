/*
 * Shows activation lifecycle alerts, such as grace period notices and subscription or demo errors,
 * by passing a DgBox view model to the alert function given at construction. The button the user
 * presses is ignored.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.UseCases.Activation;
using LorlaTo.ViewModels;
using System;

namespace LorlaTo.Infrastructure.Activation
{
    public sealed class ActivationLifecycleInteraction : IActivationLifecycleInteraction
    {
        private readonly Func<DgBoxViewModel, DgBoxButtonResult> m_Alert;
        #region Construction

        public ActivationLifecycleInteraction(Func<DgBoxViewModel, DgBoxButtonResult> alert)
        {
            if (alert == null)
                throw new ParameterException(nameof(alert), alert);

            m_Alert = alert;
        }

        #endregion

        public void HandleBadLocalTimeError()
        {
            m_Alert(DgBox.GetActBadLocalTimeErrorViewModel());
        }

        /// <summary>
        /// Picks the alert by days left: 1 or fewer (zero and negatives included) gives the day
        /// notice, 2 to 7 the week notice, and more than 7 the reactivation error. For example,
        /// days = 5 fails the first test and passes the second, so the week notice is shown.
        /// </summary>
        public void HandleGracePeriod(int days)
        {
            var viewModel = days <= 1
                ? DgBox.GetActGraceDayInfoViewModel()
                : days <= 7
                ? DgBox.GetActGraceWeekInfoViewModel()
                : DgBox.GetActNeedReactErrorViewModel();
            m_Alert(viewModel);
        }

        public void HandleSubscriptionNotStartedError(DateTime time)
        {
            m_Alert(DgBox.GetActSubNotStartedErrorViewModel(time));
        }

        public void HandleSubscriptionPausedError()
        {
            m_Alert(DgBox.GetActSubPausedErrorViewModel());
        }

        public void HandleSubscriptionPastDueError()
        {
            m_Alert(DgBox.GetActSubPastDueErrorViewModel());
        }

        public void HandleSubscriptionExpiredError()
        {
            m_Alert(DgBox.GetActSubExpiredErrorViewModel());
        }

        public void HandleDemoExpiredError()
        {
            m_Alert(DgBox.GetActDemoOverErrorViewModel());
        }
    }
}
