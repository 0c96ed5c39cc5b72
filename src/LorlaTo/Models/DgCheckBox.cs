/*
 * Pairs a description, fixed at construction and never null, with a checked flag that defaults to
 * false and can be changed freely.
 */
namespace LorlaTo.Models
{
    using System.Diagnostics;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class DgCheckBox
    {
        #region Fields

        private readonly string m_Description;
        private bool m_IsChecked;

        #endregion

        #region Constructor

        public DgCheckBox(string description, bool state = false)
        {
            if (description == null)
            {
                throw new ParameterException("description", description);
            }
            this.m_Description = description;
            this.m_IsChecked = state;
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return this.m_Description; }
        }

        public bool IsChecked
        {
            get { return this.m_IsChecked; }
            // Plain assignment: no change notification is raised, so bound views are not told when
            // this changes.
            set { this.m_IsChecked = value; }
        }

        #endregion

        #region Debugging

        private string GetDebuggerDisplay()
        {
            // Debugger text is the type's debug name followed by the named Description and
            // IsChecked values, cast to string.
            return (string) DebuggerDisplayHelper.GetDebugName(this)
                                                 .AndNamed("Description", this.Description)
                                                 .AndNamed("IsChecked", this.IsChecked);
        }

        #endregion
    }
}
