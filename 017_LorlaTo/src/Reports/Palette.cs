/*
 * Fixed RGB colours for the reports, kept in static properties created once; the table properties
 * take their values from the greys above.
 */
using MigraDocCore.DocumentObjectModel;

namespace LorlaTo.Reports
{
    public static class Palette
    {
        public static Color Black { get; } = new Color(0, 0, 0);
        public static Color DarkGray { get; } = new Color(60, 60, 60);
        public static Color LightGray { get; } = new Color(200, 200, 200);
        public static Color Blue { get; } = new Color(60, 120, 255);
        public static Color Violet { get; } = new Color(180, 90, 200);
        // The table colours are the greys above; section rows a light shade.
        public static Color TableHeaderText { get; } = DarkGray;
        public static Color TableDataIndexText { get; } = DarkGray;
        public static Color TableRowDivider { get; } = LightGray;
        /// <summary>
        /// 240 on each channel, lighter than LightGray at 200.
        /// </summary>
        public static Color TableSectionBackground { get; } = new Color(240, 240, 240);
    }
}
