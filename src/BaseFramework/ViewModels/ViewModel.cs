using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

using BaseFramework.Exceptions;

namespace BaseFramework.ViewModels
{
    /// <summary>
    /// Base of the view models: tells WPF bindings of changed properties, as
    /// <see cref="Modeling.Notifying"/> tells the models' listeners.
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the named property; called from a property,
        /// the name is the property's own.
        /// </summary>
        protected void RaisePropertyChangedEvent([CallerMemberName] string name = "PropertyName")
        {
            if (name is null)
                throw new ParameterException(nameof(name), name);

            OnPropertyChanged(new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/>; view models override it to follow their own
        /// properties' changes.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property the expression reads, as in
        /// <c>RaisePropertyChangedEvent(() => Name)</c>.
        /// </summary>
        protected void RaisePropertyChangedEvent<T>(Expression<Func<T>> property)
        {
            if (!(property?.Body is MemberExpression member))
                throw new ParameterException(nameof(property), property);

            RaisePropertyChangedEvent(member.Member.Name);
        }
    }
}
