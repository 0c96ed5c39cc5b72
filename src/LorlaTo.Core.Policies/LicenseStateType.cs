/*
 * States a license can be in; ParseResult accepts only these values.
 */
namespace LorlaTo.Core.Policies
{
    public enum LicenseStateType
    {
        Ok,
        BadLocalTime,
        DemoOver,
        Reactivate,
        Grace
    }
}
