using MigraDoc.DocumentObjectModel;

namespace LorlaTo.Reports
{
    /// <summary>
    /// Shared report colours; DarkGray and LightGray are fixed RGB values, not derived from other
    /// entries.
    /// </summary>
    public static class Palette
    {
        public static Color Black { get; } = Color.FromRgb(0, 0, 0);
        public static Color DarkGray { get; } = Color.FromRgb(60, 60, 60);
        public static Color LightGray { get; } = Color.FromRgb(200, 200, 200);
        public static Color Blue { get; } = Color.FromRgb(60, 120, 255);
        public static Color Violet { get; } = Color.FromRgb(180, 90, 200);
    }
}
