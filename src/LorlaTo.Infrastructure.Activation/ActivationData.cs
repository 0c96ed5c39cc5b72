/*
 * Describes an activation record that Newtonsoft.Json maps to and from JSON. Each JsonProperty
 * attribute binds one JSON key to one property. Every value is held as a string, including the
 * dates, times, trial days and flags, so turning any of them into a date, number or boolean is
 * left to whatever reads the struct.
 */
using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.Activation
{
    /// <summary>
    /// As a struct, a default instance has every property null, and a key missing from the JSON
    /// leaves its property null as well.
    /// </summary>
    internal struct ActivationData
    {
        /// <summary>
        /// Keys mix camelCase and snake_case, so each attribute string must match the JSON key
        /// exactly; renaming the C# property keeps the binding, but editing the attribute text
        /// breaks it.
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("key_type")]
        public string KeyType { get; set; }      

        [JsonProperty("license_key_code")]
        public string LicenseKeyCode { get; set; }

        [JsonProperty("licenseName")]
        public string LicenseName { get; set; }

        [JsonProperty("registed_name")]
        public string RegistedName { get; set; }

        [JsonProperty("hid")] 
        public string Hid { get; set; }

        [JsonProperty("key_options")]
        public string KeyOptions { get; set; }

        [JsonProperty("license_options")]
        public string LicenseOptions { get; set; }

        [JsonProperty("product_name")]
        public string ProductName { get; set; }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("product_version")] 
        public string ProductVersion { get; set; }

        /// <summary>
        /// Activation and server dates and times stay unparsed, in whatever format the JSON
        /// supplies.
        /// </summary>
        [JsonProperty("activationDate")]
        public string ActivationDate { get; set; }

        [JsonProperty("firstActivation")]
        public string FirstActivation { get; set; }

        [JsonProperty("nextActivation")]
        public string NextActivation { get; set; }
        
        [JsonProperty("serverDate")]
        public string ServerDate { get; set; }

        [JsonProperty("serverTime")]
        public string ServerTime { get; set; }

        /// <summary>
        /// Subscription fields are text too, so the trial day count and auto-renew status need
        /// converting before use.
        /// </summary>
        [JsonProperty("subscription")]
        public string Subscription { get; set; }

        [JsonProperty("subscription_start_date")]
        public string SubscriptionStartDate { get; set; }

        [JsonProperty("subscription_expiration_date")]
        public string SubscriptionExpirationDate { get; set; }

        [JsonProperty("subscription_auto_renew_status")]
        public string SubscriptionAutoRenewStatus { get; set; }

        [JsonProperty("subscription_trial_days")]
        public string SubscriptionTrialDays { get; set; }

        [JsonProperty("subscription_billing_type")]
        public string SubscriptionBillingType { get; set; }

        [JsonProperty("subscription_billing_period")]
        public string SubscriptionBillingPeriod { get; set; }
    }
}
