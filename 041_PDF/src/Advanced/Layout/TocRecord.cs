using System;

namespace PDF.Advanced.Layout
{
    /// <summary>
    /// One line of the table of contents: a caption and the page its section starts on.
    /// </summary>
    internal class TocRecord
    {
        /// <summary>
        /// Indent level; the layout indents a caption by 10 points per level.
        /// </summary>
        public enum Indentation
        {
            Main,
            Sub
        }

        public string Caption { get; }

        public Indentation Indent { get; }

        /// <summary>
        /// Set by the measuring pass; every record starts on page 1 until then.
        /// </summary>
        public int Page { get; set; } = 1;

        public TocRecord(string caption, Indentation indent)
        {
            if (caption == null)
                throw new ArgumentNullException(nameof(caption), Errors.ARGUMENT_IS_NULL);

            Caption = caption;
            Indent = indent;
        }
    }
}
