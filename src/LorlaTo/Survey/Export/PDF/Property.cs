using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.Export.PDF
{
    /// <summary>
    /// Represents a name-value property.
    /// </summary>
    public class Property
    {
        #region Private fields

        private readonly string m_Name;

        private readonly string m_Value;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get { return m_Name; } }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value { get { return m_Value; } }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public Property(string name, string value)
        {
            // Both arguments are required; an empty string is accepted, but null is rejected at
            // construction so readers of Name and Value never see null.
            if (name == null)
            {
                throw new ParameterException("name", name);
            }
            if (value == null)
            {
                throw new ParameterException("value", value);
            }

            m_Name = name;
            m_Value = value;
        }
    }
}
