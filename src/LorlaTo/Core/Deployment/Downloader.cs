using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Deployment
{
    /// <summary>
    /// Provides the downloading support.
    /// </summary>
    public class Downloader : IDisposable
    {
        private readonly IDebug m_Debug;
        private readonly WebClient m_WebClient;
        /// <summary>
        /// Guards the hand-off between RunDownloadOperation, which waits on it, and the completion
        /// handler, which pulses it.
        /// </summary>
        private readonly object m_SyncRoot;
        private Exception m_Error;

        /// <summary>
        /// Occurs when the asynchronous download file operation reports progress.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Occurs when the asynchronous download file operation gets cancelled.
        /// </summary>
        public event EventHandler Cancelled;

        /// <summary>
        /// Occurs when the asynchronous download file operation gets completed.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Initializes a new instance of the <see cref="Downloader"/> object.
        /// </summary>
        /// <param name="debug">A debug object.</param>
        public Downloader(IDebug debug = null)
        {
            m_Debug = debug;
            // Only one RunDownloadOperation may be in progress per instance. Monitor.Wait releases
            // the lock, so a second caller could enter while the first download is still running
            // on this one WebClient.
            m_WebClient = new WebClient();
            m_SyncRoot = new object();

            m_WebClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            m_WebClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
        }

        /// <summary>
        /// Performs the application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            m_WebClient.Dispose();
        }

        /// <summary>
        /// Downloads the resource with the specified URI to a local file.
        /// </summary>
        /// <param name="uri">The URI from which to download data.</param>
        /// <param name="filepath">The name of the file to be placed on the local computer.</param>
        /// <param name="token">The token about the download op cancellation.</param>
        public void RunDownloadOperation(Uri uri, string filepath, CancellationToken token)
        {
            if (uri == null)
            {
                throw new ParameterException(nameof(uri), uri);
            }
            if (filepath == null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }
            // The lock is taken before the download starts and is released only inside
            // Monitor.Wait. The completion handler must take the same lock to pulse, so it cannot
            // pulse before this thread is waiting, which would leave the wait with nothing to wake
            // it.
            lock (m_SyncRoot)
            {
                m_Error = null;
                m_WebClient.DownloadFileAsync(uri, filepath, new OperationContext(filepath, token));
                // Blocks with no timeout until WebClient_DownloadFileCompleted pulses. WebClient
                // raises its events through the synchronization context captured when the download
                // starts. This must therefore not be called on a thread that context posts to,
                // such as a Windows Forms UI thread, or the completion event can never run.
                Monitor.Wait(m_SyncRoot);
                if (m_Error != null)
                {
                    ExceptionDispatchInfo.Capture(m_Error).Throw();
                }
            }
        }

        /// <summary>
        /// Fires the <see cref="ProgressChanged"/> event.
        /// </summary>
        /// <param name="args">An <see cref="ProgressChangedEventArgs"/> argument.</param>
        private void OnProgressChanged(ProgressChangedEventArgs args)
        {
            ProgressChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Fires the <see cref="Cancelled"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> argument.</param>
        private void OnCancelled(EventArgs args)
        {
            Cancelled?.Invoke(this, args);
        }

        /// <summary>
        /// Fires the <see cref="Completed"/> event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> argument.</param>
        private void OnCompleted(EventArgs args)
        {
            Completed?.Invoke(this, args);
        }

        /// <summary>
        /// This is a handler for the progress change event.
        /// Fires the <see cref="ProgressChanged"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">An <see cref="ProgressChangedEventArgs"/> argument.</param>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs args)
        {
            // UserState is the OperationContext passed to DownloadFileAsync; events without one
            // are ignored.
            OperationContext context = args.UserState as OperationContext;
            if (context != null)
            {
                // This is the nested ProgressChangedEventArgs, not the System.ComponentModel type.
                // Its constructor throws unless 0 <= percentage <= 100, total > 0 and 0 <=
                // received <= total, so progress is reported only when the total size is known.
                if (args.TotalBytesToReceive > 0)
                {
                    ProgressChangedEventArgs e = new ProgressChangedEventArgs(
                        args.ProgressPercentage,
                        args.TotalBytesToReceive,
                        args.BytesReceived);
                    OnProgressChanged(e);
                }
                // The token is only polled here, after subscribers have run. Cancellation takes
                // effect at the next progress report, and a request made inside a ProgressChanged
                // handler is acted on in the same callback.
                if (context.CancellationToken.IsCancellationRequested)
                {
                    m_WebClient.CancelAsync();
                }
            }
        }

        /// <summary>
        /// This is a handler for the download operation completed event.
        /// Fires the <see cref="Cancelled"/> or <see cref="Completed"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">An object that contains the event data.</param>
        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs args)
        {
            OperationContext context = args.UserState as OperationContext;
            if (context != null)
            {
                // Only a cancelled download deletes the file; a download with args.Error set
                // raises neither event and its error is rethrown to the waiting caller.
                if (args.Cancelled)
                {
                    // A failed delete is logged, not rethrown, so Cancelled is still raised and
                    // the waiting caller is still released.
                    try
                    {
                        if (File.Exists(context.FilePath))
                        {
                            File.Delete(context.FilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while deleting file.");
                    }
                    OnCancelled(EventArgs.Empty);
                }
                else if (args.Error == null)
                {
                    OnCompleted(EventArgs.Empty);
                }
                // Pulsing comes last so RunDownloadOperation returns only after the Cancelled or
                // Completed handlers have run. Monitor.Pulse requires holding the lock.
                lock (m_SyncRoot)
                {
                    m_Error = args.Cancelled ? null : args.Error;
                    Monitor.Pulse(m_SyncRoot);
                }
            }
        }

        /// <summary>
        /// Represents the context of asynchronous download operation.
        /// </summary>
        private sealed class OperationContext
        {
            /// <summary>
            /// Kept so the completion handler can delete the partial file when the download is
            /// cancelled.
            /// </summary>
            private readonly string m_FilePath;
            private readonly CancellationToken m_CancellationToken;

            /// <summary>
            /// Gets the file path.
            /// </summary>
            public string FilePath
            {
                get { return m_FilePath; }
            }

            /// <summary>
            /// Gets the cancellation token.
            /// </summary>
            public CancellationToken CancellationToken
            {
                get { return m_CancellationToken; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="OperationContext"/> object.
            /// </summary>
            /// <param name="filepath">The file path.</param>
            /// <param name="token">The cancellation token.</param>
            public OperationContext(string filepath, CancellationToken token)
            {
                if (filepath == null)
                {
                    throw new ParameterException(nameof(filepath), filepath);
                }
                m_FilePath = filepath;
                m_CancellationToken = token;
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object.</returns>
            public override string ToString()
            {
                return $"OperationContext: FilePath = {m_FilePath}";
            }
        }

        /// <summary>
        /// Represents the method that will handle the progress change event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">An <see cref="ProgressChangedEventArgs"/> argument.</param>
        public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs args);

        /// <summary>
        /// Provides data for a <see cref="ProgressChangedEventHandler"/> event.
        /// </summary>
        public sealed class ProgressChangedEventArgs : EventArgs
        {
            private readonly int m_ProgressPercentage;
            private readonly long m_BytesTotal;
            private readonly long m_BytesReceived;

            /// <summary>
            /// Gets the operation completeness in percent.
            /// </summary>
            public int ProgressPercentage
            {
                get { return m_ProgressPercentage; }
            }

            /// <summary>
            /// Gets the total number of bytes to receive.
            /// </summary>
            public long BytesTotal
            {
                get { return m_BytesTotal; }
            }

            /// <summary>
            /// Gets the number of bytes received.
            /// </summary>
            public long BytesReceived
            {
                get { return m_BytesReceived; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ProgressChangedEventArgs"/> object.
            /// </summary>
            /// <param name="percentage">The current operation completeness.</param>
            /// <param name="total">The total operation bytes.</param>
            /// <param name="received">The received byte count.</param>
            public ProgressChangedEventArgs(int percentage, long total, long received)
            {
                // Valid example: 500 of 2000 bytes received gives percentage 25, total 2000,
                // received 500. A total of zero or less is rejected.
                if (percentage < 0 || 100 < percentage)
                {
                    throw new ParameterException(nameof(percentage), percentage);
                }
                if (total <= 0)
                {
                    throw new ParameterException(nameof(total), total);
                }
                if (received < 0 || total < received)
                {
                    throw new ParameterException(nameof(received), received);
                }

                m_ProgressPercentage = percentage;
                m_BytesTotal = total;
                m_BytesReceived = received;
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object.</returns>
            public override string ToString()
            {
                return $"{nameof(ProgressChangedEventArgs)}: {nameof(ProgressPercentage)} = {m_ProgressPercentage}" +
                       $" :: {nameof(BytesTotal)} = {m_BytesTotal} :: {nameof(BytesReceived)} = {m_BytesReceived}";
            }
        }
    }
}
