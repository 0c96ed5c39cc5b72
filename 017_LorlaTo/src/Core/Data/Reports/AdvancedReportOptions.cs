using PropertyAssignmentException = BaseFramework.Core.Exceptions.PropertyAssignmentException;

namespace LorlaTo.Core.Data.Reports
{
	/// <summary>
	/// Data class that contains settings related to the advanced report.
	/// </summary>
	public class AdvancedReportOptions : BaseReportOptions
	{
		/// <summary>
		/// A value indicating whether the title page is enabled.
		/// </summary>
		private bool m_IsTitlePageIncluded;

		/// <summary>
		/// A value indicating whether the table of contents page is enabled.
		/// </summary>
		private bool m_IsTocPageIncluded;

		/// <summary>
		/// A value indicating whether the general info pages are enabled.
		/// </summary>
		private bool m_IsGeneralInfoIncluded;

		/// <summary>
		/// Gets or sets a value indicating whether the title page is enabled.
		/// </summary>
		public bool IsTitlePageIncluded
		{
			get => m_IsTitlePageIncluded;
			set => m_IsTitlePageIncluded = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the table of contents page is enabled.
		/// </summary>
		public bool IsTocPageIncluded
		{
			get => m_IsTocPageIncluded;
			set => m_IsTocPageIncluded = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the general info pages are enabled.
		/// </summary>
		public bool IsGeneralInfoIncluded
		{
			get => m_IsGeneralInfoIncluded;
			set => m_IsGeneralInfoIncluded = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedReportOptions"/> class.
		/// </summary>
		public AdvancedReportOptions(ReportType type) : base(type)
		{
			// A new advanced report includes the title, contents and general info pages unless a
			// caller turns them off.
			m_IsTitlePageIncluded = true;
			m_IsTocPageIncluded = true;
			m_IsGeneralInfoIncluded = true;
		}
	}
}
