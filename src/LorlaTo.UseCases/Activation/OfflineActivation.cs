/*
 * Carries out file-based offline activation in two separate user-driven steps. SaveRequest asks
 * the user for a target file, gets a request string for the key from the engine, and writes it
 * through storage. ActivateUsingResponse asks for a response file, reads its bytes through
 * storage, and passes them to the engine. The engine's result code is then mapped to the shared
 * interaction handlers, the same way as online activation. If the user declines either file
 * selection, the step does nothing, and ActivateUsingResponse returns false.
 */
using System;
using System.Threading.Tasks;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using JetBrains.Annotations;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// OfflineActivation
    /// </summary>
    public sealed class OfflineActivation : IOfflineActivation
    {
        [NotNull]
        private readonly IOfflineActivationEngine m_Engine;

        [NotNull]
        private readonly IOfflineActivationInteraction m_Interaction;

        [NotNull]
        private readonly IOfflineActivationStorage m_Storage;

        /// <summary>
        /// Used for an Info trace before each engine call and for the Error log when saving a
        /// request fails.
        /// </summary>
        [NotNull]
        private readonly IDebug m_Debug;

        public OfflineActivation([NotNull] IOfflineActivationEngine engine
                               , [NotNull] IOfflineActivationInteraction interaction
                               , [NotNull] IOfflineActivationStorage storage
                               , [NotNull] IDebug debug)
        {
            if (engine == null)
            {
                throw new ParameterException("engine", engine);
            }

            if (interaction == null)
            {
                throw new ParameterException("interaction", interaction);
            }

            if (storage == null)
            {
                throw new ParameterException("storage", storage);
            }

            if (debug == null)
            {
                throw new ParameterException("debug", debug);
            }

            m_Engine = engine;
            m_Interaction = interaction;
            m_Storage = storage;
            m_Debug = debug;
        }

        /// <summary>
        /// The engine is only called after a file is chosen, so cancelling the dialog costs no
        /// request generation.
        /// </summary>
        public async Task SaveRequest(Key key)
        {
            if (m_Interaction.TrySelectRequestFile(out var filepath))
            {
                try
                {
                    // This message is logged before the engine call, so it appears even when
                    // GetRequest later throws.
                    m_Debug.Log(ImportanceType.Info, "OfflineActivation: Get request.");
                    var request = await m_Engine.GetRequest(key);
                    m_Storage.WriteRequest(filepath, request);
                }
                catch (Exception e)
                {
                    // Any exception from GetRequest or WriteRequest ends up here. It is logged and
                    // then reported to the user. The returned task still completes normally, so
                    // callers cannot tell success from failure.
                    m_Debug.Log(ImportanceType.Error, e);
                    m_Interaction.HandleSaveRequestError();
                }
            }
        }

        /// <summary>
        /// Returns true only for an Activated result. A declined selection and every error code
        /// return false.
        /// </summary>
        public async Task<bool> ActivateUsingResponse()
        {
            var success = false;

            if (m_Interaction.TrySelectResponseFile(out var filepath))
            {
                // This read sits outside any try block, so a failure to read the file is not
                // caught here and propagates to the caller.
                var response = m_Storage.ReadResponse(filepath);

                m_Debug.Log(ImportanceType.Info, "OfflineActivation: Activate using response.");
                var result = await m_Engine.ActivateUsingResponse(response);
                // There is no NoResponse branch here because no network retry applies offline;
                // unlisted codes fall to the generic error.
                switch (result)
                {
                    case ActivationResultCode.Activated:
                    {
                        // The license type is read from the engine after activation, so it reports
                        // the newly obtained type.
                        m_Interaction.HandleSuccess(m_Engine.License.CurrentLicenseType);
                        success = true;
                        break;
                    }

                    case ActivationResultCode.MaxHids:
                    {
                        m_Interaction.HandleMaxHidsError();
                        break;
                    }

                    case ActivationResultCode.SubscriptionNotStarted:
                    {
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
                        // Any code not listed above, including NoResponse, gets this generic
                        // error, because no retry is offered offline.
                        m_Interaction.HandleOtherError();
                        break;
                    }
                }
            }

            return success;
        }
    }
}
