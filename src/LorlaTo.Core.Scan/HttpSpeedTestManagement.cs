using System;
using System.Diagnostics;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Provides facilities to manage an HTTP download/upload speed check procedure.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Instances of this type are not thread safe.
	/// </para>
	/// </remarks>
	[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
	public class HttpSpeedTestManagement: Notifying, IDisposable
	{
		#region fields
		/// <summary>
		/// Indicates if the instance has already been disposed.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// The <see cref="IHttpSpeedTestProvider"/> object storage.
		/// </summary>
		private IHttpSpeedTestProvider? m_HttpSpeedTestProvider;
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="HttpSpeedTestManagement"/> class.
		/// </summary>
		/// <param name="provider">Some <see cref="IHttpSpeedTestProvider"/>.</param>
		/// <exception cref="ArgumentNullException">if <paramref name="provider"/> is <c>NULL</c> reference.</exception>
		public HttpSpeedTestManagement(IHttpSpeedTestProvider provider) : base()
		{
			if (provider == null) {
				throw new ParameterException(nameof(provider), provider);
			}
			// no assert is required: we cannot be disposed yet
			m_IsDisposed = false;
			m_HttpSpeedTestProvider = provider;
		}

		/// <summary>
		/// Releases any unmanaged resources associated with this instance.
		/// </summary>
		public void Dispose()
		{
			if (!m_IsDisposed) {
				// Dropping the provider reference is all that is released; the provider itself is
				// not disposed here, and repeated calls do nothing.
				m_HttpSpeedTestProvider = null;
				m_IsDisposed = true;
			}
		}
				
		/// <summary>
		/// Starts the download speed test.
		/// </summary>
		/// <param name="host">Host where to download a file from.</param>
		/// <param name="bytes">The size of the file (bytes).</param>
		/// <param name="cancel">Some <see cref="CancellationToken"/> value.</param>
		/// <returns>Returns the download speed (Mbps).</returns>
		/// <exception cref="ObjectDisposedException">if <see cref="IDisposable.Dispose()"/> has been called.</exception>
		public double DoRunDownloadSpeedTest(string host, int bytes, CancellationToken cancel)
		{   
			// The disposed check must stay first, because after Dispose the provider field is null
			// and the null-forgiving read below would pass null on.
			if (m_IsDisposed) {
				throw new ObjectDisposedException(nameof(HttpSpeedTestManagement));
			}
			// A token cancelled before the start throws here without contacting the host.
			cancel.ThrowIfCancellationRequested();
			// The null-forgiving read relies on the disposed check above: the field is null only
			// after Dispose.
			IHttpSpeedTestProvider provider = m_HttpSpeedTestProvider!;
			return provider.RunDownloadSpeedTest(host, bytes, cancel);
		}

		/// <summary>
		/// Starts the upload speed test.
		/// </summary>
		/// <param name="host">Host where to upload a file to.</param>
		/// <param name="bytes">The size of the file (bytes).</param>
		/// <param name="cancel">Some <see cref="CancellationToken"/> value.</param>
		/// <returns>Returns the upload speed (Mbps).</returns>
		/// <exception cref="ObjectDisposedException">if <see cref="IDisposable.Dispose()"/> has been called.</exception>
		public double DoRunUploadSpeedTest(string host, int bytes, CancellationToken cancel)
		{
			if (m_IsDisposed) {
				throw new ObjectDisposedException(nameof(HttpSpeedTestManagement));
			}
			// As for download, a cancelled token stops the test before the provider is called.
			cancel.ThrowIfCancellationRequested();
			IHttpSpeedTestProvider provider = m_HttpSpeedTestProvider!;
			return provider.RunUploadSpeedTest(host, bytes, cancel);
		}

		/// <summary>
		/// Generates text that is shown when viewing object instances in the debugger.
		/// </summary>
		/// <returns>The formatted text.</returns>
		private string GetDebuggerDisplay()
		{
			return DebuggerDisplayHelper.GetDebugName(this);
		}
	} // class HttpSpeedTestManagement
} // namespace LorlaTo.Core.Scan
