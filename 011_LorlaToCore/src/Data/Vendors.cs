/*
 * Looks up vendor names for hardware addresses in a VendorDatabase and moves that table in and out
 * of XML streams. Default is one lazily built instance, created once even when threads race, and
 * it starts empty. Import swaps in a newly parsed table and raises Updated, while Export writes
 * the current one. Apart from the stream checks, both log failures to the optional debug sink
 * instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using ImportanceType = BaseFramework.Core.Diagnostics.ImportanceType;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// Represents manufacturer names.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class Vendors
	{
		/// <summary>
		/// On the first read of Default, Lazy builds the instance with the public parameterless
		/// constructor.
		/// </summary>
		private static readonly Lazy<Vendors> s_Vendors = new Lazy<Vendors>(isThreadSafe: true);

		public static Vendors Default
		{
			get { return s_Vendors.Value; }
		}

		private VendorDatabase m_Database;

		/// <summary>
		/// Occurs when the database is changed.
		/// </summary>
		public event EventHandler Updated;

		public Vendors()
		{
			m_Database = new VendorDatabase();
		}

		#region Methods

		/// <summary>
		/// Returns the name of the manufacturer by its BSS identifier or returns a default string for unknown manufacturer.
		/// </summary>
		public string GetVendorName(Mac bssid, string unknown = null)
		{
			// The key is the first three bytes in upper-case hex with colons, so 00:1A:2B:3C:4D:5E
			// looks up "00:1A:2B"; database Id values must use that exact form to match.
			if (!m_Database.Entries.TryGetValue(string.Format("{0:X2}:{1:X2}:{2:X2}", bssid.B0, bssid.B1, bssid.B2), out string result))
				result = unknown;
			return result;
		}

		/// <summary>
		/// Imports a database from the stream.
		/// </summary>
		public void Import(Stream stream, IDebug debug = null)
		{
			if (stream == null || !stream.CanRead)
				throw new ParameterException("stream", stream);
			try {
				debug?.Log(ImportanceType.Debug, "Attempt to importing a vendor database...");

				var document = new XmlDocument();
				// A null resolver stops the loader from fetching external resources the XML refers
				// to.
				document.XmlResolver = null;
				document.Load(stream);
				// If the XML loads but is not a valid Database element, the old table stays,
				// nothing is logged and Updated is not raised.
				if (VendorDatabase.TryParse(document.DocumentElement, out VendorDatabase database)) {
					m_Database = database;
					debug?.Log(ImportanceType.Debug, string.Format("Vendor database imported: ({0:G} :: {1} entries)", m_Database.CreationTime, m_Database.Entries.Count));

					RaiseUpdatedEvent();
				}
			}
			catch (Exception ex) {
				// Load and parse errors end here, leaving the previous table in place.
				debug?.Log(ImportanceType.Error, ex, "An error occurred while importing a vendor database.");
			}
		}

		/// <summary>
		/// Exports the database to the specified stream.
		/// </summary>
		public void Export(Stream stream, IDebug debug = null)
		{
			if (stream == null || !stream.CanWrite)
				throw new ParameterException("stream", stream);
			try {
				debug?.Log(ImportanceType.Debug, "Attempt to exporting a vendor database...");

				var document = new XmlDocument();
				var declaration = document.CreateXmlDeclaration("1.0", @"utf-8", null);
				document.AppendChild(declaration);

				var root = m_Database.ToXmlElement(document);
				document.AppendChild(root);
				document.Save(stream);
				debug?.Log(ImportanceType.Debug, "Vendor database exported.");
			}
			catch (Exception ex) {
				debug?.Log(ImportanceType.Error, ex, "An error occurred while exporting a vendor database.");
			}
		}

		#endregion

		#region Events

		private void RaiseUpdatedEvent()
		{
			this.OnUpdated(EventArgs.Empty);
		}

		private void OnUpdated(EventArgs args)
		{
			if (this.Updated != null)
				this.Updated(this, args);
		}

		private string GetDebuggerDisplay()
		{
			return string.Format("{0}: {1} = {2:G} :: has {3} entries", typeof(Vendors).Name, "CreationTime", m_Database.CreationTime, m_Database.Entries.Count);
		}
		#endregion
	}
}
