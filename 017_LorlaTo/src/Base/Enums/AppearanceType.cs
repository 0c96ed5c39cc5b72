/*
 * Three view modes: Inspector (zero), Survey and Planning.
 */
namespace LorlaTo.Base.Enums
{
    public enum AppearanceType
    {
        Inspector = 0,
        Survey = 1,
        Planning = 2
    }
}
