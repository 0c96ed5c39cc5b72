/*
 * Reads a raw buffer of information elements and turns the channel-width facts found in four
 * element types into a single Information object. Parse uses GetInformationElements to split the
 * buffer into id and payload pairs, skips empty payloads, and passes each matching element to a
 * handler that updates the same Information instance. The HT operations handler reads the Is40MHz
 * value set by the HT capabilities handler, so the result depends on the order in which those
 * elements appear in the buffer.
 */
using System;
using System.Collections.Generic;

namespace LorlaToWiFi
{
	public static class IeParser
	{
		/// <summary>
		/// Element ids compared in Parse against the first byte of each element.
		/// </summary>
		private const UInt32 HT_CAPABILITIES = 45;
		private const UInt32 HT_OPERATIONS = 61;
		private const UInt32 VHT_CAPABILITIES = 191;
		private const UInt32 VHT_OPERATIONS = 192;
		
		public enum VhtChannelWidthType
		{
			TwentyOrForty = 0,
			Eighty = 1,
			OneSixty = 2,
			EightyPlusEighty = 3,
			Unknown = 4
		}
		
		/// <summary>
		/// Any field whose element is absent keeps the value set by the constructor.
		/// </summary>
		public sealed class Information
		{
			private bool m_Is40MHz;
			public bool Is40MHz
			{
				get { return m_Is40MHz; }
				set { m_Is40MHz = value; }
			}
			
			private bool m_IsSecondaryChannelLower;
			public bool IsSecondaryChannelLower
			{
				get { return m_IsSecondaryChannelLower; }
				set { m_IsSecondaryChannelLower = value; }
			}
			
			private VhtChannelWidthType m_VhtChannelWidth;
			public VhtChannelWidthType VhtChannelWidth
			{
				get { return m_VhtChannelWidth; }
				set { m_VhtChannelWidth = value; }
			}
			
			public Information()
			{
				this.m_Is40MHz = false;
				this.m_IsSecondaryChannelLower = false;
				this.m_VhtChannelWidth = VhtChannelWidthType.TwentyOrForty;
			}
		}
		
		public static IeParser.Information Parse( byte[] ieData )
		{
			IeParser.Information information = new IeParser.Information();
			IEnumerable<InformationElement> elements = GetInformationElements( ieData );
			
			foreach ( InformationElement element in elements )
			{
				// Skipping empty payloads lets the handlers read Data[0] without checking the
				// length first.
				if ( element.Data.Length == 0 )
					continue;
				
				switch ( element.Number )
				{
					case HT_CAPABILITIES:
						ParseHtCapabilities( information, element );
						break;
					
					case HT_OPERATIONS:
						ParseHtOperations( information, element );
						break;
					
					case VHT_CAPABILITIES:
						ParseVhtCapabilities( information, element );
						break;
					
					case VHT_OPERATIONS:
						ParseVhtOperations( information, element );
						break;
					
					default:
						break;
				}
			}
			
			return information;
		}
		
		private sealed class InformationElement
		{
			private UInt32 m_Number;
			public UInt32 Number
			{
				get { return m_Number; }
				set { m_Number = value; }
			}
			
			private Byte[] m_Data;
			public Byte[] Data
			{
				get { return m_Data; }
				set
				{
					if ( value == null )
						throw new ArgumentNullException( "value" );
					
					m_Data = value;
				}
			}
			
			public InformationElement( UInt32 number, Byte[] data )
			{
				if ( data == null )
					throw new ArgumentNullException( "data" );
				
				this.m_Number = number;
				this.m_Data = data;
			}
			
			public override String ToString()
			{
				return String.Format( "{0} :: Byte[{1}]", this.m_Number, this.m_Data.Length );
			}
		}
		
		/// <summary>
		/// Each element is an id byte, a length byte and then that many payload bytes. A truncated
		/// header or payload ends the loop quietly and drops the rest of the buffer. For example,
		/// {45,2,a,b,61,5,x} gives one element (id 45 with 2 bytes); then at i=4 the length 5 is
		/// more than the 1 byte left, so the loop stops. ieData must not be null.
		/// </summary>
		private static List<InformationElement> GetInformationElements( byte[] ieData )
		{
			var elements = new List<InformationElement>();
			InformationElement element;
			Byte[] data;
			
			for ( int i = 0; i < ieData.Length; )
			{
				if ( i + 2 > ieData.Length )
					break;
				
				int length = ieData[ i + 1 ];
				if ( length > ieData.Length - ( i + 2 ) )
					break;
				
				// Each payload goes into its own new array, so elements do not share the caller's
				// buffer.
				data = new Byte[ length ];
				
				Array.Copy( ieData, ( i + 2 ), data, 0, data.Length );
				element = new InformationElement( ieData[ i ], data );
				elements.Add( element );
				
				// A zero-length element still moves i forward by 2, so the loop always advances.
				i = i + 2 + data.Length;
			}
			
			return elements;
		}
		
		private static void ParseHtCapabilities( Information information, InformationElement element )
		{
			// bit 1
			information.Is40MHz = element.Data[ 0 ].HasBits( ( byte ) 0x02 );
		}
		
		private static void ParseHtOperations( Information information, InformationElement element )
		{
			// The second payload byte is needed, and a shorter element leaves every field
			// unchanged.
			if ( element.Data.Length < 2 )
				return;
			
			information.IsSecondaryChannelLower = element.Data[ 1 ].HasBits( ( byte ) 0x03 );
			
			// bit 0
			if ( information.Is40MHz )
				information.Is40MHz = information.IsSecondaryChannelLower || element.Data[ 1 ].HasBits( ( byte ) 0x01 );
		}
		
		private static void ParseVhtCapabilities( Information information, InformationElement element )
		{
		}
		
		private static void ParseVhtOperations( Information information, InformationElement element )
		{
			// The first payload byte is cast directly, so 1 gives Eighty and values above 4
			// produce enum values with no name.
			information.VhtChannelWidth = ( VhtChannelWidthType ) element.Data[ 0 ];
		}
		
		/// <summary>
		/// True only when every bit in combination is set in value; for example, value 0x01 tested
		/// against 0x03 gives false.
		/// </summary>
		private static bool HasBits( this byte value, byte combination )
		{
			return ( value & combination ) == combination;
		}
	}
}
