namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Use to set the line thickness of a survey map.
    /// </summary>
    public enum SurveyPaintLineThicknessType
    {
        Small,
        Regular,
        Large
    }

    /// <summary>
    /// Use to set the font size of a survey map.
    /// </summary>
    public enum SurveyPaintFontSizeType
    {
        Small,
        Regular,
        Large
    }

    /// <summary>
    /// Use to set the radius of a survey map data poins.
    /// </summary>
    public enum SurveyDataPointRadiusType
    {
        Tiny,
        Small,
        Medium,
        Large,
        VeryLarge,
        Extra
    }
}
