using System;

namespace LorlaTo.Core
{
  /// <summary>Carries the operation and the element of an observable collection's Changed event.</summary>
  /// <typeparam name="TElement">Type of the collection's elements.</typeparam>
  public sealed class ObservableOperationEventArgs<TElement> : EventArgs
  {
    /// <summary>Gets the operation done.</summary>
    public ObservableOperationType Operation { get; }

    /// <summary>Gets the element the operation is done on.</summary>
    public TElement Element { get; }

    public ObservableOperationEventArgs(ObservableOperationType operation, TElement element)
    {
      Operation = operation;
      Element = element;
    }
  }
}
