/*
 * Keeps a map drawing element in step with the Wall model it wraps. The constructor subscribes to
 * the wall's PropertyChanged event. For each recognised property the handler copies the new value
 * onto the element, scaling positions and width by the parent zone's MapScale, and then stamps the
 * parent zone as changed with the current UTC time. Dispose removes the subscription and drops
 * both references, after which both getters throw.
 */
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Views.Controls;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using System;
using System.Windows;

namespace LorlaTo.ViewModels
{
	public class WallViewModel : ViewModel, IDisposable
	{
		#region Data

		/// <summary>
		/// Set only by Dispose, and checked by both property getters so they throw instead of
		/// returning the nulled references.
		/// </summary>
		private bool m_IsDisposed;
		private Wall m_Data;
		private MapViewWallElement m_MapViewElement;

		#endregion

		#region Properties

		/// <summary>
		/// Gets underlying <see cref="Wall"/>.
		/// </summary>
		public Wall Data
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				return m_Data;
			}
		}

		/// <summary>
		/// Gets parent <see cref="MapViewWallElement"/> to this <see cref="WallViewModel"/>.
		/// </summary>
		public MapViewWallElement MapViewElement
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				return m_MapViewElement;
			}
		}

		#endregion

		#region Constructor

		public WallViewModel(Wall wall, MapViewWallElement wallElement)
		{
			if (wall == null)
			{
				throw new ParameterException(nameof(wall), wall, null);
			}

			if (wallElement == null)
			{
				throw new ParameterException(nameof(wallElement), wallElement, null);
			}

			m_IsDisposed = false;

			m_Data = wall;
			m_MapViewElement = wallElement;

			// This subscription is the only thing that keeps the element synchronised; Dispose
			// removes it again.
			m_Data.PropertyChanged += Data_PropertyChanged;
		}

		#endregion

		#region IDisposable members

		public void Dispose()
		{
			// Repeated Dispose calls do nothing once the flag is set.
			if (!m_IsDisposed)
			{
				if (m_Data != null)
				{
					// The handler is detached before the fields are nulled, so the wall can no
					// longer call into an object whose references are gone.
					m_Data.PropertyChanged -= Data_PropertyChanged;
					m_Data = null;
				}

				m_MapViewElement = null;
				m_IsDisposed = true;
			}
		}

		#endregion

		#region Children

		/// <summary>
		/// Property names outside the list are ignored. Material, Absorption and Reflection only
		/// mark the zone changed, because the element has no matching value to update; every other
		/// listed case updates the element first.
		/// </summary>
		private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			if (sender is Wall)
			{
				switch (args.PropertyName)
				{
					case "Material":
					case "Absorption":
					case "Reflection":
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
					case "Bend":
						m_MapViewElement.Bend = m_Data.Bend;
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
					case "HorizontalOrientation":
						m_MapViewElement.HorizontalOrientation = m_Data.HorizontalOrientation;
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
					case "VerticalOrientation":
						m_MapViewElement.VerticalOrientation = m_Data.VerticalOrientation;
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
					case "Width":
						// Model width is converted to map units, e.g. a width of 0.2 with MapScale
						// 50 becomes 10.
						m_MapViewElement.Width = m_Data.Width * (m_Data.Parent as ZoneBase).MapScale;
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
					case "Begin":
						// Both coordinates use the same MapScale; Begin (2, 3) with MapScale 50
						// becomes (100, 150).
						m_MapViewElement.StartPoint = new Point(m_Data.Begin.X * (m_Data.Parent as ZoneBase).MapScale, m_Data.Begin.Y * (m_Data.Parent as ZoneBase).MapScale);
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
					case "End":
						m_MapViewElement.EndPoint = new Point(m_Data.End.X * (m_Data.Parent as ZoneBase).MapScale, m_Data.End.Y * (m_Data.Parent as ZoneBase).MapScale);
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
					case "Color":
						// Painter converts the model color into the color the drawing element
						// uses.
						m_MapViewElement.Color = Painter.GetDrawingElementColor(m_Data.Color);
						(m_Data.Parent as ZoneBase).MarkAsChanged(DateTime.UtcNow);
						break;
				}
			}
		}

		#endregion
	}
}
