/*
 * Logs one event through the analytics provider and checks the keys it leaves in the caller's
 * dictionary.
 */
using System.Collections.Generic;
using LorlaTo.Infrastructure.Analytics;
using Xunit;

namespace LorlaTo.Tests.Stubs
{
    public class AnalyticsTests
    {
        [Fact]
        public void EventIsSentThroughTheMeteringLibrary()
        {
            var parameters = new Dictionary<string, object> { { "licence", "free" } };

            // over the metering library's stand-in (stubs/native/SoftMeter.c); disposing sends the queued event
            using (var provider = new GoogleAnalyticsServiceProvider(ApiParams.CreateSpecial("client-7", "LorlaTo", "5.0.0.0", string.Empty, "win"), true))
            {
                provider.LogEvent("startApp", parameters);
            }

            // LogEvent adds its own two keys to the dictionary it was given, after the caller's
            // key, so the test reads them back here.
            Assert.Equal(new[] { "licence", "engagement_time_msec", "debug_mode" }, parameters.Keys);
        }
    }
}
