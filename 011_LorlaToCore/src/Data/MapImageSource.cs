using System.Windows.Media.Imaging;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	public sealed class MapImageSource
	{
		#region Properties

		/// <summary>
		/// Never handed out directly: the constructor and the Bytes getter both copy, so no caller
		/// can change the stored bytes.
		/// </summary>
		private readonly byte[] m_Bytes;
		/// <summary>
		/// A copy of image bytes.
		/// </summary>
		public byte[] Bytes
		{
			get
			{
				// Each read allocates and copies the whole image. Read once into a local instead
				// of reading repeatedly in a loop.
				var result = new byte[this.m_Bytes.Length];
				this.m_Bytes.CopyTo(result, 0);
				return result;
			}
		}
        
		private readonly string m_Extension;
		/// <summary>
		/// A file extension with preceding period.
		/// </summary>
		public string Extension
		{
			get { return this.m_Extension; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Dummy constructor.
		/// </summary>
		private MapImageSource()
		{
			// Default holds zero bytes and an empty extension, never null.
			this.m_Bytes = new byte[0];
			this.m_Extension = string.Empty;
		}

		public MapImageSource(byte[] bytes, string extension)
		{
			if (bytes == null)
				throw new ParameterException("bytes", bytes);

			if (extension == null)
				throw new ParameterException("extension", extension);

			var data = new byte[bytes.Length];
			bytes.CopyTo(data, 0);

			this.m_Bytes = data;
			this.m_Extension = extension;
		}

		#endregion

		/// <summary>
		/// Creates a MapImageSource object from the image.
		/// </summary>
		public static MapImageSource CreatePngMapImageSource(BitmapSource image, IDebug debug = null)
		{
			if (image == null)
				throw new ParameterException("image", image);

			// The extension is always ".png" to match the encoding requested.
			return new MapImageSource(ImageManagement.GetImageBytes(image, ImageManagement.ImageFormat.Png, debug), ".png");
		}

		/// <summary>
		/// Dummy field.
		/// </summary>
		public static readonly MapImageSource Default = new MapImageSource();
	}
}
