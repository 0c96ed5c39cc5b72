using System;
using System.Threading.Tasks;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using JetBrains.Annotations;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;

namespace LorlaTo.UseCases.Activation
{
    /// <summary>
    /// ActivationLifecycle
    /// </summary>
    public sealed class ActivationLifecycle : IActivationLifecycle
    {
        /// <summary>
        /// A license checked well is checked again after this time (the engine asks for
        /// reactivation after it too).
        /// </summary>
        private static readonly TimeSpan s_CheckInterval = TimeSpan.FromHours(12);

        /// <summary>
        /// While reactivation is needed, the server is asked again no sooner than this.
        /// </summary>
        private static readonly TimeSpan s_RetryInterval = TimeSpan.FromMinutes(5);

        [NotNull]
        private readonly IActivationLifecycleEngine m_Engine;

        [NotNull]
        private readonly IActivationLifecycleInteraction m_Interaction;

        [NotNull]
        private readonly string m_LegacyFilepath;

        [NotNull]
        private readonly string m_Filepath;

        [NotNull]
        private readonly IDebug m_Debug;

        [NotNull]
        private readonly Func<DateTime> m_GetUtcNow;

        [NotNull]
        private readonly object m_SyncRoot;

        private Task m_Initialization;

        private Task m_PromoDiscountInitialization;

        private Task<ActivationCheckResult> m_Check;

        private bool m_IsPromoDiscountEnabled;

        public ActivationLifecycle([NotNull] IActivationLifecycleEngine engine
                                 , [NotNull] IActivationLifecycleInteraction interaction
                                 , [NotNull] string legacyFilepath
                                 , [NotNull] string filepath
                                 , [NotNull] IDebug debug
                                 , [NotNull] Func<DateTime> getUtcNow)
        {
            if (engine == null)
            {
                throw new ParameterException("engine", engine);
            }

            if (interaction == null)
            {
                throw new ParameterException("interaction", interaction);
            }

            if (legacyFilepath == null)
            {
                throw new ParameterException("legacyFilepath", legacyFilepath);
            }

            if (filepath == null)
            {
                throw new ParameterException("filepath", filepath);
            }

            if (debug == null)
            {
                throw new ParameterException("debug", debug);
            }

            if (getUtcNow == null)
            {
                throw new ParameterException("getUtcNow", getUtcNow);
            }

            m_Engine = engine;
            m_Interaction = interaction;
            m_LegacyFilepath = legacyFilepath;
            m_Filepath = filepath;
            m_Debug = debug;
            m_GetUtcNow = getUtcNow;
            m_SyncRoot = new object();
        }

        public License License
        {
            get { return m_Engine.License; }
        }

        public bool IsPromoDiscountEnabled
        {
            get { return m_IsPromoDiscountEnabled; }
        }

        public bool IsReactivationNeeded
        {
            get { return m_Engine.IsReactivationNeeded; }
        }

        public ActivationCheckResult LastCheckResult
        {
            get { return m_Engine.LastCheckResult; }
        }

        /// <summary>
        /// Counts from the last attempt while reactivation is needed, else from the last check.
        /// </summary>
        public TimeSpan NextCheckDelay
        {
            get
            {
                var last = m_Engine.LastCheckResult;
                if (last == null)
                {
                    return TimeSpan.Zero;
                }

                var delay = m_Engine.IsReactivationNeeded
                                ? last.AttemptTime + s_RetryInterval - m_GetUtcNow()
                                : last.CompletionTime + s_CheckInterval - m_GetUtcNow();
                return delay < TimeSpan.Zero ? TimeSpan.Zero : delay;
            }
        }

        public bool IsCheckInProgress
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_Initialization is { IsCompleted: false } || m_Check is { IsCompleted: false };
                }
            }
        }

        /// <summary>
        /// Runs once; later calls get the same task.
        /// </summary>
        public Task Initialize()
        {
            lock (m_SyncRoot)
            {
                return m_Initialization ??= InitializeCore();
            }
        }

        /// <summary>
        /// Runs once; later calls get the same task.
        /// </summary>
        public Task InitializePromoDiscount()
        {
            lock (m_SyncRoot)
            {
                return m_PromoDiscountInitialization ??= InitializePromoDiscountCore();
            }
        }

        /// <summary>
        /// A running check is shared. Unless forced, the server is asked only when reactivation is
        /// needed and the last attempt is older than the retry interval; otherwise the last result
        /// is returned as it is.
        /// </summary>
        public Task<ActivationCheckResult> Check(bool force = false)
        {
            lock (m_SyncRoot)
            {
                if (m_Check is { IsCompleted: false })
                {
                    return m_Check;
                }

                var last = m_Engine.LastCheckResult;
                if (!force && last != null && (!m_Engine.IsReactivationNeeded || m_GetUtcNow() - last.AttemptTime < s_RetryInterval))
                {
                    return Task.FromResult(last);
                }

                m_Debug.Log(ImportanceType.Info, "ActivationLifecycle: Check.");
                return m_Check = m_Engine.CheckActivation();
            }
        }

        /// <summary>
        /// Keys are read from the activation files first (the current file's key replaces the old
        /// version's); they are used only when the stored activation leaves no license at all.
        /// </summary>
        private async Task InitializeCore()
        {
            m_Debug.Log(ImportanceType.Info, "ActivationLifecycle: Initialize.");

            var (legacyKey, _) = await GetKeyFromFile(m_LegacyFilepath);
            var (key, _) = await GetKeyFromFile(m_Filepath);
            if (key == default(Key))
            {
                key = legacyKey;
            }

            var result = await m_Engine.CheckActivation();
            var license = m_Engine.License;
            // A clock set backwards is told before the grace period; only one is told per start.
            if (license.IsTimeBackward)
            {
                m_Interaction.HandleBadLocalTimeError();
            }
            else if (license.IsGracePeriod)
            {
                m_Interaction.HandleGracePeriod(license.GetGraceDaysLimit);
            }
            else if (license.IsSubscriptionEnabled)
            {
                switch (license.Status)
                {
                    case ActivationStatus.SubscriptionNotStarted:
                    {
                        m_Interaction.HandleSubscriptionNotStartedError(license.Info.SubscriptionStartTime);
                        break;
                    }

                    case ActivationStatus.SubscriptionPaused:
                    {
                        m_Interaction.HandleSubscriptionPausedError();
                        break;
                    }

                    case ActivationStatus.SubscriptionPastDue:
                    {
                        m_Interaction.HandleSubscriptionPastDueError();
                        break;
                    }

                    case ActivationStatus.SubscriptionExpired:
                    {
                        m_Interaction.HandleSubscriptionExpiredError();
                        break;
                    }
                }
            }
            else if (license.Status == ActivationStatus.NotActivated)
            {
                m_Interaction.HandleDemoExpiredError();
                await ActivateUsingDefaultKey(result);
            }

            if (m_Engine.License.CurrentLicenseType == LicenseType.Unknown && key != default(Key))
            {
                m_Debug.Log(ImportanceType.Info, "ActivationLifecycle: Activate again.");
                await m_Engine.ActivateUsingKey(key, m_Engine.LastCheckResult);
                // If the file's key finds no license either, the default key is used.
                if (m_Engine.License.Status == ActivationStatus.NotActivated)
                {
                    await ActivateUsingDefaultKey(m_Engine.LastCheckResult);
                }
            }
        }

        /// <summary>
        /// The client's default key may be no key at all (its string is not in key format): then
        /// nothing is activated by it and the license stays as the check left it.
        /// </summary>
        private async Task ActivateUsingDefaultKey(ActivationCheckResult expectedState)
        {
            Key key;
            try
            {
                key = m_Engine.DefaultKey;
            }
            catch (ParameterException)
            {
                m_Debug.Log(ImportanceType.Info, "ActivationLifecycle: The default key is no key.");
                return;
            }

            m_Debug.Log(ImportanceType.Info, "ActivationLifecycle: Activate using default key.");
            await m_Engine.ActivateUsingKey(key, expectedState);
        }

        /// <summary>
        /// A key paid for before (in either activation file) gives the discount.
        /// </summary>
        private async Task InitializePromoDiscountCore()
        {
            var (_, legacyDiscount) = await GetKeyFromFile(m_LegacyFilepath);
            var (_, discount) = await GetKeyFromFile(m_Filepath);
            m_IsPromoDiscountEnabled = legacyDiscount || discount;
        }

        /// <summary>
        /// Returns the key only when it counts as actually paid; a missing or unreadable file gives
        /// (default, false).
        /// </summary>
        private async Task<(Key Key, bool Discount)> GetKeyFromFile(string filepath)
        {
            var info = await m_Engine.GetActivationInfo(filepath);
            if (info != null && Key.TryParse(info.LicenseKeyCode, out var key))
            {
                var keyInfo = await m_Engine.GetKeyInfo(key);
                return (m_Engine.IsKeyActualPaid(keyInfo) ? key : default(Key), m_Engine.IsKeyLegacyPaid(keyInfo));
            }

            return (default(Key), false);
        }
    }
}
