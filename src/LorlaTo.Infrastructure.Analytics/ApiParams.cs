/*
 * Holds an immutable set of analytics request parameters, with values fixed at construction and
 * read back through getters. The public constructor and the private one it calls require non-null
 * measurement id, api secret, client id and the four app fields, and throw ParameterException
 * otherwise. Subscription id and type are never checked, so they may be null. CreateSpecial builds
 * instances whose measurement id, secret, subscription id and subscription type come from fixed
 * literals, and it is the only path that can set country and language.
 */
using BaseFramework.Exceptions;

namespace LorlaTo.Infrastructure.Analytics
{
    public sealed class ApiParams
    {
        private readonly string m_MeasurementId;
        private readonly string m_ApiSecret;
        private readonly string m_ClientId;
        /// <summary>
        /// The constructor never null-checks these two, so either may be null when the public
        /// constructor is given null.
        /// </summary>
        private readonly string m_SubcriptionId;
        private readonly string m_SubscriptionType;
        private readonly string m_AppName;
        private readonly string m_AppVersion;
        private readonly string m_AppLicense;
        private readonly string m_AppEdition;
        /// <summary>
        /// These two stay null unless the seven-argument CreateSpecial supplies them, because only
        /// the private constructor accepts them.
        /// </summary>
        private readonly string m_CountryId;
        private readonly string m_Language;
        public string MeasurementId 
        {
            get { return m_MeasurementId; }
        }
        public string ApiSecret 
        {
            get { return m_ApiSecret; }
        }
        public string ClientId 
        {
            get { return m_ClientId; }
        }
        public string SubcriptionId 
        {
            get { return m_SubcriptionId; }
        }
        public string SubscriptionType 
        {
            get { return m_SubscriptionType; }
        }
        public string AppName 
        {
            get { return m_AppName; }
        }
        public string AppVersion 
        {
            get { return m_AppVersion; }
        }
        public string AppLicense 
        {
            get { return m_AppLicense; }
        }
        public string AppEdition 
        {
            get { return m_AppEdition; }
        }
        /// <summary>
        /// Internal, so only code in this assembly can read country and language, and it must allow
        /// for null.
        /// </summary>
        internal string CountryId 
        {
            get { return m_CountryId; }
        }
        internal string Language 
        {
            get { return m_Language; }
        }

        /// <summary>
        /// Passes null for country and language to the private constructor, so objects built here
        /// never carry locale data.
        /// </summary>
        public ApiParams(string measurementId, string apiSecret, string clientId, string subcriptionId, string subscriptionType, string appName, string appVersion, string appLicense, string appEdition)
            : this(measurementId, apiSecret, clientId, subcriptionId, subscriptionType, appName, appVersion, appLicense, appEdition, null, null)
        { }
        private ApiParams(string measurementId, string apiSecret, string clientId, string subcriptionId, string subscriptionType, string appName, string appVersion, string appLicense, string appEdition, string countryId, string language)
        {
            // Checks run in parameter order, so the exception names the first null one: a null
            // clientId and appName reports clientId. Empty strings pass.
            if (measurementId == null) throw new ParameterException("measurementId", measurementId);
            if (apiSecret == null) throw new ParameterException("apiSecret", apiSecret);
            if (clientId == null) throw new ParameterException("clientId", clientId);
            if (appName == null) throw new ParameterException("appName", appName);
            if (appVersion == null) throw new ParameterException("appVersion", appVersion);
            if (appLicense == null) throw new ParameterException("appLicense", appLicense);
            if (appEdition == null) throw new ParameterException("appEdition", appEdition);

            m_MeasurementId = measurementId;
            m_ApiSecret = apiSecret;
            m_ClientId = clientId;
            m_SubcriptionId = subcriptionId;
            m_SubscriptionType = subscriptionType;
            m_AppName = appName;
            m_AppVersion = appVersion;
            m_AppLicense = appLicense;
            m_AppEdition = appEdition;
            m_CountryId = countryId;
            m_Language = language;
        }

        public static ApiParams CreateSpecial(string clientId, string appName, string appVersion, string appLicense, string appEdition)
        {
            // Leaves country and language null, giving the same locale state as the public
            // constructor.
            return CreateSpecial(clientId, appName, appVersion, appLicense, appEdition, null, null);
        }
        public static ApiParams CreateSpecial(string clientId, string appName, string appVersion, string appLicense, string appEdition, string countryId, string language)
        {
            // The private constructor runs these same checks again, so a null argument raises the
            // same exception either way.
            if (clientId == null) throw new ParameterException("clientId", clientId);
            if (appName == null) throw new ParameterException("appName", appName);
            if (appVersion == null) throw new ParameterException("appVersion", appVersion);
            if (appLicense == null) throw new ParameterException("appLicense", appLicense);
            if (appEdition == null) throw new ParameterException("appEdition", appEdition);

            // Every instance from either overload shares these four literal values and differs
            // only in the client, app and locale arguments.
            return new ApiParams("YOUR_MEASUREMENT_ID", "YOUR_API_SECRET", clientId, "YOUR_SUBSCRIPTION_ID", "2", appName, appVersion, appLicense, appEdition, countryId, language);
        }
    }
}
