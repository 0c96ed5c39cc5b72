/*
 * Wireless network modes: infrastructure, ad hoc, and an Any value.
 */
namespace LorlaTo.Core
{
    public enum NetworkType
    {
        Infrastructure,
        AdHoc,
        Any
    }
}
