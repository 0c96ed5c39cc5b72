/*
 * Common base for drawable map view elements. It holds a visibility flag, an Invalidated event
 * through which elements ask the view to redraw, and a Render whose base version only checks its
 * arguments, so overrides call it first.
 */
using System;

namespace LorlaTo.Views.Controls
{
    public abstract class MapViewElement : BaseFramework.Core.Modeling.Notifying, IDisposable
    {
        private bool m_IsDisposed;
        private bool m_IsVisible;

        public event EventHandler Invalidated;

        public bool IsVisible
        {
            get
            {
                return m_IsVisible;
            }

            set
            {
                // Invalidated is raised before PropertyChanged, and neither is raised when the
                // value is unchanged.
                if (m_IsVisible != value)
                {
                    m_IsVisible = value;
                    RaiseInvalidatedEvent();

                    RaisePropertyChangedEvent(nameof(IsVisible));
                }
            }
        }

        protected MapViewElement()
        {
            m_IsDisposed = false;
            m_IsVisible = true;
        }

        /// <summary>
        /// Only sets the disposed flag; repeated calls have no further effect.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Throws ParameterException for a null renderer or navigator and draws nothing itself.
        /// </summary>
        public virtual void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (ReferenceEquals(null, renderer))
                throw new BaseFramework.Core.Exceptions.ParameterException("renderer", renderer);
            
            if (ReferenceEquals(null, navigator))
                throw new BaseFramework.Core.Exceptions.ParameterException("navigator", navigator);
        }

        protected void RaiseInvalidatedEvent()
        {
            OnInvalidated(EventArgs.Empty);
        }

        protected virtual void OnInvalidated(EventArgs args)
        {
            if (ReferenceEquals(null, args))
                throw new BaseFramework.Core.Exceptions.ParameterException("args", args);

            Invalidated?.Invoke(this, args);
        }
    }
}
