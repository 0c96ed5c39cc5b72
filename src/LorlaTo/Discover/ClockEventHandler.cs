using LorlaTo.Discover.Details;

namespace LorlaTo.Discover
{
    /// <summary>
    /// Event handler for clock ticks
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    public delegate void ClockEventHandler(object sender, ClockEventArgs e);
}
