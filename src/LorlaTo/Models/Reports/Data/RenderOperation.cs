using System;
using System.Diagnostics;
using System.IO;
using BaseFramework.Exceptions;


namespace LorlaTo.Models.Reports.Data
{
	/// <summary>
	/// Describes Rendering operation.
	/// </summary>
	public class RenderOperation : IDisposable
	{
		private bool m_IsDisposed;

		private readonly Delegate m_Operation;
		private readonly object[] m_Parameters;

		private bool m_IsImageCachingEnabled;

		private bool m_IsImageCached;
		private string m_ImageCacheFilePath;
		private double m_CachedImageWidth;
		private double m_CachedImageHeight;

		/// <summary>
		/// Indicates whether the image is cached.
		/// </summary>
		public bool IsImageCached
		{
			get { return m_IsImageCached; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RenderOperation"/> class with a specified rendering operation.
		/// </summary>
		/// 
		/// <param name="operation">A rendering operation.</param>
		public RenderOperation (Delegate operation, params object[] parameters)
		{
			if (operation == null)
			{
				throw new ParameterException("operation", operation);
			}
			if (parameters == null)
			{
				throw new ParameterException("parameters", parameters);
			}

			m_IsDisposed = false;

			m_Operation = operation;
			m_Parameters = parameters;

			m_IsImageCachingEnabled = false;

			m_IsImageCached = false;
			m_ImageCacheFilePath = null;
			m_CachedImageWidth = 0;
			m_CachedImageHeight = 0;
		}


		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose ()
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;


				ClearImageCache();
			}
		}


		/// <summary>
		/// Enables caching of the rendered image.
		/// </summary>
		public void EnableImageCaching ()
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("RenderOperation");
			}

			m_IsImageCachingEnabled = true;
		}


		/// <summary>
		/// Copies the image in the cached image container to the specified file.
		/// </summary>
		/// 
		/// <param name="filepath">The path to location the image should be copied to.</param>
		public void CopyCachedImageTo (string filepath)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("RenderOperation");
			}

			if (!m_IsImageCached) { throw new StateException("Image has not been cached."); }

			File.Copy(this.m_ImageCacheFilePath, filepath, true);
		}


		/// <summary>
		/// Performs a rendering operation.
		/// </summary>
		/// 
		/// <typeparam name="TResult">The type to return the result as.</typeparam>
		/// 
		/// <returns>The rendering operation result.</returns>
		public TResult InvokeOperation<TResult> ()
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("RenderOperation");
			}

			// The cached branch returns a fresh ImageData read from the temp file, so the delegate
			// runs at most once while the cache holds.
			TResult result;
			try
			{
				if (m_IsImageCached)
				{
					// Return immediately.
					result = (TResult)(object)new ImageData(File.ReadAllBytes(m_ImageCacheFilePath),
					                                        m_CachedImageWidth, m_CachedImageHeight);
				}
				else
				{
					// DynamicInvoke passes the stored parameters as they were given to the
					// constructor; any exception, including a failed cast to TResult, is wrapped
					// below as RuntimeException.
					result = (TResult)m_Operation.DynamicInvoke(m_Parameters);

					if (m_IsImageCachingEnabled)
					{
						var imageData = (object)result as ImageData;
						if (imageData != null)
						{
							// We got the image.

							try
							{
								// The temp file path is created once and reused, so repeated
								// writes overwrite the same file rather than leaving new ones
								// behind.
								if (m_ImageCacheFilePath == null)
								{
									m_ImageCacheFilePath = Path.GetTempFileName();
								}

								File.WriteAllBytes(m_ImageCacheFilePath, imageData.Bytes);
								m_CachedImageWidth = imageData.Width;
								m_CachedImageHeight = imageData.Height;

								// Set last, so a failure while writing leaves the operation
								// uncached and the next call renders again.
								m_IsImageCached = true;
							}
							catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
							{
								// A write failure turns caching off for the rest of this
								// operation's life, so later calls render every time instead of
								// retrying the disk.
								m_IsImageCachingEnabled = false;

								ClearImageCache();

								Trace.TraceWarning(string.Format("Не удалось сохранить временное изображение отчёта: {0}", e));
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				throw new RuntimeException(e);
			}
			return result;
		}


		/// <summary>
		/// Clears image cache.
		/// </summary>
		private void ClearImageCache ()
		{
			// Cleared before the delete so a failed delete still leaves the operation uncached;
			// the path is dropped even when the file could not be removed.
			m_IsImageCached = false;

			if (m_ImageCacheFilePath != null)
			{
				try
				{
					File.Delete(m_ImageCacheFilePath);
				}
				catch (Exception e)
				{
					Trace.TraceWarning(string.Format("Не удалось удалить временное изображение отчёта {0}: {1}", m_ImageCacheFilePath, e));
				}
				m_ImageCacheFilePath = null;
			}
		}
	}
}
