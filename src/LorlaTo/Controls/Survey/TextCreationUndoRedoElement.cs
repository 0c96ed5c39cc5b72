/*
 * Undo-redo step for creating a text element. Do adds the element to the collection, gives the
 * tool the captured bounds and enables its input. Undo removes the element, clears the bounds,
 * disables input and resets the tool's current state.
 */
using System.Windows;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Represents undo-redo operation of creating new text item.
    /// </summary>
    public sealed class TextCreationUndoRedoElement : BaseFramework.Modeling.Restoration.IUndoRedoElement
    {
        private readonly MapViewPaintTextTool m_Tool;
        private readonly MapViewPaintTextElement m_Element;
        private readonly MapViewElementCollection m_Elements;
        /// <summary>
        /// Captured at construction, so each redo restores the same bounds that the creation used.
        /// </summary>
        private readonly Rect m_Bounds;

        public TextCreationUndoRedoElement(MapViewPaintTextTool tool, MapViewPaintTextElement element, MapViewElementCollection elements, Rect bounds)
        {
            m_Tool = tool;
            m_Element = element;
            m_Elements = elements;
            m_Bounds = bounds;
        }

        public void Do()
        {
            m_Elements.Add(m_Element);

            m_Tool.Bounds = m_Bounds;
            m_Tool.IsInputEnabled = true;
        }

        public void Undo()
        {
            m_Elements.Remove(m_Element);

            m_Tool.Bounds = null;
            m_Tool.IsInputEnabled = false;

            m_Tool.ResetCurrent();
        }

        public void Dispose()
        {
        }
    }
}
