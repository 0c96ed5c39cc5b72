namespace LorlaTo.Core
{
    using System.Diagnostics;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Container of state for export, import and other dialogs.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class DgCheckBox
    {
        /// <summary>
        /// The underlying property exposed by the <see cref="Description"/>.
        /// <para>Gets the description of the check box.</para>
        /// </summary>
        readonly string m_Description;

        /// <summary>
        /// The underlying property exposed by the <see cref="IsChecked"/>.
        /// <para>Gets or sets whether the check box is checked.</para>
        /// </summary>
        bool m_IsChecked;

        /// <summary>
        /// Gets the description of the check box.
        /// </summary>
        public string Description { get { return m_Description; } }

        /// <summary>
        /// Gets or sets whether the check box is checked.
        /// </summary>
        public bool IsChecked
        {
            // A plain settable flag, so a dialog can bind to it and read the user's choice back
            // afterwards.
            get { return m_IsChecked; }
            set { m_IsChecked = value; }
        }

        /// <summary>
        /// Constructs an element of type <see cref="DgCheckBox"/> with specific parameters.
        /// </summary>
        /// <param name="description">Description of the check box.</param>
        /// <param name="state">Whether the check box is checked.</param>
        /// <exception cref="ParameterException">Description of the check box is null.</exception>
        public DgCheckBox(string description, bool state = false)
        {
            // An empty description is accepted; only null is refused.
            if (description is null) { throw new ParameterException(nameof(description), description); }

            m_Description = description;
            // The state defaults to unchecked when the caller does not pass one.
            m_IsChecked = state;
        }

        /// <summary>
        /// Returns a value of type <see cref="string"/> which is displayed when debugging the element. 
        /// </summary>
        /// <returns>Value of type <see cref="string"/>.</returns>
        private string GetDebuggerDisplay()
        {
            // Shows both the text and the state, so a checkbox list can be inspected in the
            // debugger without expanding each item.
            return $@"{nameof(DgCheckBox)}: {nameof(Description)} = {Description} :: {nameof(IsChecked)} = {IsChecked}";
        }
    }
}
