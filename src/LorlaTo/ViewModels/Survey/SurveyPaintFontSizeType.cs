/*
 * Three font sizes; Small is implicitly zero and so the default.
 */
namespace LorlaTo.ViewModels.Survey
{
    public enum SurveyPaintFontSizeType
    {
        Small,
        Regular,
        Large
    }
}
