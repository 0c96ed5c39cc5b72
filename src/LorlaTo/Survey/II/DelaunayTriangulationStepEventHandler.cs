namespace LorlaTo.Survey.II
{
    /// <summary>
    /// Event handler for delaunay trianglulation step
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="args">Event arguments</param>
    public delegate void DelaunayTriangulationStepEventHandler(object sender, DelaunayTriangulationStepEventArgs args);
}
