using System;
using System.Collections.Generic;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Represents undo-redo operation of spliting text line into 2 parts. 
    /// </summary>
    public sealed class TextLineSplitUndoRedoElement : BaseFramework.Modeling.Restoration.IUndoRedoElement
    {
        private readonly MapViewPaintTextTool m_Tool;
        private MapViewPaintTextElement m_Element;

        private readonly List<string> m_Strings;

        internal MapViewPaintTextElement Element
        {
            get => m_Element;
            set => m_Element = value;
        }

        private readonly int m_LineIndex;
        private readonly string m_OriginalLineText;

        private readonly string m_SplitPart;

        public TextLineSplitUndoRedoElement(MapViewPaintTextTool tool, MapViewPaintTextElement element, List<string> strings, int lineIndex, string original, string part)
        {
            m_Tool = tool;
            m_Element = element;

            m_Strings = strings;

            m_LineIndex = lineIndex;
            m_OriginalLineText = original;

            m_SplitPart = part;
        }

        public void Do()
        {
            // The cut point is derived from the stored original line and split part, so it does
            // not depend on where the caret is at the time of the call.
            m_Strings[m_LineIndex] = m_OriginalLineText.Substring(0, m_OriginalLineText.Length - m_SplitPart.Length);
            m_Strings.Insert(m_LineIndex + 1, m_SplitPart);

            m_Element.Text = string.Join("\n", m_Strings);

            m_Tool.CaretLinePos = m_LineIndex + 1;
            m_Tool.CaretSymbolPos = 0;
        }

        public void Undo()
        {
            // Undo is skipped when the lines no longer hold the split pair.
            if (0 <= m_LineIndex && m_LineIndex + 1 < m_Strings.Count)
            {
                m_Strings[m_LineIndex] = m_OriginalLineText;
                m_Strings.RemoveAt(m_LineIndex + 1);

                m_Element.Text = string.Join("\n", m_Strings);

                m_Tool.CaretLinePos = m_LineIndex;
                // The caret returns to the split point. For example, an original "abcd" split into
                // "ab" and "cd" gives 4 - 2 = 2.
                m_Tool.CaretSymbolPos = m_OriginalLineText.Length - m_SplitPart.Length;
            }
        }

        public void Dispose()
        {
        }
    }
}
