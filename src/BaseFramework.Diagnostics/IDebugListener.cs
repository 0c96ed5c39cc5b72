/*
 * Declares the one method a listener implements to receive log records.
 */
namespace BaseFramework.Diagnostics;

public interface IDebugListener
{
    void Write(LogRecord record);
}
