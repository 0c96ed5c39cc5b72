/*
 * Freezable that holds one arbitrary object in its Data dependency property, so the object can be
 * bound to and read through the proxy.
 */
using System.Windows;

namespace LorlaTo.Controls
{
    /// <summary>
    ///     Proxy class for <see cref="Freezable" />.
    /// </summary>
    public sealed class BindingProxy : Freezable
    {
        /// <summary>
        ///     Dependency property
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(nameof(Data), typeof(object), typeof(BindingProxy));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Freezable requires this factory to create new instances when it clones.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
