/*
 * Receives log records as a listener and does nothing with them.
 */
using BaseFramework.Exceptions;

namespace BaseFramework.Diagnostics;

public sealed class ConsoleListener : IDebugListener
{
    public void Write(LogRecord record)
    {}
}
