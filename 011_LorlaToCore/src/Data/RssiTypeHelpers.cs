/*
 * Buckets a signal value into five RssiType levels by fixed cut-offs; -70 falls in Average, -55 in
 * Strong.
 */
namespace LorlaTo.Core.Data
{
	public static class RssiTypeHelpers
	{
		public static RssiType GetRssiType(double value)
		{
			if (value < -89.0)
				return RssiType.Weak;
			if (value < -78.0)
				return RssiType.Poor;
			if (value < -67.0)
				return RssiType.Average;
			if (value < -55.0)
				return RssiType.Good;
			return RssiType.Strong;
		}
	}
}
