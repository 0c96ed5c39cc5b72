using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Collections;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Formats.Csv;
using LorlaTo.Core.Data;
using AppSettings = LorlaTo.AppSettings;
using Mac = LorlaTo.Core.Data.Mac;

namespace LorlaTo.Core
{
	/// <summary>
	/// A data class that stores aliases of access points.
	/// </summary>
	public sealed class AliasRepository : IEnumerable<KeyValuePair<Mac, string>>
	{
		#region Fields

		/// <summary>
		/// The alias registry.
		/// </summary>
		private readonly Dictionary<Mac, string> m_AliasDictionary;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the read-only view of the alias registry.
		/// </summary>
		public IReadOnlyDictionary<Mac, string> AliasDictionary => m_AliasDictionary;

		/// <summary>
		/// Gets the count of aliases in the registry.
		/// </summary>
		public int Count => m_AliasDictionary.Count;

		/// <summary>
		/// Gets the alias for the access point with the specified address.
		/// Returns <c>null</c> if the registry does not contain the alias.
		/// </summary>
		public string this[Mac bssid]
		{
			get
			{
				// A missing key leaves result at its default of null, which is the documented "no
				// alias" answer.
				m_AliasDictionary.TryGetValue(bssid, out var result);
				return result;
			}
			set
			{
				// Assigning null removes the alias; every real change rewrites the settings
				// storage and raises StorageUpdated.
				if (value != null)
				{
					m_AliasDictionary[bssid] = value;
					UpdateStorage();
				}
				else
				{
					// Removing an absent key is a no-op and does not touch storage or raise the
					// event.
					if (m_AliasDictionary.ContainsKey(bssid))
					{
						m_AliasDictionary.Remove(bssid);
						UpdateStorage();
					}
				}
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs after the changes were saved into the <see cref="AppSettings"/> storage.
		/// </summary>
		public event EventHandler StorageUpdated;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AliasRepository"/> class.
		/// </summary>
		public AliasRepository()
		{
			// Missing settings are treated as an empty list. Each stored entry has the form
			// "AA:BB:CC:DD:EE:FF, name", written by UpdateStorage.
			var collection = AppSettings.Default.Aliases ?? new StringCollection();
			var aliasesDictionary = new Dictionary<Mac, string>(collection.Count);

			foreach (string s in collection)
			{
				// try to parse the pair
				var m = Regex.Match(s, @"\A(?<Key>(?:[A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2}), (?<Value>.*)\z");
				// Entries that do not match the pattern are dropped without error; for a repeated
				// address the later entry wins.
				if (m.Success)
				{
					var k = new Mac(m.Groups["Key"].Value);
					var v = m.Groups["Value"].Value;
					aliasesDictionary[k] = v;
				}
			}

			m_AliasDictionary = aliasesDictionary;
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="AliasRepository"/>.
		/// </summary>
		/// <returns>
		/// An <see cref="IEnumerator{T}"/> object that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<KeyValuePair<Mac, string>> GetEnumerator()
		{
			return m_AliasDictionary.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the <see cref="AliasRepository"/>.
		/// </summary>
		/// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through the collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Returns a value indicating whether the alias registry contains an alias for the specified <see cref="Mac"/>.
		/// </summary>
		/// <param name="bssid">The BSSID of the target access point.</param>
		/// <returns>True if the registry contains an alias for the specified <see cref="Mac"/>, False otherwise.</returns>
		public bool Contains(Mac bssid)
		{
			return m_AliasDictionary.ContainsKey(bssid);
		}

		/// <summary>
		/// Extracts an unused MAC address.
		/// </summary>
		/// <param name="bssid">The output value.
		/// The converted MAC address (if this method returns true) or the default value otherwise.</param>
		/// <returns>True if an unused BSSID has been generated successfully, False otherwise.</returns>
		public bool TryGetUnusedBssid(out Mac bssid)
		{
			// Counts upward from Mac.Default, treating B5 as the lowest byte and B0 as the
			// highest, until an address without an alias is found.
			bssid = Mac.Default;

			var result = true;

			// repeat the process until no collisions were found.
			// this may end up with the very low probability within several iterations
			while (Contains(bssid))
			{
				// Carry step: when a byte is 255 it wraps to 0 and the next higher byte is
				// incremented, e.g. ..:00:FF becomes ..:01:00.
				if (bssid.B5 == 255)
				{
					if (bssid.B4 == 255)
					{
						if (bssid.B3 == 255)
						{
							if (bssid.B2 == 255)
							{
								if (bssid.B1 == 255)
								{
									if (bssid.B0 == 255)
									{
										// Every address up to FF:FF:FF:FF:FF:FF is taken, so the
										// search fails and bssid holds that last value.
										result = false;
										break;
									}
									else
									{
										bssid.B0++;
										bssid.B1 = 0;
									}
								}
								else
								{
									bssid.B1++;
								}
								bssid.B2 = 0;
							}
							else
							{
								bssid.B2++;
							}
							bssid.B3 = 0;
						}
						else
						{
							bssid.B3++;
						}
						bssid.B4 = 0;
					}
					else
					{
						bssid.B4++;
					}
					bssid.B5 = 0;
				}
				else
				{
					bssid.B5++;
				}
			}

			return result;
		}

		/// <summary>
		/// Resets all previously earned aliases.
		/// </summary>
		public void Reset()
		{
			m_AliasDictionary.Clear();
			UpdateStorage();
		}

		/// <summary>
		/// Imports aliases from the specified string content.
		/// </summary>
		/// <param name="content">The data to import.</param>
		/// <param name="options">An optional parameter that defines specific CSV formatting.</param>
		/// <exception cref="ParameterException">content is null.</exception>
		public void Import(string content, CsvFormatOptions options = null)
		{
			if (content == null)
				throw new ParameterException(nameof(content), content);

			var importedAliases = ImportAliasesFromCsvString(content, options);
			// An import with no usable rows changes nothing and does not rewrite storage; imported
			// entries overwrite existing aliases for the same address.
			if (importedAliases.Count != 0)
			{
				// copy imported aliases to the main existing list
				foreach (var alias in importedAliases)
				{
					m_AliasDictionary[alias.Key] = alias.Value;
				}

				UpdateStorage();
			}
		}

		/// <summary>
		/// Exports aliases to single-quoted manner, comma separated CSV-string.
		/// </summary>
		/// <param name="options">An optional parameter that defines specific CSV formatting.</param>
		/// <returns>Exported aliases.</returns>
		public string Export(CsvFormatOptions options = null)
		{
			return ExportAliasesToCsvString(m_AliasDictionary, options);
		}

		/// <summary>
		/// Updates the <see cref="AppSettings"/> storage with the new values.
		/// </summary>
		private void UpdateStorage()
		{
			// The whole settings list is rebuilt from the dictionary each time, in the "address,
			// name" form the constructor parses back.
			var aliasesList = new StringCollection();
			foreach (var item in m_AliasDictionary)
			{
				var s = item.Key + ", " + item.Value;
				aliasesList.Add(s);
			}

			AppSettings.Default.Aliases = aliasesList;
			OnStorageUpdated(EventArgs.Empty);
		}

		/// <summary>
		/// Returns a string representation of the <see cref="AliasRepository"/> class.
		/// </summary>
		/// <returns>Formatted string.</returns>
		public override string ToString()
		{
			return $"The registry has {m_AliasDictionary.Count} aliases.";
		}

		#endregion

		#region Event Raisers

		/// <summary>
		/// Raises the <see cref="StorageUpdated"/> event.
		/// </summary>
		/// <param name="args">The <see cref="EventArgs"/> data
		/// containing the information about the event.</param>
		private void OnStorageUpdated(EventArgs args)
		{
			StorageUpdated?.Invoke(this, args);
		}

		#endregion

		#region Static Members

		/// <summary>
		/// Imports aliases from the specified string content.
		/// The content must be formatted according to the CSV format rules.
		/// </summary>
		/// <param name="content">The data to import.</param>
		/// <param name="options">An optional parameter that defines specific CSV formatting.</param>
		/// <returns>Key-value pair that represents imported BSSID-alias pairs.</returns>
		/// <exception cref="ParameterException">content is null.</exception>
		public static IReadOnlyDictionary<Mac, string> ImportAliasesFromCsvString(
			string content, CsvFormatOptions options = null)
		{
			if (content == null)
				throw new ParameterException(nameof(content), content);

			var parsed = CsvFormatter.Parse(content, options);
			var result = new Dictionary<Mac, string>();
			// Only content with exactly two columns is accepted; any other shape imports nothing.
			// Rows whose first cell is not a valid address are skipped.
			if (parsed.GetLength(1) == 2)
			{
				for (var i = 0; i < parsed.GetLength(0); i++)
				{
					if (Mac.TryParse(parsed[i, 0], out var mac))
					{
						var alias = parsed[i, 1];
						// Aliases are shortened by Helpers.GetTrimmedName with a limit of 32
						// before they are stored.
						result[mac] = Core.Data.Helpers.GetTrimmedName(alias, 32);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Exports aliases to the single-quoted manner, comma separated CSV-string.
		/// </summary>
		/// <param name="aliases">The aliases to export.</param>
		/// <param name="options">An optional parameter that defines specific CSV formatting.</param>
		/// <returns>Exported aliases.</returns>
		/// <exception cref="ParameterException">aliases is null.</exception>
		public static string ExportAliasesToCsvString(
			IReadOnlyDictionary<Mac, string> aliases, CsvFormatOptions options = null)
		{
			if (aliases == null)
				throw new ParameterException(nameof(aliases), aliases);

			// represent the data as a two-dimensional string array
			var strings = new string[aliases.Count, 2];
			var i = 0;
			foreach (KeyValuePair<Mac, string> item in aliases)
			{
				strings[i, 0] = (string)item.Key;
				strings[i, 1] = item.Value;
				i++;
			}

			// return the string in the appropriate format
			return CsvFormatter.Format(strings, options);
		}

		#endregion
	}
}
