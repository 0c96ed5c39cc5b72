/*
 * Describes one exportable column: an enum value selecting the data, the header text written for
 * it, and whether the column is included; the Exporter drops descriptions whose IsEnabled is
 * false.
 */
using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Inspector
{
    public sealed class DataTypeDescription<TEnum> where TEnum : Enum
    {
        private readonly TEnum m_Type;
        private readonly string m_Header;
        private readonly bool m_IsEnabled;

        public TEnum Type
        {
            get
            {
                return m_Type;
            }
        }

        public string Header
        {
            get
            {
                return m_Header;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
        }

        public DataTypeDescription(TEnum type, string header, bool enabled = true)
        {
            // Enum.IsDefined rejects values that are not declared members, such as an integer cast
            // to TEnum; a null header throws as well, while an empty header is accepted.
            if (Enum.IsDefined(typeof(TEnum), type) == false)
            {
                throw new ParameterException("type", type);
            }

            if (header == null)
            {
                throw new ParameterException("header", header);
            }

            m_Type = type;
            m_Header = header;
            m_IsEnabled = enabled;
        }

        public override string ToString()
        {
            return String.Format("{0}: {1} :: {2} :: {3}",
                "DataTypeDescription", m_Type, m_Header, m_IsEnabled);
        }
    }
}
