namespace LorlaTo.Core
{
    #region Delegate ObjectEventHander

    /// <summary>
    /// A generic delegate for events carrying an object of the given type.
    /// </summary>
    public delegate void ObjectEventHander<T>(object sender, ObjectEventArgs<T> args);

    #endregion
}
