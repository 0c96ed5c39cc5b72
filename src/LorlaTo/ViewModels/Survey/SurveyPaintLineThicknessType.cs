/*
 * Three line thicknesses numbered from 0, so Small is the default.
 */
namespace LorlaTo.ViewModels.Survey
{
    public enum SurveyPaintLineThicknessType
    {
        Small,
        Regular,
        Large
    }
}
