using LorlaTo.Localization;

namespace LorlaTo.Survey
{
    /// <summary>
    /// Represents sample projects.
    /// </summary>
    public enum SampleProject
    {
        HomeOfficeAndFamilySpace,
        SingleFamilyHouse
    }
}
