/*
 * Holds two non-null layout elements that GetDualColumnTable places side by side in one row, the
 * left element in the first cell and the right element in the second.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using Core.Exceptions;
  using iTextSharp.text;

  public class Pair {
    readonly IElement m_Left;
    readonly IElement m_Right;
    public IElement Left { get { return m_Left; } }

    public IElement Right { get { return m_Right; } }

    public Pair(IElement left, IElement right) {
      if (left == null) {
        throw new ParameterException(nameof(left), left);
      }
      if (right == null) {
        throw new ParameterException(nameof(right), right);
      }
      m_Left = left;
      m_Right = right;
    }
  }
}
