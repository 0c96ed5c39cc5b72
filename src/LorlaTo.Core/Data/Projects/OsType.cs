/*
 * Operating system kinds, with Unknown set to -1 so that Mac is 0.
 */
namespace LorlaTo.Core.Data.Projects
{
    public enum OsType
    {
        Unknown = -1,
        Mac = 0,
        Windows = 1,
        Android = 2,
        Ios = 3
    }
}
