/*
 * Base for map-view paint tools. It holds the element collection and the undo-redo history that
 * subclasses edit, plus the element now being edited, whose presence is what marks an edit as in
 * progress.
 */
namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Represents the base class for all set paint tools.
    /// </summary>
    public abstract class MapViewPaintTool : MapViewTool
    {
        protected readonly MapViewElementCollection m_Elements;
        protected readonly BaseFramework.Modeling.Restoration.UndoRedoHistory m_History;

        protected MapViewElement m_CurrentElement;

        /// <summary>
        /// True exactly while m_CurrentElement is set; ResetCurrentElement and Deactivate turn it
        /// false. Subclasses may override it.
        /// </summary>
        public virtual bool InEditingProcess => m_CurrentElement is not null;

        /// <summary>
        /// Both arguments are required. A null one throws ParameterException before any field is
        /// assigned.
        /// </summary>
        protected MapViewPaintTool(MapViewElementCollection collection, BaseFramework.Modeling.Restoration.UndoRedoHistory history)
        {
            if (collection is null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(collection), collection);
            }

            if (history is null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(history), history);
            }

            m_Elements = collection;
            m_History = history;

            m_CurrentElement = null;
        }

        /// <summary>
        /// Resets current item to null.
        /// </summary>
        public void ResetCurrentElement()
        {
            m_CurrentElement = null;
        }

        /// <summary>
        /// Triggers event that current drawing tool must be invalidated.
        /// </summary>
        public void Invalidate()
        {
            this.RaiseInvalidatedEvent();
        }

        public override void Deactivate(MapView control)
        {
            base.Deactivate(control);

            // The element is cleared after the base deactivation, so the base InEditingProcess
            // reads false once the tool is deactivated.
            this.ResetCurrentElement();
        }
    }
}
