/*
 * Pairs a decoded BitmapSource with its encoded MapImageSource forms, Png and Orig, where Orig
 * falls back to Png when none is given. CreatePngMapSource encodes the image to PNG once and uses
 * those bytes for both; Default has a null Image and empty image sources.
 */
using System.Windows.Media.Imaging;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	public sealed class MapSource
	{
		#region Properties

		private readonly BitmapSource m_Image;
		/// <summary>
		/// A BitmapSource object.
		/// </summary>
		public BitmapSource Image
		{
			get { return this.m_Image; }
		}

		private readonly MapImageSource m_Png;
		public MapImageSource Png
		{
			get { return this.m_Png; }
		}

		private readonly MapImageSource m_Orig;
		public MapImageSource Orig
		{
			get { return this.m_Orig; }
		}

		#endregion

		private MapSource()
		{
			// Only Default uses this, and it is the one instance whose Image is null.
			this.m_Image = null;
			this.m_Png = MapImageSource.Default;
			this.m_Orig = MapImageSource.Default;
		}

		public MapSource(BitmapSource image, MapImageSource png, MapImageSource orig = null)
		{
			if (image == null)
				throw new ParameterException("image", image);

			if (png == null)
				throw new ParameterException("png", png);

			this.m_Image = image;
			this.m_Png = png;
			// Without an original, Orig and Png refer to the same object.
			this.m_Orig = orig ?? png;
		}

		/// <summary>
		/// Creates png MapSource.
		/// </summary>
		public static MapSource CreatePngMapSource(BitmapSource image, IDebug debug = null)
		{
			if (image == null)
				throw new ParameterException("image", image);

			// not generate .orig picture, just set this.Orig = this.Png
			return new MapSource(image, MapImageSource.CreatePngMapImageSource(image, debug));
		}

		/// <summary>
		/// Dummy field.
		/// </summary>
		public static readonly MapSource Default = new MapSource();
	}
}
