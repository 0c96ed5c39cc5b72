/*
 * Generic delegate for events that carry an ItemEventArgs of T.
 */
namespace LorlaTo.Survey.Specialized
{
    public delegate void ItemEventHandler<T>(object sender, ItemEventArgs<T> args);
}
