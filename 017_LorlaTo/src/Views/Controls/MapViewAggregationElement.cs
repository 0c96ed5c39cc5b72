/*
 * Groups child map elements into one element that renders them in list order and reports their
 * invalidation as its own. Each non-null child's Invalidated event is hooked, and the list's
 * Changed handler moves these hooks as children are added or removed. Any list change also raises
 * Invalidated. Dispose unhooks from the list and from every non-null child, then disposes those
 * children, so the aggregate owns them.
 */
using System;
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;

namespace LorlaTo.Views.Controls
{
    public sealed class MapViewAggregationElement : MapViewElement
    {
        #region Constructors

        public MapViewAggregationElement()
        {
            m_IsDisposed = false;
            m_Elements = new NotifyingList<MapViewElement>();
            m_Elements.Changed += Elements_Changed;
        }

        /// <summary>
        /// Null entries in elements are allowed: they stay in the list but are skipped for
        /// subscribing, rendering and disposing. Changed is hooked only after the initial children,
        /// so building the list raises no Invalidated.
        /// </summary>
        public MapViewAggregationElement(IEnumerable<MapViewElement> elements)
        {
            if (null == elements)
            {
                throw new ParameterException(@"elements", elements);
            }

            m_IsDisposed = false;
            m_Elements = new NotifyingList<MapViewElement>(elements);

            foreach (MapViewElement element in m_Elements)
            {
                if (element != null)
                {
                    element.Invalidated += Element_Invalidated;
                }
            }

            m_Elements.Changed += Elements_Changed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The live list is exposed; callers change membership through it, and the Changed handler
        /// keeps child subscriptions in step.
        /// </summary>
        public NotifyingList<MapViewElement> Elements =>
            m_Elements;

        #endregion

        #region Methods

        public override void Dispose()
        {
            // The flag makes repeated calls unhook and dispose children only once, while
            // base.Dispose still runs on every call.
            if (!m_IsDisposed)
            {
                m_Elements.Changed -= Elements_Changed;

                foreach (MapViewElement element in m_Elements)
                {
                    if (element != null)
                    {
                        element.Invalidated -= Element_Invalidated;
                        element.Dispose();
                    }
                }

                m_IsDisposed = true;
            }

            base.Dispose();
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (null == renderer)
            {
                throw new ParameterException(@"renderer", renderer);
            }
            if (null == navigator)
            {
                throw new ParameterException(@"navigator", navigator);
            }

            foreach (MapViewElement element in m_Elements)
            {
                element?.Render(renderer, navigator);
            }
        }

        private void Elements_Changed(object sender, NotifyingCollectionChangedEventArgs<int, MapViewElement> args)
        {
            if (sender is NotifyingList<MapViewElement>)
            {
                // For Clear the old and new element sets are not walked; for other changes,
                // replacing child A with B unhooks A and hooks B.
                if (args.Type != NotifyingCollectionChangeType.Clear)
                {
                    foreach (NotifyingElement<int, MapViewElement> item in args.OldElements)
                    {
                        MapViewElement element = (MapViewElement)item;
                        if (element != null)
                        {
                            element.Invalidated -= Element_Invalidated;
                        }
                    }

                    foreach (NotifyingElement<int, MapViewElement> item in args.NewElements)
                    {
                        MapViewElement element = (MapViewElement)item;
                        if (element != null)
                        {
                            element.Invalidated += Element_Invalidated;
                        }
                    }
                }

                // Raised for every change type, including Clear, so any change in membership
                // causes a redraw request.
                RaiseInvalidatedEvent();
            }
        }

        private void Element_Invalidated(object sender, EventArgs args) =>
            RaiseInvalidatedEvent();

        #endregion

        #region Fields

        private bool m_IsDisposed;
        private readonly NotifyingList<MapViewElement> m_Elements;

        #endregion
    }
}
