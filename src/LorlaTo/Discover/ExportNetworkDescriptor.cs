/*
 * Wraps one Network for export: a display name built from its SSID and BSSID, an exportable flag
 * that starts from the network's IsChecked state and can then be changed, and a CSV rendering of
 * its history. The CSV method turns each history entry into one data row, or a row of dashes when
 * the entry is marked absent. A marker row goes before that row on begin or resume, and another
 * goes after it on pause. Every field is wrapped in double quotes, and any quotes inside the time
 * text are doubled.
 */
namespace LorlaTo.Discover;
using System;
using System.Text;
using LorlaTo.Core;
using LorlaTo.Discover;

public sealed class ExportNetworkDescriptor : IExportNetworkDescriptor
{
    private readonly Network m_Network;
    private readonly string m_Name;
    /// <summary>
    /// Only the initial value comes from the network; after construction the setter changes it
    /// freely.
    /// </summary>
    private bool m_IsExportable;

    public Network Network => m_Network;

    public string Name => m_Name;

    public bool IsExportable {
        get => m_IsExportable;
        set => m_IsExportable = value;
    }

    public ExportNetworkDescriptor(Network network)
    {
        if (network == null)
        {
            throw new ArgumentNullException(nameof(network), "The parameter value is null.");
        }

        m_Network = network;
        // The name has the form "<revised SSID> - <BSSID>". The SSID goes through
        // AccessPointSnapshot.GetRevisedSsid rather than being used raw.
        m_Name = AccessPointSnapshot.GetRevisedSsid(network.Ssid) + " - " + network.Bssid;
        m_IsExportable = network.IsChecked;
    }

    /// <summary>
    /// Builds the whole CSV in memory: one header row with five columns, then one to three rows per
    /// history entry. Entries are written in the order History yields them.
    /// </summary>
    public string GetNetworkHistoryInCsvFormat()
    {
        StringBuilder output = new StringBuilder();

        output.AppendLine("\"Date\", \"Signal (dBm)\", \"Channel\", \"Security\", \"PHY mode\"");
        string time;
        foreach (Network.HistoryEntry entry in m_Network.History)
        {
            // The local time is formatted with the parameterless DateTime.ToString, so the text
            // follows the current culture.
            time = Clock.ToLocalDateTime(entry.Time).ToString();
            // Begin and Resume are exclusive through else-if: an entry flagged with both produces
            // only the "start" row.
            if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Begin))
            {
                output.Append("\"");
                output.Append(time.Replace("\"", "\"\""));
                output.AppendLine("\", \"start\", \"start\", \"start\", \"start\"");
            }
            else if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Resume))
            {
                output.Append("\"");
                output.Append(time.Replace("\"", "\"\""));
                output.AppendLine("\", \"resume\", \"resume\", \"resume\", \"resume\"");
            }
            // An absent entry writes dashes instead of measurements, but its begin, resume and
            // pause marker rows are still written.
            if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Absent))
            {
                output.Append("\"");
                output.Append(time.Replace("\"", "\"\""));
                output.AppendLine("\", \"-\", \"-\", \"-\", \"-\"");
            }
            else
            {
                output.Append("\"");
                output.Append(time.Replace("\"", "\"\""));
                output.Append("\", \"");
                // "#0.#" keeps at most one decimal and drops a trailing zero, so -67.0 prints as
                // "-67" and -67.5 as "-67.5".
                output.Append(entry.Signal.ToString("#0.#"));
                output.Append("\", \"");
                output.Append(entry.Channel);
                // The three-section format gives a sign to nonzero values and prints nothing for
                // zero. Channel 36 with secondary 1 becomes "36+1", with -1 "36-1", and with 0
                // just "36".
                output.Append(entry.SecondaryChannel.ToString("+0;-0;#"));
                output.Append("\", \"");
                output.Append(entry.Security);
                output.Append("\", \"");
                output.Append(entry.Mode);
                output.AppendLine("\"");
            }
            // The pause marker comes after the entry's own row, so it closes the run that the
            // entry ends.
            if (entry.Flags.HasFlag(Network.HistoryEntry.FlagTypes.Pause))
            {
                output.Append("\"");
                output.Append(time.Replace("\"", "\"\""));
                output.AppendLine("\", \"pause\", \"pause\", \"pause\", \"pause\"");
            }
        }

        return output.ToString();
    }
}
