/*
 * Drives license activation through an IKeyActivatorClient and answers feature checks from the
 * resulting license. Each activation method runs the client call on a thread-pool task. It parses
 * the labelled text reply into an ErrorType and a new License, logs the client's log text with key
 * groups reordered, and then sets the checked flag. Until a reply parses, the license is the
 * default Free one, so feature checks answer as for Free. IsFeatureResolved maps license type plus
 * optional arguments to allow or deny; UsingFeature adds an asynchronous FeatureBlocked
 * notification on denial.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LorlaTo.Core.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Policies
{
    /// <summary>
    /// Handler signature for FeatureBlocked; sender is the KeyActivator that refused the feature.
    /// </summary>
    public delegate void FeatureBlockedEventHandler(object sender, FeatureBlockedEventArgs args);

    public sealed class KeyActivator
    {
        #region Fields

        private readonly IKeyActivatorClient m_Client;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Replaced as a whole by ParseResult through its out parameter, and read by feature checks
        /// that may run on other threads.
        /// </summary>
        private License m_License;
        /// <summary>
        /// Volatile so callers on other threads see the write made by an activation task; it
        /// becomes true after the first activation attempt finishes, whether or not it succeeded,
        /// and is never reset.
        /// </summary>
        private volatile bool m_IsLicenseChecked;

        #endregion
        #region Properties

        public License License
        {
            get { return m_License; }
        }

        public bool IsLicenseChecked
        {
            get { return m_IsLicenseChecked; }
        }

        #endregion
        #region Events

        /// <summary>
        /// Raised from a thread-pool task, not on the thread that called UsingFeature.
        /// </summary>
        public event FeatureBlockedEventHandler FeatureBlocked;

        #endregion
        #region Constructors

        /// <summary>
        /// The client is required; debug is optional, and when present the client's log text is
        /// written once at construction.
        /// </summary>
        public KeyActivator(IKeyActivatorClient client, IDebug debug = null)
        {
            if (client == null)
            {
                throw new ParameterException("client", client);
            }
            m_Client = client;
            m_Debug = debug;

            m_License = new License();
            m_IsLicenseChecked = false;
            
            if (m_Debug != null)
            {
                m_Debug.Log(ImportanceType.Debug, "Activator init:");
                m_Debug.Log(ImportanceType.Debug, ObfuscateLog(m_Client.Log));
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Disposes the client only when the client implements IDisposable; otherwise does nothing.
        /// </summary>
        public void Dispose()
        {
            (m_Client as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Returns a started task whose result is the ErrorType from the reply, or Unknown if the
        /// client call or parsing throws.
        /// </summary>
        public Task<ErrorType> ActivateLicense()
        {
            Func<ErrorType> activateTask = () =>
                                           {
                                               ErrorType error;
                                               try
                                               {
                                                   string result = m_Client.ActivateLicense();
                                                   // ParseResult assigns the field only in its last
                                                   // step, so a reply that fails to parse leaves the
                                                   // previous license in place.
                                                   ParseResult(result, out error, out m_License);
                                               }
                                               catch (Exception x)
                                               {
                                                   this.m_Debug?.Log(ImportanceType.Error, x);
                                                   // Every failure, including a FormatException from a
                                                   // malformed reply, collapses to Unknown; the detail
                                                   // survives only in the debug log.
                                                   error = ErrorType.Unknown;
                                               }
                                               finally
                                               {
                                                   this.m_Debug?.Log(ImportanceType.Debug, ObfuscateLog(m_Client.Log));
                                                   this.m_Debug?.Log(ImportanceType.Debug, $"Current license: {m_License}");
                                                   // In finally so the flag is set on success and
                                                   // failure alike.
                                                   m_IsLicenseChecked = true;
                                               }
                                               return error;
                                           };
            return Task<ErrorType>.Factory.StartNew(activateTask);
        }

        /// <summary>
        /// A null key throws on the caller's thread, before any task is started.
        /// </summary>
        public Task<ErrorType> ActivateLicenseByKey(KeyCode key)
        {
            if (key == null)
            {
                throw new ParameterException("key", key);
            }
            Func<ErrorType> activateTask = () =>
                                           {
                                               ErrorType error;
                                               try
                                               {
                                                   // KeyCode.ToString returns the already validated
                                                   // code string.
                                                   string result = m_Client.ActivateLicenseByKey(key.ToString());
                                                   ParseResult(result, out error, out m_License);
                                               }
                                               catch (Exception x)
                                               {
                                                   this.m_Debug?.Log(ImportanceType.Error, x);
                                                   error = ErrorType.Unknown;
                                               }
                                               finally
                                               {
                                                   this.m_Debug?.Log(ImportanceType.Debug, ObfuscateLog(m_Client.Log));
                                                   this.m_Debug?.Log(ImportanceType.Debug, $"Current license: {m_License}");
                                                   m_IsLicenseChecked = true;
                                               }
                                               return error;
                                           };
            return Task<ErrorType>.Factory.StartNew(activateTask);
        }

        /// <summary>
        /// Returns the client's request text for the key, or null if the client throws; the license
        /// and the checked flag are not touched.
        /// </summary>
        public Task<string> GetRequestForKey(KeyCode key)
        {
            if (key == null)
            {
                throw new ParameterException("key", key);
            }
            Func<string> activateTask = () =>
                                        {
                                            try
                                            {
                                                string request = m_Client.GetRequestForKey(key.ToString());
                                                return request;
                                            }
                                            catch (Exception x)
                                            {
                                                this.m_Debug?.Log(ImportanceType.Error, x);
                                                return null;
                                            }
                                            finally
                                            {
                                                this.m_Debug?.Log(ImportanceType.Debug, ObfuscateLog(m_Client.Log));
                                            }
                                        };
            return Task<string>.Factory.StartNew(activateTask);
        }

        /// <summary>
        /// Same flow as ActivateLicense, with the response bytes passed to the client unchanged;
        /// null is rejected synchronously.
        /// </summary>
        public Task<ErrorType> ActivateLicenseByResponse(byte[] response)
        {
            if (response == null)
            {
                throw new ParameterException("response", response);
            }
            Func<ErrorType> activateTask = () =>
                                           {
                                               ErrorType error;
                                               try
                                               {
                                                   string result = m_Client.ActivateLicenseByResponse(response);
                                                   ParseResult(result, out error, out m_License);
                                               }
                                               catch (Exception x)
                                               {
                                                   this.m_Debug?.Log(ImportanceType.Error, x);
                                                   error = ErrorType.Unknown;
                                               }
                                               finally
                                               {
                                                   this.m_Debug?.Log(ImportanceType.Debug, ObfuscateLog(m_Client.Log));
                                                   this.m_Debug?.Log(ImportanceType.Debug, $"Current license: {m_License}");
                                                   m_IsLicenseChecked = true;
                                               }
                                               return error;
                                           };
            return Task<ErrorType>.Factory.StartNew(activateTask);
        }

        /// <summary>
        /// Rewrites log text for output; null passes through as null.
        /// </summary>
        private string ObfuscateLog(string log)
        {
            if (log != null)
            {
                // Swaps the first and fifth of five hyphenated five-character groups, so
                // "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE" becomes "EEEEE-BBBBB-CCCCC-DDDDD-AAAAA"; \w also
                // matches underscores and non-ASCII letters.
                log = Regex.Replace(log, @"(\w{5})-(\w{5})-(\w{5})-(\w{5})-(\w{5})", "$5-$2-$3-$4-$1");
                // Turns lone LF into CRLF while leaving existing CRLF alone, so "a\nb\r\nc"
                // becomes "a\r\nb\r\nc".
                log = Regex.Replace(log, @"(?<!\r)\n", "\r\n");
                log = Environment.NewLine + log;
            }
            return log;
        }

        /// <summary>
        /// Expects labelled "Name: value" lines, each ending in a newline; the first occurrence of
        /// each label is used. A missing label throws FormatException, and so does a bad ErrorCode,
        /// Status, DaysLimit or IsExpired value. A label on a last line with no trailing newline
        /// counts as missing.
        /// </summary>
        private void ParseResult(string result, out ErrorType error, out License license)
        {
            Match match = Regex.Match(result, "ErrorCode: (?<Value>.*)\\r?\\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string value = match.Groups["Value"].Value;
                int tmp;
                if (int.TryParse(value, out tmp))
                {
                    // Any integer is accepted here, even one with no named ErrorType member.
                    error = (ErrorType)tmp;
                }
                else
                {
                    throw new FormatException("The paramater \"ErrorCode\" has an invalid format.");
                }
            }
            else
            {
                throw new FormatException("The parameter \"ErrorCode\" wasn't found.");
            }

            match = Regex.Match(result, "Key: (?<Value>.*)\\r?\\n", RegexOptions.ExplicitCapture);
            KeyCode key;
            if (match.Success)
            {
                try
                {
                    string value = match.Groups["Value"].Value;
                    key = new KeyCode(value);
                }
                catch (FormatException x)
                {
                    this.m_Debug?.Log(ImportanceType.Error, x);
                    key = null;
                }
            }
            else
            {
                throw new FormatException("The parameter \"Key\" wasn't found.");
            }

            match = Regex.Match(result, "UserName: (?<Value>.*)\\r?\\n", RegexOptions.ExplicitCapture);
            string userName;
            if (match.Success)
            {
                string value = match.Groups["Value"].Value;
                // Every non-word character becomes an underscore, so "a b.c" is stored as "a_b_c".
                userName = Regex.Replace(value, @"\W", "_");
            }
            else
            {
                throw new FormatException("The parameter \"UserName\" wasn't found.");
            }

            match = Regex.Match(result, "License: (?<Value>.*)\\r?\\n", RegexOptions.ExplicitCapture);
            LicenseType type;
            if (match.Success)
            {
                string value = match.Groups["Value"].Value;
                // Lower-cased first, so "Pro" and "PRO" both map to LicenseType.Pro.
                value = value.ToLower();
                switch (value)
                {
                    // An empty value and the names basic, demo and free all map to Free.
                    case "":
                    case "basic":
                    case "demo":
                    case "free":
                        {
                            type = LicenseType.Free;
                            break;
                        }
                    case "home":
                        {
                            type = LicenseType.Home;
                            break;
                        }
                    case "technician pro":
                        {
                            type = LicenseType.ProTechnician;
                            break;
                        }
                    case "pro":
                        {
                            type = LicenseType.Pro;
                            break;
                        }
                    case "technician enterprise":
                        {
                            type = LicenseType.EnterpriseTechnician;
                            break;
                        }
                    case "enterprise":
                        {
                            type = LicenseType.Enterprise;
                            break;
                        }
                    case "unlimited":
                        {
                            type = LicenseType.Unlimited;
                            break;
                        }
                    // Unrecognised license text also yields Free rather than an exception.
                    default:
                        {
                            type = LicenseType.Free;
                            break;
                        }
                }
            }
            else
            {
                throw new FormatException("The parameter \"License\" wasn't found.");
            }

            match = Regex.Match(result, "Status: (?<Value>.*)\\r?\\n", RegexOptions.ExplicitCapture);
            LicenseStateType status;
            if (match.Success)
            {
                string value = match.Groups["Value"].Value;
                int tmp;
                // The integer must be a defined LicenseStateType value, 0 through 4; 7 or "ok"
                // throws FormatException.
                if (int.TryParse(value, out tmp) && Enum.IsDefined(typeof(LicenseStateType), tmp))
                {
                    status = (LicenseStateType)tmp;
                }
                else
                {
                    throw new FormatException("The parameter \"Status\" has an invalid format.");
                }
            }
            else
            {
                throw new FormatException("The parameter \"Status\" wasn't found.");
            }

            match = Regex.Match(result, "DaysLimit: (?<Value>.*)\\r?\\n", RegexOptions.ExplicitCapture);
            int daysLimit;
            if (match.Success)
            {
                string value = match.Groups["Value"].Value;
                // Any int is accepted, negatives included.
                if (!int.TryParse(value, out daysLimit))
                {
                    throw new FormatException("The parameter \"DaysLimit\" has an invalid format.");
                }
            }
            else
            {
                throw new FormatException("The parameter \"DaysLimit\" wasn't found.");
            }

            match = Regex.Match(result, "IsExpired: (?<Value>.*)\\r?\\n", RegexOptions.ExplicitCapture);
            bool isExpired;
            if (match.Success)
            {
                string value = match.Groups["Value"].Value;
                // bool.TryParse accepts "True" or "false" in any letter case; "1" or "yes" throws.
                if (!bool.TryParse(value, out isExpired))
                {
                    throw new FormatException("The parameter \"IsExpired\" has an invalid format.");
                }
            }
            else
            {
                throw new FormatException("The parameter \"IsExpired\" wasn't found.");
            }

            license = new License(key, userName, type, status, daysLimit, isExpired);
        }

        /// <summary>
        /// Answers whether the current license allows a feature, without raising any event. Count
        /// and index features need exactly one boxed int in parameters, and
        /// SurveyNetworkCustomGroupingPossibility needs one string; otherwise ParameterException is
        /// thrown.
        /// </summary>
        public bool IsFeatureResolved(AppFeatureType feature, params object[] parameters)
        {
            if (!Enum.IsDefined(typeof(AppFeatureType), feature))
            {
                throw new ParameterException("feature", feature);
            }

            // Read once, so every flag below comes from one license even if an activation task
            // replaces m_License meanwhile.
            LicenseType licenseType = m_License.Type;

            bool isFreeLicense = licenseType == LicenseType.Free,
                 isHomeLicense = licenseType == LicenseType.Home,
                 isProLicense = licenseType == LicenseType.Pro,
                 isProTechnicianLicense = licenseType == LicenseType.ProTechnician,
                 isEnterpriseLicense = licenseType == LicenseType.Enterprise,
                 isEnterpriseTechnicianLicense = licenseType == LicenseType.EnterpriseTechnician,
                 isUnlimitedLicense = licenseType == LicenseType.Unlimited;

            switch (feature)
            {
                case AppFeatureType.Empty:
                    {
                        return true;
                    }
                case AppFeatureType.DiscoverExportPossibility:
                    {
                        return isHomeLicense || isProLicense || isProTechnicianLicense || isEnterpriseLicense || isEnterpriseTechnicianLicense || isUnlimitedLicense;
                    }
                // Creation and change exclude Free and both technician types, whereas opening a
                // project admits the technician types too.
                case AppFeatureType.SurveyProjectCreationPossibility:
                    {
                        return isHomeLicense || isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyProjectOpeningPosibility:
                    {
                        return isHomeLicense || isProLicense || isProTechnicianLicense || isEnterpriseLicense || isEnterpriseTechnicianLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyProjectChangePossibility:
                    {
                        return isHomeLicense || isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyZoneCreationPossibility:
                    {
                        // Example: Pro with zoneCount 50 returns true and with 51 false; Free or
                        // Home allow at most 2; Enterprise and Unlimited have no limit; technician
                        // types are always refused.
                        if (parameters.Length == 1 && parameters[0] is int)
                        {
                            int zoneCount = (int) parameters[0];
                            return (isFreeLicense || isHomeLicense) && zoneCount <= 2 || isProLicense && zoneCount <= 50 || isEnterpriseLicense || isUnlimitedLicense;
                        }
                        throw new ParameterException("parameters", parameters);
                    }
                case AppFeatureType.SurveySnapshotCreationPossibility:
                    {
                        if (parameters.Length == 1 && parameters[0] is int)
                        {
                            int snapshotCount = (int)parameters[0];
                            return (isFreeLicense || isHomeLicense) && snapshotCount <= 2 || isProLicense && snapshotCount <= 50 || isEnterpriseLicense || isUnlimitedLicense;
                        }
                        throw new ParameterException("parameters", parameters);
                    }
                case AppFeatureType.SurveySnapshotMergingPosibility:
                    {
                        return isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyScanPointCreationPossibility:
                    {
                        if (parameters.Length == 1 && parameters[0] is int)
                        {
                            int scanPointCount = (int)parameters[0];
                            // Free is absent here, so Free never creates scan points; Home allows
                            // up to 50 and Pro up to 500.
                            return isHomeLicense && scanPointCount <= 50 || isProLicense && scanPointCount <= 500 || isEnterpriseLicense || isUnlimitedLicense;
                        }
                        throw new ParameterException("parameters", parameters);
                    }
                case AppFeatureType.SurveyActiveScanPossibility:
                    {
                        return isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyVisualizationsSwitchingPossibility:
                    {
                        if (parameters.Length == 1 && parameters[0] is int)
                        {
                            int visIndex = (int)parameters[0];
                            // Free and Home may use only visualization indexes 0 and 1; all other
                            // license types may use any index.
                            return (isFreeLicense || isHomeLicense) && (visIndex == 0 || visIndex == 1) || isProTechnicianLicense || isProLicense || isEnterpriseTechnicianLicense || isEnterpriseLicense || isUnlimitedLicense;
                        }
                        throw new ParameterException("parameters", parameters);
                    }
                case AppFeatureType.SurveyNetworkSelectingPossibility:
                    {
                        if (parameters.Length == 1 && parameters[0] is int)
                        {
                            int networkCount = (int)parameters[0];
                            // Free and Home may select at most 5 networks; all other license types
                            // have no limit.
                            return (isFreeLicense || isHomeLicense) && networkCount <= 5 || isProTechnicianLicense || isProLicense || isEnterpriseTechnicianLicense || isEnterpriseLicense || isUnlimitedLicense;
                        }
                        throw new ParameterException("parameters", parameters);
                    }
                case AppFeatureType.SurveyNetworkCustomGroupingPossibility:
                    {
                        if (parameters.Length == 1 && parameters[0] is string)
                        {
                            string network = parameters[0] as string;
                            // Home is allowed only for the exact, case-sensitive string "ssid";
                            // Free is always refused.
                            return isHomeLicense && network.Equals("ssid") || isProTechnicianLicense || isProLicense || isEnterpriseTechnicianLicense || isEnterpriseLicense || isUnlimitedLicense;
                        }
                        throw new ParameterException("parameters", parameters);
                    }
                case AppFeatureType.SurveyProjectAutoSavePossibility:
                    {
                        return isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyGuessRangeCalibrationPossibility:
                    {
                        return isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyProjectImportPossibility:
                    {
                        return isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyExportPossibility:
                    {
                        return isProTechnicianLicense || isProLicense || isEnterpriseTechnicianLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.HiddenNetworksScanPossibility:
                    {
                        return isProTechnicianLicense || isProLicense || isEnterpriseTechnicianLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.AliasCreationPossibility:
                    {
                        return isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.PreferencesSharingPossibility:
                    {
                        return isProLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                case AppFeatureType.SurveyMultifloorAccessPointViewingPossibility:
                    {
                        return isProTechnicianLicense || isProLicense || isEnterpriseTechnicianLicense || isEnterpriseLicense || isUnlimitedLicense;
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Same check as IsFeatureResolved, but a denial also queues the FeatureBlocked event; the
        /// result returns without waiting for handlers.
        /// </summary>
        public bool UsingFeature(AppFeatureType feature, params object[] parameters)
        {
            if (!Enum.IsDefined(typeof(AppFeatureType), feature))
            {
                throw new ParameterException("feature", feature);
            }

            bool resolved = IsFeatureResolved(feature, parameters);

            if (!resolved)
            {
                // The event reports the license type read now, which may differ from the one the
                // check used if an activation finished in between.
                FeatureBlockedEventArgs args = new FeatureBlockedEventArgs(m_License.Type, feature, parameters);
                Action eventTask = () => OnFeatureBlocked(args);
                // Started and not awaited, so handlers run on a pool thread, possibly after the
                // caller has continued; an exception from a handler stays inside that task.
                Task.Factory.StartNew(eventTask);
            }

            return resolved;
        }

        private void OnFeatureBlocked(FeatureBlockedEventArgs args)
        {
            // Does nothing when no handler is attached.
            FeatureBlocked?.Invoke(this, args);
        }

        #endregion
    }
}
