using System;
using System.Collections.Generic;
using System.Reflection;
using BaseFramework.Core.Exceptions;
using LorlaTo.Infrastructure.Analytics;
using Newtonsoft.Json;
using Xunit;

namespace LorlaTo.Tests.Infrastructure
{
    public class AnalyticsPayloadTests
    {
        // The payload classes are internal to the provider, which sends them through the native
        // metering library; they are reached here by name.
        private static object New(string type, params object[] args)
        {
            try
            {
                return Activator.CreateInstance(typeof(ApiParams).Assembly.GetType("LorlaTo.Infrastructure.Analytics.Payload." + type), args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static Array Events(params object[] events)
        {
            var array = Array.CreateInstance(events[0].GetType(), events.Length);
            events.CopyTo(array, 0);
            return array;
        }

        [Fact]
        public void SerializesABatchAsTheProviderSendsIt()
        {
            // LogEvent adds the engagement time to the caller's parameters, and the debug flag in
            // debug mode
            var parameters = new Dictionary<string, object> { { "licence", "free" }, { "engagement_time_msec", 1 }, { "debug_mode", true } };
            var body = New("Body", "client-7", Events(New("Event", "startApp", parameters), New("Event", "buildHeatmap", null)));

            Assert.Equal(
                "{\"client_id\":\"client-7\",\"events\":[{\"name\":\"startApp\",\"params\":{\"licence\":\"free\",\"engagement_time_msec\":1,\"debug_mode\":true}},{\"name\":\"buildHeatmap\"}]}",
                JsonConvert.SerializeObject(body));
        }

        [Fact]
        public void CarriesABatchTimeInMicrosecondsSinceTheEpoch()
        {
            // 2024-01-01T00:00:00Z
            var body = New("Body", "client-7", Events(New("Event", "startApp", null)));
            body.GetType().GetProperty("TimeStampMicros").SetValue(body, 1704067200000000L);

            Assert.Contains("\"timestamp_micros\":1704067200000000", JsonConvert.SerializeObject(body));
        }

        [Fact]
        public void RefusesAnEmptyClientOrEventName()
        {
            var e = New("Event", "startApp", null);

            Assert.Throws<ParameterException>(() => New("Body", "", Events(e)));
            Assert.Throws<ParameterException>(() => New("Event", "", null));
        }
    }
}
