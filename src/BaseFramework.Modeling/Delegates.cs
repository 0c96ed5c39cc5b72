using System;

namespace BaseFramework.Modeling
{
    #region BASE FRAMEWORK
    /// <summary>
    ///     Represents the method that will handle a <see cref="INotifyingCollection{TIndex, TElement}.Changed"/> event of a <see cref="INotifyingCollection{TIndex, TElement}"/>.
    /// </summary>
    /// <typeparam name="TIndex">
    ///     Type of indices of the <see cref="INotifyingCollection{TIndex, TElement}"/>.
    /// </typeparam>
    /// <typeparam name="TElement">
    ///     Type of elements in the <see cref="INotifyingCollection{TIndex, TElement}"/>.
    /// </typeparam>
    /// <param name="sender">
    ///     Source of event.
    /// </param>
    /// <param name="args">
    ///     Event arguments.
    /// </param>
    public delegate void NotifyingCollectionChangedEventHandler<TIndex, TElement>(object sender, NotifyingCollectionChangedEventArgs<TIndex, TElement> args);

    /// <summary>
    ///     Represents the method that will handle a <see cref="INotifying.PropertyChanged"/> event of a <see cref="INotifying"/>
    /// </summary>
    /// <param name="sender">
    ///     Source of event.
    /// </param>
    /// <param name="args">
    ///     Event arguments.
    /// </param>
    public delegate void NotifyingPropertyChangedEventHandler(object sender, NotifyingPropertyChangedEventArgs args);
    #endregion
}
