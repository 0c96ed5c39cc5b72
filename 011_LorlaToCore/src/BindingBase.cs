using LorlaTo.Core.Exceptions;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorlaTo.Core 
{
    /// <summary>
    /// Declares INotifyPropertyChanged, so binding frameworks that look for that interface
    /// see PropertyChanged on derived classes.
    /// </summary>
    public abstract class BindingBase : INotifyPropertyChanged
	{
		#region Public Events

		/// <summary>
		/// Encapsulates the conditions that must be met to execute an event prior to change a proeprty of a binding object.
		/// </summary>
		public event PropertyChangedEventHandler PreviewPropertyChanged;

		/// <summary>
		/// Encapsulates the conditions that must be met to execute an event when a property of a binding object was change.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		#region Protected Methods

		/// <summary>
		/// Raise a PreviewPropertyChanged event to notify any object that is interested in of an event that is going to happen.
		/// </summary>
		/// <param name="propertyName">Name of the property that is going to change value.</param> 
		protected void RaisePreviewPropertyChangedEvent([CallerMemberName]string propertyName = "PropertyName")
		{
			// With CallerMemberName the compiler fills in the calling member's name, so null only
			// arrives when a caller passes it explicitly; an empty string is not rejected.
			if (propertyName == null)
				throw new ParameterException(nameof(propertyName), propertyName);

			var args = new PropertyChangedEventArgs(propertyName);

			// Routed through the virtual method so derived classes can intercept or extend
			// raising, which then must still handle null args.
			OnPreviewPropertyChanged(args);
		}

		/// <summary>
		/// Raise a PropertyChanged event to notify any object that is interested in of an event has happen.
		/// </summary>
		/// <param name="propertyName">Name of the property that changed value.</param> 
		protected void RaisePropertyChangedEvent([CallerMemberName]string propertyName = "PropertyName")
		{
			if (propertyName == null)
				throw new ParameterException(nameof(propertyName), propertyName);

			var args = new PropertyChangedEventArgs(propertyName);

			OnPropertyChanged(args);
		}

		/// <summary>
		/// Raise a OnPreviewPropertyChanged event to notify any object that is interested in of an event that is going to happen.
		/// </summary>
		protected virtual void OnPreviewPropertyChanged(PropertyChangedEventArgs args)
		{
			if (args == null)
				throw new ParameterException(nameof(args), args);

			// The null-conditional reads the delegate once, so a handler unsubscribing on another
			// thread between check and call cannot cause a null call; with no subscribers nothing
			// is raised.
			PreviewPropertyChanged?.Invoke(this, args);
		}

		/// <summary>
		/// Raise a OnPropertyChanged event to notify any object that is interested in of an event that has happened.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			if (args == null)
				throw new ParameterException(nameof(args), args);

			PropertyChanged?.Invoke(this, args);
		}

		#endregion
	}
}
