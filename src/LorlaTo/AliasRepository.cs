using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using BaseFramework.Diagnostics;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Exceptions;

using LorlaTo.Properties;

namespace LorlaTo
{

  /// <summary>
  /// Represents a singleton-based storage of BSSID aliases.
  /// </summary>
  public sealed class AliasRepository : IEnumerable<KeyValuePair<string, string>>
  {

    #region Fields
    /// <summary>
    /// A synchronization object to use on singleton's lazy initialization.
    /// </summary>
    private static readonly object s_InitSyncRoot = new object();
    /// <summary>
    /// A static instance of the AliasRegistry.
    /// </summary>
    private static AliasRepository s_Current;
    /// <summary>
    /// A dictionary of aliases.
    /// </summary>
    private readonly Dictionary<string, string> m_AliasDictionary;
    #endregion // Fields

    #region Properties
    /// <summary>
    /// Gets a static instance of the AliasRepository.
    /// </summary>
    public static AliasRepository Current
    {
      get
      {
        if (s_Current == null)
        {
          // Any failure during construction is logged and swallowed, so Current can return null
          // and the next call retries.
          try
          {
            Monitor.Enter(AliasRepository.s_InitSyncRoot);
            // NOTE: Double checking for NULL on purpose.
            // Please don't remove.
            if (s_Current == null)
            {
              // The second null check inside the lock stops two threads that both saw null from
              // building two instances.
              s_Current = new AliasRepository();
            }
          }
          // The LorlaTo .NET Component is shared among several projects,
          // thus we're trying to prevent possible catastrophic failures by
          // collecting of latent warnings during its API calls.
          catch (Exception x)
          {
            App.Debug.Log(ImportanceType.Warning, x);
          }
          finally
          {
            Monitor.Exit(AliasRepository.s_InitSyncRoot);
          }
        }
        return s_Current;
      }
    }

    /// <summary>
    /// Gets or sets an alias that is written to specified BSSID.
    /// Null-identified getter always has NULL-identified alias for the
    ///  queried BSSID; 
    /// Null-identified setter removes an alias from the registry.
    /// </summary>
    public string this[string bssid]
    {
      get
      {
        // Null is rejected rather than looked up, so a missing alias is the only case that returns
        // null.
        if (bssid == null) { throw new ParameterException(nameof(bssid), bssid); }

        // Keys are stored upper-cased, so lookups match regardless of the case of the hex digits
        // given.
        bssid = bssid.ToUpper();
        string alias;
        m_AliasDictionary.TryGetValue(bssid, out alias); 
        
        return alias;
      }
      set
      {
        if (bssid == null) { throw new ParameterException(nameof(bssid), bssid); }
        // Only the colon-separated six-pair form is accepted on write, so every stored key has
        // that shape and the constructor's pattern can read it back.
        if (!Regex.IsMatch(bssid, @"\A([A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2}\z"))
        {
          throw new FormatException("Invalid BSSID format.");
        }

        bssid = bssid.ToUpper();
        // A null value removes the entry, and a null value for an unknown key changes nothing but
        // still rewrites storage.
        if (m_AliasDictionary.ContainsKey(bssid))
        {
          // Removing
          if (value == null)
          {
            m_AliasDictionary.Remove(bssid);
          }
          // Adding/updating
          else
          {
            m_AliasDictionary[bssid] = value;
          }
        }
        // Adding
        else if (value != null)
        {
          m_AliasDictionary.Add(bssid, value);
        }

        // Updating configuration storage.
        UpdateStorage();
      }
    }
    #endregion // Properties

    #region Constructors
    /// <summary>
    /// Initializes new instance of AliasRepository class.
    /// </summary>
    private AliasRepository()
    {
      // Loading configuration.
      StringCollection aliases = Settings.Default.Aliases;

      // Populating the dictionary.
      Dictionary<string, string> aliasDictionary =
        new Dictionary<string, string>(aliases.Count);
      // A malformed stored record is skipped, and the first record wins when a key repeats, so the
      // repository still loads from partly damaged settings.
      try
      {
        Match m;
        string key, value;
        foreach (string alias in aliases)
        {
          // This matches the "KEY, value" shape written by UpdateStorage, including the exact
          // comma and single space.
          m = Regex.Match(alias, @"\A(?<k>(?:[A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2}), (?<v>.*)\z");
          if (m.Success)
          {
            key = m.Groups["k"].Value.ToUpper();
            value = m.Groups["v"].Value;
            if (!aliasDictionary.ContainsKey(key))
            {
              aliasDictionary.Add(key, value);
            }
          }
        }
      }
      // The case here is to provide a basic corrupted file safeness.
      catch (Exception) { }

      // The field is assigned only after the loop, so it always holds a dictionary, even an empty
      // one.
      m_AliasDictionary = aliasDictionary;
    }
    #endregion // Constructors

    #region Methods
    /// <summary>
    /// Gets an enumerator of alias data.
    /// </summary>
    public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
      // Enumeration walks the live dictionary, so setting an alias while enumerating throws from
      // the enumerator.
      return m_AliasDictionary.GetEnumerator();
    }
    /// <summary>
    /// Gets an enumerator of alias data.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    /// <summary>
    /// Checks if a BSSID has an alias in the registry.
    /// </summary>
    /// <param name="bssid">
    /// BSSID to lookup in format-agnostic representation.
    /// </param>
    public bool Has(string bssid)
    {
      if (bssid == null) { throw new ParameterException(nameof(bssid), bssid); }

      // Upper-casing matches the form the setter and the constructor store, so the check ignores
      // case.
      bssid = bssid.ToUpper();
      return m_AliasDictionary.ContainsKey(bssid);
    }

    /// <summary>
    /// Removes all aliases from the registry.
    /// </summary>
    public void Reset()
    {
      // Clearing alias dictionary.
      m_AliasDictionary.Clear();

      // Updating configuration storage.
      UpdateStorage();
    }

    /// <summary>
    /// Imports aliases from CSV format to the registry.
    /// Can overwrite existing BSSID aliases only if explicitly set in arguments.
    /// </summary>
    /// <param name="content">
    /// A CSV content to import in following format based on RFC4180:
    ///	    "5a:4b:3c:2d:1e:0f"; "Joy"
    /// while '5a:4b:3c:2d:1e:0f' is a BSSID and 'joy' is an alias of it.
    /// </param>
    /// <param name="isOverwritingEnabled">
    /// Indicates if existing aliases for same BSSID should be overwritten.
    /// </param>
    public void Import(string content, bool isOverwritingEnabled)
    {
      if (content == null) { throw new ParameterException(nameof(content), content); }

      Dictionary<string, string> aliases = new Dictionary<string, string>();

      Match m;
      string bssid, alias;
      // Processing CSV content to get list of aliases.
      foreach (string record in Regex.Split(content, @"\r?\n"))
      {
        if (!string.IsNullOrWhiteSpace(record))
        {
          // The quote on each field is optional but must be the same at both ends; the separator
          // may be a comma, a semicolon or a tab, and doubled quotes inside the alias are allowed.
          m = Regex.Match(record,
            @"\A(\""?)(?<k>(?:[A-Za-z0-9]{2}:){5}[A-Za-z0-9]{2})\1(?:,|;|\t) *(\""?)(?<v>(?:[^\""]|\""\"")*)\2\z");
          if (m.Success)
          {
            bssid = m.Groups["k"].Value.ToUpper();
            alias = m.Groups["v"].Value.Replace("\"\"", "\"");

            // Within one import the first record for a BSSID wins, and later duplicates are
            // dropped without a conflict check.
            if (!aliases.ContainsKey(bssid))
            {
              aliases.Add(bssid, alias);
              // The whole input is validated before anything changes, so a conflict or a bad line
              // leaves the registry untouched.
              if (m_AliasDictionary.ContainsKey(bssid) &&
                !m_AliasDictionary[bssid].Equals(alias) &&
                !isOverwritingEnabled)
              {
                throw new InvalidOperationException(
                  "Unable to import aliases because some items already exist and overwriting is disabled.");
              }
            }
          }
          else
          {
            // A single unreadable non-blank line rejects the entire import.
            throw new FormatException("Invalid CSV format.");
          }
        }
      }

      // Storage is saved only when at least one record was parsed, so empty input saves nothing.
      if (aliases.Count != 0)
      {
        // Adding aliases from input.
        foreach (KeyValuePair<string, string> pair in aliases)
        {
          if (m_AliasDictionary.ContainsKey(pair.Key))
          {
            m_AliasDictionary[pair.Key] = pair.Value;
          }
          else
          {
            m_AliasDictionary.Add(pair.Key, pair.Value);
          }
        }

        // Updating configuration storage.
        UpdateStorage();
      }
    }
    /// <summary>
    /// Exports aliases to CSV format.
    /// </summary>
    /// <returns>
    /// A CSV content in following format based on RFC4180:
    ///	    "5a:4b:3c:2d:1e:0f", "Joy"
    /// while '5a:4b:3c:2d:1e:0f' is a BSSID and 'joy' is an alias of it.
    /// </returns>
    public string Export()
    {
      StringBuilder sb = new StringBuilder();

      string value;
      foreach (KeyValuePair<string, string> pair in m_AliasDictionary)
      {
        // Quotes are doubled so that Import's pattern reads the alias back unchanged.
        value = pair.Value.Replace("\"", "\"\"");

        sb.Append('\"');
        sb.Append(pair.Key);
        sb.Append('\"');
        // Fields are separated by a comma and a space, and Import skips spaces after the
        // separator.
        sb.Append(", ");
        sb.Append('\"');
        sb.Append(value);
        sb.Append('\"');
        sb.AppendLine();
      }

      value = sb.ToString();
      return value;
    }

    /// <summary>
    /// Dumps alias data to configuration storage.
    /// </summary>
    private void UpdateStorage()
    {
      // Loading configuration.
      StringCollection aliases = Settings.Default.Aliases;

      // Replacing records.
      aliases.Clear();
      string alias;
      foreach (KeyValuePair<string, string> pair in m_AliasDictionary)
      {
        // This is the unquoted "KEY, value" form that the constructor parses on load.
        alias = string.Concat(pair.Key, ", ", pair.Value);
        aliases.Add(alias);
      }

      // Dumping configuration.
      Settings.Default.Save();
    }

    /// <summary>
    /// <see cref="object.ToString"/> implementation. 
    /// </summary>
    public override string ToString()
    {
      return string.Format(
        CultureInfo.InvariantCulture,
        "The registry has {0} aliases.",
        m_AliasDictionary.Count);
    }
    #endregion // Methods

  }

}
