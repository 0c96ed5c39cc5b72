/*
 * Three answers a user can give after a problem: Retry, Ignore or Abort.
 */
namespace LorlaTo.Core.Data.Survey.Scan
{
  public enum UserDecisionType
  {
    Retry,
    Ignore,
    Abort,
  }
}
