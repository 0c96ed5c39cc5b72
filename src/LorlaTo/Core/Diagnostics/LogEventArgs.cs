/*
 * Carries one formatted log record as event data. The string is fixed at construction, where null
 * is rejected with a ParameterException but an empty string is accepted.
 */
using System;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
	public class LogEventArgs : EventArgs
	{
		#region Fields
		private readonly string m_FormattedRecord;
		#endregion Fields

		#region Properties
		public string FormattedRecord => m_FormattedRecord;
		#endregion Properties

		#region Construction
		public LogEventArgs(string formatted)
		{
			if (formatted == null)
				throw new ParameterException("formatted", formatted);

			m_FormattedRecord = formatted;
		}
		#endregion Construction
	}
}
