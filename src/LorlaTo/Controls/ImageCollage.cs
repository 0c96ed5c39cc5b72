using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Linq;

namespace LorlaTo.Controls
{
	/// <summary>
	/// Takes an <see cref="IEnumerable{ImageSource}"/> and 
	/// creates a collage out of them
	/// </summary>
	/// <remarks>
	/// <para>
	/// This UI element will take the source of images specified and embed
	/// them into a collage consisting of between zero items and four.
	/// </para>
	/// <para>
	/// For simplicity, it is also expected each image will have equal height
	/// and width, square images are preferred in order to make the collages
	/// aesthetically nice.
	/// </para>
	/// <para>
	/// This element is also unifrom in the way it treats any <see cref="IEnumerable{T}"/>
	/// specified as <see cref="ImagesSource"/>. The theory is that because it knows
	/// the overall length of the collection, it is able to work out how to layout the 
	/// images. The disadvantage to this is that it does not react well to sources that
	/// are an <see cref="IEnumerable{T}"/> because it is possible to change its contents
	/// without <see cref="ImagesSource"/> assignment being re-fired.
	/// </para>
	/// <para>
	/// Therefore later versions of this class hook into the <see cref="INotifyCollectionChanged"/>
	/// interface in order to detect additions or subtractions to the contents of any assignment
	/// to <see cref="ImagesSource"/>.
	/// </para>
	/// </remarks>
	public class ImageCollage :
		Control
	{
		/// <summary>
		/// Describes how a set of images it to be layed out
		/// </summary>
		private enum LayoutType
		{
			// Nothing
			Empty,
			// A single image, filling the whole space
			Single,
			// Two images, side by side
			DualHorizontal,
			// Two images above and below
			DualVertical,
			// Three images, with the one on the left being larger than the others
			TripleLeft,
			// Three images, with the top one being larger than the others
			TripleTop,
			// Three images, with the one on the right being larger than the others
			TripleRight,
			// Three images, with the bottom one being larger than the others
			TripleBottom,
			// Four images, all equal
			Quadruple,
			// Five or more images - we show four and gather the remaining into a simple count
			Multiple
		}

		#region Code
		/// <summary>
		/// Holds all the images that we are to work with, for easier
		/// manipulation that the shared version.
		/// </summary>
		private List<ImageSource> m_Images;

		/// <summary>
		/// The type of layout we shall be working with when we finally get to it.
		/// </summary>
		private LayoutType m_LayoutTypeCurrent;
		#endregion

		#region Dependency Properties
		/// <summary>
		/// Identifies the <see cref="ImagesSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ImagesSourceProperty;
		/// <summary>
		/// Identifies the <see cref="LayoutTypeSeed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LayoutTypeSeedProperty;
		/// <summary>
		/// Identifies the <see cref="ShadowBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShadowBrushProperty;
		/// <summary>
		/// Identifies the <see cref="ShadowPen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShadowPenProperty;
		#endregion

		#region Dependency Properties Accessors

		/// <summary>
		/// Gets the source for the collection of images displayed on this
		/// collage - if this object is an <see cref="INotifyCollectionChanged"/>
		/// then the collage will be updated dynamically.
		/// </summary>
		public IEnumerable<ImageSource> ImagesSource
		{
			get { return (IEnumerable<ImageSource>)GetValue(ImageCollage.ImagesSourceProperty); }
			set { SetValue(ImageCollage.ImagesSourceProperty, value); }
		}

		/// <summary>
		/// Gets a seed used to determine the layout for when a collage of
		/// two or three is created. As it is based upon the value of a key
		/// field in the source item (such as its DB identifier), it helps
		/// give some repeatability to the layout groups.
		/// </summary>
		public uint LayoutTypeSeed
		{
			get { return (uint)GetValue(ImageCollage.LayoutTypeSeedProperty); }
			set { SetValue(ImageCollage.LayoutTypeSeedProperty, value); }
		}

		/// <summary>
		/// Gets the brush used to paint a shadow around each of the contained images
		/// </summary>
		public Brush ShadowBrush
		{
			get { return (Brush)GetValue(ImageCollage.ShadowBrushProperty); }
			set { SetValue(ImageCollage.ShadowBrushProperty, value); }
		}

		/// <summary>
		/// Gets the pen used to paint a shadow around each of the contained images
		/// </summary>
		public Pen ShadowPen
		{
			get { return (Pen)GetValue(ImageCollage.ShadowPenProperty); }
			set { SetValue(ImageCollage.ShadowPenProperty, value); }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes this object's static members
		/// </summary>
		static ImageCollage()
		{
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(ImageCollage),
				new FrameworkPropertyMetadata(typeof(ImageCollage))
			);

			PropertyMetadata _MetaData;

			_MetaData = new FrameworkPropertyMetadata(
				null,
				FrameworkPropertyMetadataOptions.AffectsRender,
				new PropertyChangedCallback(ImagesSourcePropertyChanged)
			);
			ImagesSourceProperty = DependencyProperty.Register(
				"ImagesSource",
				typeof(IEnumerable<ImageSource>),
				typeof(ImageCollage),
				_MetaData
			);

			_MetaData = new FrameworkPropertyMetadata(
				0U,
				FrameworkPropertyMetadataOptions.AffectsRender,
				new PropertyChangedCallback(LayoutTypeSeedPropertyChanged)
			);
			LayoutTypeSeedProperty = DependencyProperty.Register(
				"LayoutTypeSeed",
				typeof(uint),
				typeof(ImageCollage),
				_MetaData
			);

			_MetaData = new FrameworkPropertyMetadata(
				new SolidColorBrush(Color.FromArgb(10, 0, 0, 0)),
				FrameworkPropertyMetadataOptions.AffectsRender
			);
			ShadowBrushProperty = DependencyProperty.Register(
				"ShadowBrush",
				typeof(Brush),
				typeof(ImageCollage),
				_MetaData
			);

			_MetaData = new FrameworkPropertyMetadata(
				new Pen(new SolidColorBrush(Color.FromArgb(2, 0, 0, 0)), 4),
				FrameworkPropertyMetadataOptions.AffectsRender
			);
			ShadowPenProperty = DependencyProperty.Register(
				"ShadowPen",
				typeof(Pen),
				typeof(ImageCollage),
				_MetaData
			);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Copies the contents of an enumerable to the backing list
		/// </summary>
		private void UpdateCollage(
			IEnumerable<ImageSource> enumerable,
			uint seed)
		{
			if (enumerable != null)
			{
				// A fresh list is built on every update, so the images drawn by OnRender are only
				// replaced here.
				m_Images = new List<ImageSource>();

				foreach (ImageSource _Source in enumerable)
				{
					if (_Source != null)
						m_Images.Add(_Source);
				}

				// Null entries are dropped before counting, so the layout follows only the images
				// that can actually be drawn.
				switch (m_Images.Count)
				{
					case 0: m_LayoutTypeCurrent = LayoutType.Empty; break;
					case 1: m_LayoutTypeCurrent = LayoutType.Single; break;
					// The seed picks one of the two dual layouts, relying on DualVertical directly
					// following DualHorizontal; seed 7 gives 7 % 2 = 1, so DualVertical.
					case 2: m_LayoutTypeCurrent = (LayoutType)((int)LayoutType.DualHorizontal + (seed % 2)); break;
					// The seed picks one of four triple layouts, relying on the four Triple values
					// being consecutive; seed 6 gives 6 % 4 = 2, so TripleRight.
					case 3: m_LayoutTypeCurrent = (LayoutType)((int)LayoutType.TripleLeft + (seed % 4)); break;
					case 4: m_LayoutTypeCurrent = LayoutType.Quadruple; break;
					default: m_LayoutTypeCurrent = LayoutType.Multiple; break;
				}
			}
			else
			{
				m_Images = new List<ImageSource>(0);
				m_LayoutTypeCurrent = LayoutType.Empty;
			}

			InvalidateVisual();
		}

		/// <summary>
		/// Calculates the <see cref="Rect"/> for a given image, based
		/// upon the <see cref="LayoutType"/> enumeration and the region
		/// this element occupies.
		/// </summary>
		private Rect GetRectForImage(
			Rect region,
			LayoutType layout,
			int index)
		{
			// leave a border around parts of things
			double _Margin = 2.0;

			switch (layout)
			{
				case LayoutType.Empty:
				case LayoutType.Single:
					// All available space
					return new Rect(region.X + _Margin, region.Y + _Margin, region.Width  - (2 * _Margin), region.Height - (2 * _Margin));

				case LayoutType.DualHorizontal:
					switch (index % 2)
					{
						// Two cells share the 2.0 margin between them: each loses 1.5 margins, so
						// a 100-high region gives cells 48 high at y 2 and y 51.
						case 0: return new Rect(region.X + (_Margin), region.Y + (_Margin), region.Width - (2 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 1: return new Rect(region.X + (_Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), region.Width - (2 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
					}
					break;
				case LayoutType.DualVertical:
					switch (index % 2)
					{
						case 0: return new Rect(region.X + (_Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), region.Height - (2 * _Margin));
						case 1: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), region.Height - (2 * _Margin));
					}
					break;
				case LayoutType.TripleLeft:
					switch (index % 3)
					{
						case 0: return new Rect(region.X + (_Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), region.Height - (2 * _Margin));
						case 1: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 2: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
					}
					break;
				case LayoutType.TripleTop:
					switch (index % 3)
					{
						case 0: return new Rect(region.X + (_Margin), region.Y + (_Margin), region.Width - (2 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 1: return new Rect(region.X + (_Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 2: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
					}
					break;
				case LayoutType.TripleRight:
					switch (index % 3)
					{
						case 0: return new Rect(region.X + (_Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 1: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), region.Height - (2 * _Margin));
						case 2: return new Rect(region.X + (_Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
					}
					break;
				case LayoutType.TripleBottom:
					switch (index % 3)
					{
						case 0: return new Rect(region.X + (_Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 1: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 2: return new Rect(region.X + (_Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), region.Width - (2 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
					}
					break;
				case LayoutType.Quadruple:
				case LayoutType.Multiple:
					switch (index % 4)
					{
						case 0: return new Rect(region.X + (_Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 1: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (_Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 2: return new Rect(region.X + (_Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
						case 3: return new Rect(region.X + (region.Width * 0.5) + (0.5 * _Margin), region.Y + (region.Height * 0.5) + (0.5 * _Margin), (region.Width * 0.5) - (1.5 * _Margin), (region.Height * 0.5) - (1.5 * _Margin));
					}
					break;
			}

			// Reached only if the index does not match a case; in that case the whole region is
			// used, as for Single.
			return new Rect(region.X + _Margin, region.Y + _Margin, region.Width - (2 * _Margin), region.Height - (2 * _Margin));
		}

		#endregion

		#region Overrides

		/// <inheritdoc />
		protected override void OnRender(DrawingContext context)
		{
			base.OnRender(context);

			Rect _Rect;
			Rect _RegionTotal = new Rect(RenderSize);
			DpiScale _Scale = VisualTreeHelper.GetDpi(this);

			switch (m_LayoutTypeCurrent)
			{
				case LayoutType.Empty:
					// Empty still paints one full-size background, so the control is never left
					// blank.
					_Rect = GetRectForImage(_RegionTotal, m_LayoutTypeCurrent, 0);

					RenderImageBackground(context, _Rect);
					break;
				case LayoutType.Single:
				case LayoutType.DualHorizontal:
				case LayoutType.DualVertical:
				case LayoutType.TripleLeft:
				case LayoutType.TripleTop:
				case LayoutType.TripleRight:
				case LayoutType.TripleBottom:
				case LayoutType.Quadruple:
					for (int _Index = 0; _Index < m_Images.Count; _Index++)
					{
						_Rect = GetRectForImage(_RegionTotal, m_LayoutTypeCurrent, _Index);

						RenderImageBackground(context, _Rect);
						RenderImage(context, _Rect, m_Images[_Index], _Scale);
					}
					break;
				case LayoutType.Multiple:
					// Only three images are drawn for Multiple; the fourth cell holds the count of
					// the rest instead.
					for (int _Index = 0; _Index < 3; _Index++)
					{
						_Rect = GetRectForImage(_RegionTotal, m_LayoutTypeCurrent, _Index);

						RenderImageBackground(context, _Rect);
						RenderImage(context, _Rect, m_Images[_Index],_Scale);
					}

					_Rect = GetRectForImage(_RegionTotal, m_LayoutTypeCurrent, 3);

					RenderImageBackground(context, _Rect);
					RenderRemainImageCount(
						context,
						_Rect,
						string.Format("+{0}", m_Images.Count - 3),
						_Scale
					);
					break;
			}
		}

		/// <summary>
		/// Renders the image clip background into context
		/// </summary>
		private void RenderImageBackground(
			DrawingContext context,
			Rect clip)
		{
			context.DrawRectangle(Background, null, clip);
		}

		/// <summary>
		/// Renders a single image into context at a specific clip region
		/// </summary>
		private void RenderImage(
			DrawingContext context,
			Rect clip,
			ImageSource image,
			DpiScale scale)
		{
			context.PushClip(new RectangleGeometry(clip));

			Size _ClientSize;

			if (image is BitmapSource _Image)
				_ClientSize = new Size(_Image.DpiX * _Image.Width / scale.PixelsPerInchX, _Image.DpiY * _Image.Height / scale.PixelsPerInchY);
			else
				_ClientSize = new Size(image.Width, image.Height);

			// Max picks the larger scale factor so the image covers the whole clip, and the
			// overflow is clipped.
			double _Layoutfactor =
				Math.Max(clip.Width / _ClientSize.Width, clip.Height / _ClientSize.Height);

			// Images are only ever shrunk here, never enlarged; a smaller image stays centred at
			// its own size.
			if (_Layoutfactor < 1)
				_ClientSize = new Size(_Layoutfactor * _ClientSize.Width, _Layoutfactor * _ClientSize.Height);

			Rect _RenderRect = new Rect(
				clip.X + Math.Round(clip.Width / 2 - _ClientSize.Width / 2),
				clip.Y + Math.Round(clip.Height / 2 - _ClientSize.Height / 2),
				_ClientSize.Width,
				_ClientSize.Height
			);

			context.DrawImage(image, _RenderRect);
			// The shadow is drawn after the image so it lies on top of it, still inside the pushed
			// clip.
			context.DrawRectangle(ShadowBrush, ShadowPen, clip);

			// Pop must match the PushClip above, or later drawing would stay clipped.
			context.Pop();
		}

		/// <summary>
		/// Renders a node count into context at a specific clip region
		/// </summary>
		private void RenderRemainImageCount(
			DrawingContext context,
			Rect clip,
			string text,
			DpiScale scale)
		{
			Typeface _Typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

			FormattedText _FormattedText = new FormattedText(
				text,
				System.Globalization.CultureInfo.CurrentUICulture,
				this.FlowDirection,
				_Typeface,
				FontSize,
				Foreground,
				null,
				TextOptions.GetTextFormattingMode(this),
				scale.PixelsPerDip
			);

			context.DrawText(
				_FormattedText,
				new Point(clip.X + (0.5 * clip.Width) - (0.5 * _FormattedText.Width),
						  clip.Y + (0.5 * clip.Height) - (0.5 * _FormattedText.Height))
			);
		}

		/// <inheritdoc />
		protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
		{
			base.OnDpiChanged(oldDpi, newDpi);
			// A DPI change alters the sizes computed in RenderImage, so the control must be
			// redrawn.
			InvalidateVisual();
		}

		/// <summary>
		/// Handler for the underlying <see cref="ImagesSource"/>'s <see cref="INotifyCollectionChanged"/>
		/// </summary>
		private void ImageSource_CollectionChanged(
			object sender,
			NotifyCollectionChangedEventArgs args)
		{
			// The sender is used because the event comes from the collection itself; the current
			// seed is kept.
			UpdateCollage(sender as IEnumerable<ImageSource>, LayoutTypeSeed);
		}

		/// <summary>
		/// Handler for <see cref="ImagesSource"/> property assignment changes
		/// </summary>
		private static void ImagesSourcePropertyChanged(
			DependencyObject obj,
			DependencyPropertyChangedEventArgs args)
		{
			if (obj is ImageCollage _Collage)
			{
				// The old collection is unhooked first so it no longer updates this collage after
				// being replaced.
				if (args.OldValue is INotifyCollectionChanged _OldSource)
					_OldSource.CollectionChanged -= _Collage.ImageSource_CollectionChanged;

				if (args.NewValue is INotifyCollectionChanged _NewSource)
					_NewSource.CollectionChanged += _Collage.ImageSource_CollectionChanged;

				_Collage.UpdateCollage(
					args.NewValue as IEnumerable<ImageSource>,
					_Collage.LayoutTypeSeed
				);
			}
		}

		/// <summary>
		/// Handler for <see cref="LayoutTypeSeed"/> property assignment changes
		/// </summary>
		private static void LayoutTypeSeedPropertyChanged(
			DependencyObject obj,
			DependencyPropertyChangedEventArgs args)
		{
			if (obj is ImageCollage _Collage)
				_Collage.UpdateCollage(_Collage.ImagesSource, (uint)args.NewValue);
		}

		#endregion
	}
}
