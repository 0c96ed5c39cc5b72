using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///     Defines the methods available in freezable object that the object is modifiable and then
    ///     impossible to modify is set in route.
    /// </summary>
    public interface IFreezable
    {
        //////// PROPERTIES
        /// <summary>
        ///     Gets whether this instance is currently frozen and impossible to modify.
        /// </summary>
        bool IsFrozen { get; }



        //////// METHODS
        /// <summary>
        ///     Sets this instance unmodifiable and impossible to modify. Needed to maintain data integrity.
        /// </summary>
        void Freeze();
    }
}
