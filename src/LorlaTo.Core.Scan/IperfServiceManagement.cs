/*
 * Wraps an IIperfServiceProvider given at construction and forwards version queries and test runs
 * to it, checking disposal first. The version is fetched lazily and cached. Dispose drops the
 * provider reference and marks the object disposed, after which both members throw
 * ObjectDisposedException.
 */
namespace LorlaTo.Core.Scan
{
    using System;
    using System.Diagnostics;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;
    using BaseFramework.Modeling;

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class IperfServiceManagement : Notifying, IDisposable
    {
        private bool m_IsDisposed;
        private IIperfServiceProvider m_IperfServiceProvider;

        /// <exception cref="ObjectDisposedException">The object is disposed.</exception>
        public string IperfVersion
        {
            get
            {
                if (this.m_IsDisposed)
                    throw new ObjectDisposedException(nameof (IperfServiceManagement));
                // The field holds string.Empty from the constructor until the first read asks the
                // provider; if the provider returns an empty string, the next read asks again.
                if (this.m_IperfVersion == string.Empty)
                    this.m_IperfVersion = this.m_IperfServiceProvider.GetIperfVersion();
                return this.m_IperfVersion;
            }
        }

        private string m_IperfVersion;

        public IperfServiceManagement(IIperfServiceProvider provider)
        {
            if (null == provider)
                throw new ParameterException(nameof (provider), provider);

            this.m_IsDisposed = false;
            this.m_IperfServiceProvider = provider;
            this.m_IperfVersion = string.Empty;
        }

        public void Dispose()
        {
            // A second Dispose returns early, so repeated calls are harmless.
            if (this.m_IsDisposed)
                return;

            this.m_IperfServiceProvider = null;
            this.m_IsDisposed = true;
        }

        /// <exception cref="ObjectDisposedException">The object is disposed.</exception>
        public string DoTestConnection(string host, ushort port, TimeSpan duration, int? window, int? parallel, System.Threading.CancellationToken cancel)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof (IperfServiceManagement));

            cancel.ThrowIfCancellationRequested();

            // The arguments go to the provider unchecked, including null host and null window or
            // parallel values.
            return m_IperfServiceProvider.RunTestConnection(host, port, duration, window, parallel, cancel);
        }

        private string GetDebuggerDisplay()
        {
            return (string) DebuggerDisplayHelper.GetDebugName(this);
        }
    }
}
