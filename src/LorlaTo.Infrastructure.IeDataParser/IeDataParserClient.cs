using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Scan;

namespace LorlaTo.Infrastructure.IeDataParser
{
    /// <summary>
    /// This is a managed wrapper for the unmanaged (native) IeDataParser library.
    /// </summary>
    public class IeDataParserClient: IIeDataParser, IDisposable
    {
        #region Public Methods

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IeDataParserClient"/> class.
        /// </summary>
        /// <param name="debug">A debug interface.</param>
        public IeDataParserClient(IDebug debug = null)
        {
            m_IsDisposed = false;
            m_IsLibraryLoaded = false;
            // A null debug interface is allowed; every log call below is null-conditional.
            m_Debug = debug;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="IeDataParserClient"/> class.
        /// </summary>
        ~IeDataParserClient()
        {
            // Runs the same cleanup as Dispose(), so the native library is unloaded here too if
            // Dispose() was never called.
            Dispose(false);
        }

        #endregion


        #region IDisposable Implementation

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the specified instance.
        /// </summary>
        /// <param name="disposing">Indicates whether we called Dispose() manually or we are in the process of finalization.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so the library is unloaded at most
            // once.
            if (!m_IsDisposed)
            {
                if (m_IsLibraryLoaded)
                {
                    // Only unload after Init loaded it; a failed load leaves nothing to release.
                    Base.Misc.InteropLoader.Unload(Methods.DLL);
                    m_IsLibraryLoaded = false;
                }

                m_Debug = null;

                m_IsDisposed = true;
            }
        }

        #endregion


        /// <summary>
        /// Parses an information elements (IEs) data.
        /// </summary>
        /// <param name="ieData">An information elements data byte array.</param>
        /// <param name="bssid">A MAC address (BSSID) byte array.</param>
        /// <param name="freqMHz">Frequency information from Beacon/Probe Response.</param>
        /// <returns>Parsing result or null if data isn't valid.</returns>
        /// <exception cref="BaseFramework.Core.Exceptions.ParameterException">Thrown when the parameter value is null.</exception>
        /// <exception cref="BaseFramework.Core.Exceptions.RuntimeException">Thrown when the compatible version of library can't be loaded.</exception>
        public IeDataInfo Parse(byte[] ieData, byte[] bssid, int freqMHz)
        {
            if (ieData == null)
                throw new ParameterException(nameof(ieData), ieData);

            if (bssid == null)
                throw new ParameterException(nameof(bssid), bssid);

            // Stays null when the native result reports failure or its JSON can't be converted, so
            // callers get null rather than an exception in those cases.
            IeDataInfo result = null;

            // load and init the library
            if (Init())
            {
                // parse IE
                try
                {
                    m_Debug?.Log(ImportanceType.Verbose,  $"Trying to parse information elements...");

                    // The lengths are passed separately because the arrays reach the native side
                    // as raw pointers. The returned JSON has the shape of ParsingResult. The
                    // native log is drained right after each call, on success and on failure, so
                    // each trace holds only this call's output.
                    string json = Methods.ParseToJson(ieData, ieData.Length, bssid, bssid.Length, freqMHz);

                    // get log (debug)
                    PopLog();

                    // get result
                    result = CreateFromJson(json);
                }
                catch (AccessViolationException e)
                {
                    // PopLog can itself throw a RuntimeException here, in which case the throw
                    // below is not reached.
                    m_Debug?.Log(ImportanceType.Warning,  e,  $"An error occurred while parsing information elements.");

                    // get log (debug)
                    PopLog();

                    // this status can't be handled, so convert to our own exception
                    throw new RuntimeException("The process memory was corrupted.");
                }
            }
            else
            {
                // Reached when loading fails; Init tries again on the next call, so a later Parse
                // may succeed.
                throw new RuntimeException("The IeDataParserClient isn't initialized.");
            }
            
            return result;
        }

        #endregion


        #region Private Methods

        private bool Init()
        {
            if (!m_IsLibraryLoaded)
            {
                try
                {
                    m_Debug?.Log(ImportanceType.Verbose, $"Attempt to loading DLL: \"{Methods.DLL}\"");

                    Base.Misc.InteropLoader.Load(Methods.DLL);
                    // The flag is set before SetLogLevel, so a failure there still counts the
                    // library as loaded, Parse proceeds, and Dispose unloads it.
                    m_IsLibraryLoaded = true;

                    Methods.SetLogLevel(0);

                    m_Debug?.Log(ImportanceType.Verbose, "Done.");
                }
                catch (Exception e)
                {
                    // Load errors are only logged; the caller sees false and Parse throws its own
                    // RuntimeException.
                    m_Debug?.Log(ImportanceType.Warning, e, "Failed.");
                }
            }

            return m_IsLibraryLoaded;
        }

        private IeDataInfo CreateFromJson(string json)
        {
            IeDataInfo result = null;

            try
            {
                // Any failure here (null or "null" JSON, a missing Data object, a null Ssid or
                // Rates) is caught and logged, and the method returns null.
                var infoFromJson = JsonConvert.DeserializeObject<ParsingResult>(json);

                // Data is read only when Success is true; a reported failure yields null with no
                // log entry.
                if (infoFromJson.Success)
                {
                    result = new IeDataInfo();
                    result.Bssid = new Mac(infoFromJson.Data.Bssid);
                    // SSIDs are raw bytes; invalid UTF-8 sequences become U+FFFD instead of
                    // throwing.
                    result.Ssid = Encoding.UTF8.GetString(infoFromJson.Data.Ssid);
                    result.IsHidden = infoFromJson.Data.IsHidden;
                    result.Channel = new Channel(infoFromJson.Data.ChannelFreqMHz, infoFromJson.Data.ChannelSeg1CenterFreqMHz, infoFromJson.Data.ChannelSeg2CenterFreqMhz);
                    result.PhyTypes = GetPhyTypes(infoFromJson.Data.PhyModes);
                    result.HighestPhyType = GetPhyType(infoFromJson.Data.HighestPhyMode);
                    result.SecurityTypes = GetSecurityTypes(infoFromJson.Data.SecurityModes);
                    result.IsWps = infoFromJson.Data.IsWps;
                    result.Rates = infoFromJson.Data.Rates.ToList();                   
                    result.HighestRate = infoFromJson.Data.HighestRate;                    
                }
            }
            catch(Exception e)
            {
                m_Debug?.Log(ImportanceType.Warning, e, $"An error occurred while converting a json value.");
                result = null;
            }

            return result;
        }

        private PhyType GetPhyType(string value)
        {
            // Matching is exact and case-sensitive, brackets included; any other token maps to
            // Unknown.
            switch (value)
            {
                case "[OFDM_802_11_A]":     return PhyType.A_Ofdm;
                case "[HR_DSSS_802_11_B]":  return PhyType.B_HrDsss;
                case "[ERP_802_11_G]":      return PhyType.G_Erp;
                case "[HT_802_11_N]":       return PhyType.N_Ht;
                case "[VHT_802_11_AC]":     return PhyType.Ac_Vht;
                case "[HE_802_11_AX]":      return PhyType.Ax_He;
                case "[EHT_802_11_BE]":     return PhyType.Be_Eht;
                default:                    return PhyType.Unknown;
            }
        }

        private PhyType GetPhyTypes(string value)
        {
            var result = PhyType.Unknown;

            if (value != null)
            {
                // Tokens are '|'-separated and OR-combined, e.g. "[HT_802_11_N]|[VHT_802_11_AC]"
                // yields N_Ht | Ac_Vht. Null or empty input leaves Unknown; empty tokens
                // from "||" are skipped.
                foreach (var v in value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    result |= GetPhyType(v);
                }
            }

            return result;
        }

        private SecurityType GetSecurityType(string value)
        {
            switch (value)
            {
                case "[NONE]":      return SecurityType.Open;
                case "[WEP]":       return SecurityType.Wep;
                case "[WPA_PSK]":   return SecurityType.WpaPersonal;
                case "[WPA_ENT]":   return SecurityType.WpaEnterprise;
                case "[WPA2_PSK]":  return SecurityType.Wpa2Personal;
                case "[WPA2_ENT]":  return SecurityType.Wpa2Enterprise;
                case "[WPA3_PSK]":  return SecurityType.Wpa3Personal;
                case "[WPA3_ENT]":  return SecurityType.Wpa3Enterprise;
                default:            return SecurityType.Unknown;
            }
        }

        private SecurityType GetSecurityTypes(string value)
        {
            var result = SecurityType.Unknown;

            if (value != null)
            {
                // Same rule as GetPhyTypes: '|'-separated tokens are OR-combined, and null or
                // empty input gives Unknown.
                foreach (var v in value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    result |= GetSecurityType(v);
                }
            }

            return result;
        }

        private void PopLog()
        {
            try
            {
                // get log (debug)
                var log = Methods.GetLogContents();
                // A null log means there is nothing to report. The lookbehind below skips \n
                // already preceded by \r, so "a\nb\r\nc" becomes "a\r\nb\r\nc" without doubling.
                if (log != null)
                {
                    // replace native line endings with Windows-style (\r\n)
                    log = Regex.Replace(log, @"(?<!\r)\n", "\r\n");

                    // write a log message
                    m_Debug?.Log(ImportanceType.Verbose, $"Log from IeDataParser library:\r\n\r\n" + log);
                }
            }
            catch(AccessViolationException e)
            {
                // The inner exception is kept here, unlike the one thrown in Parse.
                m_Debug?.Log(ImportanceType.Warning,  e,  $"An error occurred while getting the log of the IeDataParser library.");

                // this status can't be handled, so convert to our own exception
                throw new RuntimeException("The process memory was corrupted.", e);
            }
        }

        #endregion

        #region Private Fields

        private bool m_IsDisposed;
        private bool m_IsLibraryLoaded;
        private IDebug m_Debug;

        #endregion
    }
}
