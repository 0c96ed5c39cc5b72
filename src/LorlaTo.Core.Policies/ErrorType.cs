/*
 * Activation result codes; the integer read from a reply's ErrorCode line is cast straight to this
 * enum.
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
