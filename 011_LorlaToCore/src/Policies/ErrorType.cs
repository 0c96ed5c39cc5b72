/*
 * Lists error kinds; None is first, so it is the default value.
 */
namespace LorlaTo.Core.Policies
{
	public enum ErrorType
	{
		None,
		Unknown,
		CorruptedResponse,
		MaxHids,
		DemoIsOver,
		WrongProduct,
		WrongKey,
		WrongHid,
		OutdatedResponse,
		NoInternet,
		BadLocaltime,
		BadInstall
	}
}
