namespace LorlaTo.Core.Survey
{
	/// <summary>The troubleshooting color indexes.</summary>
	internal enum TroubleshootingColorType : int
	{
		/// <summary>The good color index.</summary>
		Good = 0,
		/// <summary>The acceptable color index.</summary>
		Acceptable = 1,
		/// <summary>The critical color index.</summary>
		Critical = 2,
	}
}
