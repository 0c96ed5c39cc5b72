using System;
using System.Collections.Generic;

namespace LorlaTo.Visual.Controls
{
    /// <summary>
    /// Represents a list of the image variants.
    /// </summary>
    public class ImageVariantList : List<ImageVariant>
    {
        /// <summary>
        /// Creates a new instance of the <c>ImageVariantList</c> class.
        /// </summary>
        public ImageVariantList() : base()
        {
            // do nothing
        }

        /// <summary>
        /// Creates a new instance of the <c>ImageVariantList</c> class.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        public ImageVariantList(Int32 capacity) : base(capacity)
        {
            // do nothing
        }

        /// <summary>
        /// Creates a new instance of the <c>ImageVariantList</c> class.
        /// </summary>
        /// <param name="collection">The collection whose elements are copied to the new list.</param>
        public ImageVariantList(IEnumerable<ImageVariant> collection) : base(collection)
        {
            // do nothing
        }
    }
}
