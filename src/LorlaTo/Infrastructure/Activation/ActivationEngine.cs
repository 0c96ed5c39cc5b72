/*
 * Exposes key activation, offline activation and activation lifecycle operations through one
 * object by forwarding each call and property to a wrapped KeyActivator. Only the public
 * key-activation call writes a log entry before forwarding. The checks, offline request and
 * response handling, key information queries and the lifecycle activation pass straight through,
 * and the activator's results are returned unchanged.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Core.Activation;
using LorlaTo.UseCases.Activation;
using System.Threading.Tasks;

namespace LorlaTo.Infrastructure.Activation
{
    // This decorator is used to add logging functionality to the origin KeyActivator
    public sealed class ActivationEngine : IKeyActivationEngine, IOfflineActivationEngine, IActivationLifecycleEngine
    {
        private readonly KeyActivator m_KeyActivator;
        private readonly IDebug m_Debug;

        public Key ResetKey
        {
            get { return m_KeyActivator.ResetKey; }
        }

        public Key DefaultKey
        {
            get { return m_KeyActivator.DefaultKey; }
        }

        public License License
        {
            get { return m_KeyActivator.License; }
        }

        public bool IsReactivationNeeded
        {
            get { return m_KeyActivator.IsReactivationNeeded; }
        }

        /// <summary>
        /// Both dependencies are required: a null argument raises ParameterException before any
        /// field is set, so no member needs its own null checks.
        /// </summary>
        public ActivationEngine(KeyActivator keyActivator, IDebug debug)
        {
            if (keyActivator == null)
                throw new ParameterException(nameof(keyActivator), keyActivator);
            if (debug == null)
                throw new ParameterException(nameof(debug), debug);

            m_KeyActivator = keyActivator;
            m_Debug = debug;
        }

        /// <summary>
        /// Logs an Info entry and then returns the activator's task as is, so awaiting callers see
        /// whatever result or fault the activator produces.
        /// </summary>
        public Task<ActivationResultCode> ActivateUsingKey(Key key)
        {
            m_Debug.Log(ImportanceType.Info, "KeyActivation: Activate using key.");
            return m_KeyActivator.ActivateUsingKey(key);
        }

        public Task<ActivationCheckResult> CheckActivation()
        {
            return m_KeyActivator.CheckActivation();
        }

        public ActivationCheckResult LastCheckResult
        {
            get { return m_KeyActivator.LastCheckResult; }
        }

        /// <summary>
        /// This overload takes an expected state and is implemented explicitly, so it is reached
        /// only through an IActivationLifecycleEngine reference. Unlike the public overload, it
        /// writes no log entry.
        /// </summary>
        Task<ActivationResultCode> IActivationLifecycleEngine.ActivateUsingKey(Key key, ActivationCheckResult expectedState)
        {
            return m_KeyActivator.ActivateUsingKey(key, expectedState);
        }

        // Offline activation

        public Task<string> GetRequest(Key key)
        {
            return m_KeyActivator.GetRequest(key);
        }

        public Task<ActivationResultCode> ActivateUsingResponse(byte[] response)
        {
            return m_KeyActivator.ActivateUsingResponse(response);
        }

        public Task<ActivationInfo> GetActivationInfo(string filepath)
        {
            return m_KeyActivator.GetActivationInfo(filepath);
        }

        public Task<KeyInfo> GetKeyInfo(Key key)
        {
            return m_KeyActivator.GetKeyInfo(key);
        }

        public bool IsKeyLegacyPaid(KeyInfo info)
        {
            return m_KeyActivator.IsKeyLegacyPaid(info);
        }

        public bool IsKeyActualPaid(KeyInfo info)
        {
            return m_KeyActivator.IsKeyActualPaid(info);
        }
    }
}
