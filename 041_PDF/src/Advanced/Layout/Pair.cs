using System;
using iTextSharp.text;

namespace PDF.Advanced.Layout
{
    /// <summary>
    /// Two elements laid out side by side in one table row.
    /// </summary>
    internal class Pair
    {
        public IElement Left { get; }

        public IElement Right { get; }

        public Pair(IElement left, IElement right)
        {
            if (left == null)
                throw new ArgumentNullException(nameof(left), Errors.ARGUMENT_IS_NULL);
            if (right == null)
                throw new ArgumentNullException(nameof(right), Errors.ARGUMENT_IS_NULL);

            Left = left;
            Right = right;
        }
    }
}
