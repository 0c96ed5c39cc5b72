/*
 * Wraps a native library in a disposable object. The constructor loads the library and initializes
 * it with a directory and a file name. Each public operation forwards to the matching native entry
 * point, and Dispose tears down the native state and unloads the library. Every operation first
 * rejects use after disposal and wraps any failure in an AggregateException. It then refreshes Log
 * in its finally block, so Log holds the native log from the latest call whether that call
 * succeeded or failed. String arguments pass through Convert, which appends an explicit
 * terminating null character before marshalling.
 */
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using System;
using System.Text;

namespace LorlaTo.Infrastructure.Polices
{
    public sealed class KeyActivatorClient : IKeyActivatorClient, IDisposable
    {
        /// <summary>
        /// Set once the native side has been torn down; it stops a second teardown and makes every
        /// public operation throw ObjectDisposedException.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Holds the text from the last PopLogContents call; explicit disposal sets it to null,
        /// which Log reports as an empty string.
        /// </summary>
        private string m_Log;
        public string Log
        {
            get
            {
                return m_Log ?? string.Empty;
            }
        }

        public KeyActivatorClient(string dirname, string filename)
        {
            m_IsDisposed = false;
            m_Log = string.Empty;

            try
            {
                // A load failure throws RuntimeException before Init runs, so no native cleanup is
                // attempted for it.
                Core.InteropLoader.Load(Methods.DLL);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(nameof(KeyActivatorClient) + ": init failed.", ex);
            }

            try
            {
                Methods.Init(Convert(dirname), Convert(filename));
            }
            catch (Exception ex)
            {
                // A failed Init triggers full disposal before rethrowing, and GC.SuppressFinalize
                // inside Dispose keeps the finalizer from repeating the teardown.
                Dispose();
                throw new AggregateException("An error occurred while initializing object.", ex);
            }
            finally
            {
                // Runs on both success and failure, so Log holds whatever the native side logged
                // during initialization.
                UpdateLog();
            }
        }

        ~KeyActivatorClient()
        {
            // The finalizer path leaves m_Log alone but still releases native state and unloads
            // the library.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The native Dispose must run before Unload because its entry point lives in the loaded
        /// library; m_IsDisposed is set last.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_IsDisposed == false)
            {
                if (disposing)
                {
                    m_Log = null;
                }

                Methods.Dispose();
                Core.InteropLoader.Unload(Methods.DLL);
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Follows the same pattern as the other operations: disposal check, native call,
        /// AggregateException wrap, then log refresh.
        /// </summary>
        public string ActivateLicense()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(KeyActivatorClient));
            }

            try
            {
                return Methods.ActivateLicense();
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                UpdateLog();
            }
        }

        public string ActivateLicenseByKey(string key)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(KeyActivatorClient));
            }

            try
            {
                return Methods.ActivateLicenseByKey(Convert(key));
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                UpdateLog();
            }
        }

        public string GetRequestForKey(string key)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(KeyActivatorClient));
            }

            try
            {
                return Methods.GetRequestForKey(Convert(key));
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                UpdateLog();
            }
        }

        public string ActivateLicenseByResponse(byte[] response)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(KeyActivatorClient));
            }

            try
            {
                // The native side receives only a pointer, so the byte count travels separately; a
                // null response throws here and comes out wrapped in an AggregateException.
                return Methods.ActivateLicenseByResponse(response, response.Length);
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                UpdateLog();
            }
        }

        public string CheckForKeyInformation(string key)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(KeyActivatorClient));
            }

            try
            {
                return Methods.CheckForKeyInformation(Convert(key));
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                UpdateLog();
            }
        }

        public string GetKeyFromActFile(string filepath)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(KeyActivatorClient));
            }

            try
            {
                return Methods.GetKeyFromActFile(Convert(filepath));
            }
            catch (Exception ex)
            {
                throw new AggregateException("An error occurred while performing the operation.", ex);
            }
            finally
            {
                UpdateLog();
            }
        }

        /// <summary>
        /// For "AB" this builds a StringBuilder of capacity 3 holding 'A', 'B', '\0'. A null str
        /// throws NullReferenceException, and every caller catches and wraps it.
        /// </summary>
        private StringBuilder Convert(string str)
        {
            var sb = new StringBuilder(str, str.Length + 1);
            sb.Append('\x0');
            return sb;
        }

        /// <summary>
        /// Exceptions from the native log call are swallowed and replaced with a fixed message, so
        /// they cannot replace an exception already leaving the caller's try block.
        /// </summary>
        private void UpdateLog()
        {
            try
            {
                m_Log = Methods.PopLogContents();
            }
            catch (Exception)
            {
                m_Log = "Failed to get the log.";
            }
        }
    }
}
