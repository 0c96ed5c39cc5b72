/*
 * Declares the cdecl entry points of the native parser. The client loads the module explicitly,
 * calls SetLogLevel once, then calls ParseToJson for each parse and GetLogContents after it to
 * read the library's log.
 */
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LorlaTo.Infrastructure.IeDataParser
{
    /// <summary>
    /// This is a set of unmanaged methods that declared in IeDataParser.DLL
    /// </summary>
    static class Methods
    {
        #region Public Constants

        /// <summary>
        /// Shared by the DllImport attributes and by the explicit load and unload calls, so both
        /// refer to the same module.
        /// </summary>
        public const string DLL = "IeDataParser.DLL";

        #endregion

        #region Public Methods

        #region Unmanaged Functions

        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [HandleProcessCorruptedStateExceptions]
        public static extern void SetLogLevel([In] int level);

        /// <summary>
        /// The ANSI string result is copied by the marshaller into a managed string.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string GetLogContents();

        /// <summary>
        /// Arrays are passed as raw pointers, so each length is passed alongside its array.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string ParseToJson([In] byte[] ieData, int ieDataLen, [In] byte[] bssid, int bssidLen, int freqMHz);

        #endregion

        #endregion
    }
}
