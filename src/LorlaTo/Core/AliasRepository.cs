using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using LorlaTo.Core.Data;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Exceptions;

using Settings = LorlaTo.Properties.Settings;

namespace LorlaTo.Core
{
    /// <summary>
    /// Represents a MAC-to-alias collection with load/save feature
    /// </summary>
    public sealed class AliasRepository : IEnumerable<KeyValuePair<Mac, string>>
    {
        #region Fields: Private

        /// <summary>
        /// One alias per address; values are never null, because setting null removes the entry.
        /// </summary>
        private readonly Dictionary<Mac, string> m_AliasDictionary;
        private readonly IDebug m_Debug;

        #endregion
        #region Constructors: Public

        /// <summary>
        /// Creates new instance of <see cref="AliasRepository"/>.
        /// </summary>
        /// <param name="debug">Debug service.</param>
        public AliasRepository(IDebug debug)
        {
            if (debug == null) {
                throw new ParameterException(nameof(debug), debug);
            }

            this.m_Debug = debug;

            // Load existing aliases from settings
            var aliasCollection = Settings.Default.Aliases;
            var aliasDictionary = new Dictionary<Mac, string>(aliasCollection.Count);

            // If a line throws, the error is logged and the aliases parsed before it are kept; the
            // remaining lines are not read.
            try {
                foreach (string alias in aliasCollection) {
                    // Stored lines have the form written by UpdateStorage: six two-character
                    // groups joined by colons, then ", ", then the alias, which may be empty or
                    // contain commas. Lines that do not match are skipped silently.
                    var pairMatch = Regex.Match(alias, @"\A(?<k>(?:[A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2}), (?<v>.*)\z");
                    if (pairMatch.Success) {
                        var keyCapture = pairMatch.Groups["k"];
                        var key = new Mac(keyCapture.Value);

                        var valueCapture = pairMatch.Groups["v"];
                        var value = valueCapture.Value;

                        // Duplicate addresses in settings: the first line wins.
                        if (!aliasDictionary.ContainsKey(key)) {
                            aliasDictionary.Add(key, value);
                        }
                    }
                }
            }
            catch (Exception exc) {
                this.m_Debug.Log(ImportanceType.Error, exc);
            }

            this.m_AliasDictionary = aliasDictionary;
        }

        /// <summary>
        /// Gets or sets a value into this instance with the specified key.
        /// </summary>
        /// <param name="bssid">The key to search in the current repository.</param>
        /// <returns>
        /// Value of the found pair or <c>null</c> if there is no pair with the key specified.
        /// </returns>
        public string this[Mac bssid] {
            // Returns null when the address has no alias.
            get {
                string value;
                this.m_AliasDictionary.TryGetValue(bssid, out value);
                return value;
            }
            // Assigning null removes the alias. Any other value adds or replaces it.
            set {
                if (this.m_AliasDictionary.ContainsKey(bssid)) {
                    if (value == null) {
                        // Asks to remove
                        this.m_AliasDictionary.Remove(bssid);
                    } else {
                        this.m_AliasDictionary[bssid] = value;
                    }
                } else if (value != null) {
                    // Asks to add
                    this.m_AliasDictionary.Add(bssid, value);
                }

                // Settings are saved on every assignment, even when nothing changed, such as null
                // assigned to an absent address.
                this.UpdateStorage();
            }
        }

        #endregion
        #region Interfaces: IEnumerable

        /// <summary>
        /// Enumerates the live dictionary; changing aliases during enumeration makes the enumerator
        /// throw.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        /// <summary>
        /// Gets an enumerator for the repository.
        /// </summary>
        /// <returns>Instance of enumerator.</returns>
        public IEnumerator<KeyValuePair<Mac, string>> GetEnumerator()
            => this.m_AliasDictionary.GetEnumerator();

        #endregion
        #region Methods: Public

        /// <summary>
        /// Gets a value indicates of alias present.
        /// </summary>
        /// <param name="bssid">BSSID to check.</param>
        /// <returns>Value indicates of alias present or not.</returns>
        public bool Has(Mac bssid) => this.m_AliasDictionary.ContainsKey(bssid);

        /// <summary>
        /// Resets (i.e. removes) all stored aliases.
        /// </summary>
        public void Reset()
        {
            this.m_AliasDictionary.Clear();
            this.UpdateStorage();
        }

        /// <summary>
        /// Imports aliases from a content.
        /// </summary>
        /// <param name="content">Text content to load.</param>
        /// <param name="isOverwritingEnabled">
        /// Value indicates of the existing values will be overwritten or not.
        /// </param>
        /// <exception cref="ParameterException"><paramref name="content"/> is null.</exception>
        /// <exception cref="FormatException">Format of content is wrong.</exception>
        public void Import(string content, bool isOverwritingEnabled)
        {
            if (content == null) {
                throw new ParameterException(nameof(content), content);
            }

            // Parse CSV lines
            var newCollection = new Dictionary<Mac, string>();
            // Accepts both LF and CRLF line ends; blank lines are skipped below.
            var lines = Regex.Split(content, @"\r?\n");
            foreach (var line in lines) {
                if (!string.IsNullOrWhiteSpace(line)) {
                    // Quotes are optional but must pair up on each field. The separator is a
                    // comma, semicolon or tab, followed by optional spaces, and a doubled quote
                    // inside the value stands for one quote. Example: "00:11:22:33:44:55"; "Lab
                    // ""A""" gives the alias Lab "A".
                    var match = Regex.Match(line, @"\A(""?)(?<k>(?:[A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2})\1(?:,|;|\t) *(""?)(?<v>(?:[^""]|"""")*)\2\z");
                    if (match.Success) {
                        var keyCapture = match.Groups["k"];
                        var key = new Mac(keyCapture.Value);

                        var valueCapture = match.Groups["v"];
                        var value = valueCapture.Value.Replace(@"""""", "\"");

                        // Duplicates within the imported text: the first line wins.
                        if (!newCollection.ContainsKey(key)) {
                            newCollection.Add(key, value);

                            // if exists and not same - get exception
                            if (this.m_AliasDictionary.ContainsKey(key) &&
                                !this.m_AliasDictionary[key].Equals(value) &&
                                !isOverwritingEnabled) {
                                // Nothing has been merged yet, so a conflict leaves the repository
                                // unchanged. An identical value does not count as a conflict; the
                                // comparison is case-sensitive.
                                throw new InvalidOperationException("Unable to import aliases because some items already exist and overwriting is disabled.");
                            }
                        }
                    } else {
                        // Any non-blank line that does not match aborts the whole import,
                        // including a header row.
                        throw new FormatException("Invalid CSV format.");
                    }
                }
            }

            // Append to old
            if (newCollection.Count > 0) {
                // Merging starts only after every line has parsed, so an import is all or nothing.
                foreach (var pair in newCollection) {
                    if (this.m_AliasDictionary.ContainsKey(pair.Key)) {
                        this.m_AliasDictionary[pair.Key] = pair.Value;
                    } else {
                        this.m_AliasDictionary.Add(pair.Key, pair.Value);
                    }
                }

                // Empty or blank content saves nothing.
                this.UpdateStorage();
            }
        }

        /// <summary>
        /// Exports aliases as a string.
        /// </summary>
        /// <returns>Text content with aliases.</returns>
        public string Export()
        {
            var builder = new StringBuilder();
            foreach (var pair in this.m_AliasDictionary) {
                // Doubled quotes are undone by Import, and the ", " separator matches its comma
                // plus spaces, so exported text imports back unchanged.
                var value = pair.Value.Replace("\"", "\"\"");

                builder.Append('"');
                builder.Append(pair.Key);
                builder.Append('"');
                builder.Append(", ");
                builder.Append('"');
                builder.Append(value);
                builder.Append('"');
                builder.AppendLine();
            }
            var output = builder.ToString();
            return output;
        }

        #endregion
        #region Methods: Private

        /// <summary>
        /// Updates the settings storage with the current aliases.
        /// </summary>
        private void UpdateStorage()
        {
            // Update the settings
            var aliasCollection = Settings.Default.Aliases;
            // The whole collection is rewritten on each change and saved to the user settings.
            aliasCollection.Clear();
            foreach (var pair in this.m_AliasDictionary) {
                var line = pair.Key + ", " + pair.Value;
                aliasCollection.Add(line);
            }

            Settings.Default.Save();
        }

        #endregion
        #region Methods: Overriden

        /// <summary>Returns a <see cref="string"/> that represents this instance.</summary>
        /// <returns>A <see cref="string"/> that represents this instance.</returns>
        public override string ToString()
            => $"The registry has {this.m_AliasDictionary.Count} aliases.";

        #endregion
    }
}
