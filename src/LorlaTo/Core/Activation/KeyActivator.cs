/*
 * Wraps the native activation client behind thread-pool tasks, turns its text replies into a
 * License plus an ErrorCode, and gates application features by that license's type. Each of the
 * three activation methods runs the client call and parses the reply with ParseResult, then
 * replaces the shared m_License. It writes the masked client log to the optional debugger and
 * marks the license as checked, even when the call fails. IsFeatureResolved reads m_License
 * synchronously, so until an activation task finishes it answers with the Free rules of the
 * default License. UsingFeature also raises FeatureBlocked on a separate task whenever the answer
 * is no.
 */
using LorlaTo.Core.Activation.Interop;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Exceptions;
using System;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// The key activator client.
    /// </summary>
    public sealed class KeyActivator
    {
        /// <summary>
        /// The key activator library client
        /// </summary>
        private readonly KeyActivatorClient m_Client;

        /// <summary>
        /// The debugger.
        /// </summary>
        private readonly Debugger m_Debugger;
        
        /// <summary>
        /// The license of the application.
        /// </summary>
        private License m_License;

        /// <summary>
        /// The flag indicating whether the license was checked.
        /// </summary>
        private volatile bool m_IsLicenseChecked;

        /// <summary>
        /// Occurs when a feature is blocked.
        /// </summary>
        public event FeatureBlockedEventHandler FeatureBlocked;

        /// <summary>
        /// Gets the license of the application.
        /// </summary>
        /// <returns>The license of the application.</returns>
        public License License
        {
            get
            {
                // Returns whatever instance the last successful parse stored; before that, or when
                // every attempt has failed, it is the default Free license from the constructor.
                return m_License;
            }
        }

        /// <summary>
        /// Gets the flag indicating whether the license was checked.
        /// </summary>
        /// <returns>"true" if the license was checked.</returns>
        public bool IsLicenseChecked
        {
            get
            {
                // Becomes true once any of the three activation tasks finishes, whether or not it
                // succeeded, so it says that a check has run, not that the license is valid.
                return m_IsLicenseChecked;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyActivator"/> class with the specified debugger object.
        /// </summary>
        /// <param name="debugger">The <see cref="Debugger"/> that captures debugging messages; if none; <c>null</c>.</param>
        public KeyActivator(Debugger debugger = null)
        {
            // The client constructor initializes the native library for the current process
            // bitness, and construction fails with AggregateException when that initialization
            // throws.
            m_Client = new KeyActivatorClient();
            m_Debugger = debugger;
            // Starts with the Free defaults, so feature checks made before any activation finishes
            // use the Free rules.
            m_License = new License();
            m_IsLicenseChecked = false;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Releases the native library through the client; afterwards each client call throws
            // ObjectDisposedException, which the tasks below catch and report as
            // ErrorCode.Unknown, or null for GetRequestForKey.
            m_Client.Dispose();
        }

        /// <summary>
        /// Determines if an activation key is installed to the local system and detects its level if which.
        /// </summary>
        /// <returns>The <see cref="ErrorCode"/> value indicating the result of the operation.</returns>
        public Task<ErrorCode> ActivateLicense()
        {
            // Runs on a thread-pool task started below; any exception from the client or from
            // ParseResult is logged as a warning and reported as ErrorCode.Unknown, leaving the
            // previous license in place.
            Func<ErrorCode> action = () => {
                try
                {
                    string client_result = m_Client.ActivateLicense();
                    int code;
                    License license;
                    // The reply is a set of labelled lines; ParseResult throws FormatException if
                    // a required label is missing or malformed, which skips the license update
                    // below.
                    ParseResult(client_result, out code, out license);
                    m_License = license;
                    // The integer from the ErrorCode line is cast without a range check, so a
                    // number with no named ErrorCode member still comes back as that number.
                    return (ErrorCode)code;
                }
                catch(Exception exception)
                {
                    // Client failures arrive wrapped in AggregateException while parse failures
                    // are a bare FormatException; both are logged the same way.
                    if(m_Debugger != null) m_Debugger.Log(ImportanceType.Warning, exception);
                    return ErrorCode.Unknown;
                }
                finally
                {
                    // The finally runs on success and failure alike: the client's log from this
                    // call is written with the key masked, then the resulting license, and only
                    // then is the volatile flag set, so a reader that sees the flag set also sees
                    // the stored m_License.
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Info, String.Format("Current license: {0}", m_License));
                    m_IsLicenseChecked = true;
                }
            };
            // Returns at once; callers await the task or read its Result to get the code.
            return Task<ErrorCode>.Factory.StartNew(action);
        }

        /// <summary>
        /// Attempts to perform online activation.
        /// </summary>
        /// <param name="key">The activation key to be used.</param>
        /// <returns></returns>
        /// <exception cref="ParameterException">
        /// <paramref name="key"/> is <c>null</c>.
        /// </exception>
        public Task<ErrorCode> ActivateLicenseByKey(KeyCode key)
        {
            // The null check runs on the caller's thread, so ParameterException is thrown directly
            // instead of being captured in the returned task.
            if (key == null)
                throw new ParameterException("key", key);
            Func<ErrorCode> action = () => {
                try
                {
                    // The key goes to the client in the unmasked dash-separated form that
                    // GetKeyCode returns by default, e.g. ABCDE-FGHIJ-KLMNO-PQRST-UVWXY.
                    string client_result = m_Client.ActivateLicenseByKey(key.GetKeyCode());
                    int code;
                    License license;
                    ParseResult(client_result, out code, out license);
                    m_License = license;
                    return(ErrorCode)code;
                }
                catch (Exception exception)
                {
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Warning, exception);
                    return ErrorCode.Unknown;
                }
                finally
                {
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Info, String.Format("Current license: {0}", m_License));
                    m_IsLicenseChecked = true;
                }
            };
            return Task<ErrorCode>.Factory.StartNew(action);
        }

        /// <summary>
        /// Gets the request contents to obtain an activation response file.
        /// </summary>
        /// <param name="key">The activation key to obtain contents for.</param>
        /// <returns>The request contents.</returns>
        /// <exception cref="ParameterException">
        /// <paramref name="key"/> is <c>null</c>.
        /// </exception>
        public Task<string> GetRequestForKey(KeyCode key)
        {
            if (key == null)
                throw new ParameterException("key", key);
            // Unlike the activation methods, this leaves m_License and the checked flag untouched
            // and signals failure by a null result instead of an error code.
            Func<string> action = () => {
                try
                {
                    return m_Client.GetRequestForKey(key.GetKeyCode());
                }
                catch (Exception exception)
                {
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Warning, exception);
                    return null;
                }
                finally
                {
                    // Only the masked client log is written here, since no license is produced.
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                }
            };
            return Task<string>.Factory.StartNew(action);
        }

        /// <summary>
        /// Attempts to perform offline activation.
        /// </summary>
        /// <param name="response">The activation response contents.</param>
        /// <returns></returns>
        /// <exception cref="ParameterException">
        /// <paramref name="response"/> is <c>null</c>.
        /// </exception>
        public Task<ErrorCode> ActivateLicenseByResponse(byte[] response)
        {
            // Checked before the task starts; an empty array passes this check and is handed to
            // the client with length zero.
            if (response == null)
                throw new ParameterException("response", response);
            Func<ErrorCode> action = () => {
                try
                {
                    // The client passes the bytes and their length to the native call, and the
                    // reply is parsed exactly like an online activation reply.
                    string client_result = m_Client.ActivateLicenseByResponse(response);
                    int code;
                    License license;
                    ParseResult(client_result, out code, out license);
                    m_License = license;
                    return(ErrorCode)code;
                }
                catch (Exception exception)
                {
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Warning, exception);
                    return ErrorCode.Unknown;
                }
                finally
                {
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                    if (m_Debugger != null) m_Debugger.Log(ImportanceType.Info, String.Format("Current license: {0}", m_License));
                    m_IsLicenseChecked = true;
                }
            };
            return Task<ErrorCode>.Factory.StartNew(action);
        }

        /// <summary>
        /// Masks the first and last group of anything shaped like five groups of five word
        /// characters joined by dashes, the same shape KeyCode.GetKeyCode(true) produces; e.g.
        /// ABCDE-FGHIJ-KLMNO-PQRST-UVWXY becomes XXXXX-FGHIJ-KLMNO-PQRST-XXXXX.
        /// </summary>
        private string ObfuscateLog(string log)
        {
            // A null log is returned unchanged.
            if (log != null)
            {
                log = Regex.Replace(log, @"(\w{5})-(\w{5})-(\w{5})-(\w{5})-(\w{5})", "XXXXX-$2-$3-$4-XXXXX");
                // The lookbehind converts bare line feeds to CRLF without doubling existing pairs;
                // e.g. a\nb\r\nc becomes a\r\nb\r\nc.
                log = Regex.Replace(log, @"(?<!\r)\n", "\r\n");
                // Starts the log on a new line so it does not run on from the text before it.
                log = Environment.NewLine + log;
            }
            return log;
        }

        /// <summary>
        /// Extracts six labelled fields from the client reply, each from the first occurrence of
        /// its label followed by the rest of that line, and builds a License from them. Every label
        /// is required: a missing one throws FormatException, as does an unparsable ErrorCode,
        /// Status, DaysLimit or IsExpired value, and the callers turn that into ErrorCode.Unknown.
        /// </summary>
        private void ParseResult(string result, out int code, out License license)
        {
            Match match = Regex.Match(result, @"ErrorCode: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string raw_text = match.Groups["Value"].Value;
                // TryParse accepts surrounding whitespace; e.g. the line ErrorCode: 0 yields 0.
                if (!Int32.TryParse(raw_text, out code))
                    throw new FormatException("The paramater \"ErrorCode\" has an invalid format.");
            }
            else
                throw new FormatException("The parameter \"ErrorCode\" wasn't found.");

            match = Regex.Match(result, @"Key: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            KeyCode key;
            if (match.Success)
            {
                // An unreadable key is not fatal: it is logged and the license is built with a
                // null Key, whereas a missing Key line still aborts the parse.
                try
                {
                    string raw_text = match.Groups["Value"].Value;
                    key = new KeyCode(raw_text);
                }
                catch(FormatException exception)
                {
                    if(m_Debugger != null) m_Debugger.Log(ImportanceType.Warning, exception);
                    key = null;
                }          
            }
            else
                throw new FormatException("The parameter \"Key\" wasn't found.");

            match = Regex.Match(result, @"UserName: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            string user_name;
            if (match.Success)
            {
                string raw_text = match.Groups["Value"].Value;
                // Every non-word character is replaced by an underscore, e.g. a b.c becomes a_b_c,
                // so the stored name holds only word characters.
                user_name = Regex.Replace(raw_text, @"\W", "_");
            }
            else
                throw new FormatException("The parameter \"UserName\" wasn't found.");

            match = Regex.Match(result, @"License: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            LicenseType license_type;
            if (match.Success)
            {
                string raw_text = match.Groups["Value"].Value;
                // Matched after lowercasing, so Pro and PRO both give LicenseType.Pro; an empty
                // value, one of the listed free-tier names or any unrecognised text all fall back
                // to Free rather than failing.
                switch (raw_text.ToLower())
                {
                    case "":
                    case "basic":
                    case "demo":
                    case "free":
                        license_type = LicenseType.Free;
                        break;
                    case "home":
                        license_type = LicenseType.Home;
                        break;
                    case "technician pro":
                        license_type = LicenseType.ProTechnician;
                        break;
                    case "pro":
                        license_type = LicenseType.Pro;
                        break;
                    case "technician enterprise":
                        license_type = LicenseType.EnterpriseTechnician;
                        break;
                    case "enterprise":
                        license_type = LicenseType.Enterprise;
                        break;
                    case "unlimited":
                        license_type = LicenseType.Unlimited;
                        break;
                    default:
                        license_type = LicenseType.Free;
                        break;
                }
            }
            else
                throw new FormatException("The parameter \"License\" wasn't found.");

            match = Regex.Match(result, @"Status: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            LicenseState state;
            if (match.Success)
            {
                string raw_text = match.Groups["Value"].Value;
                int raw_value;
                // The number must also be a defined LicenseState member; a value outside the enum
                // throws instead of producing an undefined state.
                if (!Int32.TryParse(raw_text, out raw_value)
                    || !Enum.IsDefined(typeof(LicenseState), raw_value))
                    throw new FormatException("The parameter \"Status\" has an invalid format.");
                state = (LicenseState)raw_value;
            }
            else
                throw new FormatException("The parameter \"Status\" wasn't found.");

            match = Regex.Match(result, @"DaysLimit: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            int days;
            if (match.Success)
            {
                string raw_text = match.Groups["Value"].Value;
                // Any integer is accepted here, negatives included; the default License uses -1.
                if (!Int32.TryParse(raw_text, out days))
                    throw new FormatException("The parameter \"DaysLimit\" has an invalid format.");
            }
            else
                throw new FormatException("The parameter \"DaysLimit\" wasn't found.");

            match = Regex.Match(result, @"IsExpired: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            bool expired;
            if (match.Success)
            {
                string raw_text = match.Groups["Value"].Value;
                // Boolean.TryParse accepts True or False in any letter case; 1 and 0 are rejected.
                if (!Boolean.TryParse(raw_text, out expired))
                    throw new FormatException("The parameter \"IsExpired\" has an invalid format.");
            }
            else
                throw new FormatException("The parameter \"IsExpired\" wasn't found.");

            // The License constructor re-validates type and state, which the parsing above already
            // guarantees.
            license = new License(key, user_name, license_type, state, days, expired);
        }

        /// <summary>
        /// Determines if the application is allowed to execute with the current license type.
        /// </summary>
        /// <param name="feature">The feature to be verified.</param>
        /// <param name="parameters">The parameters for the feature to be verified; if no - empty array.</param>
        /// <returns>"true" if allowed to execute; otherwise - "false".</returns>
        /// <exception cref="ParameterException">
        /// <paramref name="feature"/> is not a valid <see cref="AppFeature"/> value.
        /// -or-
        /// One of the parameters for the specified feature is <c>null</c>, has an invalid type or has an invalid value.
        /// </exception>
        public bool IsFeatureResolved(AppFeature feature, params object[] parameters)
        {
            // Undefined feature values are rejected before the switch, so the default branch below
            // only covers defined features that have no case of their own.
            if (!Enum.IsDefined(typeof(AppFeature), feature))
                throw new ParameterException("feature", feature);

            // The license is read once; at most one flag below is true, so each case is a plain
            // list of the license types that may use the feature.
            LicenseType license = m_License.Type;
            bool resolved;
            bool free = license == LicenseType.Free;
            bool home = license == LicenseType.Home;
            bool pro_tech = license == LicenseType.ProTechnician;
            bool pro = license == LicenseType.Pro;
            bool ent_tech = license == LicenseType.EnterpriseTechnician;
            bool ent = license == LicenseType.Enterprise;
            bool unl = license == LicenseType.Unlimited;
            switch (feature)
            {
                case AppFeature.Empty:
                    resolved = true;
                    break;
                case AppFeature.DiscoverExportPossibility:
                    // Every type except Free resolves this feature.
                    resolved = home | pro_tech | pro | ent_tech | ent | unl;
                    break;
                // The two technician types are left out here and in project changes, though they
                // may open projects in the next case.
                case AppFeature.SurveyProjectCreationPossibility:
                    resolved = home | pro | ent | unl;
                    break;
                case AppFeature.SurveyProjectOpeningPosibility:
                    resolved = home | pro_tech | pro | ent_tech | ent | unl;
                    break;
                case AppFeature.SurveyProjectChangePossibility:
                    resolved = home | pro | ent | unl;
                    break;
                case AppFeature.SurveyZoneCreationPossibility:
                    // Count-limited features require exactly one Int32 argument; any other count
                    // or type throws ParameterException rather than returning false.
                    if (parameters.Length == 1)
                    {
                        object zones_count = parameters[0];
                        // Since | binds tighter than && and && tighter than ||, this reads: Free
                        // or Home with at most 2, or Pro with at most 50, or Enterprise or
                        // Unlimited with any count; e.g. Home with 3 is refused, Pro with 50
                        // allowed, and both technician types are always refused.
                        if (zones_count is Int32)
                            resolved = (free | home && (int)zones_count <= 2 || pro && (int)zones_count <= 50) | ent | unl;
                        else
                            throw new ParameterException("parameters", parameters);
                    }
                    else
                        throw new ParameterException("parameters", parameters);
                    break;
                case AppFeature.SurveySnapshotCreationPossibility:
                    if (parameters.Length == 1)
                    {
                        object zone_snapshorts_count = parameters[0];
                        // Same limits as zone creation: 2 for Free and Home, 50 for Pro, none for
                        // Enterprise and Unlimited, and never for the technician types.
                        if (zone_snapshorts_count is Int32)
                            resolved = (free | home && (int)zone_snapshorts_count <= 2 || pro && (int)zone_snapshorts_count <= 50) | ent | unl;
                        else
                            throw new ParameterException("parameters", parameters);
                    }
                    else
                        throw new ParameterException("parameters", parameters);
                    break;
                case AppFeature.SurveySnapshotMergingPosibility:
                    resolved = pro | ent | unl;
                    break;
                case AppFeature.SurveyScanPointCreationPossibility:
                    if (parameters.Length == 1)
                    {
                        object zone_scanpoints_count = parameters[0];
                        // Free is absent, so it is always refused; Home may go up to 50 points and
                        // Pro up to 500, e.g. Pro with 501 is refused while Enterprise is not.
                        if (zone_scanpoints_count is Int32)
                            resolved = (home && (int)zone_scanpoints_count <= 50 || pro && (int)zone_scanpoints_count <= 500) | ent | unl;
                        else
                            throw new ParameterException("parameters", parameters);
                    }
                    else
                        throw new ParameterException("parameters", parameters);
                    break;
                case AppFeature.SurveyActiveScanPossibility:
                    resolved = pro | ent | unl;
                    break;
                case AppFeature.SurveyVisualizationsSwitchingPossibility:
                    if (parameters.Length == 1)
                    {
                        object visualization = parameters[0];
                        // Free and Home may switch only to Signal or SignalToInterferenceRatio;
                        // every other type may switch to any visualization, technicians included.
                        if (visualization is Survey.VisualizationType)
                            resolved = (free | home && ((Survey.VisualizationType)visualization == Survey.VisualizationType.Signal || (Survey.VisualizationType)visualization == Survey.VisualizationType.SignalToInterferenceRatio)) | pro_tech | pro | ent_tech | ent | unl;
                        else
                            throw new ParameterException("parameters", parameters);
                    }
                    else
                        throw new ParameterException("parameters", parameters);
                    break;
                case AppFeature.SurveyNetworkSelectingPossibility:
                    if (parameters.Length == 1)
                    {
                        object groups_count = parameters[0];
                        // Free and Home may select up to 5 groups; all other types have no limit.
                        if (groups_count is Int32)
                            resolved = (free | home && (int)groups_count <= 5) | pro_tech | pro | ent_tech | ent | unl;
                        else
                            throw new ParameterException("parameters", parameters);
                    }
                    else
                        throw new ParameterException("parameters", parameters);
                    break;
                case AppFeature.SurveyNetworkCustomGroupingPossibility:
                    if (parameters.Length == 1)
                    {
                        // The as-cast yields null for a non-string or null argument, which throws
                        // below; Home is allowed only the exact, case-sensitive value ssid, and
                        // Free never.
                        string by = parameters[0] as string;
                        if (by != null)
                            resolved = (home && by.Equals("ssid")) | pro_tech | pro | ent_tech | ent | unl;
                        else
                            throw new ParameterException("parameters", parameters);
                    }
                    else
                        throw new ParameterException("parameters", parameters);
                    break;
                case AppFeature.SurveyProjectAutoSavePossibility:
                    resolved = pro | ent | unl;
                    break;
                case AppFeature.SurveyGuessRangeCalibrationPossibility:
                    resolved = pro | ent | unl;
                    break;
                case AppFeature.SurveyProjectImportPossibility:
                    resolved = pro | ent | unl;
                    break;
                case AppFeature.SurveyExportPossibility:
                    resolved = pro_tech | pro | ent_tech | ent | unl;
                    break;
                case AppFeature.HiddenNetworksScanPossibility:
                    resolved = pro_tech | pro | ent_tech | ent | unl;
                    break;
                case AppFeature.AliasCreationPossibility:
                    resolved = pro | ent | unl;
                    break;
                case AppFeature.PreferencesSharingPossiblility:
                    resolved = pro | ent | unl;
                    break;
                // Defined features without a case are allowed for every license, so a new
                // AppFeature member stays unrestricted until a case is added here.
                default:
                    resolved = true;
                    break;
            }
            return resolved;
        }

        /// <summary>
        /// Determines if the application is allowed to execute with the current license type.
        /// </summary>
        /// <param name="feature">The feature to be verified.</param>
        /// <param name="parameters">The parameters for the feature to be verified; if no - empty array.</param>
        /// <returns>"true" if allowed to execute; otherwise - "false".</returns>
        /// <exception cref="ParameterException">
        /// <paramref name="feature"/> is not a valid <see cref="AppFeature"/> value.
        /// -or-
        /// One of the parameters for the specified feature is <c>null</c>, has an invalid type or has an invalid value.
        /// </exception>
        public bool UsingFeature(AppFeature feature, params object[] parameters)
        {
            // Validated here as well so the event args constructor below never sees an undefined
            // feature.
            if (!Enum.IsDefined(typeof(AppFeature), feature))
                throw new ParameterException("feature", feature);

            bool allowed = IsFeatureResolved(feature, parameters);
            if (!allowed)
            {
                // Captures the license type at the moment of refusal, so handlers see the type
                // that caused the block even if an activation task replaces m_License meanwhile.
                var args = new FeatureBlockedEventArgs(m_License.Type, feature, parameters);
                Action action = () => { OnFeatureBlocked(args); };
                // The event is raised on a thread-pool task that is not awaited, so handlers run
                // on another thread, possibly after this method has already returned false, and
                // any exception they throw stays in that task.
                Task.Factory.StartNew(action);
            }
            return allowed;
        }

        private void OnFeatureBlocked(FeatureBlockedEventArgs args)
        {
            // Invokes the subscribed handlers with this KeyActivator as sender; with no
            // subscribers nothing happens.
            if (FeatureBlocked != null)
                FeatureBlocked(this, args);
        }
    }
}
