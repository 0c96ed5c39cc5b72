/*
 * Handler type for failure events whose arguments carry a TObject, which must be a reference type.
 */
namespace LorlaTo.Core.Data.Concept {

    public delegate void OperationFailedEventHandler<TObject>(object sender, OperationFailedEventArgs<TObject> args) 
        where TObject : class;

}
