using System;
using BaseFramework.Exceptions;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Defines supplemental data for CanSelectByOption event of an IRelationViewModel interface.
	/// </summary>
	/// <inheritdoc />
	public class CanSelectByOptionEventArgs :
		EventArgs
	{
        
		/// <summary>
		/// The number of elements to select.
		/// </summary>
		private readonly int m_Count;

		/// <summary>
		/// The value indicating the selection operation is allowed (<i>true</i>) or not (<i>false</i>).
		/// </summary>
		private bool m_IsAllowed;


		/// <summary>
		/// Gets the number of elements to select.
		/// </summary>
		public int Count => m_Count;

		/// <summary>
		/// Gets or sets a value indicating whether the selection operation is allowed.
		/// </summary>
		/// <value>
		/// The value <i>true</i> indicates the selection operation is allowed.
		/// <para>
		/// The value <i>false</i> indicates the selection operation is not allowed.
		/// </para>
		/// </value>
		public bool IsAllowed { get => m_IsAllowed; set => m_IsAllowed = value; }


		/// <summary>
		/// Initializes a new instance of the <see cref="CanSelectByOptionEventArgs"/> class
		/// and with the specified count of elements to select.
		/// </summary>
		/// <param name="count">
		/// The number of elements to select.
		/// </param>
		public CanSelectByOptionEventArgs(int count)
		{
			// Zero is accepted, so an empty selection can still be checked.
			if (count < 0)
				throw new ParameterException(nameof(count), count);
			
			m_Count = count;
			// Selection is allowed by default; a handler has to set IsAllowed to false to refuse
			// it.
			m_IsAllowed = true;
		}
	}
}
