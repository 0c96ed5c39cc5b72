/*
 * Drives the deployment model through its public calls on a platform where preparation fails.
 * Deployer raises Started once however often Start is called, refuses to deploy before a
 * successful preparation, and after a failed one keeps a report ready to send. Error codes are
 * checked for whether they are reported and whether they allow a retry. The yes/no prompt view
 * model is checked to write its answer into a shared Prompt object whichever button is pressed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using LorlaTo.Deployment.Models;
using LorlaTo.Deployment.ViewModels.Alerts;
using Xunit;

namespace LorlaTo.Tests.Deployment
{
    /// <summary>
    /// Mono has no ClickOnce: the System.Deployment stand-in refuses the hosting manager, as ClickOnce
    /// does on a platform it doesn't support, so preparation fails before any download.
    /// </summary>
    public class DeployerTests
    {
        [Fact]
        public async Task StartsOnceAndDeploysOnlyAfterPreparation()
        {
            var deployer = new Deployer();
            var started = 0;
            deployer.Started += (sender, e) => started++;
            deployer.Start();
            // A second Start must not raise Started again, so the counter stays at 1.
            deployer.Start();
            Assert.Equal(1, started);

            // Deploying before PrepareAsync has succeeded throws; preparation then fails with
            // PlatformObsolete, and the state does not move past Initialized.
            await Assert.ThrowsAsync<InvalidOperationException>(() => deployer.DeployAsync());
            Assert.Equal(AppDeploymentComponentErrorCode.PlatformObsolete, await deployer.PrepareAsync());
            Assert.Equal(AppDeploymentComponentState.Initialized, deployer.State);
        }

        [Fact]
        public async Task FailedPreparationLeavesAReportToSend()
        {
            var deployer = new Deployer();
            Assert.False(deployer.CanReport);

            await deployer.PrepareAsync();

            Assert.True(deployer.CanReport);
        }

        [Fact]
        public void ErrorCodesDecideReportAndRetry()
        {
            Assert.False(AppDeploymentComponentErrorCode.Cancel.IsReportable());
            Assert.True(AppDeploymentComponentErrorCode.PlatformObsolete.IsReportable());
            Assert.True(AppDeploymentComponentErrorCode.DownloadFilesFail.IsMutable());
            Assert.False(AppDeploymentComponentErrorCode.DownloadManifestFail.IsMutable());
            // An undefined value such as 99 is rejected rather than being treated as either
            // reportable or not.
            Assert.Throws<InvalidEnumArgumentException>(() => ((AppDeploymentComponentErrorCode)99).IsReportable());
        }

        [Fact]
        public void PromptAnswerIsReadAfterEitherButton()
        {
            // App() sets the culture before any window is built; LangBridge is internal.
            typeof(YesNoRequestViewModel).Assembly.GetType("LorlaTo.Deployment.Localization.LangBridge")
                .GetProperty("Culture").SetValue(null, new CultureInfo("de-AT"));
            var answer = new Prompt();
            var request = new YesNoRequestViewModel(answer, "caption", "question");
            Assert.Equal("Ja", request.YesBtnText);

            request.YesCmd.Execute(null);
            Assert.True(answer.IsConfirmed);
            Assert.True(request.IsClosed);

            // The same Prompt is overwritten by the later button, so pressing No after Yes leaves
            // IsConfirmed false.
            request.NoCmd.Execute(null);
            Assert.False(answer.IsConfirmed);
        }
    }
}
