/*
 * Immutable pair of two non-null iTextSharp elements. PageEvents uses it for the left and right
 * parts of its footer, passed to TableBuilder.GetDualColumnTable.
 */
using BaseFramework.Core.Exceptions;

using iTextSharp.text;

namespace LorlaTo.Core.Data.Reports {

    internal class Pair {

        private readonly IElement m_Left;
        private readonly IElement m_Right;

        public IElement Left {
            get {
                return m_Left;
            }
        }

        public IElement Right {
            get {
                return m_Right;
            }
        }

        public Pair(IElement left, IElement right) {
            if (left == null) {
                throw new ParameterException("left", left);
            }
            if (right == null) {
                throw new ParameterException("right", right);
            }
            m_Left = left;
            m_Right = right;
        }
    }
}
