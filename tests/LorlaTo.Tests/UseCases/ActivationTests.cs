/*
 * Runs the activation use cases, ActivationLifecycle, KeyActivation and OfflineActivation, over
 * one ActivationEngine whose KeyActivator sits on a client that refuses every key and response.
 * Interaction records each callback as a string in Calls, so tests can assert the exact sequence
 * of prompts the user would see. The lifecycle gets its current time from a lambda over m_Now,
 * which lets a test move the clock past the last check. Each test owns a temp directory for the
 * activation files, deleted in Dispose; one test swaps in KeyActivatorClient to show startup also
 * completes over it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BaseFramework.Diagnostics;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;
using LorlaTo.Infrastructure.Activation;
using LorlaTo.UseCases.Activation;
using Xunit;

namespace LorlaTo.Tests.UseCases
{
    public class ActivationTests : IDisposable
    {
        // A made-up string in the key format; it is no product key.
        private static readonly Key s_Key = new Key("ABCDE-12345-FGHIJ-67890-KLMNO");

        private readonly string m_Directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One Debugger at Info importance is shared by the engine, the activator and the
        /// lifecycle.
        /// </summary>
        private readonly IDebug m_Debug = new Debugger(ImportanceType.Info);
        private readonly Interaction m_Interaction = new Interaction();
        private readonly ActivationEngine m_Engine;
        /// <summary>
        /// The lifecycle reads this through () =&gt; m_Now, so a later assignment in a test changes
        /// the time it sees.
        /// </summary>
        private DateTime m_Now = DateTime.UtcNow;

        public ActivationTests()
        {
            Directory.CreateDirectory(m_Directory);
            // as CompositionRoot joins them
            m_Engine = new ActivationEngine(new KeyActivator(new RefusingClient(), m_Debug), m_Debug);
        }

        public void Dispose() => Directory.Delete(m_Directory, true);

        private ActivationLifecycle CreateLifecycle() =>
            new ActivationLifecycle(m_Engine, m_Interaction, Path.Combine(m_Directory, "old", "LorlaTo.act"), Path.Combine(m_Directory, "LorlaTo.act"), m_Debug, () => m_Now);

        [Fact]
        public async Task KeyRefusedByTheClientLeavesTheProgramUnlicensed()
        {
            var lifecycle = CreateLifecycle();
            // Initialize runs the startup check; the refusing client reports NotActivated.
            await lifecycle.Initialize();

            // the check finds no activation: the demo is over and the default key is refused
            Assert.Equal(new[] { "DemoExpired" }, m_Interaction.Calls);
            Assert.Equal(ActivationStatus.NotActivated, lifecycle.License.Status);

            // The refusing client answers BadKey for any key.
            var activated = await new KeyActivation(m_Engine, m_Interaction).Activate(s_Key);

            Assert.False(activated);
            // Calls keep growing across the test: TrackResult(false) appends "Track False" from
            // bool's ToString, and the BadKey answer ends in HandleOtherError.
            Assert.Equal(new[] { "DemoExpired", "Track False", "OtherError" }, m_Interaction.Calls);
            Assert.Equal(LicenseType.Unknown, lifecycle.License.CurrentLicenseType);
            Assert.False(lifecycle.IsPromoDiscountEnabled);
        }

        [Fact]
        public async Task StartCompletesOverTheLicenceClientWhoseDefaultKeyIsNoKey()
        {
            // as CompositionRoot registers the client, over the licence client's stand-in (stubs/native/Act.c)
            using var client = new KeyActivatorClient("YOUR-ACTIVATION-SERVICE-KEY", Path.Combine(m_Directory, "LorlaTo.act"), "{00000000-0000-0000-0000-000000000000}", string.Empty);
            // Wired like the constructor's engine, but over the KeyActivatorClient.
            var engine = new ActivationEngine(new KeyActivator(client, m_Debug), m_Debug);
            var lifecycle = new ActivationLifecycle(engine, m_Interaction, Path.Combine(m_Directory, "old", "LorlaTo.act"), Path.Combine(m_Directory, "LorlaTo.act"), m_Debug, () => m_Now);

            await lifecycle.Initialize();

            Assert.Equal(new[] { "DemoExpired" }, m_Interaction.Calls);
            Assert.Equal(ActivationStatus.NotActivated, lifecycle.License.Status);
            Assert.Equal(LicenseType.Unknown, lifecycle.License.CurrentLicenseType);
        }

        [Fact]
        public async Task CheckAsksTheServerWhenForcedOrDue()
        {
            var lifecycle = CreateLifecycle();
            await lifecycle.Initialize();
            var last = lifecycle.LastCheckResult;
            // The clock is set two hours after the last check's CompletionTime; NextCheckDelay of
            // 10 hours fits a 12-hour interval counted from that completion.
            m_Now = last.CompletionTime + TimeSpan.FromHours(2);

            Assert.False(lifecycle.IsReactivationNeeded);
            Assert.Equal(TimeSpan.FromHours(10), lifecycle.NextCheckDelay);
            // The check is neither forced nor due, so Check hands back the stored result object
            // itself, as Assert.Same shows.
            Assert.Same(last, await lifecycle.Check());

            // Forcing gives a new result object, which then becomes LastCheckResult, and the
            // in-progress flag is clear again afterwards.
            var forced = await lifecycle.Check(true);
            Assert.NotSame(last, forced);
            Assert.Same(forced, lifecycle.LastCheckResult);
            Assert.False(lifecycle.IsCheckInProgress);
        }

        [Fact]
        public async Task OfflineFilesAreWrittenAndReadAndTheResponseRefused()
        {
            var storage = new FileOfflineActivationStorage();
            var request = Path.Combine(m_Directory, "LorlaTo.activate");
            // Writing twice leaves only "request", so WriteRequest replaces an existing file.
            storage.WriteRequest(request, "first");
            storage.WriteRequest(request, "request");
            Assert.Equal("request", File.ReadAllText(request));

            var offline = new OfflineActivation(m_Engine, m_Interaction, storage, m_Debug);
            m_Interaction.File = Path.Combine(m_Directory, "response.bin");
            // The refusing client answers BadResponse to these bytes, which ends in
            // HandleOtherError.
            File.WriteAllBytes(m_Interaction.File, new byte[] { 1, 2, 3 });

            Assert.False(await offline.ActivateUsingResponse());
            Assert.Equal(new byte[] { 1, 2, 3 }, storage.ReadResponse(m_Interaction.File));
            Assert.Equal(new[] { "OtherError" }, m_Interaction.Calls);
            // There is no lifecycle here, so the engine's own License is checked.
            Assert.Equal(LicenseType.Unknown, m_Engine.License.CurrentLicenseType);

            // a missing response reaches the caller; a request that can't be written is told
            m_Interaction.File = Path.Combine(m_Directory, "missing", "response.bin");
            // ThrowsAnyAsync also accepts IOException subclasses; the file's folder does not
            // exist.
            await Assert.ThrowsAnyAsync<IOException>(() => offline.ActivateUsingResponse());
            // TrySelectRequestFile returns the same path under the missing folder, so writing the
            // request fails.
            await offline.SaveRequest(s_Key);
            Assert.Equal("SaveRequestError", m_Interaction.Calls[m_Interaction.Calls.Count - 1]);
        }

        /// <summary>
        /// Refuses everything, as the licence service stand-in does: no key activates.
        /// </summary>
        private sealed class RefusingClient : IKeyActivatorClient
        {
            /// <summary>
            /// A new License on every access: empty ActivationInfo, NotActivated, false, false, -1.
            /// </summary>
            private static License NotActivated => new License(new ActivationInfo(), ActivationStatus.NotActivated, false, false, -1);

            public string DefaultKey => "DEFLT-00000-00000-00000-00000";
            public string ResetKey => "RESET-00000-00000-00000-00000";
            /// <summary>
            /// Both time arguments are DateTime.UtcNow, not the test clock m_Now.
            /// </summary>
            public ActivationCheckResult CheckActivation() => new ActivationCheckResult(NotActivated, DateTime.UtcNow, DateTime.UtcNow);
            public (ActivationResultCode responseCode, License license) ActivateUsingKey(string key) => (ActivationResultCode.BadKey, NotActivated);
            public (ActivationResultCode responseCode, License license) ActivateUsingResponse(byte[] response) => (ActivationResultCode.BadResponse, NotActivated);
            /// <summary>
            /// Each of these members throws, so a call to any of them fails the test.
            /// </summary>
            public License Activate() => throw new NotSupportedException();
            public string GetRequest(string key) => throw new NotSupportedException();
            public ActivationInfo GetActivationInfo(string filepath = null) => throw new NotSupportedException();
            public KeyInfo GetKeyInfo(string key) => throw new NotSupportedException();
            public bool IsKeyLegacyPaid(KeyInfo info) => throw new NotSupportedException();
            public bool IsKeyActualPaid(KeyInfo info) => throw new NotSupportedException();
        }

        private sealed class Interaction : IKeyActivationInteraction, IOfflineActivationInteraction, IActivationLifecycleInteraction
        {
            /// <summary>
            /// Calls records callbacks in order; File is the path both Try...File selectors hand
            /// back.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public string File;

            public void TrackResult(bool isSuccessful) => Calls.Add("Track " + isSuccessful);
            public void HandleSuccess(LicenseType licenseType) => Calls.Add("Success");
            public void HandleMaxHidsError() => Calls.Add("MaxHids");
            /// <summary>
            /// Both out values are false, so a no-internet error would neither retry nor switch to
            /// offline activation.
            /// </summary>
            public void HandleNoInternetError(out bool retry, out bool offline) { Calls.Add("NoInternet"); retry = offline = false; }
            public void HandleSubscriptionNotStartedError(DateTime time) => Calls.Add("SubscriptionNotStarted");
            public void HandleSubscriptionPausedError() => Calls.Add("SubscriptionPaused");
            public void HandleSubscriptionPastDueError() => Calls.Add("SubscriptionPastDue");
            public void HandleSubscriptionExpiredError() => Calls.Add("SubscriptionExpired");
            public void HandleOtherError() => Calls.Add("OtherError");
            public void OpenAbout(License license) => Calls.Add("About");
            /// <summary>
            /// Returning false declines the offline route.
            /// </summary>
            public bool OpenOffline(Key key) { Calls.Add("Offline"); return false; }
            /// <summary>
            /// Both selectors report success with whatever path the test put in File.
            /// </summary>
            public bool TrySelectRequestFile(out string filepath) { filepath = File; return true; }
            public bool TrySelectResponseFile(out string filepath) { filepath = File; return true; }
            public void HandleSaveRequestError() => Calls.Add("SaveRequestError");
            public void HandleBadLocalTimeError() => Calls.Add("BadLocalTime");
            public void HandleGracePeriod(int days) => Calls.Add("Grace " + days);
            public void HandleDemoExpiredError() => Calls.Add("DemoExpired");
        }
    }
}
