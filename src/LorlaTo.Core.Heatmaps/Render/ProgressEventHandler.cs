using System;

namespace LorlaTo.Core.Heatmaps.Render
{
	/// <summary>
	/// Represents method that will handle progress events.
	/// </summary>
	/// <param name="sender">The event sender.</param>
	/// <param name="args">Progress event arguments.</param>
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);
}
