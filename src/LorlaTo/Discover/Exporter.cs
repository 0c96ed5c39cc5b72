/*
 * Writes a session export into a new subfolder of the given directory, named from the local time:
 * one Dashboard.csv with a line per network, then one CSV per network holding its history. Export
 * checks its arguments and creates the folder, then calls the two private builders. Each builder
 * returns the whole CSV text, which is written in a single File.WriteAllText call. Every field is
 * wrapped in double quotes and fields are separated by ", ". The networks sequence is enumerated
 * twice: once by the dashboard builder and once by the per-network loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Discover
{
    /// <summary>Provides method for db management.</summary>
    public static class Exporter
    {
        /// <summary>Exports the session.</summary>
        /// <param name="dirpath">The directory path.</param>
        /// <param name="networks">The collection of Networks.</param>
        public static void Export(string dirpath, IEnumerable<Network> networks)
        {
            // GetAttributes runs only when dirpath is not null. A path to an existing file that is
            // not a directory is rejected here, while a path that does not exist makes
            // GetAttributes throw before this check is reached.
            if (dirpath == null || (File.GetAttributes(dirpath)).HasFlag(FileAttributes.Directory) == false)
            {
                throw new ParameterException("dirpath", dirpath);
            }
            else if (networks == null)
            {
                throw new ParameterException("networks", networks);
            }

            char[] invalidChars = Path.GetInvalidFileNameChars();
            string ext = ".csv";

            // The name only goes down to seconds. CreateDirectory also succeeds when the folder
            // already exists, so a second export in the same second writes into the same folder.
            string subfoldername = string.Format("LorlaTo-Export-{0:dd-MM-yyyy-HH-mm-ss}", DateTime.Now);

            Directory.CreateDirectory(Path.Combine(dirpath, subfoldername));

            // <dashboard>

            string dashboardpath = Path.Combine(dirpath, subfoldername, "Dashboard" + ext);
            string content = GetDashboardInCsvFormat(networks);

            File.WriteAllText(dashboardpath, content);

            // </dashboard> <networks_history>

            foreach (var network in networks)
            {
                // SSID and BSSID together name the file, so a network gets its own file even when
                // several networks share an SSID.
                string filename = string.Format("{0} - {1}", AccessPointSnapshot.GetRevisedSsid(network.Ssid), network.Bssid);

                // Colons become '-' and every other invalid character becomes '_'. For example, an
                // SSID "Home/Net" with a BSSID containing colons gives "Home_Net - aa-bb-…"
                // wherever both characters are invalid in file names.
                foreach (char letter in invalidChars)
                {
                    filename = filename.Replace(letter, letter == ':' ? '-' : '_');
                }

                string path = Path.Combine(dirpath, subfoldername, filename + ext);
                    // The dashboard's content variable is reused here, and each pass replaces it.
                    content = GetNetworkHistoryInCsvFormat(network);

                File.WriteAllText(path, content);
            }

            // </networks_history>
        }

        /// <summary>Gets the Wi-Fi Networks in CSV Comma delimited format.</summary>
        /// <param name="networks">The Wi-Fi networks.</param>
        /// <returns>The Wi-Fi Networks in CSV Comma delimited format.</returns>
        private static string GetDashboardInCsvFormat(IEnumerable<Network> networks)
        {
            if (networks == null)
            {
                throw new ParameterException("networks", networks);
            }

            var csv = new StringBuilder();

            // The header lists 15 columns, in the same order as the fields appended for each
            // network below.
            csv.AppendLine("\"BSSID\", \"SSID\", \"Vendor\", \"Alias\", \"Band (GHz)\", \"Channel\", \"Channel width (MHz)\", \"Security\", \"PHY mode\", \"Signal (dBm)\", \"Signal percentage\", \"Min. signal (dBm)\", \"Max. signal (dBm)\", \"Av. signal (dBm)\", \"Time\"");

            foreach (var network in networks)
            {
                var vendor = network.Bssid.VendorName ?? String.Empty;
                // A BSSID with no alias, or one without a vendor name, gets an empty field instead
                // of a null.
                var alias = AliasRepository.Current[network.Bssid.ToString()] ?? String.Empty;
                var phymode = AccessPointSnapshot.ConvertPhyTypeToString(network.Mode);
                var lasttime = Clock.ToLocalDateTime(network.LastTime).ToString();

                csv.Append("\"");
                csv.Append(network.Bssid);
                csv.Append("\", \"");
                csv.Append(AccessPointSnapshot.GetRevisedSsid(network.Ssid).Replace("\"", "\"\""));
                csv.Append("\", \"");
                csv.Append(vendor.Replace("\"", "\"\""));
                csv.Append("\", \"");
                csv.Append(alias.Replace("\"", "\"\""));
                csv.Append("\", \"");
                // Any band other than Band24 is written as "5".
                csv.Append(network.Band == BandType.Band24 ? "2.4" : "5");
                csv.Append("\", \"");
                csv.Append(network.Channel);
                // The format "+0;-0;#" prints a sign for a nonzero offset and prints nothing for
                // zero. So channel 36 with offset 4 becomes "36+4", and with offset 0 it stays
                // "36".
                csv.Append(network.SecondaryChannel.ToString("+0;-0;#"));
                csv.Append("\", \"");
                csv.Append(network.Width);
                csv.Append("\", \"");
                csv.Append(network.Security);
                csv.Append("\", \"");
                csv.Append(phymode);
                csv.Append("\", \"");
                // "#0.#" keeps at most one decimal and drops a zero fraction, so -67.0 prints as
                // "-67" and -67.5 as "-67.5".
                csv.Append(network.Signal.ToString("#0.#"));
                csv.Append("\", \"");
                csv.Append(network.SignalPercentage.ToString("#0.##"));
                csv.Append("\", \"");
                csv.Append(network.MinSignal.ToString("#0.#"));
                csv.Append("\", \"");
                csv.Append(network.MaxSignal.ToString("#0.#"));
                csv.Append("\", \"");
                csv.Append(network.AverageSignal.ToString("#0.#"));
                csv.Append("\", \"");
                // The time text follows the current culture, so its quotes are doubled like those
                // of the other free-text fields.
                csv.Append(lasttime.Replace("\"", "\"\""));
                csv.AppendLine("\"");
            }

            return csv.ToString();
        }
        /// <summary>Gets the Wi-Fi Network in CSV Comma delimited format.</summary>
        /// <param name="network">The Wi-Fi network.</param>
        /// <returns>The Wi-Fi Networks in CSV Comma delimited format.</returns>
        private static string GetNetworkHistoryInCsvFormat(Network network)
        {
            var csv = new StringBuilder();

            csv.AppendLine("\"Date\", \"Signal (dBm)\", \"Channel\", \"Security\", \"PHY mode\"");

            // One entry can produce up to three lines, all with the entry's time: a start or
            // resume marker, then either a dash line (absent) or a data line, then a pause marker.
            // For example, an entry with Resume and Pause set gives a resume line, a data line and
            // a pause line.
            foreach (var entry in network.History)
            {
                var time = Clock.ToLocalDateTime(entry.Time).ToString();

                // Begin is tested first, so an entry flagged both Begin and Resume gets only the
                // start marker.
                if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Begin))
                {
                    csv.Append("\"");
                    csv.Append(time.Replace("\"", "\"\""));
                    csv.AppendLine("\", \"start\", \"start\", \"start\", \"start\"");
                }
                else if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Resume))
                {
                    csv.Append("\"");
                    csv.Append(time.Replace("\"", "\"\""));
                    csv.AppendLine("\", \"resume\", \"resume\", \"resume\", \"resume\"");
                }

                // This test is independent of the marker above, so every entry yields exactly one
                // dash line or one data line.
                if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Absent))
                {
                    csv.Append("\"");
                    csv.Append(time.Replace("\"", "\"\""));
                    csv.AppendLine("\", \"-\", \"-\", \"-\", \"-\"");
                }
                else
                {
                    csv.Append("\"");
                    csv.Append(time.Replace("\"", "\"\""));
                    csv.Append("\", \"");
                    csv.Append(entry.Signal.ToString("#0.#"));
                    csv.Append("\", \"");
                    csv.Append(entry.Channel);
                    csv.Append(entry.SecondaryChannel.ToString("+0;-0;#"));
                    csv.Append("\", \"");
                    csv.Append(entry.Security);
                    csv.Append("\", \"");
                    csv.Append(entry.Mode);
                    csv.AppendLine("\"");
                }

                if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Pause))
                {
                    csv.Append("\"");
                    csv.Append(time.Replace("\"", "\"\""));
                    csv.AppendLine("\", \"pause\", \"pause\", \"pause\", \"pause\"");
                }
            }

            return csv.ToString();
        }
    }
}
