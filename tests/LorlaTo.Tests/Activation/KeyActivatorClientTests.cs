/*
 * Drives a KeyActivator over a real KeyActivatorClient that keeps its data in a file under the
 * temp directory. A made-up key and an arbitrary XML response must come back as BadKey and
 * BadResponse, and key info must report BadKey and not paid. The licence stays NotActivated with
 * type Unknown, so Features still refuses zone creation.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;
using LorlaTo.Infrastructure.Activation;
using Xunit;

namespace LorlaTo.Tests.Activation
{
    public class KeyActivatorClientTests
    {
        [Fact]
        public async Task KeyAndResponseAreRefusedAndTheLicenceStaysFree()
        {
            // as CompositionRoot registers them, over the licence client's stand-in (stubs/native/Act.c)
            var activator = new KeyActivator(new KeyActivatorClient("YOUR-ACTIVATION-SERVICE-KEY", Path.Combine(Path.GetTempPath(), "LorlaTo.act"), "{00000000-0000-0000-0000-000000000000}", string.Empty));
            var features = new Features(activator);
            // A made-up string in the key format; it is no product key.
            var key = new Key("ABCDE-12345-FGHIJ-67890-KLMNO");

            // Unlike with a client that throws, this check reports an updated state.
            Assert.True((await activator.CheckActivation()).IsStateUpdated);
            Assert.Equal(ActivationResultCode.BadKey, await activator.ActivateUsingKey(key));
            Assert.Equal(ActivationResultCode.BadResponse, await activator.ActivateUsingResponse(Encoding.ASCII.GetBytes("<response/>")));
            var info = await activator.GetKeyInfo(key);

            Assert.Equal(ErrorCode.BadKey, info.ErrorCode);
            Assert.False(activator.IsKeyActualPaid(info));
            Assert.Equal(ActivationStatus.NotActivated, activator.License.Status);
            Assert.Equal(LicenseType.Unknown, activator.License.CurrentLicenseType);
            Assert.False(features.ZoneCreation(false, AppearanceType.Survey, false, 1));
            // Dispose is called directly, so a failed assertion above leaves the activator
            // undisposed.
            activator.Dispose();
        }
    }
}
