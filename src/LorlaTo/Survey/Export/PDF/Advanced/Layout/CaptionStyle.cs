namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
    /// <summary>
    /// Defines style of caption on page's bottom.
    /// </summary>
    public enum CaptionStyle
    {
        /// <summary>blue style</summary>
        Blue = 0,

        /// <summary>black style</summary>
        Black = 1,

        /// <summary>brown style</summary>
        Brown = 2
    }
}
