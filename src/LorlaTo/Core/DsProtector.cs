/*
 * Verifies that a fixed list of application, library, native and resource files beside the
 * executable each carry an Authenticode signature from one expected signer.
 * CheckFilesForDigitalSignature turns each relative name into a full path under the application
 * base directory and hands it to CheckFileForDigitalSignature, stopping at the first file that
 * fails. The per-file check never lets an error escape except for a null path; every other
 * exception becomes a false result. The optional debug logger is the only state the two methods
 * share, and they can be called in any order.
 */
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace LorlaTo.Core
{ 
    /// <summary>
    /// Provides methods that help protect application from modifying, renaming or removing by unknown user.
    /// </summary>
    public sealed class DsProtector
    {
        /// <summary>
        /// May be null; every log call uses ?. so a missing logger silences logging without
        /// changing any result.
        /// </summary>
        private readonly IDebug m_Debug;

        /// <summary>
        /// Initializes a new instance of the <see cref="DsProtector"/> class.
        /// </summary>
        /// <param name="debug"><inheritdoc cref="DsProtector(IDebug)" path="/param[@name='debug']"/></param>
        public DsProtector(IDebug debug = null)
        {
            m_Debug = debug;
        }

        /// <summary>
        /// Checks application core files for specific Digital Signature.
        /// </summary>
        /// <returns><see langword="true"/> if check completed successfully, otherwise <see langword="false"/>.</returns>
        public bool CheckFilesForDigitalSignature()
        {
            // Starts true so the method reports success unless the loop finds a failing file.
            var successfull = true;
            // Each name is combined with AppDomain.CurrentDomain.BaseDirectory, so files are
            // looked up in the folder the application was loaded from rather than the working
            // directory; for example "x64\\Act.dll" becomes BaseDirectory plus x64\Act.dll. The
            // Select is lazy, so paths are built one at a time as the loop runs. Any file added to
            // this list must be signed by the same signer, or the whole check fails.
            var filepathes = new string[]
            {
                "BaseFramework.Core.dll",
                "LorlaTo.Core.Base.dll",
                "LorlaTo.Core.Inspector.dll",
                "LorlaTo.Core.Predictive.dll",
                "LorlaTo.Core.Survey.dll",
                "LorlaTo.Infrastructure.Activation.dll",
                "LorlaTo.Infrastructure.Analytics.dll",
                "LorlaTo.Infrastructure.Engine.dll",
                "LorlaTo.Infrastructure.IeDataParser.dll",
                "LorlaTo.Infrastructure.IperfServices.dll",
                "LorlaTo.Infrastructure.JsonServices.dll",
                "LorlaTo.Infrastructure.LegacyProjectFormat.dll",
                "LorlaTo.Infrastructure.UniversalProjectFormat.dll",
                "LorlaTo.Infrastructure.WiFi.dll",
                "BaseFramework.dll",
                "LorlaTo.Base.dll",
                "LorlaTo.Inspector.dll",
                "LorlaTo.Predictive.dll",
                "LorlaTo.Survey.dll",
                "LorlaTo.exe",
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
                "PdfSharp.Charting-wpf.dll",
                "PdfSharp.Quality-wpf.dll",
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
                "System.Threading.Tasks.Extensions.dll",
                "System.ValueTuple.dll",
                "x64\\Act.dll",
                "x64\\cygwin1.dll",
                "x64\\IeDataParser.dll",
                "x64\\iperf3.exe",
                "x64\\libSoftMeter.dll",
                "x64\\Predictive.Interop.dll",
                "x64\\SQLite.Interop.dll",
                "x86\\Act.dll",
                "x86\\cyggcc_s-1.dll",
                "x86\\cygwin1.dll",
                "x86\\IeDataParser.dll",
                "x86\\iperf3.exe",
                "x86\\libSoftMeter.dll",
                "x86\\Predictive.Interop.dll",
                "x86\\SQLite.Interop.dll",
                "runtimes\\win-arm64\\native\\WebView2Loader.dll",
                "runtimes\\win-x64\\native\\WebView2Loader.dll",
                "runtimes\\win-x86\\native\\WebView2Loader.dll",
                "de\\MigraDoc.DocumentObjectModel.resources.dll",
                "de\\MigraDoc.Rendering-wpf.resources.dll",
                "de\\MigraDoc.RtfRendering-wpf.resources.dll",
                "de\\LorlaTo.Base.resources.dll",
                "de\\PdfSharp.Charting-wpf.resources.dll",
                "de\\PdfSharp-wpf.resources.dll",
                "en\\LorlaTo.Base.resources.dll",
                "es\\LorlaTo.Base.resources.dll",
                "fr\\LorlaTo.Base.resources.dll",
                "it\\LorlaTo.Base.resources.dll",
                "ja\\LorlaTo.Base.resources.dll",
                "pt\\LorlaTo.Base.resources.dll",
                "ru\\LorlaTo.Base.resources.dll",
            }.Select(o => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, o));

            // Files are checked in list order, so the first failing entry decides which path is
            // logged.
            foreach (var filepath in filepathes)
                if (!CheckFileForDigitalSignature(filepath))
                {
                    // Logged after the per-file warning, so one bad file produces a warning and
                    // then this error naming its path.
                    m_Debug?.Log(ImportanceType.Error,
                        $"Digital signature verification failed at: {filepath}");

                    successfull = false;
                    // Stops at the first failure; later files are not checked and are not
                    // reported.
                    break;
                }

            // The completion message is written only when every listed file passed.
            if (successfull)
                m_Debug?.Log(ImportanceType.Info,
                    $"Digital signature verification complete.");

            return successfull;
        }

        /// <summary>
        /// Checks file for specific Digital Signature.
        /// </summary>
        /// <param name="filepath"><inheritdoc cref="CheckFileForDigitalSignature(string)" path="/param[@name='filepath']"/></param>
        /// <returns><see langword="true"/> if check completed successfully, otherwise <see langword="false"/>.</returns>
        /// <exception cref="ParameterException" />
        public bool CheckFileForDigitalSignature(string filepath)
        {
            // A null path is rejected before the try block so it surfaces as a ParameterException
            // instead of being swallowed into a logged warning and a false result.
            if (filepath is null) throw new ParameterException(nameof(filepath), filepath);

            // Stays false unless the full test below completes, so any exception leaves the file
            // marked as failed.
            var success = false;
            try
            {
                // CreateFromSignedFile reads the signer's certificate from the file's embedded
                // signature; a missing or unsigned file makes it throw, which lands in the catch
                // below.
                X509Certificate certificate = X509Certificate.CreateFromSignedFile(filepath);
                // Wrapped in X509Certificate2 to read the Thumbprint property used in the
                // comparison.
                var cert = new X509Certificate2(certificate);
                // The file passes only if its signature is valid (the file is unchanged since
                // signing and the chain is trusted) and its signer's thumbprint matches this fixed
                // value, compared without regard to case. A renewed signing certificate will
                // change the thumbprint and fail every file.
                success = Installation.UpdateManagement.IsFileSignatureValid(filepath) && cert.Thumbprint.Equals("972e5722aaf5f58ca083360e9d11caef8b43c55e", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                // Only a warning here; the caller decides whether the false result is an error and
                // logs it.
                m_Debug?.Log(ImportanceType.Warning, ex,
                    "An error occurred while checking the digital signature of the specified file.");
            }
            // True only when the signature test and the thumbprint match both succeeded without an
            // exception.
            return success;
        }
    }
}
