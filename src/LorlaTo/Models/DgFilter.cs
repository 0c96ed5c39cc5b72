/*
 * Holds an immutable pair of strings, a description and an extensions value, both required to be
 * non-null when constructed.
 */
namespace LorlaTo.Models
{
    using System.Diagnostics;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class DgFilter
    {
        #region Fields

        private readonly string m_Description;
        /// <summary>
        /// Stored exactly as given and never parsed or checked for form, so an empty string is
        /// accepted.
        /// </summary>
        private readonly string m_Extensions;

        #endregion

        #region Constructor

        public DgFilter(string description, string extensions)
        {
            if (description == null)
            {
                throw new ParameterException("description", description);
            }
            if (extensions == null)
            {
                throw new ParameterException("extensions", extensions);
            }
            this.m_Description = description;
            this.m_Extensions = extensions;
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return this.m_Description; }
        }

        public string Extensions
        {
            get { return this.m_Extensions; }
        }

        #endregion

        #region Debugging

        private string GetDebuggerDisplay()
        {
            // Debugger text is the type's debug name followed by the named Description and
            // Extensions values, cast to string.
            return (string) DebuggerDisplayHelper.GetDebugName(this)
                                                 .AndNamed("Description", this.Description)
                                                 .AndNamed("Extensions", this.Extensions);
        }

        #endregion
    }
}
