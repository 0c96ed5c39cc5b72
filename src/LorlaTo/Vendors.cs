using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using LorlaTo.Core.Exceptions;

using LorlaTo.Properties;

namespace LorlaTo
{

  /// <summary>
  /// Represents a singleton-based MAC address vendor database.
  /// </summary>
  public sealed class Vendors
  {

    #region Fields
    /// <summary>
    /// A synchronization object to use on singleton's lazy initialization.
    /// </summary>
    private static readonly object s_SyncRoot = new object();
    /// <summary>
    /// A static instance of the Vendor DB cache.
    /// </summary>
    private static Vendors s_Instance = null;

    /// <summary>
    /// A dictionary of PN to vendor mapping.
    /// </summary>
    private readonly Dictionary<string, string> m_Vendors;
    #endregion // Fields

    #region Properties
    /// <summary>
    /// Gets the instance of the MAC address vendor storage.
    /// </summary>
    public static Vendors Current
    {
      get
      {
        Vendors vendors;

        // The lock covers both the check and the assignment, so only one instance is ever built.
        lock (s_SyncRoot)
        {
          if (s_Instance == null)
          {
            s_Instance = new Vendors();
          }
          vendors = s_Instance;
        }

        return vendors;
      }
    }
    #endregion // Properties

    #region Constructors
    /// <summary>
    /// Initializes new instance of Vendors class.
    /// </summary>
    private Vendors()
    {
      MemoryStream source = null;
      IFormatter formatter = null;
      Dictionary<string, string> vendors;

      source = new MemoryStream(Resources.Vendors);
      formatter = new BinaryFormatter();

      // A resource that fails to deserialize leaves the database null, and lookups then return
      // null instead of throwing.
      try
      {
        // Deserializing resource stream.
        vendors = (Dictionary<string, string>)formatter.Deserialize(source);
      }
      catch (Exception)
      {
        vendors = null;
      }

      m_Vendors = vendors;
    }
    #endregion Constructors

    #region Methods
    /// <summary>
    /// Gets a vendor name of the spcified by BSSID device.
    /// </summary>
    public string GetVendorNameFrom(string bssid)
    {
      if (bssid == null) { throw new ParameterException(nameof(bssid), bssid); }

      string[] parts;
      string prefix, vendor = null;

      if (m_Vendors != null)
      {
        parts = bssid.Split(':');
        // Only the first three colon-separated parts form the prefix; for "5A:4B:3C:2D:1E:0F" the
        // lookup key is "5A:4B:3C", and the case must match the stored keys exactly.
        if (3 <= parts.Length)
        {
          prefix = string.Join(":", parts, 0, 3);
          m_Vendors.TryGetValue(prefix, out vendor);
        }
      }

      return vendor;
    }
    /// <summary>
    /// Gets a shortened vendor name of the spcified by BSSID device.
    /// </summary>
    public string GetShortVendorNameFrom(string bssid)
    {
      if (bssid == null) { throw new ParameterException(nameof(bssid), bssid); }

      char[] trimEntries;
      string vendorName = GetVendorNameFrom(bssid);

      if (vendorName != null)
      {
        trimEntries = new[] { ',', '.', ' ' };
        // Keeps only the first word, minus trailing punctuation; "Example, Inc." becomes
        // "Example".
        vendorName = vendorName.Split(' ')[0].Trim(trimEntries);
      }

      return vendorName;
    }

    /// <summary>
    /// <see cref="object.ToString"/> implementation. 
    /// </summary>
    public override string ToString()
    {
      return string.Format(
        CultureInfo.InvariantCulture,
        "The database contains {0} vendors.",
        m_Vendors.Count);
    }
    #endregion // Methods

  }

}
