using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LorlaTo.Core;

namespace LorlaTo {
    /// <summary>
    /// The component that verifies digital signatures of LorlaTo files, where they are present.
    /// </summary>
    public class DsProtector {
        /// <summary>
        /// The class constructor.
        /// </summary>
        /// <param name="debug">The optional parameter.</param>
        public DsProtector(IDebug debug = null) {
            m_Debug = debug;
        }

        /// <summary>
        /// Verifies the digital signatures of the LorlaTo files in current working directory.
        /// </summary>
        /// <returns>Returns true if the verification did not detect any invalid signatures. Otherwise returns false.</returns>
        public bool CheckForDigitalSignatures() {
            const string LogTag = "DsProtector";
            var success = true;
            var filepaths = new[] {
                Path.GetFileName(Application.ExecutablePath),
                "LorlaTo.Core.Base.dll",
                "LorlaTo.Core.Data.dll",
                "LorlaTo.Core.Diagnostics.dll",
                "LorlaTo.Core.Policies.dll",
                "LorlaTo.Infrastructure.Format.PDF.dll",
                "LorlaTo.Infrastructure.Policies.Activator.dll",
                "LorlaTo.Infrastructure.WlanService.Native.dll",
                @"x86\Client.dll",
                @"x64\Client.dll",
                @"x86\SQLite.Interop.dll",
                @"x64\SQLite.Interop.dll"
            }.Select(o => Path.Combine(Environment.CurrentDirectory, o));
            m_Debug?.Log(ImportanceType.Information, string.Format("{0}: Begin verification of digital signature.", LogTag));
            foreach (var filepath in filepaths) {
                m_Debug?.Log(ImportanceType.Information, string.Format("{0}: Verifying file: {1}", LogTag, filepath));
                var ok = CheckForDigitalSignature(filepath);
                success &= ok;
                m_Debug?.Log(ImportanceType.Information, string.Format("{0}: Result: {1}.", LogTag, ok));
            }
            m_Debug?.Log(ImportanceType.Information, string.Format("{0}: Verification of digital signature is complete. Result: {1}.", LogTag, success));
            return success;
        }

        /// <summary>
        /// Verifies the digital signature of an file at specified path.
        /// </summary>
        /// <param name="filepath">The file path.</param>
        /// <returns>Returns true if the target file is validly signed, unchanged since signing, with the Peldatro thumbprint. Otherwise returns false.</returns>
        private bool CheckForDigitalSignature(string filepath) {
            const string LogTag = "DsProtector";
            const string ThumbprintPeldatroCodeSigning = "0ce8a20586e6680c6ac3f0e793d8e136ef7e1a98";
            try {
                X509Certificate2 cert = new X509Certificate2(X509Certificate.CreateFromSignedFile(filepath));
                var ok = cert.Thumbprint.Equals(ThumbprintPeldatroCodeSigning, StringComparison.OrdinalIgnoreCase);
                if (!ok) {
                    m_Debug?.Log(ImportanceType.Information, string.Format("{0}: The thumbprint doesn't match! The target file is digitally signed with a thumbprint of \"{1}\".", LogTag, cert.Thumbprint));
                }

                return ok && Core.Installation.UpdateManagement.IsFileSignatureValid(filepath);
            } catch (Exception e) {
                m_Debug?.Log(ImportanceType.Warning, e, string.Format("{0}: An error occurred while verifying the digital signature of the target file.", LogTag));
                return false;
            }
        }

        private readonly IDebug m_Debug;
    }
}
