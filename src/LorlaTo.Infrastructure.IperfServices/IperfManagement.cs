/*
 * Runs the bundled iperf3 executable as a child process to measure throughput against a remote
 * iperf3 server, and can host one local iperf3 server. The x64 or x86 copy is picked by the
 * current process's pointer size. Client tests go through Run, which blocks until iperf3 closes
 * its output, then pick numbers out of its JSON report with the recursive GetJsonValue. The only
 * shared state is the server process handle, which StartIperfServer sets and StopIperfServer or
 * Dispose kill and clear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data.Survey.Scan;
using Newtonsoft.Json;


namespace LorlaTo.Infrastructure.IperfServices
{
    public class IperfManagement : IIperfManagement, IDisposable
    {
        private readonly IDebug m_Debug;
        private readonly string m_Directory;
        /// <summary>
        /// Set only when a started server is still running one second after launch, so a non-null
        /// value means this instance owns a live or once-live server.
        /// </summary>
        private Process m_IperfServerProcess;

        /// <param name="directory">The working directory of the iperf3 processes; null for the current one.</param>
        public IperfManagement(IDebug debug = null, string directory = null)
        {
            m_Debug = debug;
            m_Directory = directory;
            m_IperfServerProcess = null;
        }

        /// <summary>
        /// True only while a stored server process exists and has not exited, so a server that
        /// crashed after start reports false even before StopIperfServer is called.
        /// </summary>
        public bool IsIperfServerEnabled => m_IperfServerProcess != null && !m_IperfServerProcess.HasExited;

        #region Generics

        /// <summary>
        /// Blocks the caller for the whole test, because ReadToEnd returns only when iperf3 closes
        /// standard output, that is after the full duration plus connection time.
        /// </summary>
        private string Run(string host, string port, string duration, string parameters)
        {
            try
            {
                var result = string.Empty;
                // Strips double quotes and backslashes before wrapping the host in quotes, so the
                // host stays a single argument, e.g. a"b becomes "ab"; a null host becomes "".
                var safeHost = "\"" + (host ?? string.Empty).Replace("\"", string.Empty).Replace("\\", string.Empty) + "\"";
                
                // Every client run uses one-second intervals and JSON output, which is what the
                // callers' GetJsonValue lookups expect; the caller's extra parameters are appended
                // last.
                var parametersString = string.Format(
                    "-c {0} --port {1} --time {2} --interval {3} --json {4}",
                    safeHost, port, duration, "1", parameters);
                // An 8-byte IntPtr means a 64-bit process, so the x64 copy is used.
                var arch = IntPtr.Size == 8 ? "x64" : "x86";

                using (var iperf = new Process())
                {
                    iperf.StartInfo.FileName = arch +"/iperf3.exe";
                    iperf.StartInfo.Arguments = parametersString;
                    iperf.StartInfo.WorkingDirectory = m_Directory ?? string.Empty;
                    iperf.StartInfo.UseShellExecute = false;
                    iperf.StartInfo.CreateNoWindow = true;
                    iperf.StartInfo.RedirectStandardOutput = true;

                    if (iperf.Start())
                    {
                        result = iperf.StandardOutput.ReadToEnd();
                    }
                    else
                    {
                        throw new StateException("Process.Start() returns false.");
                    }
                }

                return result;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so callers see the original exception, including the
                // StateException when Start returns false.
                throw;
            }
        }

        /// <summary>
        /// Returns what "iperf3 --version" prints: the version line, then the system and the
        /// optional features.
        /// </summary>
        public string GetVersion()
        {
            using (var iperf = new Process())
            {
                iperf.StartInfo.FileName = (IntPtr.Size == 8 ? "x64" : "x86") + "/iperf3.exe";
                iperf.StartInfo.Arguments = "--version";
                iperf.StartInfo.WorkingDirectory = m_Directory ?? string.Empty;
                iperf.StartInfo.UseShellExecute = false;
                iperf.StartInfo.CreateNoWindow = true;
                iperf.StartInfo.RedirectStandardOutput = true;

                if (!iperf.Start())
                {
                    throw new StateException("Process.Start() returns false.");
                }

                return iperf.StandardOutput.ReadToEnd();
            }
        }

        #endregion

        #region Servers

        /// <summary>
        /// Returns an empty string when a server is running, whether just started or already up,
        /// and otherwise the text explaining the failure; it never throws.
        /// </summary>
        public string StartIperfServer()
        {
            string result;

            // A server that has exited is treated like no server, so a crashed one is replaced by
            // a fresh launch.
            if (m_IperfServerProcess == null || m_IperfServerProcess.HasExited)
            {
                try
                {
                    // The server always listens on port 5201, whatever port the client tests are
                    // given.
                    var parameters = string.Format("-s --port {0} --interval {1} --json", 5201, "1");
                    var arch = IntPtr.Size == 8 ? "x64" : "x86";
                    var process = new Process();
                    
                    process.StartInfo.FileName = arch + "/iperf3.exe";
                    process.StartInfo.Arguments = parameters;
                    process.StartInfo.WorkingDirectory = m_Directory ?? string.Empty;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;

                    if (process.Start())
                    {
                        // Wait a moment to ensure the process did not fail.
                        Thread.Sleep(TimeSpan.FromSeconds(1));

                        // If iperf3 quit within that second, for example because the port is busy,
                        // its JSON output is returned as the failure text and the process is not
                        // kept.
                        if (process.HasExited)
                        {
                            result = process.StandardOutput.ReadToEnd();
                        }
                        else
                        {
                            m_IperfServerProcess = process;
                            // Keeps reading the redirected output in the background so a
                            // long-running server does not stall on a full output pipe.
                            process.BeginOutputReadLine();
                            result = string.Empty;
                        }
                    }
                    else
                    {
                        throw new StateException("Process.Start() returns false.");
                    }
                }
                catch (Exception ex)
                {
                    // Launch failures are turned into their message text rather than thrown.
                    result = ex.Message;
                }
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Killing and clearing the handle lets a later StartIperfServer launch a new server.
        /// </summary>
        public void StopIperfServer()
        {
            if (m_IperfServerProcess != null)
            {
                m_IperfServerProcess.Kill();
                m_IperfServerProcess = null;
            }
        }

        #endregion

        #region Test

        /// <summary>
        /// Returns iperf3's error text, or an empty string when the JSON has no "error" key, which
        /// the method treats as a reachable server; any failure is logged when a debug sink was
        /// given and a fixed message is returned instead.
        /// </summary>
        public string RunConnectionTest(string host, ushort port, TimeSpan duration, string parameters)
        {
            try
            {
                // The "#0" format turns the duration into whole seconds, e.g. 2.6 seconds becomes
                // "3".
                var result = Run(host, port.ToString(), duration.TotalSeconds.ToString("#0"), parameters);
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);

                return data.TryGetValue("error", out var error) ? error.ToString() : string.Empty;
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Error, e);

                return "Can't execute Iperf process.";
            }
        }

        #endregion

        #region Tcp

        /// <summary>
        /// Throws ParameterException for a null host or parameters, port 0, or a duration under one
        /// second; 0.5 seconds is rejected while exactly 1 second is accepted.
        /// </summary>
        public double RunTcpDownloadSpeedTest(string host, ushort port, TimeSpan duration, string parameters)
        {
            if (host == null)
                throw new ParameterException("host", host);
            if (port == 0)
                throw new ParameterException("port", port);
            if (duration < TimeSpan.FromSeconds(1))
                throw new ParameterException("duration", duration);
            if (parameters == null)
                throw new ParameterException("parameters", parameters);

            double speed;

            try
            {
                // --reverse makes the server send and this machine receive, which is why the
                // received sum is read below.
                var result = Run(host, port.ToString(), duration.TotalSeconds.ToString("#0"), "--reverse " + parameters);
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);

                // An "error" key in the report means iperf3 ran but the test failed; its text
                // becomes the exception message.
                if (data.TryGetValue("error", out var error))
                {
                    throw new RuntimeException(error as string);
                }

                // Reads end.sum_received.bits_per_second; a missing key throws inside GetJsonValue
                // and is wrapped as "Can't execute test." by the catch below.
                if (!double.TryParse(GetJsonValue(result ,new string[] {"end", "sum_received", "bits_per_second" }), out speed))
                {
                    throw new RuntimeException("Can't parse value.");
                }
            }
            catch (RuntimeException)
            {
                // RuntimeExceptions raised above pass through unwrapped so their message stays the
                // iperf3 error or the parse failure.
                throw;
            }
            catch (Exception e)
            {
                throw new RuntimeException("Can't execute test.", e);
            }

            return speed;
        }

        /// <summary>
        /// Same checks and error handling as the download test, without --reverse, so this machine
        /// sends.
        /// </summary>
        public double RunTcpUploadSpeedTest(string host, ushort port, TimeSpan duration, string parameters)
        {
            if (host == null)
                throw new ParameterException("host", host);
            if (port == 0)
                throw new ParameterException("port", port);
            if (duration < TimeSpan.FromSeconds(1))
                throw new ParameterException("duration", duration);
            if (parameters == null)
                throw new ParameterException("parameters", parameters);

            double speed;

            try
            {
                var result = Run(host, port.ToString(), duration.TotalSeconds.ToString("#0"), parameters);
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);

                if (data.TryGetValue("error", out var error))
                {
                    throw new RuntimeException(error as string);
                }

                // Upload speed is what this side sent, hence sum_sent instead of sum_received.
                if (!double.TryParse(GetJsonValue(result, new string[] {"end", "sum_sent", "bits_per_second" }), out speed))
                {
                    throw new RuntimeException("Can't parse value.");
                }
            }
            catch (RuntimeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new RuntimeException("Can't execute test.", e);
            }

            return speed;
        }

        #endregion

        #region Udp

        /// <summary>
        /// The first tuple item holds end.sum.bits_per_second and the second end.sum.jitter_ms, as
        /// read below.
        /// </summary>
        public (double bytesPerSecond, double packetsLossPercentage) RunUdpDownloadSpeedTest(string host, ushort port, TimeSpan duration, uint limit, string parameters)
        {
            if (host == null)
                throw new ParameterException("host", host);
            if (port == 0)
                throw new ParameterException("port", port);
            if (duration < TimeSpan.FromSeconds(1))
                throw new ParameterException("duration", duration);
            if (parameters == null)
                throw new ParameterException("parameters", parameters);

            double jitter;
            double speed;

            try
            {
                // The limit is passed as megabits per second, e.g. limit 50 gives "--bandwidth
                // 50M"; --reverse makes the server send the UDP stream.
                var result = Run(host, port.ToString(), duration.TotalSeconds.ToString("#0"), $"--reverse --udp --bandwidth {limit}M " + parameters);
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);

                if (data.TryGetValue("error", out var error))
                {
                    throw new RuntimeException(error as string);
                }

                // Both values must parse; if the speed fails, the jitter lookup is skipped and the
                // single "Can't parse value." exception covers either case.
                if (!double.TryParse(GetJsonValue(result, new string[] { "end", "sum", "bits_per_second" }), out speed) ||
                    !double.TryParse(GetJsonValue(result, new string[] { "end", "sum", "jitter_ms" }), out jitter))
                {
                    throw new RuntimeException("Can't parse value.");
                }
            }
            catch (RuntimeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new RuntimeException("Can't execute test.", e);
            }

            return (speed, jitter);
        }

        public (double bytesPerSecond, double packetsLossPercentage) RunUdpUploadSpeedTest(string host, ushort port, TimeSpan duration, uint limit, string parameters)
        {
            if (host == null)
                throw new ParameterException("host", host);
            if (port == 0)
                throw new ParameterException("port", port);
            if (duration < TimeSpan.FromSeconds(1))
                throw new ParameterException("duration", duration);
            if (parameters == null)
                throw new ParameterException("parameters", parameters);

            double jitter;
            double speed;

            try
            {
                // Same as the UDP download test without --reverse, so this machine sends the
                // stream at the given rate.
                var result = Run(host, port.ToString(), duration.TotalSeconds.ToString("#0"), $"--udp --bandwidth {limit}M " + parameters);
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);

                if (data.TryGetValue("error", out var error))
                {
                    throw new RuntimeException(error as string);
                }

                if (!double.TryParse(GetJsonValue(result, new string[] { "end", "sum", "bits_per_second" }), out speed) ||
                    !double.TryParse(GetJsonValue(result, new string[] { "end", "sum", "jitter_ms" }), out jitter))
                {
                    throw new RuntimeException("Can't parse value.");
                }
            }
            catch (RuntimeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new RuntimeException("Can't execute test.", e);
            }

            return (speed, jitter);
        }

        #endregion

        /// <summary>
        /// Walks a key path one level per call: each call parses the current text as a JSON object,
        /// takes the value under the first key and recurses on its text with the remaining keys.
        /// For end, sum, bits_per_second it parses the whole report, then the "end" object, then
        /// "sum", and returns the number's text once no keys are left.
        /// </summary>
        private string GetJsonValue(string json, params string[] keys)
        {
            if (keys.Length > 0)
            {
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

                // A missing key throws KeyNotFoundException here rather than returning null.
                return GetJsonValue(data[keys[0]].ToString(), keys.Skip(1).ToArray());
            }

            return json;
        }

        /// <summary>
        /// Kills the server only when a handle is stored; client test processes are already
        /// disposed inside Run and GetVersion.
        /// </summary>
        public void Dispose()
        {
            if (m_IperfServerProcess != null)
            {
                m_IperfServerProcess.Kill();
                m_IperfServerProcess = null;
            }
        }
    }
}
