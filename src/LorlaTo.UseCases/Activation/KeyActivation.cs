/*
 * Runs online activation of a key and reports the outcome to the user through the interaction
 * layer. The engine is asked to activate, and its result code is mapped to one interaction
 * handler. A NoResponse result lets the user retry, which repeats the whole round trip, or choose
 * offline mode. The reset key skips tracking and error handling entirely: the about dialog opens
 * and the call counts as a success, whatever code the engine returned.
 */
using System;
using System.Threading.Tasks;
using BaseFramework.Exceptions;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// KeyActivation
    /// </summary>
    public sealed class KeyActivation : IKeyActivation
    {
        [NotNull]
        private readonly IKeyActivationEngine m_Engine;

        [NotNull]
        private readonly IKeyActivationInteraction m_Interaction;

        /// <summary>
        /// Both dependencies are checked before any field is set, so a null argument throws
        /// ParameterException and no half-built instance exists.
        /// </summary>
        public KeyActivation([NotNull] IKeyActivationEngine engine, [NotNull] IKeyActivationInteraction interaction)
        {
            if (engine == null)
            {
                throw new ParameterException("engine", engine);
            }

            if (interaction == null)
            {
                throw new ParameterException("interaction", interaction);
            }

            m_Engine = engine;
            m_Interaction = interaction;
        }

        /// <summary>
        /// Returns true when the engine reports Activated or the key is the reset key. If offline
        /// mode was chosen, the offline dialog's return value replaces that result.
        /// </summary>
        public async Task<bool> Activate(Key key)
        {
            var success = false;
            var offline = false;

            bool retry;
            // Each pass clears retry first, so only a NoResponse whose handler sets retry causes
            // another round trip.
            do
            {
                retry = false;
                var result = await m_Engine.ActivateUsingKey(key);
                // The reset key is compared only after the engine has already processed it, so
                // activation is attempted for the reset key as well.
                if (key != m_Engine.ResetKey)
                {
                    // This runs on every pass, so a retry after NoResponse is tracked once per
                    // attempt. For example, a failed attempt followed by a successful one tracks
                    // false and then true.
                    m_Interaction.TrackResult(result == ActivationResultCode.Activated);

                    switch (result)
                    {
                        case ActivationResultCode.Activated:
                        {
                            m_Interaction.HandleSuccess(m_Engine.License.CurrentLicenseType);
                            success = true;
                            break;
                        }

                        case ActivationResultCode.MaxHids:
                        {
                            m_Interaction.HandleMaxHidsError();
                            break;
                        }

                        case ActivationResultCode.NoResponse:
                        {
                            // This is the only place retry and offline are set. Retry is cleared
                            // at the top of each pass, so the loop continues only when this
                            // handler asks for it.
                            m_Interaction.HandleNoInternetError(out retry, out offline);
                            break;
                        }

                        case ActivationResultCode.SubscriptionNotStarted:
                        {
                            // The start time comes from the engine's license after the attempt, so
                            // it reflects whatever that attempt loaded.
                            m_Interaction.HandleSubscriptionNotStartedError(m_Engine.License.Info.SubscriptionStartTime);
                            break;
                        }

                        case ActivationResultCode.SubscriptionPaused:
                        {
                            m_Interaction.HandleSubscriptionPausedError();
                            break;
                        }

                        case ActivationResultCode.SubscriptionPastDue:
                        {
                            m_Interaction.HandleSubscriptionPastDueError();
                            break;
                        }

                        case ActivationResultCode.SubscriptionExpired:
                        {
                            m_Interaction.HandleSubscriptionExpiredError();
                            break;
                        }

                        default:
                        {
                            m_Interaction.HandleOtherError();
                            break;
                        }
                    }
                }
                else
                {
                    m_Interaction.OpenAbout(m_Engine.License);
                    success = true;
                }
            }
            while (retry);

            // The offline dialog opens only after the loop ends, so it never runs between retries.
            if (offline)
            {
                success = m_Interaction.OpenOffline(key);
            }

            return success;
        }
    }
}
