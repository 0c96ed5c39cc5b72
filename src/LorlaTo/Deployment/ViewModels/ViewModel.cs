/*
 * Base view model that raises INotifyPropertyChanged notifications and has an IsClosed flag that
 * only derived classes can set.
 */
using System.ComponentModel;

namespace LorlaTo.Deployment.ViewModels
{
	public class ViewModel : INotifyPropertyChanged
	{
		#region Ctors(s)

		public ViewModel()
		{
		}

		#endregion

		#region Properties

		private bool _IsClosed;

		public bool IsClosed
		{
			get
			{
				return this._IsClosed;
			}

			protected set
			{
				// Skipping equal values keeps a repeated assignment from raising a second
				// notification.
				if (this._IsClosed != value)
				{
					this._IsClosed = value;
					this.OnPropertyChanged(nameof(this.IsClosed));
				}
			}
		}

		#endregion

		#region MyRegion

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Methods

		protected virtual void OnPropertyChanged(string name)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

		}

		#endregion
	}
}
