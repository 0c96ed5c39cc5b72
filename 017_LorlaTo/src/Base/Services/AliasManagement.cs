using System;
using System.ComponentModel;
using System.Diagnostics;

using BaseFramework;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using BaseFramework.Modeling;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Helpers;

namespace LorlaTo.Base.Services
{
	/// <summary>
	/// Defines the management service for storing, accessing and manipulating the device aliases.
	/// </summary>
	[DebuggerDisplay( "{GetDebuggerDisplay(),nq}" )]
	public class AliasManagement : Notifying, IDisposable
	{
		/// <summary>
		/// Determines whether the present object is disposed.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// Contains the storage of aliases for default scope.
		/// </summary>
		private AliasStorage m_AliasStorageDefault;

		/// <summary>
		/// Gets the storage of aliases for default scope.
		/// </summary>
		public AliasStorage AliasStorageDefault
		{
			get { return m_AliasStorageDefault; }
		}

		/// <summary>
		/// Creates a new management service for storing, accessing and manipulating the device aliases.
		/// </summary>
		public AliasManagement()
		{
			m_IsDisposed = false;

			// Every instance starts with an empty default storage.
			m_AliasStorageDefault = new AliasStorage();
		}

		/// <summary>
		/// Deconstructs this instance.
		/// </summary>
		public void Dispose()
		{
			if ( !m_IsDisposed )
			{
				m_IsDisposed = true;

				// After disposal AliasStorageDefault returns null, and a second Dispose call does
				// nothing.
				m_AliasStorageDefault = null;
			}
		}

		/// <summary>
		/// Imports a device alias storage from the CSV formatted data.
		/// </summary>
		/// <param name="content">The CSV formatted data.</param>
		/// <param name="options">The custom CSV formatting options. If this parameter is <c>null</c>, the default formatting options will be used.</param>
		/// <exception cref="ParameterException"><i>content</i> is <c>null</c>.</exception>
		/// <returns>The imported device alias storage.</returns>
		public static AliasStorage ImportFromCsvFormat( string content, CsvFormatOptions options = null )
		{
			if ( content == null )
				throw new ParameterException( nameof( content ), content );

			AliasStorage storage;

			// The result is a two-dimensional array of rows by columns.
			var records = CsvFormatter.Parse( content, options );

			// The capacity is sized to the row count, which is the most entries the import can
			// add.
			storage = new AliasStorage( records.GetLength( 0 ) );

			// Only data with exactly two columns, address and alias, is imported. Any other width
			// returns an empty storage rather than throwing.
			if ( records.GetLength( 1 ) == 2 )
				for ( var row = 0; row < records.GetLength( 0 ); row++ )
					if ( Mac.TryParse( records[row, 0], out var deviceIdentity ) )
						storage.Set( deviceIdentity, Constraints.TrimToLength( records[row, 1], 32 ) );

			return storage;
		}

		/// <summary>
		/// Exports a device alias storage to the CSV formatted data.
		/// </summary>
		/// <param name="storage">The device alias storage.</param>
		/// <param name="options">The custom CSV formatting options. If this parameter is <c>null</c>, the default formatting options will be used.</param>
		/// <exception cref="ParameterException"><i>storage</i> is <c>null</c>.</exception>
		/// <returns>The CSV formatted data.</returns>
		public static string ExportToCsvFormat( AliasStorage storage, CsvFormatOptions options = null )
		{
			if ( storage == null )
				throw new ParameterException( nameof( storage ), storage );

			// There is one row per stored alias, with the address in column 0 and the alias in
			// column 1, the same layout ImportFromCsvFormat reads back.
			var records = new string[storage.Count, 2];

			var i = 0;

			foreach ( var kvp in storage )
			{
				// The explicit conversion turns the address into the text that Mac.TryParse reads
				// on import.
				records[i, 0] = (string)kvp.Key;
				records[i, 1] = kvp.Value;
				++i;
			}

			return CsvFormatter.Format( records, options );
		}

		/// <summary>
		/// Creates a storage of device aliases for debugging purposes.
		/// </summary>
		/// <param name="count">The number of aliases to create.</param>
		/// <exception cref="ParameterException"><i>count</i> is negative or greater than <see cref="Mac.MaxCount"/>.</exception>
		/// <returns>A storage of device aliases.</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public static AliasStorage CreateAliasStorageForDebug( long count )
		{
			// A count of zero is allowed and returns an empty storage.
			if ( count < 0L || Mac.MaxCount < count )
				throw new ParameterException( nameof( count ), count );

			var result = new AliasStorage( (int)count );
			foreach ( var deviceIdentity in Mac.Enumerate( count ) )
				result.Set( deviceIdentity, Hashing.GetRandomString( 32 ) );

			return result;
		}

		/// <summary>
		/// Returns a string that represents the current entity in the <see cref="DebuggerDisplayAttribute"/>.
		/// </summary>
		/// <returns>A string that represents the current entity.</returns>
		private string GetDebuggerDisplay()
		{
			// After disposal only "Disposed" is shown, because the storage reference is gone.
			return $"{nameof( AliasManagement )}: " +
				   ( m_IsDisposed ? "Disposed" : $"{nameof( AliasStorageDefault )} = {AliasStorageDefault}" );
		}
	}
}
