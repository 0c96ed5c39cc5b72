namespace LorlaTo.Survey
{
    /// <summary> Floor plan loading type. </summary>
    public enum MapSourceType
    {
        /// <summary> Create a blank map. </summary>
        Blank = 0,

        /// <summary> Load the sample map. </summary>
        Sample = 1,

        /// <summary> Load a local map file. </summary>
        LocalFile = 2
    }
}
