namespace LorlaTo.Core.Survey
{
	/// <summary>The color spectrum types.</summary>
	internal enum LegendGradientType : int
	{
		/// <summary>The normal spectrum of colors.</summary>
		Spectrum = 0,
	}
}
