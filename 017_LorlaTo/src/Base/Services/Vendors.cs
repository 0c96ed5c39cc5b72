using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Data;
using System;
using System.IO;
using System.Xml;
using Mac = LorlaTo.Base.Entities.Mac;

namespace LorlaTo.Base.Services
{
    /// <summary>
    /// Provides a methods to work with <see cref="Mac"/> addresses and manufacturers.
    /// </summary>
    /// <remarks>
    /// The class is NOT thread-safe.
    /// </remarks>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Vendors
    {
        /// <summary>
        /// The cache is built with the parameterless constructor on first access, and creation is
        /// thread-safe even though the class is not.
        /// </summary>
        private static readonly Lazy<Vendors> s_Vendors = new Lazy<Vendors>(true);
        private VendorDatabase m_Database;

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public Vendors()
        {
            m_Database = new VendorDatabase();
        }

        /// <summary>
        /// Gets the default device database.
        /// </summary>
        public static Vendors Default => s_Vendors.Value;

        /// <summary>
        /// Returns a vendor corresponding to the specified BSSID.
        /// </summary>
        /// <param name="bssid">The BSSID.</param>
        /// <param name="unknown">The string to be returned if no data is found.</param>
        /// <returns>The vendor.</returns>
        public string GetVendorName(Mac bssid, string unknown = null)
        {
            // The key is the first three bytes of the address as upper-case hex joined by colons,
            // for example "00:1A:2B". Only that prefix is used, so all addresses sharing it map to
            // one vendor.
            return !m_Database.Entries.TryGetValue($"{bssid.B0:X2}:{bssid.B1:X2}:{bssid.B2:X2}", out string result)
                ? unknown
                : result;
        }

        /// <summary>
        /// Raises when this object is updated.
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// Imports a vendor database from the specified <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to import the data from.</param>
        /// <param name="debug">The debug interface.</param>
        /// <exception cref="ParameterException">Parameter cannot be null.</exception>
        public void Import(Stream stream, BaseFramework.Diagnostics.IDebug debug = null)
        {
            // A stream that cannot be read is rejected the same way as a null one, and this
            // happens before the try block, so the exception reaches the caller.
            if (stream == null || !stream.CanRead)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(stream), stream);
            }

            try
            {
                debug?.Log(BaseFramework.Diagnostics.ImportanceType.Debug, "Attempt to importing a vendor database...");

                // Any load or parse failure is caught below and only logged. The current database
                // is then kept unchanged and no Updated event is raised.
                var document = new XmlDocument();
                document.Load(stream);
                var root = document.DocumentElement;

                if (VendorDatabase.TryParse(root, out var database))
                {
                    // The whole database is replaced, not merged, and Updated fires only after the
                    // new one is in place.
                    m_Database = database;

                    debug?.Log(BaseFramework.Diagnostics.ImportanceType.Debug,
                        $"Vendor database imported: ({m_Database.CreationTime:G} :: {m_Database.Entries.Count} entries)");

                    RaiseUpdatedEvent();
                }
            }
            catch (Exception e)
            {
                debug?.Log(BaseFramework.Diagnostics.ImportanceType.Warning, e, "An error occurred while importing a vendor database.");
            }
        }

        /// <summary>
        /// Exports a vendor database to the specified <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to export the data to.</param>
        /// <param name="debug">The debug interface.</param>
        /// <exception cref="ParameterException">Parameter cannot be null.</exception>
        public void Export(Stream stream, BaseFramework.Diagnostics.IDebug debug = null)
        {
            // A stream that cannot be written is rejected before the try block, so the exception
            // reaches the caller instead of being logged.
            if (stream == null || !stream.CanWrite)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(stream), stream);
            }

            try
            {
                debug?.Log(BaseFramework.Diagnostics.ImportanceType.Debug, "Attempt to exporting a vendor database...");

                var document = new XmlDocument();

                // The declaration must be appended before the root element so that it comes first
                // in the saved document.
                var declaration = document.CreateXmlDeclaration("1.0", "utf-8", null);
                document.AppendChild(declaration);

                var root = m_Database.ToXmlElement(document);
                document.AppendChild(root);

                // Save failures, including partial writes, are only logged, so the stream may be
                // left with incomplete content.
                document.Save(stream);
                debug?.Log(BaseFramework.Diagnostics.ImportanceType.Debug, "Vendor database exported.");
            }
            catch (Exception e)
            {
                debug?.Log(BaseFramework.Diagnostics.ImportanceType.Warning, e, "An error occurred while exporting a vendor database.");
            }
        }

        private void RaiseUpdatedEvent()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs args)
        {
            Updated?.Invoke(this, args);
        }

        private string GetDebuggerDisplay()
        {
            return BaseFramework.Diagnostics.DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed("CreationTime", m_Database.CreationTime.ToString("G"))
                .And($"has {m_Database.Entries.Count} entries");
        }
    }
}
