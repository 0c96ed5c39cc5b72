/*
 * Holds key details that Newtonsoft.Json binds from JSON. Several keys, such as errorCode,
 * product_id, license_key_code and key_type, match those in ActivationData.
 */
using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.Activation
{
    internal struct KeyData
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("product_id")] 
        public string ProductId { get; set; }

        [JsonProperty("product_version_max")]
        public string ProductVersionMax { get; set; }

        [JsonProperty("license_key_code")]
        public string LicenseKeyCode { get; set; }

        [JsonProperty("licenseName")]
        public string LicenseName { get; set; }

        [JsonProperty("key_type")]
        public string KeyType { get; set; }

        [JsonProperty("license_options")]
        public string LicenseOptions { get; set; }

        [JsonProperty("key_options")]
        public string KeyOptions { get; set; }

        /// <summary>
        /// The active state is a string, not a bool, so it has to be compared as text rather than
        /// read as a flag.
        /// </summary>
        [JsonProperty("key_active")]
        public string KeyActive { get; set; }
    }
}
