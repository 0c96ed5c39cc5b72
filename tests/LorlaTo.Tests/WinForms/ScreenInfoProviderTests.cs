using System.Linq;
using System.Windows.Forms;
using LorlaTo.Reporter;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The report's system information lists each display with its bounds and DPI. Without
    /// Shcore.dll (off Windows) the DPI is read from an open form on that display.
    /// </summary>
    [Collection("WinForms")]
    public class ScreenInfoProviderTests
    {
        [Fact]
        public void ListsThePrimaryScreenWithTheDpiOfAFormShownOnIt()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = Screen.PrimaryScreen.Bounds.Location })
            {
                form.Show();

                var info = ScreenInfoProvider.GetScreenParameters().Single(o => o.IsPrimary);

                Assert.Equal(Screen.PrimaryScreen.Bounds, info.Bounds);
                Assert.True(info.Dpi.X > 0 && info.Dpi.Y > 0);
            }
        }
    }
}
