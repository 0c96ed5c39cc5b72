using System;
using System.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Projects
{

    /// <summary>
    /// The exception that is thrown when project importing error is occured.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ProjectImportingException : Exception
    {
        #region Fields
        //
        private readonly ProjectImportingErrorType m_ErrorType;
        #endregion

        /// <summary>
        /// Type of the error.
        /// </summary>
        public ProjectImportingErrorType ErrorType { get { return m_ErrorType; } }

        #region Constructor
        /// <summary>
        /// Constructs the exception with the specified type of the error.
        /// </summary>
        /// <param name="error">Type of the error.</param>
        public ProjectImportingException(ProjectImportingErrorType error)
        {
            // Undefined enum values are rejected so ErrorType always holds a declared member; this
            // constructor leaves the message to the base default.
            if (!Enum.IsDefined(typeof(ProjectImportingErrorType), error))
                throw new ParameterException("error", error);
            m_ErrorType = error;
        }
        /// <summary>
        /// Constructs the exception with the specified type of the error and the inner exception.
        /// </summary>
        /// <param name="error">Type of the error.</param>
        /// <param name="innerException">Inner exception.</param>
        public ProjectImportingException(ProjectImportingErrorType error, Exception innerException) :
            base("An error occurred while importing the project.", innerException)
        {
            if (!Enum.IsDefined(typeof(ProjectImportingErrorType), error))
                throw new ParameterException("error", error);
            m_ErrorType = error;
        }
        #endregion

        #region Helpers
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed("ErrorType", m_ErrorType);
        }
        #endregion

    }

}
