namespace BaseFramework.Core;

using System;
using BaseFramework.Core.Exceptions;

/// <summary>
///   Event data for the <see cref="ComponentBase.PropertyChanged" /> event.
/// </summary>
public sealed class ComponentPropertyChangedEventArgs : EventArgs
{
    #region Private data
    private readonly string m_PropertyName;
    #endregion Private data

    #region Public properties
    /// <summary>
    ///   Gets the name of the property that has changed.</summary>
    public string PropertyName
    {
        // The null-forgiving operator only silences the compiler; the constructor check already
        // rules out null.
        get { return m_PropertyName!; }
    }
    #endregion Public properties

    #region Public constructor
    /// <summary>
    ///   Initializes a new instance of the <see cref="ComponentPropertyChangedEventArgs"/> type.
    /// </summary>
    public ComponentPropertyChangedEventArgs(string propertyName)
    {
        // Rejecting null here means PropertyName never returns null for any constructed instance.
        if (propertyName is null)
        {
            throw new ParameterException(
                nameof(propertyName),
                propertyName);
        }
        m_PropertyName = propertyName;
    }
    #endregion Public constructor

    #region Public methods
    public override string ToString()
    {
        // An empty property name gives just the prefix, for example
        // "ComponentPropertyChangedEventArgs: ".
        return "ComponentPropertyChangedEventArgs: " + m_PropertyName;
    }
    #endregion Public methods
}
