/*
 * Enumerates the two kinds of sample project that can be chosen.
 */
namespace LorlaTo.Survey
{
    public enum SampleProjectType
    {
        HomeOfficeAndFamilySpace,
        SingleFamilyHouse
    }
}
