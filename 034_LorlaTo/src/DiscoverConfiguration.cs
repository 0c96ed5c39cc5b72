using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Interop;

using LorlaTo.Core.Data.Discover;

namespace LorlaTo
{
	/// <summary>
	/// Static class that sets application configuration and contains resources.
	/// </summary>
	public static class DiscoverConfiguration
	{
		/// <summary>
		/// Gets scheduler that is attached to the role.
		/// </summary>
		public static Scheduler Scheduler
		{
			get
			{
				// Registration must have run through Configurate before this getter is read, since
				// it only resolves what the container already holds.
				return Root.Default.IoC.GetOne<Scheduler>(true);
			}
		}

		/// <summary>
		/// Injects configuration objects to pertinent classes
		/// </summary>
		public static void Configurate()
		{
			// Call once at startup, before any code reads the Scheduler property.
			Root.Default.IoC.RegisterTypeContractFor<Scheduler, Scheduler>(true);
		}
	}
}
