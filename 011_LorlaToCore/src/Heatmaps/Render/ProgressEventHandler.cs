namespace LorlaTo.Core.Heatmaps.Render
{
   /// <summary>
   /// Heatmap rendering progress event handler.
   /// </summary>
   /// <param name="sender">Heatmap sender.</param>
   /// <param name="args">Progress event args.</param>
   public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);
}
