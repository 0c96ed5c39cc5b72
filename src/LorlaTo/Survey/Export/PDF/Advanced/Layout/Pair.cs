#region The Code

using iTextSharp.text;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	/// <summary>
	/// The class represents aggregated data.
	/// </summary>
	public class Pair
	{
		private readonly IElement m_Left;
		private readonly IElement m_Right;

		/// <summary>
		/// Gets the element with left text it in.
		/// </summary>
		public IElement Left => m_Left;

		/// <summary>
		/// Gets the element with right text it in.
		/// </summary>
		public IElement Right => m_Right;

		/// <summary>
		/// The Pair inst4nce constructor.
		/// </summary>
		/// <param name="left">An element with left text it in.</param>
		/// <param name="right">An element with right text it in.</param>
		public Pair(IElement left, IElement right)
		{
			// Both sides are required because each one is added directly to a table cell.
			if (left == null) throw new Core.Exceptions.ParameterException(nameof(left), left);
			if (right == null) throw new Core.Exceptions.ParameterException(nameof(right), right);

			m_Left = left;
			m_Right = right;
		}
	}
}

#endregion
