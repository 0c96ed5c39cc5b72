using System.Windows.Forms;
using Xunit;
using RadioButton = LorlaTo.Controls.RadioButton;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The radio buttons the preference tabs and main modes are made of: one of a group is toggled,
    /// and a handler of IsToggledChanging (the licence, for a tab) can refuse the change.
    /// </summary>
    [Collection("WinForms")]
    public class ControlsTests
    {
        [Fact]
        public void ARadioButtonReleasesItsGroupUnlessItsChangeIsRefused()
        {
            using (var form = new Form())
            {
                var discover = new RadioButton { IsToggled = true };
                var survey = new RadioButton();
                var aliases = new RadioButton();
                aliases.IsToggledChanging += (sender, args) => args.Cancel = true;
                form.Controls.AddRange(new Control[] { discover, survey, aliases });
                form.Show();

                survey.PerformClick();
                Assert.True(survey.IsToggled);
                Assert.False(discover.IsToggled);

                aliases.PerformClick();
                Assert.False(aliases.IsToggled);
                Assert.True(survey.IsToggled);
            }
        }
    }
}
