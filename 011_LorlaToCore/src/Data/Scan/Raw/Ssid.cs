using System;
using System.Text;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Utilities.Guard;

namespace LorlaTo.Core.Data.Scan.Raw
{
    /// <summary>
    /// The class decodes SSID from the specified <see cref="InformationElement"/>.
    /// </summary>
    public class Ssid
    {
        private readonly byte[] m_Bytes;
        private readonly bool m_IsHiddenSsid;

        public bool IsHiddenSsid
        {
            get { return m_IsHiddenSsid; }
        }

        /// <summary>
        /// Initializes an instance of an <see cref="Ssid"/> class.
        /// </summary>
        public Ssid()
        {
            m_Bytes = null;
            m_IsHiddenSsid = false;
        }

        /// <summary>
        /// Initializes an instance of an <see cref="Ssid"/> class with
        /// the specified <see cref="InformationElement"/>.
        /// </summary>
        /// <param name="element">The <see cref="InformationElement"/>.</param>
        /// <exception cref="ParameterException">
        /// The value of the 'element' argument is null.
        /// </exception>
        public Ssid(InformationElement element)
            : this()
        {
            element.Guard("element");

            // An element with no bytes leaves the loop below with nothing to check, so an empty
            // SSID also counts as hidden.
            m_Bytes = element.GetBytes();
            // The SSID counts as hidden when every byte is zero, so a run of zero bytes has the
            // same effect as an empty SSID.
            bool hidden = true;
            foreach (byte b in m_Bytes)
            {
                if (b != 0)
                {
                    hidden = false;
                    break;
                }
            }

            m_IsHiddenSsid = hidden;
        }

        /// <summary>
        /// Decodes the internal byte array to a string using UTF8 encoding.
        /// If failed, tries to decode using the ISO-8859-1 encoding.
        /// </summary>
        /// <param name="isUtf8Strict">
        /// True if UTF8 decoding is strict, otherwise - false.
        /// </param>
        /// <returns>
        /// The <see cref="string"/> or null if failed.
        /// </returns>
        public string Decode(bool isUtf8Strict)
        {
            // Stays null when the element gave no bytes or both decodings threw, so callers must
            // handle a null name.
            string decoded = null;
            if (m_Bytes != null)
            {
                try
                {
                    // The default UTF8 instance substitutes invalid sequences rather than
                    // throwing, so this branch usually returns a string.
                    decoded = Encoding.UTF8.GetString(m_Bytes);
                }
                catch (Exception)
                {
                    // In strict mode a UTF8 failure yields null instead of a Latin-1 guess.
                    if (isUtf8Strict == false)
                    {
                        try
                        {
                            decoded = Encoding.GetEncoding("iso-8859-1").GetString(m_Bytes);
                        }
                        catch (Exception)
                        { /* Intentionally left empty */ }
                    }
                }
            }

            return decoded;
        }
    }
}
