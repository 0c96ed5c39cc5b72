namespace LorlaTo.Survey
{
    /// <summary> Event handlers for CalibrationPointsChangedEventArgs event. </summary>
    /// <param name="sender"> Event raiser. </param>
    /// <param name="args"> Event arguments. </param>
    public delegate void CalibrationPointsChangedEventHandler(object sender, CalibrationPointsChangedEventArgs args);
}
