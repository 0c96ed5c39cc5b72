// Stand-in for the report, update, HTTP speed test and planning parameters servers (Refs'
// FeedbackReportSubmit, UpdateManifest, SpeedTest*, Predictive*, the settings' HTTP test addresses,
// the installer's settings), on this machine: under speed/ a body sent is read and dropped and the
// size asked for is answered with as many bytes; a GET under planning/ gets that file of a folder;
// another POSTed report is kept as a file in a folder, a GET of the manifest's name gets the update
// manifest file, anything else is not found.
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
        private readonly string m_Manifest;
        private readonly string m_Planning;
        private int m_Count;

        /// <param name="prefix">Where to answer, e.g. http://127.0.0.1:8931/.</param>
        /// <param name="reports">The folder the reports are kept in.</param>
        /// <param name="manifest">The update manifest file.</param>
        /// <param name="planning">The folder of the planning parameters files.</param>
        public ReplacementServer(string prefix, string reports, string manifest, string planning)
        {
            m_Reports = reports;
            m_Manifest = manifest;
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
                var planned = Path.Combine(m_Planning, Path.GetFileName(target));
                if (target.StartsWith("/speed/"))
                {
                    // the size by the query (HttpSpeedTestProvider's download) or the form's reqLen
                    // (the Windows Forms version's); an upload's "ulTS=" body asks for none
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var size = int.Parse(context.Request.QueryString["size"] ?? (body.StartsWith("reqLen=") ? body.Substring(7) : "0"));
                    response.ContentLength64 = size;
                    response.OutputStream.Write(new byte[size], 0, size);
                }
                else if (target.StartsWith("/planning/") && File.Exists(planned))
                {
                    var bytes = File.ReadAllBytes(planned);
                    response.ContentType = "application/json";
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else if (context.Request.HttpMethod == "POST")
                {
                    // kept as received: the report's URL-encoded form
                    var path = Path.Combine(m_Reports, $"report-{DateTime.UtcNow:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref m_Count)}.txt");
                    using (var file = File.Create(path))
                        context.Request.InputStream.CopyTo(file);
                }
                else if (context.Request.Url.AbsolutePath.EndsWith("/" + Path.GetFileName(m_Manifest)))
                {
                    var bytes = File.ReadAllBytes(m_Manifest);
                    response.ContentType = "text/xml";
                    response.OutputStream.Write(bytes, 0, bytes.Length);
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
        /// Refs names) with the manifest.xml and the planning/ folder beside it until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            var prefix = $"http://127.0.0.1:{(args.Length > 0 ? args[0] : "8931")}/";
            var reports = Path.GetFullPath(args.Length > 1 ? args[1] : "reports");
            using (new ReplacementServer(prefix, reports, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "manifest.xml"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "planning")))
            {
                Console.WriteLine($"Answering at {prefix}; reports go to {reports}.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
