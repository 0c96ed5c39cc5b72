namespace LorlaTo.Controls
{
    using System;
    using System.Collections.Generic;

    using BaseFramework.Modeling.Restoration;

    using LorlaTo.Controls.Survey;

    /// <summary>
    /// Represents a text update element.
    /// </summary>
    public sealed class TextUpdateUndoRedoElement : IUndoRedoElement
    {
        /// <summary>
        /// The map view's text tool.
        /// </summary>
        private readonly MapViewPaintTextTool m_Tool;

        /// <summary>
        /// The edited text element.
        /// </summary>
        private MapViewPaintTextElement m_Element;

        /// <summary>
        /// The oldest text value.
        /// </summary>
        private readonly string m_OldText;

        /// <summary>
        /// The newer text value.
        /// </summary>
        private readonly string m_NewText;

        /// <summary>
        /// The old text caret line.
        /// </summary>
        private readonly int m_OldCaretLine;

        /// <summary>
        /// The new text caret line.
        /// </summary>
        private readonly int m_NewCaretLine;

        /// <summary>
        /// The old text caret symbol position.
        /// </summary>
        private readonly int m_OldCaretSymbol;

        /// <summary>
        /// The new text caret symbol position.
        /// </summary>
        private readonly int m_NewCaretSymbol;

        /// <summary>
        /// The strings to update.
        /// </summary>
        private readonly List<string> m_Strings;

        /// <summary>
        /// The old full text.
        /// </summary>
        private readonly string m_OldFullText;

        /// <summary>
        /// The new full text.
        /// </summary>
        private readonly string m_NewFullText;

        /// <summary>
        /// Gets or sets the edited text element.
        /// </summary>
        /// <value>
        /// The edited text element.
        /// </value>
        internal MapViewPaintTextElement Element
        {
            get
            {
                return m_Element;
            }
            set
            {
                m_Element = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextUpdateUndoRedoElement"/> class.
        /// </summary>
        /// <param name="tool">The map view's paint text tool.</param>
        /// <param name="element">The edited paint text element.</param>
        /// <param name="strings">The strings of the text before update.</param>
        /// <param name="oldFullText">The full text before update.</param>
        /// <param name="newFullText">The full text after update.</param>
        /// <param name="oldLine">The text caret's line before update.</param>
        /// <param name="newLine">The text caret's line after update.</param>
        /// <param name="oldSym">The text caret's symbol position before update.</param>
        /// <param name="newSym">The text caret's symbol position after update.</param>
        public TextUpdateUndoRedoElement(
            MapViewPaintTextTool tool,
            MapViewPaintTextElement element,
            List<string> strings,
            string oldFullText,
            string newFullText,
            int oldLine,
            int newLine,
            int oldSym,
            int newSym)
        {
            // The strings list is stored by reference and is refilled in place by Do and Undo, so
            // the tool that owns it sees the new lines without being handed a new list.
            m_Tool = tool;
            m_Element = element;
            m_Strings = strings;
            m_OldFullText = oldFullText;
            m_NewFullText = newFullText;
            m_OldCaretLine = oldLine;
            m_NewCaretLine = newLine;
            m_OldCaretSymbol = oldSym;
            m_NewCaretSymbol = newSym;
        }

        /// <summary>
        /// Performs the action on the element.
        /// </summary>
        public void Do()
        {
            // The element's text is always set, even when the element is not the one being edited,
            // so the stored text stays correct for an element that was deselected in the meantime.
            m_Element.Text = m_NewFullText;
            // The line list and caret belong to the tool and describe only its current element;
            // for any other element they are left untouched.
            if (m_Tool.CurrentElement == m_Element)
            {
                m_Strings.Clear();
                // An empty or null text still yields one empty line, so the caret at line 0 always
                // has a line to point to.
                if (string.IsNullOrEmpty(m_NewFullText))
                {
                    m_Strings.Add(string.Empty);
                }
                else
                {
                    // Lines are split on "\n" only and empty parts are kept; "a\n\nb" becomes
                    // three lines: "a", "", "b".
                    m_Strings.AddRange(m_NewFullText.Split(new[] { "\n" }, StringSplitOptions.None));
                }

                // The caret is restored after the lines are rebuilt, so the line and symbol
                // indexes refer to the new text.
                m_Tool.CaretLinePos = m_NewCaretLine;
                m_Tool.CaretSymbolPos = m_NewCaretSymbol;
                // The tool is redrawn explicitly because changing the lines and caret does not
                // trigger a repaint by itself.
                m_Tool.ForceInvalidate();
            }
        }

        /// <summary>
        /// Reverts the action on the element.
        /// </summary>
        public void Undo()
        {
            // Mirrors Do with the old text and old caret, so Do followed by Undo returns the
            // element and the tool to their prior state.
            m_Element.Text = m_OldFullText;
            if (m_Tool.CurrentElement == m_Element)
            {
                m_Strings.Clear();
                if (string.IsNullOrEmpty(m_OldFullText))
                {
                    m_Strings.Add(string.Empty);
                }
                else
                {
                    m_Strings.AddRange(m_OldFullText.Split(new[] { "\n" }, StringSplitOptions.None));
                }

                m_Tool.CaretLinePos = m_OldCaretLine;
                m_Tool.CaretSymbolPos = m_OldCaretSymbol;
                m_Tool.ForceInvalidate();
            }
        }

        /// <summary>
        /// Disposes all the external resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
