namespace LorlaTo.Core
{
    using System.Diagnostics;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Container of filters used in various dialogs.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class DgFilter
    {
        /// <summary>
        /// The underlying property exposed by the <see cref="Description"/>.
        /// <para>Gets the description of the filter.</para>
        /// </summary>
        private readonly string m_Description;

        /// <summary>
        /// The underlying property exposed by the <see cref="Extensions"/>.
        /// <para>Gets the extensions of the filter.</para>
        /// </summary>
        private readonly string m_Extensions;

        /// <summary>
        /// Text that names the filter in a file dialog.
        /// </summary>
        public string Description { get { return m_Description; } }

        /// <summary>
        /// The extension pattern, stored as given with no parsing or validation.
        /// </summary>
        public string Extensions { get { return m_Extensions; } }

        /// <summary>
        /// Constructs an element of type <see cref="DgFilter"/> with specific parameters.
        /// </summary>
        /// <param name="description">Description of the filter.</param>
        /// <param name="extensions">Extensions of the filter.</param>
        /// <exception cref="ParameterException">Description and | or extensions of the filter are null.</exception>
        public DgFilter(string description, string extensions)
        {
            // Empty strings are accepted for both values; only null is refused.
            if (description is null) { throw new ParameterException(nameof(description), description); }
            if (extensions is null) { throw new ParameterException(nameof(extensions), extensions); }

            m_Description = description;
            m_Extensions = extensions;
        }

        /// <summary>
        /// Returns a value of type <see cref="string"/> which is displayed when debugging the element. 
        /// </summary>
        /// <returns>Value of type <see cref="string"/>.</returns>
        private string GetDebuggerDisplay()
        {
            // Shows both values, so a list of filters can be read in the debugger at a glance.
            return $@"{nameof(DgFilter)}: {nameof(Description)} = {Description} :: {nameof(Extensions)} = {Extensions}";
        }
    }
}
