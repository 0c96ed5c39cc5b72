/*
 * Undo-redo step that joins a line with the one below it in a shared list of lines. It then
 * rebuilds the element's text by joining the list with newlines and moves the tool's caret. Both
 * line texts and the caret position are read in the constructor, so it must run before the list is
 * changed.
 */
using System.Collections.Generic;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Represents undo-redo operation of merging text lines.
    /// </summary>
    public sealed class TextLineMergeUndoRedoElement : BaseFramework.Modeling.Restoration.IUndoRedoElement
    {
        private readonly MapViewPaintTextTool m_Tool;
        private readonly MapViewPaintTextElement m_Element;

        /// <summary>
        /// The caller's own list is held by reference, so Do and Undo change that list in place.
        /// </summary>
        private readonly List<string> m_Strings;

        private readonly int m_OriginalCaretLine;
        private readonly int m_OriginalCaretSymbol;

        private readonly int m_UpperLineIndex;
        private readonly string m_UpperLineText;
        private readonly string m_LowerLineText;

        public TextLineMergeUndoRedoElement(MapViewPaintTextTool tool, MapViewPaintTextElement element, List<string> strings, int upperIndex)
        {
            m_Tool = tool;
            m_Element = element;

            m_Strings = strings;

            m_OriginalCaretLine = tool.CaretLinePos;
            m_OriginalCaretSymbol = tool.CaretSymbolPos;

            m_UpperLineIndex = upperIndex;
            m_UpperLineText = strings[upperIndex];
            // upperIndex must have a line below it; otherwise this indexing throws
            // ArgumentOutOfRangeException.
            m_LowerLineText = strings[upperIndex + 1];
        }

        public void Do()
        {
            m_Strings[m_UpperLineIndex] = m_UpperLineText + m_LowerLineText;
            m_Strings.RemoveAt(m_UpperLineIndex + 1);

            m_Element.Text = string.Join("\n", m_Strings);

            m_Tool.CaretLinePos = m_UpperLineIndex;
            // The caret lands at the join point. Merging "ab" with "cd" leaves it on the upper
            // line at symbol 2.
            m_Tool.CaretSymbolPos = m_UpperLineText.Length;
        }

        public void Undo()
        {
            m_Strings[m_UpperLineIndex] = m_UpperLineText;
            // Undo restores both stored line texts instead of cutting the merged line, so the
            // result does not depend on the merged text.
            m_Strings.Insert(m_UpperLineIndex + 1, m_LowerLineText);

            m_Element.Text = string.Join("\n", m_Strings);

            m_Tool.CaretLinePos = m_OriginalCaretLine;
            m_Tool.CaretSymbolPos = m_OriginalCaretSymbol;
        }

        public void Dispose()
        {
        }
    }
}
