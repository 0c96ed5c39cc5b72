/*
 * Loads the vendor table embedded in the application assembly and passes it to the shared
 * Vendors.Default instance. If the load fails, the error is logged through the optional debug
 * interface and the shared instance is not changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Resources;
using IDebug = BaseFramework.Core.Diagnostics.IDebug;

namespace LorlaTo.Resources.Binary
{
	public class VendorsLoader
	{
		/// <summary>
		/// An application debug interface.
		/// </summary>
		private readonly IDebug m_Debug;

		/// <summary>
		/// The debug interface may be null, in which case load failures are caught without any
		/// logging.
		/// </summary>
		public VendorsLoader(IDebug debug = null)
		{
			// save the application debug interface
			m_Debug = debug;
		}
		
		public void Reload()
		{
			StreamResourceInfo resourceInfo;
			BinaryFormatter binaryFormatter = new();

			Dictionary<string, string> result;

			try
			{
				resourceInfo = Application.GetResourceStream(new Uri("pack://application:,,,/LorlaTo;component/Resources/Binary/Vendors.db", UriKind.Absolute));
				// Any failure here lands in the catch below, including a missing resource or a
				// stream whose content is not a string dictionary.
				result = (Dictionary<string, string>)binaryFormatter.Deserialize(resourceInfo.Stream);
			}
			catch (Exception x)
			{
				m_Debug?.Log(BaseFramework.Core.Diagnostics.ImportanceType.Error, x, "Unable to load embedded vendors definitions.");
				result = null;
			}

			if (result != null)
			{
				// reload the data
				Core.Data.Vendors.Default.Reload(result);
			}
		}
	}
}
