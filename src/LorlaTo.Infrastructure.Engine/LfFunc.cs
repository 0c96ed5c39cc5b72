namespace LorlaTo.Infrastructure.Engine
{
    /// <summary>
    /// Loss functions the native engine takes through SetLfFunc. The classic and raster engines
    /// pass 2, the simple one; the rays engine uses Bullington's diffraction loss.
    /// </summary>
    internal enum LfFunc
    {
        Bullington = 3
    }
}
