namespace LorlaTo.Survey
{
    /// <summary> Floor plan preset types. </summary>
    public enum BluePrintPresetType
    {
        /// <summary> Closed office space with personal rooms </summary>
        ClosedOfficeSpaceOrAppartment = 0,

        /// <summary> Office space with privacy walls </summary>
        OfficeWithPrivacyWalls = 1,

        /// <summary> Large open space such as open office, mass production hall, etc </summary>
        LargeOpenIndoorArea = 2,

        /// <summary> Very restrained, small outdoor area </summary>
        OutdoorRestrainedUrbanArea = 3,

        /// <summary> Outdoor area with number of structures </summary>
        OutdoorAreaWithMediumHousingDensity = 4,

        /// <summary> Large open area such as winter stadium or city park in summer </summary>
        LargeOpenOutdoorArea = 5
    }
}
