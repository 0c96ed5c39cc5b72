/*
 * Turns access point discovery data into CSV text in three ways: the registry's access points
 * whose BSSID is in a given set, a single access point description, or the registry's whole record
 * history as seen from one BSSID. Each public method checks its arguments and, if asked, adds a
 * header row. It then maps every item through the matching GetValueFor overload, once for each
 * enabled column. Header and data rows both filter on IsEnabled in the same order, so columns line
 * up. Rows stay lazy sequences until CreateCsvTable quotes and joins them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Data.Discover
{
    /// <summary>
    /// Represents an object that can retrieve exportable to CSV strings for
    /// discover objects.
    /// </summary>
    public static class ExportFormatter
    {
        /// <summary>
        /// Gets exportable to CSV string for registry.
        /// </summary>
        /// <param name="registry">The registry.</param>
        /// <param name="bssids">Bssids collection</param>
        /// <param name="types">Data types</param>
        /// <param name="headers">Should header row be included</param>
        /// <returns>
        /// Exportable to CSV string.
        /// </returns>
        /// <exception cref="ParameterException">If one of the arguments is null.</exception>
        public static string GetExportableDataForRegistry(
            IRegistry registry,
            IEnumerable<Mac> bssids,
            IEnumerable<DataTypeDescription<AccessPointDataType>> types,
            bool headers = true)
        {
            if (registry == null)
            {
                throw new ParameterException("registry", registry);
            }

            if (bssids == null)
            {
                throw new ParameterException("bssids", bssids);
            }

            // Null entries are rejected here because the lambdas below read o.IsEnabled on every
            // entry. The types sequence is enumerated again for the header and for each row, so it
            // must be safe to enumerate more than once.
            if (types == null || types.Contains(null))
            {
                throw new ParameterException("types", types);
            }

            // The capacity counts every access point plus one header row. It is only a hint, since
            // the BSSID filter below can leave fewer rows.
            var table = new List<IEnumerable<string>>(registry.AccessPointDescriptions.Count + 1);

            if (headers)
            {
                table.Add(types.Where(o => o.IsEnabled).Select(o => o.Header));
            }

            // Rows follow the registry's enumeration order, not the order of bssids. A BSSID
            // missing from the registry adds no row, and a repeated BSSID does not add a second
            // one. Cell values are computed only when CreateCsvTable enumerates them.
            table.AddRange(
                registry.AccessPointDescriptions.Values
                    .Where(ap => bssids.Contains(ap.Bssid))
                    .Select(ap => types.Where(o => o.IsEnabled).Select(o => GetValueFor(ap, o.Type))));

            return CreateCsvTable(table);
        }

        /// <summary>
        /// Gets exportable to CSV string for access point description.
        /// </summary>
        /// <param name="description">The access point description.</param>
        /// <param name="types">Data types</param>
        /// <param name="headers">Should header row be included</param>
        /// <returns>Exportable to CSV string.</returns>
        /// <exception cref="ParameterException">If description is null.</exception>
        public static string GetExportableDataForAccessPointDescription(
            IAccessPointDescription description,
            IEnumerable<DataTypeDescription<AccessPointDataType>> types,
            bool headers = true)
        {
            if (description == null)
            {
                throw new ParameterException("description", description);
            }

            if (types == null || types.Contains(null))
            {
                throw new ParameterException("types", types);
            }

            // Starts room for one data row; the list grows to two when a header is added.
            var table = new List<IEnumerable<string>>(1);

            if (headers)
            {
                table.Add(types.Where(o => o.IsEnabled).Select(o => o.Header));
            }

            table.Add(types.Where(o => o.IsEnabled).Select(o => GetValueFor(description, o.Type)));

            return CreateCsvTable(table);
        }

        /// <summary>
        /// Maps one access point column to its text. Null strings become empty because
        /// CreateCsvTable calls Replace on every value. Unknown column types give "?".
        /// </summary>
        private static string GetValueFor(IAccessPointDescription description, AccessPointDataType type)
        {
            switch (type)
            {
                case AccessPointDataType.Bssid:
                    return (string)description.Bssid;
                case AccessPointDataType.Ssid:
                    return description.Ssid ?? string.Empty;
                case AccessPointDataType.Alias:
                    return description.Alias ?? string.Empty;
                case AccessPointDataType.Vendor:
                    return description.Bssid.VendorName ?? string.Empty;
                case AccessPointDataType.Type:
                    return Enums.Format(description.Type);
                case AccessPointDataType.Channel:
                    return description.Channel.GetChannelFormatted();
                case AccessPointDataType.Frequency:
                    // The "#0" format drops decimals by rounding, so a frequency of 5180.6 would
                    // be written as 5181.
                    return description.Channel.BaseFrequency.ToString("#0");
                case AccessPointDataType.ChannelWidth:
                    return description.Channel.GetWidthFormatted();
                case AccessPointDataType.Band:
                    return BandTypeUtils.Format(description.Channel.Band);
                case AccessPointDataType.PhySupport:
                    return Enums.FormatFlags(description.PhySupport);
                case AccessPointDataType.Security:
                    return SecurityTypeUtils.Format(description.Security);
                case AccessPointDataType.Rssi:
                    // "#0.#" keeps at most one decimal and drops a trailing zero: -67.46 becomes
                    // "-67.5" and -67.0 becomes "-67". The same format is used for the average,
                    // min and max columns.
                    return description.Rssi.ToString("#0.#");
                case AccessPointDataType.RssiPercentage:
                    // The percent format multiplies by 100 and rounds to a whole number, so 0.734
                    // is written as "73%".
                    return description.RssiPercentage.ToString("#0%");
                case AccessPointDataType.RssiAverage:
                    return description.AverageRssi.ToString("#0.#");
                case AccessPointDataType.RssiMin:
                    return description.MinRssi.ToString("#0.#");
                case AccessPointDataType.RssiMax:
                    return description.MaxRssi.ToString("#0.#");
                case AccessPointDataType.Time:
                    // The time is converted to the machine's time zone and formatted with the
                    // current culture, so the same data exports differently on different machines.
                    return description.LastPresenceTime.ToLocalTime().ToString();
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Gets exportable to CSV string for access point description records.
        /// </summary>
        /// <param name="registry">The registry.</param>
        /// <param name="bssid">The bssid.</param>
        /// <param name="types">Data types</param>
        /// <param name="headers">Should header row be included</param>
        /// <returns>
        /// Exportable to CSV string.
        /// </returns>
        /// <exception cref="ParameterException">
        /// If one of the arguments is null.
        /// </exception>
        public static string GetExportableDataForAccessPointDescriptionRecords(
            IRegistry registry,
            Mac bssid,
            IEnumerable<DataTypeDescription<RecordDataType>> types,
            bool headers = true)
        {
            if (registry == null)
            {
                throw new ParameterException("registry", registry);
            }

            if (types == null || types.Contains(null))
            {
                throw new ParameterException("types", types);
            }

            // No capacity hint is given because the record count is not read up front.
            var table = new List<IEnumerable<string>>();

            if (headers)
            {
                table.Add(types.Where(o => o.IsEnabled).Select(o => o.Header));
            }

            // Every record produces a row, including scans that did not see this BSSID and
            // non-scan events, so the export is a full timeline in registry.Records order.
            table.AddRange(registry.Records.Select(r => types.Where(o => o.IsEnabled).Select(o => GetValueFor(r, bssid, o.Type))));

            return CreateCsvTable(table);
        }

        /// <summary>
        /// Builds one cell for a record and column. Scan results take their data from the snapshot
        /// for the given BSSID. Other record kinds fill only the Time column and put a fixed label
        /// in every other column.
        /// </summary>
        private static string GetValueFor(Record record, Mac bssid, RecordDataType type)
        {
            switch (record)
            {
                case ScanResultRecord csir:
                {
                    // Only a scan that contains this BSSID can fill the measurement columns. A
                    // column type not handled in the switch below falls through to "-".
                    if (csir.Result.Snapshots.TryGetValue(bssid, out AccessPointSnapshot snapshot))
                    {
                        switch (type)
                        {
                            case RecordDataType.Time:
                                return csir.Time.ToLocalTime().ToString();
                            case RecordDataType.Rssi:
                                return snapshot.Rssi.ToString("#0.#");
                            case RecordDataType.Channel:
                                return snapshot.Channel.GetChannelFormatted();
                            case RecordDataType.PhySupport:
                                return Enums.FormatFlags(snapshot.PhySupport);
                            case RecordDataType.Security:
                                return SecurityTypeUtils.Format(snapshot.Security);
                        }

                        return "-";
                    }

                    // The scan ran but did not see this BSSID. Its time is still exported so gaps
                    // show in the timeline, and every other column gets "-".
                    if (type == RecordDataType.Time)
                    {
                        return csir.Time.ToLocalTime().ToString();
                    }

                    return "-";
                }
                // A failed scan shows "error" in each non-time column.
                case ScanErrorRecord cser:
                {
                    if (type == RecordDataType.Time)
                    {
                        return cser.Time.ToLocalTime().ToString();
                    }

                    return "error";
                }
                // A resumed record shows "start", which marks where scanning began again.
                case ResumedRecord resumedRecord:
                {
                    if (type == RecordDataType.Time)
                    {
                        return resumedRecord.Time.ToLocalTime().ToString();
                    }

                    return "start";
                }
                // A paused record shows "pause" in each non-time column.
                case PausedRecord pausedRecord:
                {
                    if (type == RecordDataType.Time)
                    {
                        return pausedRecord.Time.ToLocalTime().ToString();
                    }

                    return "pause";
                }
                // A scan interval change shows a text label, not the new interval value.
                case ScanIntervalChangedRecord scanIntervalChangedRecord:
                {
                    if (type == RecordDataType.Time)
                    {
                        return scanIntervalChangedRecord.Time.ToLocalTime().ToString();
                    }

                    return "scan interval change";
                }
                // An adapter change shows "adapter change" in each non-time column.
                case AdapterChangedRecord adapterChangedRecord:
                {
                    if (type == RecordDataType.Time)
                    {
                        return adapterChangedRecord.Time.ToLocalTime().ToString();
                    }

                    return "adapter change";
                }
                // An unknown record subtype gives "?" even for the Time column.
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Formats the table to the comma-separated values table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns>Comma-separated values table.</returns>
        private static string CreateCsvTable(IEnumerable<IEnumerable<string>> table)
        {
            // Every value is wrapped in double quotes, and quotes inside it are doubled, so a"b
            // becomes "a""b". That keeps commas and culture-dependent decimal separators inside
            // one field. Fields are joined with a comma and a space, rows with CRLF, and no
            // newline follows the last row.
            return string.Join(
                "\r\n",
                table.Select(row => string.Join(
                    ", ",
                    row.Select(value => "\"" + value.Replace("\"", "\"\"") + "\""))));
        }
    }
}
