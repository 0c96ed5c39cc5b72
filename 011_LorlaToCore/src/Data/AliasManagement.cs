/*
 * Owns one default AliasStorage for the object's lifetime and offers static conversions between an
 * AliasStorage and two-column CSV text, with the BSSID first and the alias second. Import parses
 * with CsvFormatter, keeps the rows whose first cell parses as a Mac, and writes each row into a
 * new storage. Export flattens a storage into a string grid for CsvFormatter.Format, using the
 * same column order that import reads.
 */
using System;
using System.Diagnostics;
using System.Linq;
using LorlaTo.Core.Data.Projects;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Formats.Csv;
using BaseFramework.Core.Modeling;

namespace LorlaTo.Core.Data
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class AliasManagement : Notifying, IDisposable
    {
        #region Private Members

        private bool m_IsDisposed;
        /// <remarks> Cannot be <see langword="null"/>. </remarks>
        private AliasStorage m_AliasStorageDefault;

        #endregion

        #region Properties

        public AliasStorage AliasStorageDefault { get { return m_AliasStorageDefault; } }

        #endregion

        #region Constructors/Destructor

        public AliasManagement()
        {
            m_IsDisposed = false;
            m_AliasStorageDefault = new AliasStorage();
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            if(m_IsDisposed)
                return;

            m_IsDisposed = true;
            // After Dispose the field is null, so AliasStorageDefault then returns null; a second
            // Dispose returns early at the flag check.
            m_AliasStorageDefault = null;
        }

        #endregion

        #region Static Methods

        /// <exception cref="ParameterException"> 
        /// Thrown when one or more required arguments are null. 
        /// </exception>
        /// <remarks> Cannot return <see langword="null"/>. </remarks>
        public static AliasStorage ImportFromCsvFormat(string content, CsvFormatOptions options = null)
        {
            if (content == null)
            { throw new ParameterException("content", content); }

            var parsedContent = CsvFormatter.Parse(content, options);
            // Capacity is the full row count, including rows that are later skipped. A grid with
            // any column count other than 2 yields this empty storage rather than an error.
            var storage = new AliasStorage(parsedContent.GetLength(0));

            // Only files with exactly 2 columns are processed
            if (parsedContent.GetLength(1) != 2)
            { return storage; }

            for (int i = 0; i < parsedContent.GetLength(0); i++)
            {
                Mac bssid;
                if (!Mac.TryParse(parsedContent[i, 0], out bssid))
                    continue;

                // Aliases are cut to at most 32 characters. A BSSID that appears on several rows
                // ends up with the alias from the last such row, because Set overwrites the
                // earlier one.
                storage.Set(bssid, Constraints.TrimToLength(parsedContent[i, 1], 32));
            }

            return storage;
        }
        
        public static string ExportToCsvFormat(AliasStorage storage, CsvFormatOptions options = null)
        {
            if (storage == null) { throw new ParameterException("storage", storage); }

            var array = new string[storage.Count, 2];
            int index = 0;
            foreach (var kvp in storage)
            {
                // Rows follow the storage's enumeration order, and each key is written through
                // Mac's explicit conversion to string; an empty storage gives a 0-by-2 grid.
                array[index, 0] = (string)kvp.Key;
                array[index, 1] = kvp.Value;
                index++;
            }

            return CsvFormatter.Format(array, options);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static AliasStorage CreateAliasStorageForDebug(long count)
        {
            // count is checked against 0 and Mac.MaxCount before the narrowing cast to int below.
            if (count < 0L || Mac.MaxCount < count)
            { throw new ParameterException("count", count); }

            var storage = new AliasStorage((int)count);
            foreach (var bssid in Mac.Enumerate(count))
            {
                // Each generated BSSID gets a random alias of 32 hex digits, taken from a GUID in
                // "N" format.
                storage.Set(bssid, Guid.NewGuid().ToString("N"));
            }

            return storage;
        }

        #endregion

        private string GetDebuggerDisplay()
        {
            return nameof(AliasManagement) + ": " + (m_IsDisposed
                ? "Disposed"
                : string.Format("{0} = {1}", "AliasStorageDefault", this.AliasStorageDefault));
        }
    }
}
