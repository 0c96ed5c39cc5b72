/*
 * Checks how Features gates features once a KeyActivator's activation check has failed, and how a
 * Free License turns its activation state into a current licence type. The first test wires the
 * activator to a client whose every member throws, so the awaited CheckActivation must come back
 * without an exception, leave the licence Unknown and still let a refused data point raise
 * FeatureBlocked with that licence. The second test builds License directly from combinations of
 * status, clock-moved-back flag and grace days.
 */
using System;
using System.Threading.Tasks;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;
using Xunit;

namespace LorlaTo.Tests.Activation
{
    public class FeaturesTests
    {
        [Fact]
        public async Task RefusedCheckKeepsOnlySampleProjectsOpen()
        {
            // Features takes its decisions from this activator's licence, which the check below
            // leaves Unknown.
            var activator = new KeyActivator(new RefusingClient());
            var features = new Features(activator);
            // TrySetResult keeps only the first FeatureBlocked args, so a later raise would not
            // throw inside the handler.
            var blocked = new TaskCompletionSource<FeatureBlockedEventArgs>();
            features.FeatureBlocked += (sender, args) => blocked.TrySetResult(args);

            var check = await activator.CheckActivation();

            Assert.False(check.IsStateUpdated);
            Assert.Equal(LicenseType.Unknown, activator.License.CurrentLicenseType);
            // The same survey project view passes with the third argument true and is refused with
            // it false.
            Assert.True(features.ProjectView(false, AppearanceType.Survey, true));
            Assert.False(features.ProjectView(false, AppearanceType.Survey, false));
            Assert.False(features.ZoneCreation(false, AppearanceType.Survey, false, 1));
            Assert.False(features.HiddenSsidDetection(false));
            // For a Planning appearance, SnapshotCombination throws ParameterException rather than
            // returning false.
            Assert.Throws<global::BaseFramework.Exceptions.ParameterException>(() => features.SnapshotCombination(false, AppearanceType.Planning, false, 1));

            // The awaited args must name SurveyDataPointCreation, so none of the refusals above
            // may raise FeatureBlocked first.
            Assert.False(features.DataPointCreation(true, false, 1));
            var args = await blocked.Task;
            Assert.Equal(FeatureType.SurveyDataPointCreation, args.FeatureOptions.Type);
            Assert.Same(activator.License, args.License);
        }

        [Theory]
        [InlineData(ActivationStatus.Activated, false, -1, LicenseType.Free)]
        [InlineData(ActivationStatus.NotActivated, false, -1, LicenseType.Unknown)]
        [InlineData(ActivationStatus.Activated, true, -1, LicenseType.Unknown)]
        [InlineData(ActivationStatus.Activated, false, 0, LicenseType.Unknown)]
        public void FreeLicenseReadsAsFreeOnlyWhileValid(ActivationStatus status, bool timeBackward, int graceDays, LicenseType expected)
        {
            // Only Activated with no clock moved back and a negative grace count reads as Free; a
            // grace count of 0 or either other change gives Unknown.
            var license = new License(new ActivationInfo { LicenseType = LicenseType.Free }, status, timeBackward, false, graceDays);

            Assert.Equal(expected, license.CurrentLicenseType);
        }

        /// <summary>
        /// Answers nothing, as the licence service stand-in does: every call is refused.
        /// </summary>
        private sealed class RefusingClient : IKeyActivatorClient
        {
            public string DefaultKey => throw new NotSupportedException();
            public string ResetKey => throw new NotSupportedException();
            public License Activate() => throw new NotSupportedException();
            /// <summary>
            /// CheckActivation throwing here is what the first test expects the activator to turn
            /// into a check with IsStateUpdated false.
            /// </summary>
            public ActivationCheckResult CheckActivation() => throw new NotSupportedException();
            public (ActivationResultCode responseCode, License license) ActivateUsingKey(string key) => throw new NotSupportedException();
            public string GetRequest(string key) => throw new NotSupportedException();
            public (ActivationResultCode responseCode, License license) ActivateUsingResponse(byte[] response) => throw new NotSupportedException();
            public ActivationInfo GetActivationInfo(string filepath = null) => throw new NotSupportedException();
            public KeyInfo GetKeyInfo(string key) => throw new NotSupportedException();
            public bool IsKeyLegacyPaid(KeyInfo info) => throw new NotSupportedException();
            public bool IsKeyActualPaid(KeyInfo info) => throw new NotSupportedException();
        }
    }
}
