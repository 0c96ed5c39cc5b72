/*
 * Preset environments for a blueprint, from enclosed indoor spaces to large open outdoor areas.
 */
namespace LorlaTo.Survey
{
    public enum BluePrintPreset
    {
        ClosedOfficeSpaceOrAppartment,
        OfficeWithPrivacyWalls,
        LargeOpenIndoorArea,
        OutdoorRestrainedUrbanArea,
        OutdoorAreaWithMediumHousingDensity,
        LargeOpenOutdoorArea
    }
}
