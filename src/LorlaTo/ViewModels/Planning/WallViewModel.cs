/*
 * Keeps a map view wall element in step with a Wall model. The constructor subscribes to the
 * wall's PropertyChanged event, and each handled change is copied onto the element, with sizes and
 * points multiplied by the parent's MapScale. The parent is then marked changed with the current
 * UTC time. Dispose unsubscribes and drops both references, after which Data and MapViewElement
 * throw ObjectDisposedException; later Dispose calls do nothing.
 */
using System;
using BaseFramework.Modeling;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using WpfPoint = System.Windows.Point;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    ///     A <see cref="ViewModel" /> for the <see cref="Wall" /> instances.
    /// </summary>
    public class WallViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set once by Dispose; both property getters check it before returning their field.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Becomes null only in Dispose, since the constructor rejects a null wall.
        /// </summary>
        private Wall? m_Data;
        private MapViewWallElement? m_MapViewElement;

        /// <summary>
        ///     Gets the data model.
        /// </summary>
        public Wall Data
        {
            get
            {
                // Checked before the field so that a caller after Dispose gets
                // ObjectDisposedException instead of a null wall.
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                return m_Data!;
            }
        }

        /// <summary>
        ///     Gets the <see cref="MapViewWallElement" />.
        /// </summary>
        public MapViewWallElement MapViewElement
        {
            get
            {
                // Same disposal check as Data, so the element cleared by Dispose is never
                // returned.
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                return m_MapViewElement!;
            }
        }

        /// <summary>
        ///     Initializes new instance of <see cref="WallViewModel" /> class based on the specified <see cref="Wall" />.
        /// </summary>
        /// <param name="wall">
        ///     The <see cref="Wall" />.
        /// </param>
        /// <param name="wallElement">
        ///     The <see cref="MapViewWallElement" />.
        /// </param>
        public WallViewModel(Wall wall, MapViewWallElement wallElement)
        {
            // Both arguments are checked before any field is set, so a failed construction leaves
            // no event subscription on the wall.
            if (wall == null)
                throw new ParameterException(nameof(wall), wall);
            if (wallElement == null)
                throw new ParameterException(nameof(wallElement), wallElement);

            m_IsDisposed = false;
            m_Data = wall;
            m_MapViewElement = wallElement;
            // This subscription keeps the view model reachable from the wall until Dispose removes
            // it.
            m_Data.PropertyChanged += Data_PropertyChanged;
        }

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // This guard makes repeated Dispose calls no-ops.
            if (m_IsDisposed == false)
            {
                if (m_Data != null)
                {
                    m_Data.PropertyChanged -= Data_PropertyChanged;
                    m_Data = null;
                }
                // The MapViewElement getter checks m_IsDisposed first, so this null is never
                // returned from it.
                m_MapViewElement = null!;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        ///     Occurs once a property value is changed.
        /// </summary>
        /// <param name="sender">
        ///     The event sender.
        /// </param>
        /// <param name="args">
        ///     The event data.
        /// </param>
        private void Data_PropertyChanged(object? sender, NotifyingPropertyChangedEventArgs args)
        {
            // Events from a sender that is not a Wall are ignored, and so are property names not
            // listed below.
            if (sender is Wall)
            {
                switch (args.PropertyName)
                {
                    // Material has no counterpart on the map element, so only the parent's change
                    // time is updated.
                    case nameof(Wall.Material):
                    {
                        m_Data!.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                    case nameof(Wall.Bend):
                    {
                        m_MapViewElement!.Bend = m_Data!.Bend;
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                    case nameof(Wall.HorizontalOrientation):
                    {
                        m_MapViewElement!.HorizontalOrientation = m_Data!.HorizontalOrientation;
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                    case nameof(Wall.VerticalOrientation):
                    {
                        m_MapViewElement!.VerticalOrientation = m_Data!.VerticalOrientation;
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                    case nameof(Wall.Width):
                    {
                        // Model sizes become map units by multiplying with the parent's MapScale;
                        // for example, a width of 0.25 with MapScale 40 gives an element width of
                        // 10.
                        m_MapViewElement!.Width = m_Data!.Width * m_Data.Parent.MapScale;
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                    case nameof(Wall.Begin):
                    {
                        // Both coordinates are scaled alike; Begin (2, 3) with MapScale 10 becomes
                        // StartPoint (20, 30). End is handled the same way below.
                        m_MapViewElement!.StartPoint = new WpfPoint(m_Data!.Begin.X * m_Data.Parent.MapScale, m_Data.Begin.Y * m_Data.Parent.MapScale);
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                    case nameof(Wall.End):
                    {
                        m_MapViewElement!.EndPoint = new WpfPoint(m_Data!.End.X * m_Data.Parent.MapScale, m_Data.End.Y * m_Data.Parent.MapScale);
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                    case nameof(Wall.Color):
                    {
                        // The wall's color is turned into a brush by Painter rather than assigned
                        // directly.
                        m_MapViewElement!.Brush = Painter.GetDrawingElementBrush(m_Data!.Color);
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                    }
                }
            }
        }
    }
}
