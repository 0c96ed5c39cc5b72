namespace LorlaTo.Reports.Data
{
    using System;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents a property (e.g.: Additional location, App SW version, License, etc.)
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Property name.
        /// </summary>
        private readonly string m_Name;

        /// <summary>
        /// Property value.
        /// </summary>
        private readonly string m_Value;

        /// <summary>
        /// Type of a property value.
        /// </summary>
        private readonly PropertyType m_Type;

        #region Properties

        /// <summary>
        /// Property name.
        /// </summary>
        public string Name => m_Name;

        /// <summary>
        /// Property value.
        /// </summary>
        public string Value => m_Value;

        /// <summary>
        /// Type of a property value.
        /// </summary>
        public PropertyType Type => m_Type;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="Property"/> class.
        /// </summary>
        /// <param name="name">
        /// Property name.
        /// </param>
        /// <param name="value">
        /// Property value.
        /// </param>
        /// <param name="type">
        /// Type of a property value.
        /// </param>
        public Property(string name, string value, PropertyType type)
        {
            if (name == null)
            {
                throw new ParameterException("name", name);
            }

            // The value may be empty but never null. Type tells the report how to treat the text.
            if (value == null)
            {
                throw new ParameterException("value", value);
            }

            // An undefined enum value cast to PropertyType is rejected, so Type is always a named
            // member.
            if (!Enum.IsDefined(typeof(PropertyType), type))
            {
                throw new ParameterException("type", type);
            }

            m_Name = name;
            m_Value = value;
            m_Type = type;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{nameof(Property)}: {m_Name} :: {m_Value} :: {m_Type}";
        }
    }
}
