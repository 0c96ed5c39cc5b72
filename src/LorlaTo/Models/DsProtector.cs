/*
 * Checks that the application's files carry a valid Authenticode signature from one specific
 * certificate. CheckFilesForDigitalSignature builds a fixed list of relative paths, including the
 * executable and the per-language resource assemblies named after App.Name. It resolves each path
 * against the application base directory and checks them in order with
 * CheckFileForDigitalSignature, stopping at the first failure. CheckFileForDigitalSignature turns
 * any exception into a Debug-level log entry and a false result instead of throwing. All logging
 * goes through the optional IDebug and is skipped when none was given.
 */
namespace LorlaTo.Models
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;

    public sealed class DsProtector
    {
        #region Fields

        /// <summary>
        /// May be null; every use goes through ?. so logging silently does nothing without it.
        /// </summary>
        private readonly IDebug m_Debug;

        #endregion

        #region Constructor

        public DsProtector(IDebug debug = null)
        {
            this.m_Debug = debug;
        }

        #endregion

        #region Methods

        public bool CheckFilesForDigitalSignature()
        {
            // Starts true, so the method returns true only when every listed file passes.
            var result = true;
            var appname = App.Name;
            // Every entry must exist and pass the check. A file missing from disk makes the whole
            // check fail, so any file added here must ship signed with the same certificate.
            var paths = new string[]
            {
                "BaseFramework.Base.dll",
                "BaseFramework.Composition.dll",
                "BaseFramework.Diagnostics.dll",
                "BaseFramework.Formats.Csv.dll",
                "BaseFramework.Modeling.dll",
                "LorlaTo.Application.dll",
                "LorlaTo.Base.dll",
                "LorlaTo.Core.dll",
                "LorlaTo.Core.Activation.dll",
                "LorlaTo.Core.Heatmaps.dll",
                "LorlaTo.Core.Scan.dll",
                "LorlaTo.Infrastructure.Activation.dll",
                "LorlaTo.Infrastructure.Analytics.dll",
                "LorlaTo.Infrastructure.Engine.dll",
                "LorlaTo.Infrastructure.IeDataParser.dll",
                "LorlaTo.Infrastructure.IperfServices.dll",
                "LorlaTo.Infrastructure.JsonServices.dll",
                "LorlaTo.Infrastructure.LegacyProjectFormat.dll",
                "LorlaTo.Infrastructure.Reporting.dll",
                "LorlaTo.Infrastructure.UniversalProjectFormat.dll",
                "LorlaTo.Infrastructure.WiFi.dll",
                "BaseFramework.dll",
                appname + ".exe",
                "BouncyCastle.Cryptography.dll",
                "Microsoft.Bcl.AsyncInterfaces.dll",
                "Microsoft.Extensions.DependencyInjection.Abstractions.dll",
                "Microsoft.Extensions.DependencyInjection.dll",
                "Microsoft.Extensions.Logging.Abstractions.dll",
                "Microsoft.Extensions.Logging.dll",
                "Microsoft.Extensions.Options.dll",
                "Microsoft.Extensions.Primitives.dll",
                "Microsoft.Web.WebView2.Core.dll",
                "Microsoft.Web.WebView2.WinForms.dll",
                "Microsoft.Web.WebView2.Wpf.dll",
                "Microsoft.WindowsAPICodePack.dll",
                "Microsoft.WindowsAPICodePack.Shell.dll",
                "MigraDoc.DocumentObjectModel.dll",
                "MigraDoc.Rendering-wpf.dll",
                "MigraDoc.RtfRendering-wpf.dll",
                "Newtonsoft.Json.dll",
                "pdfium_x64.dll",
                "pdfium_x86.dll",
                "PDFiumSharp.dll",
                "PdfSharp.BarCodes-wpf.dll",
                "PdfSharp.Charting-wpf.dll",
                "PdfSharp.Cryptography.dll",
                "PdfSharp.Quality-wpf.dll",
                "PdfSharp.Shared.dll",
                "PdfSharp.Snippets-wpf.dll",
                "PdfSharp.System.dll",
                "PdfSharp.WPFonts.dll",
                "PdfSharp-wpf.dll",
                "System.Buffers.dll",
                "System.Data.SQLite.dll",
                "System.Diagnostics.DiagnosticSource.dll",
                "System.Memory.dll",
                "System.Numerics.Vectors.dll",
                "System.Runtime.CompilerServices.Unsafe.dll",
                "System.Security.Cryptography.Pkcs.dll",
                "System.Threading.Tasks.Extensions.dll",
                "System.ValueTuple.dll",
                @"x64\Act.dll",
                @"x64\cygwin1.dll",
                @"x64\IeDataParser.dll",
                @"x64\iperf3.exe",
                @"x64\libSoftMeter.dll",
                @"x64\Predictive.Interop.dll",
                @"x64\SQLite.Interop.dll",
                @"x86\Act.dll",
                @"x86\cyggcc_s-1.dll",
                @"x86\cygwin1.dll",
                @"x86\IeDataParser.dll",
                @"x86\iperf3.exe",
                @"x86\libSoftMeter.dll",
                @"x86\Predictive.Interop.dll",
                @"x86\SQLite.Interop.dll",
                @"runtimes\win-arm64\native\WebView2Loader.dll",
                @"runtimes\win-x64\native\WebView2Loader.dll",
                @"runtimes\win-x86\native\WebView2Loader.dll",
                @"de\" + appname + ".resources.dll",
                @"en\" + appname + ".resources.dll",
                @"es\" + appname + ".resources.dll",
                @"fr\" + appname + ".resources.dll",
                @"it\" + appname + ".resources.dll",
                @"ja\" + appname + ".resources.dll",
                @"pt\" + appname + ".resources.dll",
                @"ru\" + appname + ".resources.dll"
            };
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Entries with subfolders such as x64\ or runtimes\win-x64\native\ are combined under
            // the base directory as well.
            foreach (var path in paths.Select(o => Path.Combine(baseDirectory, o)))
            {
                if (!this.CheckFileForDigitalSignature(path))
                {
                    this.m_Debug?.Log(ImportanceType.Info, "Digital signature verification failed at: " + path);
                    result = false;
                    // Only the first failing path is logged; the files after it are not checked.
                    break;
                }
            }
            // The completion message is logged only when no file failed.
            if (result)
            {
                this.m_Debug?.Log(ImportanceType.Info, "Digital signature verification complete.");
            }
            return result;
        }

        public bool CheckFileForDigitalSignature(string filepath)
        {
            if (filepath == null)
            {
                throw new ParameterException("filepath", filepath);
            }
            // Stays false if any step throws, so a missing, unreadable or unsigned file reports
            // false.
            var result = false;
            try
            {
                // CreateFromSignedFile reads the signer certificate from the file's Authenticode
                // signature. It does not confirm that the file is unchanged since signing, or that
                // the certificate chain is valid: IsFileSignatureValid does.
                var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(filepath));
                // Both conditions must hold, and && skips the thumbprint test when
                // IsFileSignatureValid is false. The thumbprint is compared ignoring case, so
                // upper- or lower-case hex text matches alike.
                result = LorlaTo.Core.Installation.UpdateManagement.IsFileSignatureValid(filepath) && certificate.Thumbprint.Equals("972e5722aaf5f58ca083360e9d11caef8b43c55e", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                // Logged at Debug level, while the caller logs the failing path at Info.
                this.m_Debug?.Log(ImportanceType.Debug, ex, "An error occurred while checking the digital signature of the specified file.");
            }
            return result;
        }

        #endregion
    }
}
