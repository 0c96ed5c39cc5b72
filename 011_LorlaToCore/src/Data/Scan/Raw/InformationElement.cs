/*
 * Holds one information element as a numeric ID, an extension ID and a private byte body that the
 * parsers in this namespace read through the indexer and GetBytes. The constructor, GetBytes and
 * SetBytes all copy arrays, so callers never share the internal buffer with the element. Every
 * index or range outside the body throws ParameterException. NetworkDetail's element loop ends
 * when such an exception escapes a parser.
 */
using System;

using BaseFramework.Core;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public class InformationElement
    {
        public const int ID_SSID = 0;
        public const int ID_SUPPORTED_RATES = 1;
        public const int ID_TIM = 5;
        public const int ID_COUNTRY = 7;
        public const int ID_BSS_LOAD = 11;
        public const int ID_ERP = 42;
        public const int ID_HT_CAPABILITIES = 45;

        [Unused]
        public const int EID_RSN = 48;
        public const int ID_EXTENDED_SUPPORTED_RATES = 50;
        public const int ID_HT_OPERATION = 61;
        public const int ID_INTERWORKING = 107;
        public const int ID_ROAMING_CONSORTIUM = 111;
        public const int ID_EXTENDED_CAPABILITIES = 127;
        public const int ID_VHT_CAPABILITIES = 191;
        public const int ID_VHT_OPERATION = 192;
        public const int ID_RNR = 201;
        public const int ID_VSA = 221;
        public const int ID_EXTENSION_PRESENT = 255;

        /// <summary>
        /// Extension IDs are compared with IdExt only after Id has matched ID_EXTENSION_PRESENT.
        /// Their numbers overlap the plain IDs above; for example, ID_EXT_MULTI_LINK equals
        /// ID_INTERWORKING without conflict.
        /// </summary>
        public const int ID_EXT_HE_CAPABILITIES = 35;
        public const int ID_EXT_HE_OPERATION = 36;
        public const int ID_EXT_EHT_OPERATION = 106;
        public const int ID_EXT_MULTI_LINK = 107;
        public const int ID_EXT_EHT_CAPABILITIES = 108;

        /// <summary>
        /// MultiLink passes this sub-element ID to DefragmentElement when a per-STA profile has
        /// length 255.
        /// </summary>
        public const int ID_FRAGMENT_SUB_ELEMENT_MULTI_LINK = 254;

        private int m_Id;
        private int m_IdExt;
        /// <summary>
        /// The ID and the extension ID live in m_Id and m_IdExt, not here. Index 0 is therefore the
        /// first body byte, which MultiLink reads as its control field, and Length counts body
        /// bytes only.
        /// </summary>
        private byte[] m_Bytes;

        public int Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        public int IdExt
        {
            get
            {
                return m_IdExt;
            }
            set
            {
                m_IdExt = value;
            }
        }

        public int Length
        {
            get
            {
                return m_Bytes.Length;
            }
        }

        public byte this[int index]
        {
            get
            {
                if (index < 0 || m_Bytes.Length <= index)
                {
                    throw new ParameterException("index", index);
                }

                return m_Bytes[index];
            }
            set
            {
                if (index < 0 || m_Bytes.Length <= index)
                {
                    throw new ParameterException("index", index);
                }

                m_Bytes[index] = value;
            }
        }

        /// <summary>
        /// The chained constructors end with ID 0, extension 0 and an empty body.
        /// </summary>
        public InformationElement()
            : this(0)
        {
        }

        public InformationElement(int id)
            : this(id, 0)
        {
        }

        public InformationElement(int id, int idExt)
            : this(id, idExt, new byte[0])
        {
        }

        public InformationElement(int id, int idExt, byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ParameterException("bytes", bytes);
            }

            m_Id = id;
            m_IdExt = idExt;
            m_Bytes = new byte[bytes.Length];

            Array.Copy(bytes, m_Bytes, m_Bytes.Length);
        }

        public byte[] GetBytes()
        {
            var bytes = new byte[m_Bytes.Length];

            Array.Copy(m_Bytes, bytes, bytes.Length);

            return bytes;
        }

        /// <summary>
        /// Returns a copy of count bytes starting at index. The index check requires index &lt;
        /// Length, so an empty element throws even for count 0. With Length 10, (8, 2) succeeds but
        /// (8, 3) fails the count check.
        /// </summary>
        public byte[] GetBytes(int index, int count)
        {
            if (index < 0 || m_Bytes.Length <= index)
            {
                throw new ParameterException("index", index);
            }

            if (count < 0 || m_Bytes.Length < index + count)
            {
                throw new ParameterException("count", count);
            }

            var bytes = new byte[count];

            Array.Copy(m_Bytes, index, bytes, 0, bytes.Length);

            return bytes;
        }

        public void SetBytes(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ParameterException("bytes", bytes);
            }

            m_Bytes = new byte[bytes.Length];

            Array.Copy(bytes, m_Bytes, m_Bytes.Length);
        }

        /// <summary>
        /// Replaces the body with a copy of bytes[index..index+count). As with GetBytes, index must
        /// fall inside the source, so an empty source always throws.
        /// </summary>
        public void SetBytes(byte[] bytes, int index, int count)
        {
            if (bytes == null)
            {
                throw new ParameterException("bytes", bytes);
            }

            if (index < 0 || bytes.Length <= index)
            {
                throw new ParameterException("index", index);
            }

            if (count < 0 || bytes.Length < index + count)
            {
                throw new ParameterException("count", count);
            }

            m_Bytes = new byte[count];

            Array.Copy(bytes, index, m_Bytes, 0, m_Bytes.Length);
        }
    }
}
