using System.Diagnostics;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Contains a pair of values: origin and target ones.
	/// </summary>
	/// <typeparam name="TValue">Value type.</typeparam>
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class OriginTargetPair<TValue>
	{
		/// <summary>
		/// Origin value.
		/// </summary>
		private TValue m_Origin;

		/// <summary>
		/// Target value.
		/// </summary>
		private TValue m_Target;

		/// <summary>
		/// Gets or sets the origin value.
		/// </summary>
		public TValue Origin
		{
			get { return this.m_Origin; }
			set { this.m_Origin = value; }
		}

		/// <summary>
		/// Gets or sets the target value.
		/// </summary>
		public TValue Target
		{
			get { return this.m_Target; }
			set { this.m_Target = value; }
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public OriginTargetPair()
		{
			// For reference types both values start as null, and for bool as false. The undo
			// elements rely on Do overwriting the origin.
			this.m_Origin = default(TValue);
			this.m_Target = default(TValue);
		}

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="origin">Origin value.</param>
		/// <param name="target">Target value.</param>
		public OriginTargetPair(TValue origin, TValue target)
		{
			this.m_Origin = origin;
			this.m_Target = target;
		}

		/// <summary>
		/// Provides a debug info.
		/// </summary>
		/// <returns>Debug output.</returns>
		private string GetDebuggerDisplay()
		{
			// Null values format as empty text, so a pair with a null origin shows "Origin = ".
			return string.Format
			(
				"{0}: {1} = {2} :: {3} = {4}",
				"OriginTargetPair",
				"Origin", this.Origin,
				"Target", this.Target
			);
		}
	}
}
