/*
 * Drives the power editor as the router settings build it. The editor holds the stored value
 * inside its min and max and reports the transmit power plus the antenna gain. It raises
 * PropertyChanged for that sum when either part changes.
 */
using System.Collections.Generic;
using LorlaTo.ViewModels;
using LorlaTo.ViewModels.Planning;
using Xunit;

namespace LorlaTo.Tests.ViewModels
{
    public class PredictivePowerEditorTests
    {
        [Fact]
        public void RouterTransmitPowerIsKeptInRangeAndShownWithAntennaGain()
        {
            // as the router settings build it: 1..30 dBm, 17 dBm stored, 3 dBi antenna
            var editor = new PredictivePowerEditor(
                title: "Transmit power", format: "dBm", unit: "", min: 1, max: 30,
                confirmedMin: new AppParameterReadOnlyObservableValue<double>(1), isConfirmedMinEnabled: true,
                confirmedMax: new AppParameterReadOnlyObservableValue<double>(30), isConfirmedMaxEnabled: true,
                value: new AppParameterObservableValue<double>(17, 1), step: 1, antenna: 3);
            var changed = new List<string>();
            editor.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The sum is 17 dBm stored plus 3 dBi, which gives 20.
            Assert.Equal(20, editor.PowerWithAntenna);

            // 45 is past the maximum of 30, so Current is held at 30 and the sum becomes 30 + 3 =
            // 33. The handler recorded above must have seen the sum announced.
            editor.Current = 45;
            Assert.Equal(30, editor.Current);
            Assert.Equal(33, editor.PowerWithAntenna);
            Assert.Contains("PowerWithAntenna", changed);

            // The gain alone moves the sum to 30 + 5.5 = 35.5.
            editor.Antenna = 5.5;
            Assert.Equal(35.5, editor.PowerWithAntenna);
        }
    }
}
