using System;

namespace LorlaTo.Core
{
  /// <summary>
  /// Represents an object who has underlying parent.
  /// </summary>
  /// <typeparam name="TParent">Type of the parent to implement.</typeparam>
  public interface IHasParent<out TParent>
  {
    /// <summary>
    /// Gets the parent object.
    /// </summary>
    TParent Parent { get; }
  }

  /// <summary>Base interface for observable collections.</summary>
  public interface IObservableCollection<TElement>
  {
    /// <summary>Occurs when operation is required in collection.</summary>
    event ObservableOperationEventHandler<TElement> Changed;
  }

  /// <summary>
  /// Delegate used for handling CollectionOperation events.
  /// </summary>
  public delegate void ObservableOperationEventHandler<TElement>(object sender, ObservableOperationEventArgs<TElement> args);

  /// <summary>Represents observable operations.</summary>
  [Flags]
  public enum ObservableOperationType
  {
    /// <summary>Flag indicating that type of operation is not available.</summary>
    Unknown = 0x0,

    /// <summary>
    /// Flag indicating that operation is addition operation.
    /// </summary>
    Add = 0x1,

    /// <summary>
    /// Flag indicating that operation is removal operation.
    /// </summary>
    Remove = 0x2,

    /// <summary>
    /// Flag indicating that operation is replacement operation.
    /// </summary>
    Replace = 0x3
  }
}
