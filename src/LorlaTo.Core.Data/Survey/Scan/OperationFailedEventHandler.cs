/*
 * Handler signature for failure events carrying OperationFailedEventArgs; TObject must be a
 * reference type.
 */
namespace LorlaTo.Core.Data.Survey.Scan
{
  public delegate void OperationFailedEventHandler<TObject>(
    object sender,
    OperationFailedEventArgs<TObject> args)
    where TObject : class;
}
