using iTextSharp.text;
namespace PDF.Quick.Layout
{
    /// <summary>
    /// Набор используемых цветов.
    /// </summary>
    internal static class Colors
    {
        /// <summary>
        /// Цвет прозрачного фона.
        /// </summary>
        public static BaseColor Transparent { get; } = new BaseColor(0, 0, 0, 0);

        /// <summary>
        /// Black.
        /// </summary>
        public static BaseColor Black { get; } = new BaseColor(0, 0, 0);

        /// <summary>
        /// Gray.
        /// </summary>
        public static BaseColor Gray { get; } = new BaseColor(100, 100, 100);

        /// <summary>
        /// LightGray.
        /// </summary>
        public static BaseColor LightGray { get; } = new BaseColor(145, 145, 145);

        /// <summary>
        /// White.
        /// </summary>
        public static BaseColor White { get; } = new BaseColor(255, 255, 255);

        /// <summary>
        /// Lime.
        /// </summary>
        public static BaseColor Lime { get; } = new BaseColor(180, 205, 130);

        /// <summary>
        /// LightLime.
        /// </summary>
        public static BaseColor LightLime { get; } = new BaseColor(220, 235, 210);

        /// <summary>
        /// Blue.
        /// </summary>
        public static BaseColor Blue { get; } = new BaseColor(50, 90, 150);
    }
}
