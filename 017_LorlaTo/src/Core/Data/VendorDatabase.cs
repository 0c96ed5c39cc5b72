using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// Defines the database with cached information about the devices' vendors.
	/// </summary>
	[DebuggerDisplay( "{GetDebuggerDisplay(),nq}" )]
	public sealed class VendorDatabase
	{
		/// <summary>
		/// The root tag.
		/// </summary>
		private const string ROOT_TAG = "Database";

		/// <summary>
		/// The entry tag.
		/// </summary>
		private const string ENTRY_TAG = "Entry";

		/// <summary>
		/// The attribute name.
		/// </summary>
		private const string CREATION_TIME_ATTRIBUTE = nameof( CreationTime );

		/// <summary>
		/// The attribute name.
		/// </summary>
		private const string ID_ATTRIBUTE = "Id";

		/// <summary>
		/// The attribute name.
		/// </summary>
		private const string VENDOR_NAME_ATTRIBUTE = "VendorName";

		/// <summary>
		/// Contains the time of this database creation.
		/// </summary>
		private DateTime m_CreationTime;

		/// <summary>
		/// Gets or sets the time of this database creation.
		/// </summary>
		/// <exception cref="PropertyAssignmentException"><i>value.Kind</i> is not <see cref="DateTimeKind.Utc"/>.</exception>
		public DateTime CreationTime
		{
			get { return m_CreationTime; }
			set
			{
				// Every stored time must be UTC, so the XML round trip and the constructor check
				// agree on its kind.
				if ( value.Kind != DateTimeKind.Utc )
					throw new PropertyAssignmentException( value, CREATION_TIME_ATTRIBUTE );

				m_CreationTime = value;
			}
		}

		/// <summary>
		/// Contains the entries cached in this database.
		/// </summary>
		private readonly Dictionary<string, string> m_Entries;

		/// <summary>
		/// Gets the entries cached in this database.
		/// </summary>
		public Dictionary<string, string> Entries
		{
			// This is the live dictionary, not a copy, so changes through this property change the
			// database itself.
			get { return m_Entries; }
		}

		/// <summary>
		/// Creates a new empty vendor database.
		/// </summary>
		public VendorDatabase()
		{
			// DateTime.MinValue has Kind Unspecified. ToUniversalTime gives it Kind Utc, so an
			// empty database still meets the UTC rule the setter enforces.
			m_CreationTime = DateTime.MinValue.ToUniversalTime();
			m_Entries = new Dictionary<string, string>();
		}

		/// <summary>
		/// Creates a new vendor database that the specified entries.
		/// </summary>
		/// <param name="time">The time of this database creation.</param>
		/// <param name="entries">The entries to be cached in this database.</param>
		/// <exception cref="ParameterException">
		/// <i>time</i> is not in UTC.
		/// <para>-or-</para>
		/// <i>entries</i> is <c>null</c>.
		/// </exception>
		public VendorDatabase( DateTime time, IDictionary<string, string> entries )
		{
			// This matches the setter rule, so a database built here also always holds a UTC time.
			if ( time.Kind != DateTimeKind.Utc )
				throw new ParameterException( nameof( time ), time );

			if ( entries == null )
				throw new ParameterException( nameof( entries ), entries );

			m_CreationTime = time;
			// The entries are copied, so later changes to the caller's dictionary do not reach
			// this database.
			m_Entries = new Dictionary<string, string>( entries );
		}

		/// <summary>
		/// Tries to parse the XML element to a new vendor database.
		/// </summary>
		/// <param name="element">The XML element.</param>
		/// <param name="database">
		/// When this method returns with a value of <c>true</c>,
		/// contains the parsed vendor database;
		/// otherwise, <c>null</c>.
		/// </param>
		/// <exception cref="ParameterException"><i>element</i> is <c>null</c>.</exception>
		/// <returns>
		///		<para><c>true</c> if the database has been parsed;</para>
		///		<para>otherwise, <c>false</c>.</para>
		/// </returns>
		public static bool TryParse( XmlElement element, out VendorDatabase database )
		{
			if ( element == null )
				throw new ParameterException( nameof( element ), element );

			// This is set first so that every false return leaves the out value null.
			database = null;

			// A wrong root name, a missing time attribute or a time that does not match the exact
			// pattern gives false. The pattern is the same one ToXmlElement writes.
			if ( element.Name == ROOT_TAG &&
				 element.HasAttribute( CREATION_TIME_ATTRIBUTE ) &&
				 DateTime.TryParseExact(
						 element.GetAttribute( CREATION_TIME_ATTRIBUTE ), "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var time ) )
			{
				var entries = new SortedDictionary<string, string>();

				if ( element.HasChildNodes )
					foreach ( XmlNode node in element.ChildNodes )
						if ( node is XmlElement child && child.Name == ENTRY_TAG && child.HasAttribute( ID_ATTRIBUTE ) && child.HasAttribute( VENDOR_NAME_ATTRIBUTE ) )
						{
							var id = child.GetAttribute( ID_ATTRIBUTE );
							var name = child.GetAttribute( VENDOR_NAME_ATTRIBUTE );
							// If an Id appears twice, the later entry overwrites the earlier one.
							entries[id] = name;
						}

				database = new VendorDatabase( time, entries );
			}

			return database != null;
		}

		/// <summary>
		/// Converts this vendor database to XML element.
		/// </summary>
		/// <param name="document">The XML document.</param>
		/// <exception cref="ParameterException"><i>document</i> is <c>null</c>.</exception>
		/// <returns>The converted XML element.</returns>
		public XmlElement ToXmlElement( XmlDocument document )
		{
			if ( document == null )
				throw new ParameterException( nameof( document ), document );

			var root = document.CreateElement( ROOT_TAG );
			// The escaped colons are written as literal colons, giving the same text the parse
			// pattern expects. Only whole seconds are kept, so a save and load drops any
			// milliseconds.
			root.SetAttribute( CREATION_TIME_ATTRIBUTE, m_CreationTime.ToString( "dd.MM.yyyy HH\\:mm\\:ss", CultureInfo.InvariantCulture ) );

			foreach ( KeyValuePair<string, string> item in m_Entries )
			{
				var node = document.CreateElement( ENTRY_TAG );
				node.SetAttribute( ID_ATTRIBUTE, item.Key );
				node.SetAttribute( VENDOR_NAME_ATTRIBUTE, item.Value );
				root.AppendChild( node );
			}

			return root;
		}

		/// <summary>
		/// Returns a string that represents the current entity in the <see cref="DebuggerDisplayAttribute"/>.
		/// </summary>
		/// <returns>A string that represents the current entity.</returns>
		private string GetDebuggerDisplay()
		{
			// The creation time is shown with the current culture's general format, which may
			// differ from the stored XML text.
			return this.GetDebugName().AndNamed( CREATION_TIME_ATTRIBUTE, m_CreationTime.ToString( "G" ), and_comma: false, and_space: true ) //
					   .And( $"has {m_Entries.Count} entries", and_comma: false, and_space: true );
		}
	}
}
