namespace BaseFramework.Core;

/// <summary>
///   Represents a method to be invoked when a property
///   of a component has changed.</summary>
public delegate void PropertyChangedEventHandler(
    object sender,
    ComponentPropertyChangedEventArgs args);
