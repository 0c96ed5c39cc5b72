/*
 * Keeps a three-state check for a list of zone combination elements and loads their preview images
 * one at a time. The constructor copies the elements and subscribes to each element's
 * PropertyChanged event. Any change to an element then recomputes the combined state: true when
 * all elements are checked, false when none are, and null when mixed. ToggleCommand pushes a
 * single state to every element. BeginLoadPreviews passes LoadNextPreview to a caller-supplied
 * defer action, and each load schedules the next until the list ends or Dispose runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.ViewModels.Planning
{
	//------------------------------------------------------------------------------------------------

	public class ZoneCombinationViewModel: ViewModel, IDisposable
	{
		/// <summary>
		/// Largest edge, in pixels, of both the rendered element previews and the scaled map image
		/// in CreateListPreview.
		/// </summary>
		private const int ZONE_PREVIEW_IMAGE_SIZE_MAX = 72;
		private bool m_IsDisposed;
		private bool? m_IsChecked;
		private readonly ObservableCollection<ZoneCombinationElementViewModel> m_Elements;
		private int m_PreviewIndex;
		/// <summary>
		/// Kept so that each LoadNextPreview call can schedule the next one; Dispose clears it.
		/// </summary>
		private Action<Action> m_DeferPreviewLoad;

		public ObservableCollection<ZoneCombinationElementViewModel> Elements
			{ get { return m_Elements; } }

		public bool? IsChecked
		{
			get { return m_IsChecked; }
			private set
			{
				if (m_IsChecked != value)
				{
					m_IsChecked = value;
					RaisePropertyChangedEvent(nameof(IsChecked));
				}
			}
		}

		public ICommand ToggleCommand
		{
			get
			{
				// Null or false becomes true and true becomes false, so a mixed selection checks
				// everything.
				return Cmd.Create(
					() => SetCheckState(! m_IsChecked.HasValue || (! m_IsChecked.Value)),
					null);
			}
		}

		public ICommand SelectCommand
		{
			get
			{
				// Enabled only when a window is passed and at least one element is checked;
				// setting DialogResult to true closes a modal dialog.
				return Cmd.Create<Window>(
					(window) =>
						{
								if (null != window)
									window.DialogResult = true;
						},
					(window) =>
					{
						return (null != window)
							&& (0 < Enumerable.Count(m_Elements, (o) => o.IsChecked));
					}
				);
			}
		}

		public ZoneCombinationViewModel(IEnumerable<ZoneCombinationElementViewModel> elements)
		{
			if (null == elements)
				throw new ParameterException("elements", elements);

			m_IsDisposed = false;
			m_IsChecked = false;
			m_PreviewIndex = 0;
			m_DeferPreviewLoad = null;

			m_Elements = new ObservableCollection<ZoneCombinationElementViewModel>(elements);
			foreach (var element in m_Elements)
				element.PropertyChanged += ZoneCombinationElementViewModel_PropertyChanged;
		}

		public void Dispose()
		{
			if (! m_IsDisposed)
			{
				foreach (var element in m_Elements)
					element.PropertyChanged -= ZoneCombinationElementViewModel_PropertyChanged;

				m_DeferPreviewLoad = null;
				m_IsDisposed = true;
			}
		}

		public void BeginLoadPreviews(Action<Action> defer)
		{
			if (null == defer)
				throw new ParameterException("defer", defer);

			if (! m_IsDisposed)
				if ((0 < m_Elements.Count))
				{
					m_DeferPreviewLoad = defer;
					m_PreviewIndex = 0;
					defer(LoadNextPreview);
				}
		}

		private void SetCheckState(bool state)
		{
			if (m_IsChecked != state)
			{
				IsChecked = state;
				foreach (var element in m_Elements)
				{
					// Detached while assigning, so the combined state is not recomputed after each
					// element, which would briefly report a mixed state.
					element.PropertyChanged -= ZoneCombinationElementViewModel_PropertyChanged;
					element.IsChecked = state;
					element.PropertyChanged += ZoneCombinationElementViewModel_PropertyChanged;
				}
			}
		}

		private void LoadNextPreview()
		{
			if (! m_IsDisposed)
				if (m_PreviewIndex < m_Elements.Count)
				{
					var element = m_Elements[m_PreviewIndex];
					var preview = BasePainter.RenderZonePreviewImage((ZoneBase)element.Prototype, ZONE_PREVIEW_IMAGE_SIZE_MAX);
					// Advances even when rendering returns null, so a missing preview does not
					// stop the chain.
					m_PreviewIndex ++;

					// Rechecked so that a disposed instance neither assigns the image nor
					// schedules further loads.
					if (! m_IsDisposed)
					{
						if (null != preview)
							element.ZonePreviewImage = preview;
						if ((m_PreviewIndex < m_Elements.Count) && (null != m_DeferPreviewLoad))
							m_DeferPreviewLoad(LoadNextPreview);
					}
				}
		}

		public static BitmapSource CreateListPreview(Zone zone, BitmapSource cardPreview)
		{
			if (null == zone)
				throw new ParameterException("zone", zone);

			// Without a map image, the card preview is returned unchanged.
			var largerPreview = cardPreview;
			var image = zone.Map?.Image;
			if (null != image)
			{
				var maxEdgeSize = Math.Max(image.PixelWidth, image.PixelHeight);
				if (ZONE_PREVIEW_IMAGE_SIZE_MAX < maxEdgeSize)
				{
					// A 288x144 image has a longest edge of 288, giving a factor of 72/288 = 0.25
					// and a 72x36 result; images of 72 pixels or less are returned as they are.
					var shrinkFactor = (double)ZONE_PREVIEW_IMAGE_SIZE_MAX / maxEdgeSize;
					var smallerImage = new TransformedBitmap(image, new ScaleTransform(shrinkFactor, shrinkFactor));
					// Freezing makes the scaled bitmap immutable, so WPF can share it across
					// threads.
					if (smallerImage.CanFreeze)
						smallerImage.Freeze();
					largerPreview = smallerImage;
				}
				else
				{
					largerPreview = image;
				}
			}

			return largerPreview;
		}

		private void ZoneCombinationElementViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (sender is ZoneCombinationElementViewModel)
			{
				bool? state;
				// Runs on every property change of any element, not only on IsChecked changes.
				if (Enumerable.All(m_Elements, (o) => o.IsChecked))
					state = true;
				else if (Enumerable.All(m_Elements, (o) => ! o.IsChecked))
					state = false;
				else
					state = null;

				IsChecked = state;
			}
		}
	}

	//------------------------------------------------------------------------------------------------
}
