/*
 * Holds the two optional GA4 consent strings for a Body. A null value is left out of the JSON, so
 * the parameterless form serializes as an empty object.
 */
using BaseFramework.Core.Exceptions;
using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.Analytics.Payload
{
    internal sealed class Consent
    {
        private string m_AdUserData;
        private string m_AdPersonalization;

        [JsonProperty("ad_user_data", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string AdUserData
        {
            get { return m_AdUserData; }
            set { m_AdUserData = value; }
        }

        [JsonProperty("ad_personalization", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string AdPersonalization
        {
            get { return m_AdPersonalization; }
            set { m_AdPersonalization = value; }
        }

        public Consent()
        {
            m_AdUserData = null;
            m_AdPersonalization = null;
        }

        public Consent(string adUserData, string adPersonalization)
        {
            m_AdUserData = adUserData;
            m_AdPersonalization = adPersonalization;
        }
    }
}
