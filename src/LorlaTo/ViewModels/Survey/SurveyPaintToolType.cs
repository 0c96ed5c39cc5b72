/*
 * Paint tools; None is implicitly zero and so the default value.
 */
namespace LorlaTo.ViewModels.Survey
{
    public enum SurveyPaintToolType
    {
        None,
        Selection,
        Polyline,
        Rectangle,
        Text
    }
}
