using System;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core
{
    /// <summary>
    /// Provides data for the PropertyChanged event handler.
    /// </summary>
    public class PropertyChangedEventArgs : EventArgs
    {
        private readonly string m_PropertyName;

        /// <summary>
        /// Gets the name of the property that changed.
        /// </summary>
        public string PropertyName { get { return m_PropertyName; } }

#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Initializes the new instance of <see cref="PropertyChangedEventArgs"/>.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        /// <exception cref="ParameterException"><paramref name="propertyName"/> is <c>null</c>.</exception>
        public PropertyChangedEventArgs(string propertyName)
#pragma warning restore IDE1006 // Naming Styles
        {
            // Only null is rejected. An empty property name is accepted.
            if (propertyName == null)
                throw new ParameterException("propertyName", propertyName);
            // Set once here, so the event data cannot change after it is raised.
            m_PropertyName = propertyName;
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="PropertyChangedEventArgs"/>.
        /// </summary>
        /// <returns>A string that represents the current <see cref="PropertyChangedEventArgs"/>.</returns>
        public override string ToString() => $"{nameof(PropertyChangedEventArgs)}: {nameof(PropertyName)} = {m_PropertyName}";
    }
}
