/*
 * Wraps a license service client so that each activation, key request, key lookup and act-file
 * read runs on a thread-pool task. Failures come back as a return value instead of a thrown
 * exception. Activation methods pass the client's text reply to ParseResult, and that replaces the
 * stored License only when the reply is complete. Afterwards the client's own log is rewritten to
 * move key groups and is written to the optional debug logger. Argument null checks run
 * synchronously, before any task is created, and m_License and m_IsLicenseChecked are shared
 * between those tasks and the public properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Policies
{
    /// <summary>
    /// Defines a class activating the license.
    /// </summary>
    public sealed class KeyActivator
    {

        #region Fields

        private readonly IKeyActivatorClient m_Client;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Starts as License.Default and is replaced only when ParseResult reaches its last step,
        /// so a failed parse leaves the previous license in place.
        /// </summary>
        private License m_License;
        /// <summary>
        /// Volatile because it is written inside background tasks and read through IsLicenseChecked
        /// from other threads; it becomes true after the first activation attempt finishes, whether
        /// that attempt succeeded or not.
        /// </summary>
        private volatile bool m_IsLicenseChecked;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyActivator"/> class.
        /// </summary>
        /// <param name="client">The license policy service client.</param>
        /// <param name="debug">The debug logger.</param>
        /// <exception cref="ParameterException"><paramref name="client"/> is <b>null</b>.</exception>
        public KeyActivator(IKeyActivatorClient client, IDebug debug = null)
        {
            // debug may stay null; every logging call below uses ?. so the class runs without a
            // logger.
            if (client == null) throw new ParameterException("client", client);

            m_Client = client;
            m_Debug = debug;

            // Until an activation replaces it, the license is Free with state Ok, no key and a
            // days limit of -1.
            m_License = License.Default;
            m_IsLicenseChecked = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the license.
        /// </summary>
        /// <value>
        /// The license.
        /// </value>
        public License License
        {
            get { return m_License; }
        }

        /// <summary>
        /// Gets a value indicating whether the license is received from license server.
        /// </summary>
        /// <value>
        ///   <b>true</b> if license is checked; otherwise, <b>false</b>.
        /// </value>
        public bool IsLicenseChecked
        {
            get { return m_IsLicenseChecked; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes the service client.
        /// </summary>
        public void Dispose()
        {
            (m_Client as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Activates the license.
        /// </summary>
        /// <returns>Error code.</returns>
        public Task<ErrorType> ActivateLicense()
        {
            // StartNew runs the blocking client call on the thread pool; the returned task
            // completes with ErrorType.Unknown on any exception rather than faulting.
            return Task<ErrorType>.Factory.StartNew(() =>
            {
                try
                {
                    var result = m_Client.ActivateLicense();
                    // m_License is passed as the out target, so the field is written directly, and
                    // only when every required reply field parses.
                    ParseResult(result, out ErrorType error, out m_License);
                    return error;
                }
                catch (Exception e)
                {
                    // Catches both client failures and the FormatException that ParseResult throws
                    // for a missing or malformed field.
                    m_Debug?.Log(ImportanceType.Warning, e);
                    return ErrorType.Unknown;
                }
                finally
                {
                    // Runs after success and failure alike, so whenever a logger is present the
                    // client log and the current license are reported; key groups in the log are
                    // rearranged first by the helper below.
                    m_Debug?.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                    m_Debug?.Log(ImportanceType.Info, $"Current license: {m_License}");
                    // Set even when activation failed, so IsLicenseChecked means an attempt
                    // completed, not that the license is valid.
                    m_IsLicenseChecked = true;
                }
            });
        }

        /// <summary>
        /// Activates the license by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Error code.</returns>
        /// <exception cref="ParameterException"><paramref name="key"/> is <b>null</b>.</exception>
        public Task<ErrorType> ActivateLicenseByKey(KeyCode key)
        {
            // Thrown at the call itself, not through the returned task.
            if (key == null) throw new ParameterException("key", key);

            return Task<ErrorType>.Factory.StartNew(() =>
            {
                try
                {
                    // The key is handed to the client in its string form through KeyCode's
                    // explicit conversion.
                    var result = m_Client.ActivateLicenseByKey((string)key);
                    ParseResult(result, out ErrorType error, out m_License);
                    return error;
                }
                catch (Exception e)
                {
                    m_Debug?.Log(ImportanceType.Warning, e);
                    return ErrorType.Unknown;
                }
                finally
                {
                    m_Debug?.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                    m_Debug?.Log(ImportanceType.Info, $"Current license: {m_License}");
                    m_IsLicenseChecked = true;
                }
            });
        }

        /// <summary>
        /// Gets the request for key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Activation data.</returns>
        /// <exception cref="ParameterException"><paramref name="key"/> is <b>null</b>.</exception>
        public Task<string> GetRequestForKey(KeyCode key)
        {
            if (key == null) throw new ParameterException("key", key);

            return Task<string>.Factory.StartNew(() =>
            {
                try
                {
                    return m_Client.GetRequestForKey((string)key);
                }
                catch (Exception e)
                {
                    m_Debug?.Log(ImportanceType.Warning, e);
                    // Null signals any failure to the caller; unlike activation, no license state
                    // changes and the license is not logged.
                    return null;
                }
                finally
                {
                    m_Debug?.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                }
            });
        }

        /// <summary>
        /// Activates the license by response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>Error code.</returns>
        /// <exception cref="ParameterException"><paramref name="response"/> is <b>null</b>.</exception>
        public Task<ErrorType> ActivateLicenseByResponse(byte[] response)
        {
            // The byte array is passed to the client as is; its content is not checked here.
            if (response == null) throw new ParameterException("response", response);

            return Task<ErrorType>.Factory.StartNew(() =>
            {
                try
                {
                    var result = m_Client.ActivateLicenseByResponse(response);
                    ParseResult(result, out ErrorType error, out m_License);
                    return error;
                }
                catch (Exception e)
                {
                    m_Debug?.Log(ImportanceType.Warning, e);
                    return ErrorType.Unknown;
                }
                finally
                {
                    m_Debug?.Log(ImportanceType.Info, ObfuscateLog(m_Client.Log));
                    m_Debug?.Log(ImportanceType.Info, $"Current license: {m_License}");
                    m_IsLicenseChecked = true;
                }
            });
        }

        /// <summary>
        /// Checks for key information.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Provided license information.</returns>
        /// <exception cref="ParameterException"><paramref name="key"/> is <b>null</b>.</exception>
        public Task<Dictionary<string, string>> CheckForKeyInformation(KeyCode key)
        {
            if (key == null) throw new ParameterException("key", key);

            return Task<Dictionary<string, string>>.Factory.StartNew(() =>
            {
                // Stays null when the client returns null or throws, so null covers both "no
                // information" and failure.
                Dictionary<string, string> info = null;
                try
                {
                    string res = m_Client.CheckForKeyInformation((string)key);
                    // Errors inside ParseInfo, such as a repeated name, are caught below and also
                    // yield null.
                    if (res != null)
                        info = ParseInfo(res);
                }
                catch (Exception e)
                {
                    m_Debug?.Log(ImportanceType.Warning, e);
                }
                return info;
            });
        }

        /// <summary>
        /// Gets the key from act file.
        /// </summary>
        /// <param name="filepath">The file path.</param>
        /// <returns>A key.</returns>
        /// <exception cref="ParameterException"><paramref name="filepath"/> is <b>null</b>.</exception>
        public Task<KeyCode> GetKeyFromActFile(string filepath)
        {
            if (filepath == null) throw new ParameterException("filepath", filepath);

            return Task<KeyCode>.Factory.StartNew(() =>
            {
                KeyCode key = null;
                string licenseKey = null;
                try
                {
                    // A missing file yields a null key without calling the client.
                    if (File.Exists(filepath))
                    {
                        licenseKey = m_Client.GetKeyFromActFile(filepath);
                        // The client's string must also pass KeyCode.TryParse; otherwise the
                        // result is null as well.
                        if (licenseKey != null && KeyCode.TryParse(licenseKey, out KeyCode res))
                            key = res;
                    }
                }
                catch (Exception e)
                {
                    m_Debug?.Log(ImportanceType.Warning, e);
                }
                return key;
            });
        }

        /// <summary>
        /// Rewrites the client log before it is logged. In each token of five hyphen-separated
        /// groups of five word characters, the first and last groups trade places, so
        /// AAAAA-BBBBB-CCCCC-DDDDD-EEEEE is logged as EEEEE-BBBBB-CCCCC-DDDDD-AAAAA. Null passes
        /// through unchanged.
        /// </summary>
        private string ObfuscateLog(string log)
        {
            if (log != null)
            {
                log = Regex.Replace(log, @"(\w{5})-(\w{5})-(\w{5})-(\w{5})-(\w{5})", @"$5-$2-$3-$4-$1");
                // Converts bare \n line ends to \r\n; the lookbehind leaves existing \r\n pairs
                // alone.
                log = Regex.Replace(log, @"(?<!\r)\n", "\r\n");
                // The leading line break makes the multi-line log begin on a new line in the debug
                // output.
                log = Environment.NewLine + log;
            }
            return log;
        }

        /// <summary>
        /// Reads a reply made of "Name: value" lines and builds a License from seven fields:
        /// ErrorCode, Key, UserName, License, Status, DaysLimit and IsExpired. Each field may
        /// appear anywhere and the first match is used. Each field must end with a line break, so a
        /// final line without one is reported as not found. A missing or unparsable field throws
        /// FormatException, except Key, whose parse error only nulls the key.
        /// </summary>
        private void ParseResult(string result, out ErrorType error, out License license)
        {
            Match match = Regex.Match(result, @"ErrorCode: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string stringValue = match.Groups["Value"].Value;
                // Any integer is accepted and cast to ErrorType without checking that it names a
                // defined value.
                if (int.TryParse(stringValue, out int intValue))
                    error = (ErrorType)intValue;
                else
                    throw new FormatException(@"The paramater ""ErrorCode"" has an invalid format.");
            }
            else
                throw new FormatException(@"The parameter ""ErrorCode"" wasn't found.");

            KeyCode key;
            match = Regex.Match(result, @"Key: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                try
                {
                    string stringValue = match.Groups["Value"].Value;
                    key = new KeyCode(stringValue);
                }
                catch (FormatException e)
                {
                    m_Debug?.Log(ImportanceType.Warning, e);
                    key = null;
                }
            }
            else
                throw new FormatException(@"The parameter ""Key"" wasn't found.");

            string userLocalName;
            match = Regex.Match(result, @"UserName: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string stringValue = match.Groups["Value"].Value;
                // Every non-word character becomes an underscore, so a value of "a b.c" is stored
                // as "a_b_c".
                userLocalName = Regex.Replace(stringValue, @"\W", @"_");
            }
            else
                throw new FormatException(@"The parameter ""UserName"" wasn't found.");

            LicenseType type;
            match = Regex.Match(result, @"License: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string stringValue = match.Groups["Value"].Value;
                // Matching is case-insensitive; an empty value, basic, demo and any unrecognized
                // name all map to Free.
                switch (stringValue.ToLower())
                {
                    case "": goto case "free";
                    case "basic": goto case "free";
                    case "demo": goto case "free";
                    case "free": type = LicenseType.Free; break;
                    case "home": type = LicenseType.Home; break;
                    case "technician pro": type = LicenseType.ProTechnician; break;
                    case "pro": type = LicenseType.Pro; break;
                    case "technician enterprise": type = LicenseType.EnterpriseTechnician; break;
                    case "enterprise": type = LicenseType.Enterprise; break;
                    case "beta": type = LicenseType.Beta; break;
                    default: goto case "free";
                }
            }
            else
                throw new FormatException(@"The parameter ""License"" wasn't found.");

            LicenseStateType state;
            match = Regex.Match(result, @"Status: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string stringValue = match.Groups["Value"].Value;
                // Unlike ErrorCode, the number must also be a defined LicenseStateType value, so
                // an out-of-range code is rejected.
                if (int.TryParse(stringValue, out int intValue) && Enum.IsDefined(typeof(LicenseStateType), intValue))
                    state = (LicenseStateType)intValue;
                else
                    throw new FormatException(@"The parameter ""Status"" has an invalid format.");
            }
            else
                throw new FormatException(@"The parameter ""Status"" wasn't found.");

            int days;
            match = Regex.Match(result, @"DaysLimit: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string stringValue = match.Groups["Value"].Value;
                if (int.TryParse(stringValue, out int intValue))
                    days = intValue;
                else
                    throw new FormatException(@"The parameter ""DaysLimit"" has an invalid format.");
            }
            else
                throw new FormatException(@"The parameter ""DaysLimit"" wasn't found.");

            bool expired;
            match = Regex.Match(result, @"IsExpired: (?<Value>.*)\r?\n", RegexOptions.ExplicitCapture);
            if (match.Success)
            {
                string stringValue = match.Groups["Value"].Value;
                if (bool.TryParse(stringValue, out bool boolValue))
                    expired = boolValue;
                else
                    throw new FormatException(@"The parameter ""IsExpired"" has an invalid format.");
            }
            else
                throw new FormatException(@"The parameter ""IsExpired"" wasn't found.");

            // Reached only when no earlier field threw, so the out target, and with it m_License,
            // is written only for a complete reply.
            license = new License(key, userLocalName, type, state, days, expired);
        }

        /// <summary>
        /// Splits a reply of '&amp;'-separated name=value terms into a dictionary. Empty terms are
        /// dropped and only terms with exactly one '=' are kept, so
        /// "a=1&amp;&amp;b=2&amp;c&amp;d=3=4" gives {a: 1, b: 2}. A name seen twice makes Add
        /// throw, which the caller catches.
        /// </summary>
        private Dictionary<string, string> ParseInfo(string input)
        {
            string[] termsA = input.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> info = new Dictionary<string, string>(termsA.Length);
            foreach (string t in termsA)
            {
                string[] temp = t.Split(new[] { '=' });
                if (temp.Length == 2)
                    info.Add(temp[0], temp[1]);
            }
            return info;
        }
        #endregion

        #region Static

        /// <summary>
        /// Key code of the default license.
        /// </summary>
        public static readonly KeyCode KeyCodeDefault = new KeyCode(@"XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");

        #endregion

    }
}
