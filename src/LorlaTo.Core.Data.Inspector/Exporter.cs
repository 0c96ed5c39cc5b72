/*
 * Turns access point data into CSV text. Each public method validates its arguments, keeps only
 * the enabled column descriptions, and fills a two-dimensional string array of rows by columns.
 * When requested, a header row comes first, and the array is then passed to CsvFormatter.Format
 * with the given options. Two private GetValueFor overloads produce single cells: one reads an
 * AccessPointDescription, the other reads a Record for a given BSSID. Columns appear in the order
 * of the enabled entries in types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Formats.Csv;
using LorlaTo.Core.Data.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    public static class Exporter
    {
        /// <summary>
        /// Throws ParameterException for a null registry, null bssids, or null types or any null
        /// element in types.
        /// </summary>
        public static string GetExportableDataForRegistry(Registry registry, IEnumerable<Mac> bssids,
            IEnumerable<DataTypeDescription<AccessPointDataType>> types, bool headers, CsvFormatOptions options = null)
        {
            if (registry == null)
            {
                throw new ParameterException("registry", registry);
            }

            if (bssids == null)
            {
                throw new ParameterException("bssids", bssids);
            }

            if (types == null || types.Any(o => o == null))
            {
                throw new ParameterException("types", types);
            }


            // Rows follow the enumeration order of the registry's descriptions, not the order of
            // bssids; BSSIDs without a description in the registry are skipped without error, and
            // repeating a BSSID in the argument adds no extra row.
            var bssidsSelecteds = registry.AccessPointDescriptions.Values.Where(o => bssids.Contains(o.Bssid)).ToList();
            // Disabled types are removed entirely rather than left as empty columns; if none is
            // enabled, the array has zero columns.
            var selectedTypes = types.Where(o => o.IsEnabled).ToList();

            // Convert.ToInt32(headers) is 1 or 0 and serves as both the extra header row and the
            // offset of the first data row: with headers on, 3 matching access points and 4
            // enabled types, the array is 4×4, with row 0 holding headers and rows 1 to 3 the
            // data.
            var csvData = new string[Convert.ToInt32(headers) + bssidsSelecteds.Count, selectedTypes.Count];

            if (headers == true)
            {
                for (var i = 0; i < selectedTypes.Count; i++)
                {
                    csvData[0, i] = selectedTypes[i].Header;
                }
            }

            for ( var i = 0; i < bssidsSelecteds.Count; i++ )
            {
                for (var j = 0; j < selectedTypes.Count; j++)
                {
                    csvData[Convert.ToInt32(headers) + i, j] = GetValueFor(bssidsSelecteds[i], selectedTypes[j].Type);
                }
            }

            return CsvFormatter.Format(csvData, options);
        }

        /// <summary>
        /// Same layout for a single description: one data row, preceded by the header row when
        /// headers is true.
        /// </summary>
        public static string GetExportableDataForAccessPointDescription(AccessPointDescription description,
            IEnumerable<DataTypeDescription<AccessPointDataType>> types, bool headers, CsvFormatOptions options = null)
        {
            if (description == null)
            {
                throw new ParameterException("description", description);
            }

            if (types == null || types.Any(o => o == null))
            {
                throw new ParameterException("types", types);
            }


            var selectedTypes = types.Where(o => o.IsEnabled).ToList();

            var csvData = new string[Convert.ToInt32(headers) + 1, selectedTypes.Count];

            if (headers == true)
            {
 
                for (var i = 0; i < selectedTypes.Count; i++)
                {
                    csvData[0, i] = selectedTypes[i].Header;
                }
            }

                for (var i = 0; i < selectedTypes.Count; i++)
                {
                    csvData[Convert.ToInt32(headers), i] = GetValueFor(description, selectedTypes[i].Type);
                }
            

            return CsvFormatter.Format(csvData, options);
        }

        /// <summary>
        /// Returns the text for one cell; null strings become empty, and any type without a case
        /// here yields "?".
        /// </summary>
        private static string GetValueFor(AccessPointDescription description, AccessPointDataType type)
        {
            switch (type)
            {
                case AccessPointDataType.Bssid:
                {
                    return (string)description.Bssid;
                }
                case AccessPointDataType.Ssid:
                {
                    return description.Ssid ?? String.Empty;
                }
                case AccessPointDataType.Alias:
                {
                    return description.Alias ?? String.Empty;
                }
                case AccessPointDataType.Vendor:
                {
                    return description.Bssid.VendorName ?? String.Empty;
                }
                case AccessPointDataType.Type:
                {
                    return AccessPointTypeHelpers.Format(description.Type);
                }
                case AccessPointDataType.Channel:
                {
                    return description.Channel.GetChannelFormatted(null);
                }
                case AccessPointDataType.Frequency:
                {
                    // "#0" drops the fraction, rounding to the nearest whole number.
                    return description.Channel.BaseFrequency.ToString("#0");
                }
                case AccessPointDataType.ChannelWidth:
                {
                    return description.Channel.GetWidthFormatted();
                }
                case AccessPointDataType.Band:
                {
                    return BandTypeHelpers.Format(description.Channel.Band);
                }
                case AccessPointDataType.PhyTypes:
                {
                    return PhyTypeHelpers.Format(description.PhyTypes, null);
                }
                case AccessPointDataType.Security:
                {
                    return SecurityTypeHelpers.Format(description.SecurityTypes, null);
                }
                case AccessPointDataType.Rssi:
                {
                    // "#0.#" keeps at most one decimal, so -67.0 prints as "-67" and -67.5 as
                    // "-67.5".
                    return description.Rssi.ToString("#0.#");
                }
                case AccessPointDataType.RssiPercentage:
                {
                    // The "%" format multiplies by 100, so a stored 0.42 prints as "42%".
                    return description.RssiPercentage.ToString("#0%");
                }
                case AccessPointDataType.RssiAverage:
                {
                    return description.AverageRssi.ToString("#0.#");
                }
                case AccessPointDataType.RssiMin:
                {
                    return description.MinRssi.ToString("#0.#");
                }
                case AccessPointDataType.RssiMax:
                {
                    return description.MaxRssi.ToString("#0.#");
                }
                case AccessPointDataType.Time:
                {
                    // Converted to local time and formatted with the current culture's default
                    // pattern.
                    return description.LastPresenceTime.ToLocalTime().ToString();
                }
                default:
                {
                    return "?";
                }
            }
        }

        /// <summary>
        /// Exports the registry's whole record list as seen by one BSSID: every record becomes a
        /// row, including non-scan records, so the row count equals the number of records whether
        /// or not the BSSID was ever present.
        /// </summary>
        public static string GetExportableDataForAccessPointDescriptionRecords(Registry registry, Mac bssid,
            IEnumerable<DataTypeDescription<RecordDataType>> types, bool headers, CsvFormatOptions options = null)
        {
            if (registry == null)
            {
                throw new ParameterException("registry", registry);
            }

            if (types == null || types.Any(o => o == null))
            {
                throw new ParameterException("types", types);
            }


            // ToList takes a snapshot, so the count used to size the array matches the rows that
            // are written.
            var recordsSelecteds = registry.Records.ToList();
            var selectedTypes = types.Where(o => o.IsEnabled).ToList();

            var csvData = new string[Convert.ToInt32(headers) + recordsSelecteds.Count, selectedTypes.Count];

            if (headers == true)
            {
                for (var i = 0; i < selectedTypes.Count; i++)
                {
                    csvData[0, i] = selectedTypes[i].Header;
                }
            }

            for (var i = 0; i < recordsSelecteds.Count; i++)
            {
                for (var j = 0; j < selectedTypes.Count; j++)
                {
                    csvData[Convert.ToInt32(headers) + i, j] = GetValueFor(recordsSelecteds[i], bssid, selectedTypes[j].Type);
                }
            }

            return CsvFormatter.Format(csvData, options);
        }

        /// <summary>
        /// Only a scan record that contains the BSSID yields measured values. For every other
        /// record, the Time column still gets the record's time and the remaining columns get a
        /// marker. The marker is "-" for a scan without the BSSID, and "error", "start", "pause",
        /// "scan interval change" or "adapter change" for the other known record kinds.
        /// </summary>
        private static string GetValueFor(Record record, Mac bssid, RecordDataType type)
        {
            if (record is ScanResultRecord scanResultRecord)
            {
                if (scanResultRecord.Result.Registry.TryGetValue(bssid, out var result))
                {
                    switch (type)
                    {
                        case RecordDataType.Time:
                            {
                                return scanResultRecord.Time.ToLocalTime().ToString();
                            }
                        case RecordDataType.Rssi:
                            {
                                return result.Rssi.ToString("#0.#");
                            }
                        case RecordDataType.Channel:
                            {
                                return result.Channel.GetChannelFormatted(null);
                            }
                        case RecordDataType.PhyTypes:
                            {
                                return PhyTypeHelpers.Format(result.PhyTypes, null);
                            }
                        case RecordDataType.Security:
                            {
                                return SecurityTypeHelpers.Format(result.SecurityTypes, null);
                            }
                        default:
                            {
                                // Reached for a RecordDataType member that has no case of its own
                                // here.
                                return "-";
                            }
                    }

                }
                else
                {
                    if (type == RecordDataType.Time)
                    {
                        return scanResultRecord.Time.ToLocalTime().ToString();
                    }
                    else
                    {
                        return "-";
                    }
                    
                }

            }
            else if (record is ScanErrorRecord scanErrorRecord)
            {
                if (type == RecordDataType.Time)
                {
                    return scanErrorRecord.Time.ToLocalTime().ToString();
                }
                else
                {
                    return "error";
                }
            }
            else if (record is ResumedRecord resumedRecord)
            {
                if (type == RecordDataType.Time)
                {
                    return resumedRecord.Time.ToLocalTime().ToString();
                }
                else
                {
                    return "start";
                }
            }
            else if (record is PausedRecord pausedRecord)
            {
                if (type == RecordDataType.Time)
                {
                    return pausedRecord.Time.ToLocalTime().ToString();
                }
                else
                {
                    return "pause";
                }
            }
            else if (record is ScanIntervalChangedRecord scanIntervalChangedRecord)
            {
                if (type == RecordDataType.Time)
                {
                    return scanIntervalChangedRecord.Time.ToLocalTime().ToString();
                }
                else
                {
                    return "scan interval change";
                }
            }
            else if (record is AdapterChangedRecord adapterChangedRecord)
            {
                if (type == RecordDataType.Time)
                {
                    return adapterChangedRecord.Time.ToLocalTime().ToString();
                }
                else
                {
                    return "adapter change";
                }
            }

            // A record of any other type gives "?" in every column, Time included.
            return "?";
        }

    }
}
