/*
 * Builds a multi-line text dump of a raw wireless scan for logging: a block per BSS entry, then a
 * block per available network, between begin and end marker lines. LogRawScanResult checks both
 * arrays and then hands each element to a private formatter that writes one "Name = value" line
 * per field. The formatters rely on three small helpers: hex bytes in fixed-width chunks, rates
 * rounded to two decimals, and enum arrays joined with slashes. Nothing is kept between calls;
 * each call returns a new string.
 */
using System;
using System.Linq;
using System.Text;
using BaseFramework.Core.Exceptions;
using LorlaTo.WLAN.Zeroconf;

// ReSharper disable once CheckNamespace
namespace LorlaTo.Infrastructure.WiFi
{
    /// <summary>
    /// Provides method to help in logging.
    /// </summary>
    internal static class LogHelper
    {
        /// <summary>
        /// Logs raw scan results.
        /// </summary>
        /// <param name="entries">Array of <see cref="WlanBssEntryExtended"/> objects to log.</param>
        /// <param name="networks">Array of <see cref="WlanAvailableNetwork"/> objects to log.</param>
        /// <returns>Text to log.</returns>
        /// <exception cref="ParameterException">
        /// <paramref name="entries"/> or <paramref name="networks"/> is <see langword="null"/>.
        /// </exception>
        public static string LogRawScanResult(WlanBssEntryExtended[] entries, WlanAvailableNetwork[] networks)
        {
            // Both arrays are checked before any text is built, so a null input yields an
            // exception and never a partial dump.
            if (entries == null)
            {
                throw new ParameterException(nameof(entries), entries);
            }

            if (networks == null)
            {
                throw new ParameterException(nameof(networks), networks);
            }

            StringBuilder sb = new StringBuilder();

            // Add list of the entries.
            sb.AppendLine();
            sb.AppendLine("=================================== RawScanResult === Begin.");
            sb.Append("=== Entries (");
            // The count is printed even when it is zero, so an empty scan still shows "(0)"
            // followed by no blocks.
            sb.Append(entries.Length);
            sb.AppendLine("):");
            sb.AppendLine();
            foreach (var entry in entries)
            {
                // Each formatted block already ends with a newline, so AppendLine adds a blank
                // line that separates consecutive entries.
                sb.AppendLine(LogWlanBssEntryExtended(entry));
            }

            // Add list of the networks.
            sb.Append("=== Networks (");
            sb.Append(networks.Length);
            sb.AppendLine("):");
            sb.AppendLine();
            foreach (var network in networks)
            {
                sb.AppendLine(LogWlanAvailableNetwork(network));
            }

            sb.AppendLine("=================================== RawScanResult === End.");
            return sb.ToString();
        }

        #region Helpers

        private static string LogWlanBssEntryExtended(WlanBssEntryExtended entry)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Ssid                  = ");
            sb.AppendLine(entry.BssEntry.Ssid.Value);
            sb.Append("PhyId                 = ");
            sb.AppendLine(entry.BssEntry.PhyId.ToString());
            sb.Append("Bssid                 = ");
            // Append, not AppendLine, because LogBytes already ends every chunk with a newline.
            sb.Append(LogBytes(entry.BssEntry.Bssid, ":"));
            sb.Append("BssType               = ");
            sb.AppendLine(entry.BssEntry.BssType.ToString());
            sb.Append("PhyType               = ");
            sb.AppendLine(entry.BssEntry.PhyType.ToString());
            sb.Append("Rssi                  = ");
            sb.AppendLine(entry.BssEntry.Rssi.ToString());
            sb.Append("LinkQuality           = ");
            sb.AppendLine(entry.BssEntry.LinkQuality.ToString());
            sb.Append("HasRegulatoryDomain   = ");
            sb.AppendLine(entry.BssEntry.HasRegulatoryDomain.ToString());
            sb.Append("BeaconPeriod          = ");
            sb.AppendLine(entry.BssEntry.BeaconPeriod.ToString());
            sb.Append("Timestamp             = ");
            sb.AppendLine(entry.BssEntry.Timestamp.ToString());
            sb.Append("HostTimestamp         = ");
            sb.AppendLine(entry.BssEntry.HostTimestamp.ToString());
            sb.Append("CapabilityInformation = ");
            sb.AppendLine(entry.BssEntry.CapabilityInformation.ToString());
            sb.Append("CenterFrequency       = ");
            sb.AppendLine(entry.BssEntry.CenterFrequency.ToString());
            sb.Append("RateSet               = ");
            sb.AppendLine(LogNumbers(entry.BssEntry.RateSet.Rates));
            // Only the size of the IE data is logged, not its contents.
            sb.Append("IeData Elements (");
            sb.Append(entry.BssEntry.IeSize.ToString());
            sb.AppendLine(" bytes)");

            return sb.ToString();
        }

        private static string LogWlanAvailableNetwork(WlanAvailableNetwork network)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("ProfileName              = ");
            sb.AppendLine(network.ProfileName);
            sb.Append("Ssid                     = ");
            sb.AppendLine(network.Ssid.Value);
            sb.Append("BssType                  = ");
            sb.AppendLine(network.BssType.ToString());
            sb.Append("BssidCount               = ");
            sb.AppendLine(network.BssidCount.ToString());
            sb.Append("IsNetworkConnectable     = ");
            sb.AppendLine(network.IsNetworkConnectable.ToString());
            sb.Append("NotConnectableReasonCode = ");
            sb.AppendLine(network.NotConnectableReasonCode.ToString());
            sb.Append("PhyTypes                 = ");
            // The PhyTypes array is printed as names joined by " / " rather than through the
            // array's own ToString.
            sb.AppendLine(LogEnumValues(network.PhyTypes));
            sb.Append("IsPhyTypesNotCompleted   = ");
            sb.AppendLine(network.IsPhyTypesNotCompleted.ToString());
            sb.Append("RssiQuality              = ");
            sb.AppendLine(network.RssiQuality.ToString());
            sb.Append("IsSecurityEnabled        = ");
            sb.AppendLine(network.IsSecurityEnabled.ToString());
            sb.Append("DefaultAuthAlgorithm     = ");
            sb.AppendLine(network.DefaultAuthAlgorithm.ToString());
            sb.Append("DefaultCipherAlgorithm   = ");
            sb.AppendLine(network.DefaultCipherAlgorithm.ToString());
            sb.Append("Flags                    = ");
            sb.AppendLine(network.Flags.ToString());

            return sb.ToString();
        }

        private static string LogBytes(byte[] bytes, string separator = " ", int limit = 32, int indent = 0)
        {
            // Each byte becomes two hex digits, and with a one-character separator every byte
            // takes three characters, except the last, which has no separator after it.
            string row = string.Join(separator, bytes.Select(x => x.ToString("X2")));
            int numberOfRows; // How many chunks do we need to print?
            // Chunks are sized in characters, so limit = 32 bytes gives 96 characters per printed
            // line.
            int rowLen = 3 * limit; // Length of one printed chunk.
            // This is the index of the last chunk. 33 bytes with " " give 98 characters, (98 - 1)
            // / 96 = 1, so two chunks: 96 characters, then the final "XX". A 6-byte BSSID with ":"
            // is 17 characters, giving 0 and a single line. An empty array gives (0 - 1) / 96 = 0
            // by truncation, so one empty line.
            numberOfRows = (row.Length - 1) / rowLen;

            StringBuilder result = new StringBuilder();
            for (int i = 0; i <= numberOfRows; i++)
            {
                // Indentation goes only on continuation chunks, because the first chunk follows a
                // label already written by the caller.
                if ((i != 0) && (indent != 0))
                {
                    result.Append(new string(' ', indent));
                }

                if (i == numberOfRows)
                {
                    // The last chunk takes whatever remains, which can be shorter than rowLen, so
                    // Substring is called without a length.
                    result.AppendLine(row.Substring(rowLen * i));
                }
                else
                {
                    result.AppendLine(row.Substring(rowLen * i, rowLen));
                }
            }

            return result.ToString();
        }

        private static string LogNumbers(double[] numbers)
        {
            // "#0.##" keeps at most two decimals and drops trailing zeros: 54 prints as "54", 5.5
            // as "5.5" and 1.234 as "1.23". The separator follows the current culture.
            return string.Join("; ", numbers.Select(o => o.ToString("#0.##")));
        }

        private static string LogEnumValues<TEnum>(TEnum[] values) where TEnum : Enum
        {
            // Each enum value is written through its ToString, so named values appear as names.
            return string.Join(" / ", values);
        }

        #endregion Helpers
    }
}
