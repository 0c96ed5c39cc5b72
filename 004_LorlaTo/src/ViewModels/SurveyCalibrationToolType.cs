/*
 * Names the two calibration tool kinds: Segment and Rectangle.
 */
namespace LorlaTo.ViewModels
{
    public enum SurveyCalibrationToolType
    {
        Segment,
        Rectangle
    }
}
