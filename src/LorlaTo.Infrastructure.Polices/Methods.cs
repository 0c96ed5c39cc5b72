/*
 * Declares the native entry points of the library named by DLL, all with the Cdecl calling
 * convention and ANSI marshalling, so text crosses as single-byte null-terminated strings. String
 * parameters are StringBuilders marked [In], so data flows only into native code. Text results are
 * marshalled back from an LPStr. Where the runtime honors HandleProcessCorruptedStateExceptions,
 * access violations inside native code surface as exceptions that the wrapper's catch blocks can
 * handle.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace LorlaTo.Infrastructure.Polices
{
    internal static class Methods
    {
        /// <summary>
        /// The same constant feeds DllImport and the wrapper's InteropLoader calls, so the loaded
        /// library and the imported library share one name.
        /// </summary>
        public const string DLL = "Act.DLL";

        [DllImport(DLL, EntryPoint = "Init", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static extern void Init([In] StringBuilder dirname, [In] StringBuilder filename);

        [DllImport(DLL, EntryPoint = "Dispose", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static extern void Dispose();

        [DllImport(DLL, EntryPoint = "ActivateLicense", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string ActivateLicense();

        [DllImport(DLL, EntryPoint = "ActivateLicenseByKey", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string ActivateLicenseByKey([In] StringBuilder key);

        [DllImport(DLL, EntryPoint = "GetRequestForKey", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string GetRequestForKey([In] StringBuilder key);

        [DllImport(DLL, EntryPoint = "ActivateLicenseByResponse", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string ActivateLicenseByResponse([In] byte[] response, [In] int size);

        [DllImport(DLL, EntryPoint = "CheckForKeyInformation", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string CheckForKeyInformation([In] StringBuilder key);

        [DllImport(DLL, EntryPoint = "GetKeyFromActFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string GetKeyFromActFile([In] StringBuilder filepath);

        [DllImport(DLL, EntryPoint = "PopLogContents", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string PopLogContents();
    }
}
