namespace BaseFramework.Core;

using System.Runtime.CompilerServices;
using BaseFramework.Core.Exceptions;

/// <summary>
///   A base type for framework component classes.
/// </summary>
public abstract class ComponentBase
{
    /// <summary>
    ///   The event that is raised when a property of the component
    ///   has changed.</summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    ///   Invokes the <see cref="PropertyChanged" /> event.
    /// </summary>
    /// <param name="propertyName">
    ///   A string with name of the property that has changed.
    /// </param>
    protected void RaisePropertyChangedEvent([CallerMemberName] string? propertyName = "PropertyName")
    {
        // CallerMemberName fills in the calling member's name, so only an explicit null argument
        // reaches this check; the default "PropertyName" is used only when no caller name is
        // supplied.
        if (propertyName is null)
        {
            throw new ParameterException(
                nameof(propertyName),
                propertyName);
        }
        ComponentPropertyChangedEventArgs args = new(propertyName);
        // Goes through the virtual method so a derived class that overrides OnPropertyChanged sees
        // every change raised here.
        OnPropertyChanged(args);
    }

    /// <summary>
    ///   Raises the <see cref="PropertyChanged" /> event.</summary>
    /// <param name="args">
    ///   Event data.</param>
    protected virtual void OnPropertyChanged(ComponentPropertyChangedEventArgs args)
    {
        if (args is null)
        {
            throw new ParameterException(
                nameof(args),
                args);
        }
        // The null-conditional call reads the handler once, so having no subscribers is not an
        // error and nothing is raised.
        PropertyChanged?.Invoke(this, args);
    }
}
