/*
 * Builds CSV text from inspector data by filling a rectangular string grid and handing it to
 * CsvFormatter.Format. Each public method checks its arguments, keeps only the enabled column
 * descriptions in the order given and, when headers is true, reserves row 0 for their Header
 * texts. Every data cell is produced by one of two private GetValueFor overloads. One formats a
 * field of an access point description. The other formats a record as seen from one chosen BSSID.
 * A column type or record kind that neither switch handles gets a placeholder text instead of an
 * exception, so the grid is always fully filled.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// Exporter class for inspector module.
	/// </summary>
	public static class Exporter
	{
		/// <summary>
		/// Gets data ready for saving into CSV file.
		/// </summary>
		/// <param name="registry">Registry containing access points.</param>
		/// <param name="bssids">Collection of access points to export.</param>
		/// <param name="types">Data types to export and their headers.</param>
		/// <param name="headers">Value indicating whether headers must be inserted.</param>
		/// <param name="options">(optional) Options for the CSV formatter.</param>
		/// <returns>
		/// Returns a string containing data ready for saving into CSV file.
		/// </returns>
		/// <exception cref="ParameterException"><paramref name="registry"/>, <paramref name="bssids"/>
		/// or <paramref name="types"/> is <b>null</b>.</exception>
		public static string GetExportableDataForRegistry(Registry registry, IEnumerable<Mac> bssids,
			IEnumerable<DataTypeDescription<AccessPointDataType>> types, bool headers, CsvFormatOptions options = null)
		{
			if (registry == null) {
				throw new ParameterException(nameof(registry), registry);
			}

			if (bssids == null) {
				throw new ParameterException(nameof(bssids), bssids);
			}

			// Null entries are rejected here so that the later o.IsEnabled and dataTypes[j].Type
			// calls cannot hit a null element.
			if ((types == null) || types.Any(o => o == null)) {
				throw new ParameterException(nameof(types), types);
			}

			// Rows follow the enumeration order of the registry's dictionary, not the order of
			// bssids. A BSSID that is not in the registry produces no row, and a BSSID listed
			// twice still produces only one row. Contains is evaluated once per description, so a
			// lazily built bssids sequence is enumerated again for every access point.
			List<AccessPointDescription> aps = registry.AccessPointDescriptions.Values.Where(o => bssids.Contains(o.Bssid)).ToList();
			List<DataTypeDescription<AccessPointDataType>> dataTypes = types.Where(o => o.IsEnabled).ToList();
			// Convert.ToInt32 maps true to 1 and false to 0, so headerOffset is both the number of
			// header rows and the index of the first data row. Example: 3 access points, 4 enabled
			// types and headers true give a 4 by 4 grid with data in rows 1 to 3.
			int headerOffset = System.Convert.ToInt32(headers);
			// When no type is enabled the grid has zero columns, and it is still passed to the
			// formatter.
			string[,] data = new string[headerOffset + aps.Count, dataTypes.Count];

			if (headers) {
				for (int j = 0; j < dataTypes.Count; j++) {
					data[0, j] = dataTypes[j].Header;
				}
			}

			for (int i = 0; i < aps.Count; i++) {
				for (int j = 0; j < dataTypes.Count; j++) {
					data[headerOffset + i, j] = GetValueFor(aps[i], dataTypes[j].Type);
				}
			}

			return CsvFormatter.Format(data, options);
		}

		/// <summary>
		/// Gets data ready for saving into CSV file.
		/// </summary>
		/// <param name="description">AccessPointDescription.</param>
		/// <param name="types">Data types to export and their headers.</param>
		/// <param name="headers">Value indicating whether headers must be inserted.</param>
		/// <param name="options">(optional) Options for the CSV formatter.</param>
		/// <returns>
		/// Returns a string containing data ready for saving into CSV file.
		/// </returns>
		/// <exception cref="ParameterException">Arguments are <b>null</b>.</exception>
		public static string GetExportableDataForAccessPointDescription(AccessPointDescription description,
			IEnumerable<DataTypeDescription<AccessPointDataType>> types, bool headers, CsvFormatOptions options = null)
		{
			if (description == null) {
				throw new ParameterException(nameof(description), description);
			}

			if ((types == null) || types.Any(o => o == null)) {
				throw new ParameterException(nameof(types), types);
			}
			
			List<DataTypeDescription<AccessPointDataType>> dataTypes = types.Where(o => o.IsEnabled).ToList();
			int headerOffset = System.Convert.ToInt32(headers);
			// There is always exactly one data row, placed at index headerOffset.
			string[,] data = new string[headerOffset + 1, dataTypes.Count];

			if (headers) {
				for (int j = 0; j < dataTypes.Count; j++) {
					data[0, j] = dataTypes[j].Header;
				}
			}

			for (int j = 0; j < dataTypes.Count; j++) {
				data[headerOffset, j] = GetValueFor(description, dataTypes[j].Type);
			}

			return CsvFormatter.Format(data, options);
		}

		/// <summary>
		/// Never returns null: null text fields become empty strings, so every grid cell holds a
		/// string. Numbers use custom formats: "#0" rounds to a whole number, "#0.#" keeps at most
		/// one decimal and "#0%" multiplies by 100 before appending the percent sign. Member names
		/// of AccessPointDataType that are not listed give "?".
		/// </summary>
		private static string GetValueFor(AccessPointDescription description, AccessPointDataType type)
		{
			switch (type) {
				case AccessPointDataType.Bssid:
					// The cast uses the conversion from Mac to string that Mac itself defines.
					return (string)description.Bssid;

				case AccessPointDataType.Ssid:
					return description.Ssid ?? string.Empty;

				case AccessPointDataType.Alias:
					return description.Alias ?? string.Empty;

				case AccessPointDataType.Vendor:
					return description.Bssid.VendorName ?? string.Empty;

				case AccessPointDataType.Type:
					return AccessPointTypeHelpers.Format(description.Type);

				case AccessPointDataType.Channel:
					return description.Channel.GetChannelFormatted();

				case AccessPointDataType.Frequency:
					// Example: a base frequency of 5180.4 is written as "5180".
					return description.Channel.BaseFrequency.ToString("#0");

				case AccessPointDataType.ChannelWidth:
					return description.Channel.GetWidthFormatted();

				case AccessPointDataType.Band:
					return BandTypeHelpers.Format(description.Channel.Band);

				case AccessPointDataType.PhyTypes:
					return PhyTypeHelpers.Format(description.PhyTypes);

				case AccessPointDataType.Security:
					return SecurityTypeHelpers.Format(description.SecurityTypes);

				case AccessPointDataType.Rssi:
					// Example: -67.44 becomes "-67.4" and -67.0 becomes "-67", because the digit
					// after the point is optional.
					return description.Rssi.ToString("#0.#");

				case AccessPointDataType.RssiPercentage:
					// Example: 0.734 is written as "73%".
					return description.RssiPercentage.ToString("#0%");

				case AccessPointDataType.RssiAverage:
					return description.AverageRssi.ToString("#0.#");

				case AccessPointDataType.RssiMin:
					return description.MinRssi.ToString("#0.#");

				case AccessPointDataType.RssiMax:
					return description.MaxRssi.ToString("#0.#");

				case AccessPointDataType.Time:
					// The stored time is UTC. It is turned into local time and written in the
					// current culture's default date and time format.
					return description.LastPresenceTime.ToLocalTime().ToString();

				default:
					return @"?";
			}
		}

		/// <summary>
		/// Gets data ready for saving into CSV file.
		/// </summary>
		/// <param name="registry">Registry containing records.</param>
		/// <param name="bssid">The access point bssid.</param>
		/// <param name="types">Data types to export and their headers.</param>
		/// <param name="headers">Value indicating whether headers must be inserted.</param>
		/// <param name="options">(optional) Options for the CSV formatter.</param>
		/// <returns>
		/// Returns a string containing data ready for saving into CSV file.
		/// </returns>
		/// <exception cref="ParameterException"><paramref name="registry"/> or <paramref name="types"/> is
		/// <b>null</b>.</exception>
		public static string GetExportableDataForAccessPointDescriptionRecords(Registry registry, Mac bssid,
			IEnumerable<DataTypeDescription<RecordDataType>> types, bool headers, CsvFormatOptions options = null)
		{
			if (registry == null) {
				throw new ParameterException(nameof(registry), registry);
			}

			if ((types == null) || types.Any(o => o == null)) {
				throw new ParameterException(nameof(types), types);
			}

			// Every record in the registry becomes one row, in stored order, whatever the BSSID.
			// The bssid only decides what the cells of scan result rows contain.
			List<Record> records = registry.Records.ToList();
			List<DataTypeDescription<RecordDataType>> dataTypes = types.Where(o => o.IsEnabled).ToList();
			int headerOffset = System.Convert.ToInt32(headers);
			string[,] data = new string[headerOffset + records.Count, dataTypes.Count];

			if (headers) {
				for (int j = 0; j < dataTypes.Count; j++) {
					data[0, j] = dataTypes[j].Header;
				}
			}

			for (int i = 0; i < records.Count; i++) {
				for (int j = 0; j < dataTypes.Count; j++) {
					data[headerOffset + i, j] = GetValueFor(records[i], bssid, dataTypes[j].Type);
				}
			}

			return CsvFormatter.Format(data, options);
		}

		/// <summary>
		/// Dispatches on the runtime type of the record. A scan result that contains the BSSID
		/// fills the columns from that access point's result. Any other record fills only the Time
		/// column with its time and puts a fixed label in every other column, for example "error"
		/// or "pause", or "start" for a resumed record.
		/// </summary>
		private static string GetValueFor(Record record, Mac bssid, RecordDataType type)
		{
			switch (record) {
				case ScanResultRecord scanResultRecord:
					if (scanResultRecord.Result.Registry.TryGetValue(bssid, out AccessPointScanResult scanResult)) {
						switch (type) {
							case RecordDataType.Time:
								return scanResultRecord.Time.ToLocalTime().ToString();

							case RecordDataType.Rssi:
								return scanResult.Rssi.ToString("#0.#");

							case RecordDataType.Channel:
								return scanResult.Channel.GetChannelFormatted();

							case RecordDataType.PhyTypes:
								return PhyTypeHelpers.Format(scanResult.PhyTypes);

							case RecordDataType.Security:
								return SecurityTypeHelpers.Format(scanResult.SecurityTypes);

							default:
								// "-" marks a RecordDataType member that has no value in a scan
								// result.
								return "-";
						}
					}

					// The BSSID was absent from this scan, so only the time is known and the other
					// columns get "-".
					if (type == RecordDataType.Time) {
						return scanResultRecord.Time.ToLocalTime().ToString();
					}

					return "-";

				case ScanErrorRecord scanErrorRecord:
					if (type == RecordDataType.Time) {
						return scanErrorRecord.Time.ToLocalTime().ToString();
					}

					return "error";

				case ResumedRecord resumedRecord:
					if (type == RecordDataType.Time) {
						return resumedRecord.Time.ToLocalTime().ToString();
					}

					return "start";

				case PausedRecord pausedRecord:
					if (type == RecordDataType.Time) {
						return pausedRecord.Time.ToLocalTime().ToString();
					}

					return "pause";

				case ScanIntervalChangedRecord scanIntervalChangedRecord:
					if (type == RecordDataType.Time) {
						return scanIntervalChangedRecord.Time.ToLocalTime().ToString();
					}

					return "scan interval change";

				case AdapterChangedRecord adapterChangedRecord:
					if (type == RecordDataType.Time) {
						return adapterChangedRecord.Time.ToLocalTime().ToString();
					}

					return "adapter change";

				default:
					// "?" marks a record subtype that none of the cases above matches.
					return "?";
			}
		}
	}
}
