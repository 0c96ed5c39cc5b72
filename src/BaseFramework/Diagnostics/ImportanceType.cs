/*
 * Importance levels, from Fatal (0), the most severe, to Debug (5).
 */
namespace BaseFramework.Diagnostics
{
	public enum ImportanceType : int
	{
		Fatal = 0,
		Error = 1,
		Warning = 2,
		Info = 3,
		Verbose = 4,
		Debug = 5
	}
}
