/*
 * Handler type for progress events whose arguments carry a TObject, which must be a reference
 * type.
 */
namespace LorlaTo.Core.Data.Concept {

    public delegate void OperationProgressChangedEventHandler<TObject>(
        object sender, OperationProgressChangedEventArgs<TObject> args)
        where TObject : class;

}
