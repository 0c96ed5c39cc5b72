using System;
using System.Text;

namespace LorlaTo.Core.Activation.Interop
{
    /// <summary>
    /// Implements a key activator library client.
    /// </summary>
    internal sealed class KeyActivatorClient
    {
        /// <summary>
        /// A single zero character.
        /// </summary>
        private const char ZERO = '\0';

        /// <summary>
        /// Indicates whether the client was disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Indicates that the current process works in x64 runtime.
        /// </summary>
        private readonly bool m_IsLongPtr;

        /// <summary>
        /// The operations log.
        /// </summary>
        private string m_Log;

        /// <summary>
        /// Gets the operations log.
        /// </summary>
        public string Log
        {
            // Callers never get null here, including after Dispose(true) clears the field.
            get { return m_Log ?? String.Empty; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyActivatorClient"/> class.
        /// </summary>
        public KeyActivatorClient()
        {
            m_IsDisposed = false;
            // A pointer size of 8 means a 64-bit process. Every native call is routed to the X64
            // or X86 entry points by this flag.
            m_IsLongPtr = IntPtr.Size == 8;
            m_Log = String.Empty;

            try
            {
                if (m_IsLongPtr)
                    Methods.X64.Init();
                else
                    Methods.X86.Init();
            }
            catch (Exception exception)
            {
                // Dispose frees the native side before rethrowing. It also suppresses the
                // finalizer, so native Dispose is not called a second time for the unreachable
                // object.
                Dispose();
                throw new AggregateException("An error occurred while initializing object.", exception);
            }
            finally
            {
                // The native log is drained after every call, whether it succeeded or failed. A
                // read failure is caught so it cannot replace the exception already in flight.
                try
                {
                    m_Log = m_IsLongPtr ? Methods.X64.PopLogContents() : Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        ~KeyActivatorClient()
        {
            // Only native state is released from the finalizer; m_Log is cleared only on an
            // explicit Dispose.
            Dispose(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c>, if <see cref="Dispose()"/> was called; <c>false</c>, if the method is being called by the garbage collector finalizer.
        /// </param>
        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls, or Dispose followed by the finalizer, call
            // native Dispose only once.
            if (!m_IsDisposed)
            {
                if (disposing)
                {
                    m_Log = null;
                }

                if (m_IsLongPtr)
                    Methods.X64.Dispose();
                else
                    Methods.X86.Dispose();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Determines if an activation key is installed to the local system and detects its level if which.
        /// </summary>
        /// <returns>The formatted result of the operation.</returns>
        public string ActivateLicense()
        {
            // This check sits outside the try, so ObjectDisposedException reaches the caller
            // unwrapped and without a native log read.
            if (m_IsDisposed)
                throw new ObjectDisposedException("KeyActivatorClient");
            try
            {
                return m_IsLongPtr ? Methods.X64.ActivateLicense() : Methods.X86.ActivateLicense();
            }
            catch (Exception exception)
            {
                // Native failures are wrapped in AggregateException with the original as inner
                // exception.
                throw new AggregateException("An error occurred while performing the operation.", exception);
            }
            finally
            {
                try
                {
                    m_Log = m_IsLongPtr ? Methods.X64.PopLogContents() : Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        /// <summary>
        /// Attempts to perform online activation using a specified activation key.
        /// </summary>
        /// <param name="key">The activation key.</param>
        /// <returns>The formatted result of the operation.</returns>
        public string ActivateLicenseByKey(string key)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("KeyActivatorClient");
            try
            {
                // The key is copied with a trailing '\0' so the native side gets a NUL-terminated
                // buffer. A capacity of key.Length + 1 fits it exactly.
                StringBuilder keyCode = new StringBuilder(key, key.Length + 1);
                keyCode.Append(ZERO);
                return m_IsLongPtr ? Methods.X64.ActivateLicenseByKey(keyCode) : Methods.X86.ActivateLicenseByKey(keyCode);
            }
            catch (Exception exception)
            {
                throw new AggregateException("An error occurred while performing the operation.", exception);
            }
            finally
            {
                try
                {
                    m_Log = m_IsLongPtr ? Methods.X64.PopLogContents() : Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        /// <summary>
        /// Gets the request contents to obtain an activation response file using a specified activation key.
        /// </summary>
        /// <param name="key">The activation key.</param>
        /// <returns>The built request contents for online activation.</returns>
        public string GetRequestForKey(string key)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("KeyActivatorClient");
            try
            {
                StringBuilder keyCode = new StringBuilder(key, key.Length + 1);
                keyCode.Append(ZERO);
                return m_IsLongPtr ? Methods.X64.GetRequestForKey(keyCode) : Methods.X86.GetRequestForKey(keyCode);
            }
            catch (Exception exception)
            {
                throw new AggregateException("An error occurred while performing the operation.", exception);
            }
            finally
            {
                try
                {
                    m_Log = m_IsLongPtr ? Methods.X64.PopLogContents() : Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }

        /// <summary>
        /// Attempts to perform offline activation using a specified activation response.
        /// </summary>
        /// <param name="response">The activation response.</param>
        /// <returns>The formatted result of the operation.</returns>
        public string ActivateLicenseByResponse(byte[] response)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("KeyActivatorClient");
            try
            {
                // No terminator is added to the response bytes, so the length is passed explicitly
                // alongside the array.
                int responseLength = response.Length;
                return m_IsLongPtr ? Methods.X64.ActivateLicenseByResponse(response, responseLength) : Methods.X86.ActivateLicenseByResponse(response, responseLength);
            }
            catch (Exception exception)
            {
                throw new AggregateException("An error occurred while performing the operation.", exception);
            }
            finally
            {
                try
                {
                    m_Log = m_IsLongPtr ? Methods.X64.PopLogContents() : Methods.X86.PopLogContents();
                }
                catch (Exception)
                {
                    m_Log = "Failed to get the log.";
                }
            }
        }
    }
}
