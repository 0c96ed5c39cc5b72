using System;
using System.Diagnostics.CodeAnalysis;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Provides data for the notification sent when an scan event is raised.
	/// </summary>
	public class AdapterDescriptionEventArgs: EventArgs
	{   
		#region fields
		/// <summary>
		/// The <see cref="AdapterDescription"/> property storage.
		/// </summary>
		[SuppressMessage("Maintainability", "CA1051:Do not declare visible instance fields", Justification = "OK")]
		private readonly AdapterDescription m_AdapterDescription;
		#endregion

		#region properties
		/// <summary>
		/// Gets an adapter description.
		/// </summary>
		/// <value>Some <see cref="AdapterDescription"/>.</value>
		public AdapterDescription AdapterDescription
		{
			get
			{
				return m_AdapterDescription;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AdapterDescriptionEventArgs"/> class.
		/// </summary>
		/// <param name="description">Some <see cref="AdapterDescription"/>.</param>
		public AdapterDescriptionEventArgs(AdapterDescription description)
		{
			// AdapterDescription is a struct, so the event data holds its own copy.
			m_AdapterDescription = description;
		}

		/// <summary>
		/// Converts to a human-readable string.
		/// </summary>
		/// <returns>A string that represents this instance.</returns>
		public override string ToString()
		{   
			return DebuggerDisplayHelper.GetDebugName(this)
					.And(m_AdapterDescription, newLine: false, quotes: true); 
		}
	} // AdapterDescriptionEventArgs
} // namespace LorlaTo.Core.Scan
