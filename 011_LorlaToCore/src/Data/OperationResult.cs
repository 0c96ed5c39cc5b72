/*
 * Declares progress and failure callback signatures and the abort, retry or skip choice a user can
 * make.
 */
namespace LorlaTo.Core.Data
{
	public delegate void OperationProgressChangedEventHandler(object sender, OperationProgressChangedEventArgs args);

	public delegate void OperationFailedEventHandler(object sender, OperationFailedEventArgs args);

	public enum UserDecisionType
	{
		Abort,
		Retry,
		Skip
	}
}
