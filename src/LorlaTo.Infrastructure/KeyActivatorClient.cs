/*
 * Wraps a native license library for managed callers, picking the 64-bit or 32-bit binding in
 * `Methods` once from the process pointer size and routing every call through it. The constructor
 * initializes the native side with a data directory and a license file. After that, each operation
 * checks for disposal, converts string arguments to null-terminated buffers and calls the matching
 * native method. Any failure is rethrown as an `AggregateException`. Afterwards the native log is
 * popped into `m_Log`, whether the call succeeded or not. Disposal, explicit or by finalizer,
 * releases the native side exactly once per instance.
 */
using System;
using System.Text;
using LorlaTo.Core.Policies;
using LorlaTo.Infrastructure.Interop;

namespace LorlaTo.Infrastructure
{
    /// <summary>
    /// Provides methods for performing license operations.
    /// </summary>
    public sealed class KeyActivatorClient : IKeyActivatorClient, IDisposable
    {
        /// <summary>
        /// Default key code.
        /// </summary>
        public static readonly KeyCode KeyCodeDefault =
            new KeyCode("00000-00000-00000-00000-00000");

        /// <summary>
        /// Set only by `Dispose(bool)`; every public operation throws `ObjectDisposedException`
        /// once it is true.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Fixed at construction, so every later call goes to the same binding that `Init` used.
        /// </summary>
        private readonly bool m_IsLongPtr; // == IntPtr.Size == 8
        /// <summary>
        /// Each operation overwrites this with what `PopLogContents` returns for that call; it is
        /// not appended to.
        /// </summary>
        private string m_Log; // Log contents since startup.

        /// <summary>
        /// See <see cref="IKeyActivatorClient.Log"/>.
        /// </summary>
        public string Log
        {
            // `m_Log` is null after an explicit `Dispose`, so callers then get an empty string
            // rather than null.
            get { return m_Log ?? string.Empty; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="KeyActivatorClient"/> object.
        /// </summary>
        /// <param name="dirname">Redundant data directory path.</param>
        /// <param name="filename">License file path.</param>
        public KeyActivatorClient(string dirname, string filename)
        {
            m_IsDisposed = false;
            // A pointer size of 8 bytes means a 64-bit process, which selects `Methods.X64`; any
            // other size selects `Methods.X86`.
            m_IsLongPtr = IntPtr.Size == 8;
            m_Log = string.Empty;
            try
            {
                // A null `dirname` or `filename` makes `Convert` throw inside this try, so it is
                // wrapped like a native failure.
                if (m_IsLongPtr)
                    Methods.X64.Init(Convert(dirname), Convert(filename));
                else
                    Methods.X86.Init(Convert(dirname), Convert(filename));
            }
            catch (Exception ex)
            {
                // Releases the native side before rethrowing, because the caller never receives
                // the instance and so cannot dispose it.
                Dispose();
                throw new AggregateException("An error occurred while initializing object.", ex);
            }
            finally
            {
                // Runs after the catch, and therefore after `Dispose` on failure. A failure to
                // read the log is replaced with a fixed message so it never hides the original
                // exception.
                try
                {
                    m_Log = m_IsLongPtr ?
                        Methods.X64.PopLogContents() :
                        Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        /// <summary>
        /// Releases unmanaged resources.
        /// </summary>
        ~KeyActivatorClient()
        {
            // Passes false so the finalizer does not touch managed fields, but it still releases
            // the native side.
            Dispose(false);
        }

        /// <summary>
        /// See <see cref="IDisposable.Dispose()"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The native side is already released, so the finalizer would have nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the managed and unmanaged resources used by this object.
        /// </summary>
        /// <param name="disposing">
        /// This value indicates whether called from the finalizer.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Makes repeated calls, such as `Dispose` followed by the finalizer, a no-op.
            if (!m_IsDisposed)
            {
                if (disposing)
                {
                    // Managed state is cleared only on the explicit path; on the finalizer path
                    // the object is being collected anyway.
                    m_Log = null;
                }

                if (m_IsLongPtr)
                    Methods.X64.Dispose();
                else
                    Methods.X86.Dispose();

                // Set after the native `Dispose`; if that call throws, the flag stays false and a
                // later call retries.
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// See <see cref="IKeyActivatorClient.ActivateLicense()" />.
        /// </summary>
        public string ActivateLicense()
        {
            // The same guard opens every public operation, so nothing reaches the native side
            // after disposal.
            if (m_IsDisposed)
                throw new ObjectDisposedException(typeof (KeyActivatorClient).Name);
            try
            {
                // Returns the string produced by the native call unchanged.
                return m_IsLongPtr ? Methods.X64.ActivateLicense() : Methods.X86.ActivateLicense();
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                // The log is refreshed on success and on failure, so `Log` always reflects the
                // most recent operation.
                try
                {
                    m_Log = m_IsLongPtr ?
                        Methods.X64.PopLogContents() :
                        Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        /// <summary>
        /// See <see cref="IKeyActivatorClient.ActivateLicenseByKey(String)" />.
        /// </summary>
        public string ActivateLicenseByKey(string key)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(typeof (KeyActivatorClient).Name);
            try
            {
                // The key is passed as a null-terminated buffer; a null key throws in `Convert`
                // and is wrapped below.
                return m_IsLongPtr ?
                    Methods.X64.ActivateLicenseByKey(Convert(key)) :
                    Methods.X86.ActivateLicenseByKey(Convert(key));
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                try
                {
                    m_Log = m_IsLongPtr ?
                        Methods.X64.PopLogContents() :
                        Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        /// <summary>
        /// See <see cref="IKeyActivatorClient.GetRequestForKey(String)" />.
        /// </summary>
        public string GetRequestForKey(string key)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(typeof (KeyActivatorClient).Name);
            try
            {
                // Same flow as `ActivateLicenseByKey`: convert, call the selected binding, wrap
                // errors, then pop the log.
                return m_IsLongPtr ?
                    Methods.X64.GetRequestForKey(Convert(key)) :
                    Methods.X86.GetRequestForKey(Convert(key));
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                try
                {
                    m_Log = m_IsLongPtr ?
                        Methods.X64.PopLogContents() :
                        Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        /// <summary>
        /// See <see cref="IKeyActivatorClient.ActivateLicenseByResponse(Byte[])" />.
        /// </summary>
        public string ActivateLicenseByResponse(byte[] response)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(typeof (KeyActivatorClient).Name);
            try
            {
                // The length is passed explicitly, so the native side reads exactly
                // `response.Length` bytes; a null array throws here and is wrapped.
                var length = response.Length;

                return m_IsLongPtr ?
                    Methods.X64.ActivateLicenseByResponse(response, length) :
                    Methods.X86.ActivateLicenseByResponse(response, length);
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                try
                {
                    m_Log = m_IsLongPtr ?
                        Methods.X64.PopLogContents() :
                        Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        private StringBuilder Convert(string str)
        {
            // Capacity is the length plus one for the terminator; for example, "AB" gives capacity
            // 3 and contents "AB\0". A null `str` throws on `str.Length`.
            var builder = new StringBuilder(str, str.Length + 1);
            builder.Append('\0');
            return builder;
        }
    }
}
