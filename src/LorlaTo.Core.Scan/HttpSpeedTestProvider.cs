/*
 * Measures HTTP download and upload throughput against a caller-given host and returns megabits
 * per second. The download test builds a buffer URL carrying the byte count and a random
 * parameter. It sends a GET, rejects a redirected reply, and passes the response stream to
 * Download, which times reading it to the end. The upload test POSTs a fixed prefix plus the
 * requested number of zero bytes through Upload in 1024-byte chunks, and times from the first
 * write until the response arrives. No state is kept between calls.
 */
namespace LorlaTo.Core.Scan
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Cache;
    using System.Text;
    using System.Threading;
    using BaseFramework;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class HttpSpeedTestProvider : IHttpSpeedTestProvider
    {
        public HttpSpeedTestProvider()
        {
        }

        /// <summary>
        /// Returns Download's bits per second divided by 1,000,000. For example, 1,250,000 bytes
        /// read in one second gives 10,000,000 bits per second and a return of 10.0. The host is
        /// joined directly to the path, so it must end where "buffer" can follow.
        /// </summary>
        public double RunDownloadSpeedTest(string host, int bytes, CancellationToken cancel)
        {
            if (null == host)
                throw new ParameterException(nameof (host), host);
            // Zero is accepted; only negative counts are rejected.
            if (bytes < 0)
                throw new ParameterException(nameof (bytes), bytes);
            // Cancellation is checked once here, before any network work; the request itself does
            // not watch the token.
            cancel.ThrowIfCancellationRequested();
            // The random parameter makes each call ask for a different URL.
            Uri requestUri = new Uri(host + string.Format("buffer?size={0}&param={1}", bytes, Hashing.GetRandomString(5)));
            HttpWebRequest httpWebRequest = WebRequest.CreateHttp(requestUri);
            httpWebRequest.Method = "GET";
            httpWebRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            // One minute, or 60,000 ms, bounds the wait for the response.
            httpWebRequest.Timeout = (int) TimeSpan.FromMinutes(1.0).TotalMilliseconds;
            HttpWebResponse httpWebResponse = (HttpWebResponse) httpWebRequest.GetResponse();
            // A reply from a URI other than the one requested means a redirect; it is rejected
            // with RuntimeException rather than measured.
            if (!object.Equals(httpWebResponse.ResponseUri, requestUri))
                throw new RuntimeException(string.Format("Redirect was detected. Uri: {0}", httpWebResponse.ResponseUri));

            using (Stream responseStream = httpWebResponse.GetResponseStream())
            {
                return Download(responseStream) / 1000000.0;
            }
        }

        /// <summary>
        /// Times only the body transfer: the stopwatch starts after the response headers are in
        /// hand and stops when Read returns 0 at end of stream. Byte counts from the 1024-byte
        /// buffer are summed, and the result is 8 times the total over elapsed seconds.
        /// </summary>
        private double Download(Stream stream)
        {
            Stopwatch stopwatch = new Stopwatch();
            byte[] buffer = new byte[1024];
            int recBytesCount;
            int responseSize = 0;
            stopwatch.Start();
            do
            {
                recBytesCount = stream.Read(buffer, 0, buffer.Length);
                responseSize += recBytesCount;
            }
            while (0 != recBytesCount);
            stopwatch.Stop();
            return 8.0 * responseSize / stopwatch.Elapsed.TotalSeconds;
        }

        public double RunUploadSpeedTest(string host, int bytes, CancellationToken cancel)
        {
            if (null == host)
                throw new ParameterException(nameof (host), host);
            if (bytes < 0)
                throw new ParameterException(nameof (bytes), bytes);
            // As in the download test, the token is consulted only here.
            cancel.ThrowIfCancellationRequested();

            byte[] prefix = Encoding.UTF8.GetBytes("ulTS=");
            // The body is the five-byte UTF-8 prefix followed by bytes zero bytes, so bytes
            // 1,000,000 gives a 1,000,005-byte array; the rate below uses this full length.
            byte[] postdata = new byte[prefix.Length + bytes];
            prefix.CopyTo(postdata, 0);

            HttpWebRequest httpWebRequestPost = WebRequest.CreateHttp(host);
            httpWebRequestPost.Method = "POST";
            httpWebRequestPost.ContentType = "application/x-www-form-urlencoded";
            httpWebRequestPost.ContentLength = postdata.Length;
            // With ContentLength set and buffering off, data is sent as it is written instead of
            // being held whole in memory first.
            httpWebRequestPost.AllowWriteStreamBuffering = false;
            httpWebRequestPost.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            httpWebRequestPost.Timeout = (int) TimeSpan.FromMinutes(1.0).TotalMilliseconds;

            using (Stream streamPost = httpWebRequestPost.GetRequestStream())
            {
                // The rate is timed over writing the request stream and waiting for the response,
                // so data still held in local buffers is counted.
                Stopwatch stopwatch = Stopwatch.StartNew();
                Upload(streamPost, postdata);
                HttpWebResponse httpWebResponsePost = (HttpWebResponse) httpWebRequestPost.GetResponse();
                // For example, 1,000,005 bytes over 2 seconds gives 4,000,020 bits per second,
                // returned as 4.00002.
                double bitsPerSecond = 8.0 * postdata.Length / stopwatch.Elapsed.TotalSeconds;
                if (!object.Equals(httpWebResponsePost.ResponseUri, host))
                    throw new RuntimeException(string.Format("Redirect was detected. Uri: {0}", httpWebResponsePost.ResponseUri));

                using (Stream responseStream = httpWebResponsePost.GetResponseStream())
                {
                    using (StreamReader streamReaderPost = new StreamReader(responseStream))
                    {
                        // The response body is read to the end and discarded after the rate is
                        // taken, so this read is not timed.
                        streamReaderPost.ReadToEnd();

                        return bitsPerSecond / 1000000.0;
                    }
                }
            }
        }

        /// <summary>
        /// Writes content in 1024-byte slices, the last one shorter: 2,500 bytes go out as 1024,
        /// 1024 and 452. An empty array writes nothing.
        /// </summary>
        private double Upload(Stream stream, byte[] content)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            int offset = 0;
            int chunkSize;
            while (content.Length > offset)
            {
                chunkSize = Math.Min(1024, content.Length - offset);
                stream.Write(content, offset, chunkSize);

                offset += chunkSize;
            }

            stopwatch.Stop();
            return 8.0 * content.Length / stopwatch.Elapsed.TotalSeconds;
        }


        private string GetDebuggerDisplay()
        {
            return (string) DebuggerDisplayHelper.GetDebugName(this);
        }
    }
}
