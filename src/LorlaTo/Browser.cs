/*
 * Opens http or https addresses in the system's default browser by passing the absolute URI to
 * Process.Start. The string overload parses its input into a Uri and delegates to the Uri
 * overload, so both share the same checks and logging.
 */
using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;

namespace LorlaTo {
    /// <summary>
    /// The component that allows to browse the specified Uri in the default browser.
    /// </summary>
    public class Browser {
        /// <summary>
        /// The class constructor.
        /// </summary>
        /// <param name="debug">The optional parameter. Debugger to record specific events in the log.</param>
        public Browser(IDebug debug = null) {
            // The debugger may be null. Every log call uses ?., so browsing still works without
            // logging.
            m_Debug = debug;
        }

        /// <summary>
        /// Opens the specified Uri in the default browser.
        /// </summary>
        /// <param name="uri">The Uri to be opened.</param>
        /// <returns>Returns true if the operation succeeds. Otherwise returns false.</returns>
        /// <exception cref="ParameterException">Thrown if the uri is null.</exception>
        /// <exception cref="FormatException">Thrown if the uri scheme is not HTTP nor HTTPs.</exception>
        public bool Browse(Uri uri) {
            if (uri == null) {
                throw new ParameterException("uri", uri);
            }

            if (!uri.Scheme.Equals("http") && !uri.Scheme.Equals("https")) {
                throw new FormatException("Invalid URI scheme.");
            }

            try {
                m_Debug?.Log(ImportanceType.Info, string.Format("Attempt to go to: {0}", uri));
                // Any exception from starting the process is logged as a warning and turned into a
                // false result.
                Process.Start(uri.AbsoluteUri);
                return true;
            } catch (Exception e) {
                m_Debug?.Log(ImportanceType.Warning, e, "Unable to open URI in the default browser.");
                return false;
            }
        }

        /// <summary>
        /// Opens the specified Uri, in string representation, in the default browser.
        /// </summary>
        /// <param name="uriString">The Uri, in string presentation, to be opened.</param>
        /// <returns>Returns true if the operation succeeds. Otherwise returns false.</returns>
        /// <exception cref="ParameterException">Thrown if the uri string is null.</exception>
        public bool Browse(string uriString) {
            if (uriString == null) {
                throw new ParameterException("uriString", uriString);
            }

            // A malformed or relative string makes the Uri constructor throw UriFormatException, a
            // FormatException, which is not caught here.
            var uri = new Uri(uriString);
            return Browse(uri);
        }

        private readonly IDebug m_Debug;
    }
}
