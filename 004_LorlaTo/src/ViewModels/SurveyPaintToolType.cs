/*
 * Names five paint tool kinds; None means no tool selected.
 */
namespace LorlaTo.ViewModels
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
