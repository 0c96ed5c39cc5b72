using System;
using System.Collections.Generic;

namespace BaseFramework.Modeling
{
    #region BASE FRAMEWORK
    /// <summary>
    ///     Defines the methods available in a notifying collection that the collection gives callback to known
    ///     related part when the collection has changed.
    /// </summary>
    /// <typeparam name="TIndex">
    ///     Type of indices of the collection.
    /// </typeparam>
    /// <typeparam name="TElement">
    ///     Type of elements in the collection.
    /// </typeparam>
    /// <remarks>
    ///     <para>
    ///         The notifying collection may be modifiable or unmaodifiable.
    ///     </para>
    ///     <para>
    ///         Every classes that implements <see cref="System.Collections.IEnumerable"/> may not implement
    ///         <see cref="INotifyingCollection{TIndex, TElement}"/> interface, unless
    ///         they doesn't do need to be notifying.
    ///     </para>
    ///     <para>
    ///         Any classes that implements <see cref="INotifyingCollection{TIndex, TElement}"/> interface must
    ///         implement <see cref="System.Collections.IEnumerable"/> interface at the same time; there is no
    ///         exception in this code convention. For the detailed description, refer to
    ///         original code convention of Base framework; Base framework/Coding conventions/ns15-2. 
    ///         Interface and module/Package/interface.
    ///     </para>
    ///     <para>
    ///         All of notifying collection objects basically don't thread-safe; the client of the object has responsiblity
    ///         to express multi-threading.
    ///     </para>
    ///     <para>
    ///         All of notifying collection objects may notify the registered events with
    ///         pausing. For the detailed description, refer to
    ///         original code convention of Base framework; Base framework/Coding conventions/ns16-0.
    ///         Notifying instance.
    ///     </para>
    /// </remarks>
    public interface INotifyingCollection<TIndex, TElement> : System.Collections.Generic.IEnumerable<TElement>
    {
        //////// EVENTS
        /// <summary>
        ///     Occurs when this collection has changed.
        /// </summary>
        event NotifyingCollectionChangedEventHandler<TIndex, TElement> Changed;



        //////// PROPERTIES
        /// <summary>
        ///     Gets the number of elements in this collection. 
        /// </summary>
        int Count { get; }



        //////// INDEXERS
        /// <summary>
        ///     Gets the element of this collection at a specified index.
        /// </summary>
        /// <param name="index">
        ///     Index to find.
        /// </param>
        /// <remarks>
        ///     <para>
        ///         The `index` argument may be a range; an index in <see cref="Array"/> or <see cref="List{T}"/>,
        ///         or a key in <see cref="Dictionary{TKey, TValue}"/> or <see cref="KeyValuePair{TKey, TValue}"/> for example.
        ///     </para>
        /// </remarks>
        TElement this[TIndex index] { get; set; }
    }
    #endregion
}
