namespace LorlaTo.Core.Diagnostics
{
	/// <summary>
	/// Handler for log events carrying LogEventArgs.
	/// </summary>
	public delegate void LogEventHandler(object sender, LogEventArgs args);
}
