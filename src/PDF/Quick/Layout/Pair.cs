using iTextSharp.text;
using System;

namespace PDF.Quick.Layout
{
    /// <summary>
    /// Пара элементов, разделенных фиксированным барьером.
    /// </summary>
    internal class Pair
    {
        /// <summary>
        /// Левый элемент пары.
        /// </summary>
        public IElement Left { get; }

        /// <summary>
        /// Правый элемент пары.
        /// </summary>
        public IElement Right { get; }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="left">Левый элемент пары.</param>
        /// <param name="right">Правый элемент пары.</param>
        public Pair(IElement left, IElement right)
        {
            // Both cells of a row receive these elements, so nulls are rejected at construction.
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left), Errors.ARGUMENT_IS_NULL);
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right), Errors.ARGUMENT_IS_NULL);
            }

            Left = left;
            Right = right;
        }
    }
}
