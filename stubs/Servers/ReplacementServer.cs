// Stand-in for the report, update, HTTP speed test and planning parameters servers (Refs'
// FeedbackReportSubmit, UpdateManifest, SpeedTest*, Predictive*, the settings' HTTP test addresses,
// the installer's settings), on this machine: under speed/ a body sent is read and dropped and the
// size asked for is answered with as many bytes; a GET under planning/ or update/ (the update
// manifest and packages) gets that file of its folder, with its length, as a file server sends it;
// another POSTed report is kept as a file in a folder, anything else is not found.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace LorlaTo.Servers
{
    public sealed class ReplacementServer : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_Reports;
        private readonly string m_Update;
        private readonly string m_Planning;
        private int m_Count;

        /// <param name="prefix">Where to answer, e.g. http://127.0.0.1:8931/.</param>
        /// <param name="reports">The folder the reports are kept in.</param>
        /// <param name="update">The folder of the update manifest and packages.</param>
        /// <param name="planning">The folder of the planning parameters files.</param>
        public ReplacementServer(string prefix, string reports, string update, string planning)
        {
            m_Reports = reports;
            m_Update = update;
            m_Planning = planning;
            Directory.CreateDirectory(reports);
            m_Listener.Prefixes.Add(prefix);
            m_Listener.Start();
            m_Listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = m_Listener.EndGetContext(result);
                m_Listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // closed
            }

            using (var response = context.Response)
            {
                var target = context.Request.Url.AbsolutePath;
                var folder = target.StartsWith("/planning/") ? m_Planning : target.StartsWith("/update/") ? m_Update : null;
                var served = folder == null ? null : Path.Combine(folder, Path.GetFileName(target));
                if (target.StartsWith("/speed/"))
                {
                    // the size by the query (HttpSpeedTestProvider's download) or the form's reqLen
                    // (the Windows Forms version's); an upload's "ulTS=" body asks for none
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var size = int.Parse(context.Request.QueryString["size"] ?? (body.StartsWith("reqLen=") ? body.Substring(7) : "0"));
                    response.ContentLength64 = size;
                    response.OutputStream.Write(new byte[size], 0, size);
                }
                else if (served != null && File.Exists(served))
                {
                    var bytes = File.ReadAllBytes(served);
                    response.ContentLength64 = bytes.Length;
                    response.ContentType = served.EndsWith(".json") ? "application/json" : served.EndsWith(".xml") ? "text/xml" : "application/octet-stream";
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else if (context.Request.HttpMethod == "POST")
                {
                    // kept as received: the report's URL-encoded form
                    var path = Path.Combine(m_Reports, $"report-{DateTime.UtcNow:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref m_Count)}.txt");
                    using (var file = File.Create(path))
                        context.Request.InputStream.CopyTo(file);
                }
                else
                {
                    response.StatusCode = 404;
                }
            }
        }

        public void Dispose() => m_Listener.Close();

        /// <summary>
        /// LorlaTo.Servers.exe [port] [reports folder]: answers on 127.0.0.1 (port 8931, the one
        /// Refs names) with the update/ and planning/ folders beside it until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            var prefix = $"http://127.0.0.1:{(args.Length > 0 ? args[0] : "8931")}/";
            var reports = Path.GetFullPath(args.Length > 1 ? args[1] : "reports");
            using (new ReplacementServer(prefix, reports, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "planning")))
            {
                Console.WriteLine($"Answering at {prefix}; reports go to {reports}.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
