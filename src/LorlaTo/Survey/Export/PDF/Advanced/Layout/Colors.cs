/*
 * Shared iTextSharp BaseColor instances for the PDF layout, given as red, green and blue
 * components from 0 to 255.
 */
using iTextSharp.text;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	public static class Colors
	{
		/// <summary>
		/// The fourth argument is alpha 0, so this color draws nothing, while the three-argument
		/// colors are fully opaque.
		/// </summary>
		public static readonly BaseColor Transparent = new BaseColor(0, 0, 0, 0);
		public static readonly BaseColor Black = new BaseColor(0, 0, 0);
		public static readonly BaseColor Gray = new BaseColor(100, 100, 100);
		public static readonly BaseColor LightGray = new BaseColor(215, 215, 215);
		public static readonly BaseColor LightBlue = new BaseColor(95, 150, 200);
		public static readonly BaseColor White = new BaseColor(255, 255, 255);
		public static readonly BaseColor Lime = new BaseColor(180, 205, 130);
		public static readonly BaseColor LightLime = new BaseColor(220, 235, 210);
		public static readonly BaseColor DarkLime = new BaseColor(90, 140, 80);
		public static readonly BaseColor Brown = new BaseColor(195, 90, 15);
	}
}
