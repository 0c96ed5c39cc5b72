/*
 * Measures download and upload throughput on several wireless networks in turn and returns one
 * Result per network. Measure connects the adapter to each target, runs DoDownloadTest and
 * DoUploadTest with up to three attempts each, and reads the link's transmit value. At the end it
 * returns the adapter to the network it started on, or disconnects it. Both tests send a
 * form-encoded POST to a URI that Randomize gives a fresh query, reject redirected responses and
 * time the transfer; the helpers return bytes per second and Measure multiplies by 8. The two URIs
 * start null and must be set through their properties before any test can succeed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Threading;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Survey.Common;

namespace LorlaTo.Survey.Active
{
    /// <summary>
    /// Logic of measuring active parameters.
    /// </summary>
    public class ActiveMeasurements
    {
        /// <summary>
        /// Debug.
        /// </summary>
        private readonly IDebug m_Debug;

        /// <summary>
        /// The URI address of the target for download measuring.
        /// </summary>
        private Uri m_DownloadTestUri;

        /// <summary>
        /// The size of the package to download.
        /// </summary>
        private int m_DownloadTestPackageSize;

        /// <summary>
        /// The URI address of the target for upload measuring.
        /// </summary>
        private Uri m_UploadTestUri;

        /// <summary>
        /// The size of the package to upload.
        /// </summary>
        private int m_UploadTestPackageSize;

        /// <summary>
        /// The URI address of the target for download measuring.
        /// </summary>
        public Uri DownloadTestUri
        {
            get
            {
                return m_DownloadTestUri;
            }
            set
            {
                // A null URI is rejected, so once set the field cannot go back to the null the
                // constructor puts in it.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(DownloadTestUri));
                }
                m_DownloadTestUri = value;
            }
        }

        /// <summary>
        /// The size of the package to download.
        /// </summary>
        public int DownloadTestPackageSize
        {
            get
            {
                return m_DownloadTestPackageSize;
            }
            set
            {
                // Zero and negative sizes are rejected; the constructor's default of 1 is the
                // smallest value allowed.
                if (value <= 0)
                {
                    throw new PropertyAssignmentException(value, nameof(DownloadTestPackageSize));
                }
                m_DownloadTestPackageSize = value;
            }
        }

        /// <summary>
        /// The URI address of the target for upload measuring.
        /// </summary>
        public Uri UploadTestUri
        {
            get
            {
                return m_UploadTestUri;
            }
            set
            {
                // Same rule as DownloadTestUri: null is rejected.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(UploadTestUri));
                }
                m_UploadTestUri = value;
            }
        }

        /// <summary>
        /// The size of the package to upload.
        /// </summary>
        public int UploadTestPackageSize
        {
            get
            {
                return m_UploadTestPackageSize;
            }
            set
            {
                // Zero and negative sizes are rejected. The upload body is this many bytes plus a
                // five-byte form prefix, so the default of 1 gives a 6-byte body.
                if (value <= 0)
                {
                    throw new PropertyAssignmentException(value, nameof(UploadTestPackageSize));
                }
                m_UploadTestPackageSize = value;
            }
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="debug">Debug.</param>
        public ActiveMeasurements(IDebug debug = null)
        {
            // The debug sink may be null, because every log call goes through ?. here. Both URIs
            // start null: until they are set, each test attempt throws inside Measure's retry loop
            // and the speeds stay 0.
            m_Debug = debug;
            m_DownloadTestUri = null;
            m_DownloadTestPackageSize = 1;
            m_UploadTestUri = null;
            m_UploadTestPackageSize = 1;
        }

        /// <summary>
        /// Measurement of active parameters for the selected target networks.
        /// Initial network (if it is connected) will restored.
        /// </summary>
        /// <param name="adapter">Adapter.</param>
        /// <param name="targets">Target networks.</param>
        /// <returns>Measurement results.</returns>
        public IEnumerable<Result> Measure(AdapterDescription adapter, IEnumerable<string> targets)
        {
            // Both arguments are checked before any adapter call, so a null argument leaves the
            // adapter's connection untouched.
            if (adapter == null)
            {
                throw new ParameterException(nameof(adapter), adapter);
            }
            if (targets == null)
            {
                throw new ParameterException(nameof(targets), targets);
            }

            m_Debug?.Log(ImportanceType.Debug, "Begin measurements.");
            // Results are returned even when the outer catch ends the run early, so the caller may
            // get fewer entries than there are targets.
            List<Result> results = new List<Result>();
            try
            {
                // Profile names are read once. A target that matches one is connected by profile,
                // and any other target by SSID.
                List<string> adapterProfileNames = new List<string>(adapter.GetAdapterProfileNames());
                // The SSID connected before the run, or null if there is no connection target; the
                // end of the method uses it to restore the adapter.
                string initialTarget = adapter.ConnectionTarget?.Ssid;
                Result result;
                int counter;
                bool repeat;
                foreach (string t in targets)
                {
                    Thread.Sleep(50);
                    // Created outside the inner try, so a null entry in targets throws
                    // ParameterException into the outer catch and stops the loop.
                    result = new Result(t);
                    m_Debug?.Log(ImportanceType.Debug, $"Target network name: {result.Target}");
                    try
                    {
                        if (adapterProfileNames.Contains(result.Target))
                        {
                            m_Debug?.Log(ImportanceType.Debug, "Attempt to connect to the network with the specified profile name...");
                            adapter.ConnectByProfile(result.Target);
                        }
                        else
                        {
                            m_Debug?.Log(ImportanceType.Debug, "Attempt to connect to the network with the specified ssid...");
                            adapter.ConnectBySsid(result.Target);
                        }

                        // Tests run only if the connect call left the adapter connected. Otherwise
                        // the Result keeps all three values at 0 but is still added.
                        if (adapter.State == AdapterStateType.Connected)
                        {
                            m_Debug?.Log(ImportanceType.Debug, "Connected.");
                            // Up to three download attempts, with a 250 ms pause after each
                            // failure. Example: attempts 1 and 2 throw and attempt 3 succeeds, so
                            // repeat becomes false with counter at 3. If all three throw, the loop
                            // ends on counter < 3 and Download stays 0.
                            counter = 0;
                            do
                            {
                                try
                                {
                                    counter++;
                                    m_Debug?.Log(ImportanceType.Debug, $"Attempt {counter} to measure download speed...");
                                    // DoDownloadTest returns bytes per second, and multiplying by
                                    // 8 gives bits per second: 250,000 B/s becomes 2,000,000.
                                    result.Download = 8 * DoDownloadTest(m_DownloadTestUri, m_DownloadTestPackageSize);
                                    repeat = false;
                                }
                                catch (Exception exception)
                                {
                                    m_Debug?.Log(ImportanceType.Warning, exception, "An error occurred while measuring the download speed.");
                                    repeat = true;
                                    Thread.Sleep(250);
                                }
                            }
                            while (repeat && counter < 3); // is repeat if: error && att. < 3

                            // The counter is reset so the upload gets its own three attempts under
                            // the same scheme.
                            counter = 0;
                            do
                            {
                                try
                                {
                                    counter++;
                                    m_Debug?.Log(ImportanceType.Debug, $"Attempt {counter} to measure upload speed...");
                                    result.Upload = 8 * DoUploadTest(m_UploadTestUri, m_UploadTestPackageSize);
                                    repeat = false;
                                }
                                catch (Exception exception)
                                {
                                    m_Debug?.Log(ImportanceType.Warning, exception, "An error occurred while measuring the upload speed.");
                                    repeat = true;
                                    Thread.Sleep(250);
                                }
                            }
                            while (repeat && counter < 3); // is repeat if: error && att. < 3

                            try
                            {
                                m_Debug?.Log(ImportanceType.Debug, "Attempt to receive network wireless transmit rates...");
                                // With no connection target the value falls back to 0; otherwise
                                // the adapter's Connection value is scaled by 1000.
                                result.Transmit = 1000 * (adapter.ConnectionTarget?.Connection ?? 0);
                            }
                            catch (Exception exception)
                            {
                                m_Debug?.Log(ImportanceType.Warning, exception, "An error occurred while receiving the network wireless transmit rates.");
                            }
                        }
                        else
                        {
                            m_Debug?.Log(ImportanceType.Debug, "Failed.");
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        // An interrupt is rethrown instead of logged, so it ends the whole run and
                        // reaches the caller; the outer catch does the same.
                        throw;
                    }
                    catch (Exception exception)
                    {
                        // Any other failure for this target, such as a throwing connect call, is
                        // logged and the loop moves on to the next target.
                        m_Debug?.Log(ImportanceType.Warning, exception, $"An error occurred while measuring parameters for target network name: {result.Target}.");
                    }
                    results.Add(result);
                }

                // Restores the starting state only if the current SSID differs from it. The
                // starting SSID is passed to ConnectByProfile as a profile name, and if nothing
                // was connected at the start the adapter is disconnected instead. With no targets
                // the SSID is unchanged and nothing happens.
                if (!Equals(adapter.ConnectionTarget?.Ssid, initialTarget))
                {
                    if (initialTarget != null)
                    {
                        m_Debug?.Log(ImportanceType.Debug, "Attempt to reconnect to the initial network with the specified profile name...");
                        adapter.ConnectByProfile(initialTarget);
                    }
                    else
                    {
                        m_Debug?.Log(ImportanceType.Debug, "Disconnecting...");
                        adapter.Disconnect();
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Failures outside a single target, such as reading profile names or restoring the
                // network, are logged and end the run with the results gathered so far. A failure
                // before the restore step means that step is skipped.
                m_Debug?.Log(ImportanceType.Warning, exception, "An error occurred while measuring parameters.");
            }
            return results;
        }

        /// <summary>
        /// Download test.
        /// </summary>
        /// <param name="target">URI target address.</param>
        /// <param name="package">Size of the package (bytes).</param>
        /// <returns>Transfer rate on bit/sec.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Dispose is not required.")]
        private double DoDownloadTest(Uri target, int package)
        {
            // Each call gets a URI with a new random query, so no two requests share a URL; the
            // redirect check below compares the response against this randomized URI.
            target = Randomize(target);

            // The body is the form field reqLen carrying the package size, e.g. reqLen=1048576 for
            // 1,048,576 bytes.
            byte[] data = Encoding.UTF8.GetBytes($"reqLen={package}");
            HttpWebRequest request = WebRequest.CreateHttp(target);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = data.Length;
            // NoCacheNoStore keeps the local HTTP cache from answering or storing the request.
            request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // Response
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            // A response from a different URI throws RedirectException; inside Measure this counts
            // as a failed attempt and is retried.
            if (!Equals(response.ResponseUri, target))
            {
                throw new RedirectException(response.ResponseUri);
            }
            double speed;
            using (Stream stream = response.GetResponseStream())
            {
                // Timing starts only after GetResponse has returned, so connection setup and the
                // wait for headers are not in the measured time.
                speed = Download(stream);
            }
            return speed;
        }

        /// <summary>
        /// Download test.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <returns>Transfer rate on bit/sec.</returns>
        private double Download(Stream stream)
        {
            double speed;
            // Reads the body in 1,024-byte chunks until Read returns 0, then divides the byte
            // count by elapsed seconds to get bytes per second. Example: 3,000,000 bytes in 1.5 s
            // gives 2,000,000. If no bytes arrive the result is 0, or NaN if elapsed time is also
            // 0.
            if (stream.CanRead)
            {
                Stopwatch stopwatch = new Stopwatch();
                byte[] buffer = new byte[1024];
                int length;
                int readedBytes = 0;
                stopwatch.Start();
                do
                {
                    length = stream.Read(buffer, 0, buffer.Length);
                    readedBytes += length;
                }
                while (length != 0);
                stopwatch.Stop();
                speed = readedBytes / stopwatch.Elapsed.TotalSeconds;
            }
            else
            {
                throw new NotSupportedException("Unable to read from the specified stream.");
            }
            return speed;
        }

        /// <summary>
        /// Upload test.
        /// </summary>
        /// <param name="target">URI target address.</param>
        /// <param name="package">Size of the package (bytes).</param>
        /// <returns>Transfer rate on bit/sec.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Dispose is not required.")]
        private double DoUploadTest(Uri target, int package)
        {
            target = Randomize(target);

            // The body is the prefix ulTS= followed by package zero bytes, so a package of 1,000
            // gives a 1,005-byte body; the prefix is counted in the speed.
            byte[] data = Encoding.UTF8.GetBytes("ulTS=");
            byte[] content = new byte[data.Length + package];
            data.CopyTo(content, 0);
            HttpWebRequest request = WebRequest.CreateHttp(target);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = content.Length;
            // With write buffering off, the body goes to the connection as it is written rather
            // than into memory first; this requires ContentLength to be set beforehand, which the
            // line above does.
            request.AllowWriteStreamBuffering = false;
            request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            double speed;
            Stopwatch stopwatch = new Stopwatch();
            using (Stream stream = request.GetRequestStream())
            {
                // Timing covers writing the body and waiting for the response, so data still
                // held in local buffers is included.
                stopwatch.Start();
                Upload(stream, content);
            }
            // Response
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            stopwatch.Stop();
            // Bytes per second over the writes plus the response wait: 1,005 bytes in 0.5 s gives
            // 2,010.
            speed = content.Length / stopwatch.Elapsed.TotalSeconds;
            // The redirect check comes after timing, so a redirected response still throws and no
            // speed is recorded for that attempt.
            if (!Equals(response.ResponseUri, target))
            {
                throw new RedirectException(response.ResponseUri);
            }
            using (Stream stream = response.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    reader.ReadToEnd();
                }
            }
            return speed;
        }

        /// <summary>
        /// Upload test.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="content">Content of package.</param>
        /// <returns>Transfer rate on bit/sec.</returns>
        private double Upload(Stream stream, byte[] content)
        {
            double speed;
            if (stream.CanWrite)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // Writes the content in pieces of at most 1,024 bytes, with the remainder last:
                // 1,005 bytes go as one write, and 2,050 bytes as 1,024, 1,024 and 2.
                int position = 0;
                while (position < content.Length)
                {
                    int length = Math.Min(1024, content.Length - position);
                    stream.Write(content, position, length);
                    position += length;
                }
                stopwatch.Stop();
                // This figure covers only the writes, not the response wait.
                speed = content.Length / stopwatch.Elapsed.TotalSeconds;
            }
            else
            {
                throw new NotSupportedException("Unable to write to the specified stream.");
            }
            return speed;
        }

        /// <summary>
        /// Randomizes the URI.
        /// </summary>
        /// <param name="origin">URI.</param>
        /// <returns>URI with param.</returns>
        private Uri Randomize(Uri origin)
        {
            // Any existing query on the origin is replaced, not extended. The result carries only
            // param= plus the first five hex digits of a new GUID.
            UriBuilder builder = new UriBuilder(origin)
            {
                Query = "param=" + Guid.NewGuid().ToString("N").Substring(0, 5)
            };

            return builder.Uri;
        }

        /// <summary>
        /// Measurement result.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Target.
            /// </summary>
            private readonly string m_Target;

            /// <summary>
            /// Download speed.
            /// </summary>
            private double m_Download;

            /// <summary>
            /// Upload speed.
            /// </summary>
            private double m_Upload;

            /// <summary>
            /// Wireless transmit rates.
            /// </summary>
            private double m_Transmit;

            /// <summary>
            /// Target.
            /// </summary>
            public string Target => m_Target;

            /// <summary>
            /// Download speed.
            /// </summary>
            public double Download
            {
                get
                {
                    return m_Download;
                }
                set
                {
                    m_Download = value;
                }
            }

            /// <summary>
            /// Upload speed.
            /// </summary>
            public double Upload
            {
                get
                {
                    return m_Upload;
                }
                set
                {
                    m_Upload = value;
                }
            }

            /// <summary>
            /// Wireless transmit rates.
            /// </summary>
            public double Transmit
            {
                get
                {
                    return m_Transmit;
                }
                set
                {
                    m_Transmit = value;
                }
            }

            /// <summary>
            /// Creates a new instance.
            /// </summary>
            /// <param name="target">Target.</param>
            public Result(string target)
            {
                // A null target is rejected. Download, upload and transmit start at 0, and Measure
                // leaves that value in place for anything it could not measure.
                if (target == null)
                {
                    throw new ParameterException(nameof(target), target);
                }
                m_Target = target;
                m_Download = 0;
                m_Upload = 0;
                m_Transmit = 0;
            }
        }
    }
}
