/*
 * Generic delegate for events that carry an ItemCancelEventArgs of T.
 */
namespace LorlaTo.Survey.Specialized
{
    public delegate void ItemCancelEventHandler<T>(object sender, ItemCancelEventArgs<T> args);
}
