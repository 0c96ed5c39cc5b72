namespace BaseFramework.Modeling
{
    #region BASE FRAMEWORK
    /// <summary>
    ///     Identifies how a <see cref="INotifyingCollection{TIndex, TElement}"/> was changed; when its
    ///     <see cref="INotifyingCollection{TIndex, TElement}.Changed"/> was called.
    /// </summary>
    public enum NotifyingCollectionChangeType
    {
        /// <summary>
        ///     Elements have been added to the collection.
        /// </summary>
        Add,
        /// <summary>
        ///     One or more elements of the collection has been replaced by new elements.
        /// </summary>
        Replace,
        /// <summary>
        ///     Elements have been moved within the collection.
        /// </summary>
        Move,
        /// <summary>
        ///     One or more elements of the collection have been removed.
        /// </summary>
        Remove,
        /// <summary>
        ///     The collection has been changed massively and difficult to detect changes.
        /// </summary>
        Reset,
    }
    #endregion
}
