namespace LorlaTo.Infrastructure.Engine
{
    /// <summary>
    /// Reflection levels the native engine takes through SetReflactoinLevel. The classic and
    /// raster engines pass 1, a single reflection; the rays engine traces them all.
    /// </summary>
    internal enum ReflectionLevel
    {
        Full = 2
    }
}
