using BaseFramework.Diagnostics;

namespace LorlaTo
{
    /// <summary>
    /// What the Windows Forms screens (Discover/, WLAN/ and the scan results they share) reach of
    /// their application: the debugger they log to. It is no WPF type, so the screens run where WPF
    /// does not.
    /// </summary>
    internal static class Program
    {
        /// <summary>Gets the debugger of the Windows Forms screens.</summary>
        public static IDebug Debugger { get; } = new Debugger(ImportanceType.Info, new ConsoleListener());
    }
}
