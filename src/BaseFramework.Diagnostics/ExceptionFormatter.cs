using System;
using System.Text;
using BaseFramework.Exceptions;

namespace BaseFramework.Diagnostics;

public static class ExceptionFormatter
{
    public static string Format(this Exception exception)
    {
        if ( exception == null )
            throw new ParameterException(nameof(exception), exception);

        var sb = new StringBuilder();

        if ( exception.InnerException != null )
            sb.Append(Format(exception.InnerException));

        sb.Append("[");
        sb.Append(exception.GetType().Name);
        sb.Append("]: ");
        sb.AppendLine(exception.Message);
        sb.AppendLine(exception.StackTrace ?? "(no stacktrace)");
        sb.AppendLine();

        return sb.ToString();
    }

    public static void WriteToDebug(this Exception exception)
    {
#if DEBUG
        System.Diagnostics.Debug.WriteLine(Format(exception));
#endif
    }
}
