/*
 * An exception that carries a ProjectImportingErrorType, so callers can branch on the kind of
 * import failure. Both constructors reject undefined enum values with ParameterException.
 */
using System;
using System.Diagnostics;


using BaseFramework.Core.Exceptions;



namespace LorlaTo.Core.Data.Projects;





[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class ProjectImportingException
    : Exception
{
    private readonly ProjectImportingErrorType m_ErrorType;
    public ProjectImportingErrorType ErrorType => m_ErrorType;




    /// <summary>
    /// Without a message argument, the base Exception supplies its default message.
    /// </summary>
    public ProjectImportingException(ProjectImportingErrorType error)
    {
        if (!Enum.IsDefined(typeof(ProjectImportingErrorType), error))
            throw new ParameterException("error", error);

        m_ErrorType = error;
    }

    /// <summary>
    /// Keeps the cause as InnerException behind a fixed message.
    /// </summary>
    public ProjectImportingException(ProjectImportingErrorType error, Exception innerException) : base("An error occurred while importing the project.", innerException)
    {
        if (!Enum.IsDefined(typeof(ProjectImportingErrorType), error))
            throw new ParameterException("error", error);

        m_ErrorType = error;
    }




    private String GetDebuggerDisplay()
    {
        return string.Format("{0}: {1} = {2}", nameof(ProjectImportingException), nameof(ErrorType), m_ErrorType);
    }
}
