/*
 * Shapes the JSON body of a GA4 Measurement Protocol request as passed to SendGA4Event: a client
 * id and a batch of events, plus optional user id, timestamp, user property and consent fields.
 * The constructor sets only client_id and events. The other fields keep their defaults (null, 0 or
 * false), which DefaultValueHandling.Ignore leaves out of the JSON.
 */
using BaseFramework.Core.Exceptions;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace LorlaTo.Infrastructure.Analytics.Payload
{
    internal sealed class Body
    {
        private string m_ClientId;
        private string m_UserId;
        private long m_TimeStampMicros;
        private dynamic m_UserProperties;
        private Consent m_Consent;
        private bool m_NonPersonalizedAds;
        private Event[] m_Events;

        /// <summary>
        /// Required.Always makes Newtonsoft.Json throw during serialization if this property is
        /// null.
        /// </summary>
        [JsonProperty("client_id", Required = Required.Always)]
        public string ClientId
        {
            get { return m_ClientId; }
            set { m_ClientId = value; }
        }

        [JsonProperty("user_id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string UserId
        {
            get { return m_UserId; }
            set { m_UserId = value; }
        }

        /// <summary>
        /// A value of 0 is the default and is left out of the JSON.
        /// </summary>
        [JsonProperty("timestamp_micros", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public long TimeStampMicros
        {
            get { return m_TimeStampMicros; }
            set { m_TimeStampMicros = value; }
        }

        [JsonProperty("user_properties", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public dynamic UserProperties
        {
            get { return m_UserProperties; }
            set { m_UserProperties = value; }
        }

        [JsonProperty("consent", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Consent Consent
        {
            get { return m_Consent; }
            set { m_Consent = value; }
        }

        /// <summary>
        /// False is the default, so this field appears in the JSON only when set to true.
        /// </summary>
        [JsonProperty("non_personalized_ads", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Obsolete]
        public bool NonPersonalizedAds
        {
            get { return m_NonPersonalizedAds; }
            set { m_NonPersonalizedAds = value; }
        }

        [JsonProperty("events", Required = Required.Always)]
        public Event[] Events
        {
            get { return m_Events; }
            set { m_Events = value; }
        }

        /// <summary>
        /// Rejects a null or empty client id, and a null array or any null element in it. An empty
        /// array passes here, though Push builds a Body only when at least one event is held.
        /// </summary>
        public Body(string clientId, params Event[] events)
        {
            if (String.IsNullOrEmpty(clientId))
            {
                throw new ParameterException(nameof(clientId), clientId);
            }

            if (events == null ||
                events.Any(o => o == null))
            {
                throw new ParameterException(nameof(events), events);
            }

            m_ClientId = clientId;
            m_Events = events;
        }
    }
}
