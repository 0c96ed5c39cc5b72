/*
 * Lists license states; Ok is first, so it is the default value.
 */
namespace LorlaTo.Core.Policies
{
	public enum LicenseStateType
	{
		Ok,
		BadLocalTime,
		DemoOver,
		Reactivate,
		Grace,
	}
}
