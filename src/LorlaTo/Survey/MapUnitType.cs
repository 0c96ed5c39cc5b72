namespace LorlaTo.Survey
{
    /// <summary> Floor plan unit types. </summary>
    public enum MapUnitType
    {
        /// <summary> Meters </summary>
        Meters = 0,

        /// <summary> Feet </summary>
        Feet = 1
    }
}
