namespace PDF.Advanced.Layout
{
    /// <summary>
    /// Colour of a section caption.
    /// </summary>
    internal enum CaptionStyle
    {
        Blue,
        Black,
        Brown
    }
}
