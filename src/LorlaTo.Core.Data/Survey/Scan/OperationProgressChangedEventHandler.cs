/*
 * Handler signature for progress events carrying OperationProgressChangedEventArgs; TObject must
 * be a reference type.
 */
namespace LorlaTo.Core.Data.Survey.Scan
{
  public delegate void OperationProgressChangedEventHandler<TObject>(
    object sender,
    OperationProgressChangedEventArgs<TObject> args)
    where TObject : class;
}
