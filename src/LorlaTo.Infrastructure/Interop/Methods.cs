using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;

namespace LorlaTo.Infrastructure.Interop
{
    internal static class Methods
    {
        /// <summary>
        ///     x64 visual studio wrapper
        /// </summary>
        internal static class X64
        {
            /// <summary>
            /// Path relative to the process's DLL search, usually the application folder, so
            /// x64\Client.dll must ship beside the executable. Loading it into a 32-bit process
            /// fails with BadImageFormatException on the first call. The library is loaded on the
            /// first call, not when the class is touched, so nothing fails until a method is
            /// actually invoked.
            /// </summary>
            private const string PATH = @"x64\Client.dll";

            /// <summary>
            ///     Inits the dll
            /// </summary>
            /// <param name="dirname">required parameter to init.</param>
            /// <param name="filename">filename parameter is used for file configuration.</param>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            public static extern void Init([In] StringBuilder dirname, [In] StringBuilder filename);

            /// <summary>
            ///     Disposes the dll.
            /// </summary>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            public static extern void Dispose();

            /// <summary>
            ///     Activates current machine.
            /// </summary>
            /// <returns>string object, which is either trial or request to activate</returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string ActivateLicense();

            /// <summary>
            ///     Activates current machine with license key4
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>
            ///     license json, which can be saved for persistance storage
            /// </returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string ActivateLicenseByKey([In] StringBuilder key);

            /// <summary>
            ///     Gets the request for license key.
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>
            ///     request string, which should be in valid persistance format.
            /// </returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string GetRequestForKey([In] StringBuilder key);

            /// <summary>
            ///     Activates the license by response.
            /// </summary>
            /// <param name="response">The response.</param>
            /// <param name="size">The size.</param>
            /// <returns>
            ///     license json, which can be saved for persistance storage
            /// </returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string ActivateLicenseByResponse([In] byte[] response, [In] int size);

            /// <summary>
            ///     Pops all logs contents.
            /// </summary>
            /// <returns>list of logs as plain text</returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string PopLogContents();
        }

        /// <summary>
        ///     x86 visual studio wrapper
        /// </summary>
        internal static class X86
        {
            /// <summary>
            /// Same contract as X64, loaded from x86\Client.dll for 32-bit processes. Loading it
            /// into a 64-bit process fails with BadImageFormatException.
            /// </summary>
            private const string PATH = @"x86\Client.dll";

            /// <summary>
            ///     Inits the dll
            /// </summary>
            /// <param name="dirname">required parameter to init.</param>
            /// <param name="filename">filename parameter is used for file configuration.</param>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            public static extern void Init([In] StringBuilder dirname, [In] StringBuilder filename);

            /// <summary>
            ///     Disposes the dll.
            /// </summary>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            public static extern void Dispose();

            /// <summary>
            ///     Activates current machine.
            /// </summary>
            /// <returns>string object, which is either trial or request to activate</returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string ActivateLicense();

            /// <summary>
            ///     Activates current machine with license key4
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>
            ///     license json, which can be saved for persistance storage
            /// </returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string ActivateLicenseByKey([In] StringBuilder key);

            /// <summary>
            ///     Gets the request for license key.
            /// </summary>
            /// <param name="key">The key.</param>
            /// <returns>
            ///     request string, which should be in valid persistance format.
            /// </returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string GetRequestForKey([In] StringBuilder key);

            /// <summary>
            ///     Activates the license by response.
            /// </summary>
            /// <param name="response">The response.</param>
            /// <param name="size">The size.</param>
            /// <returns>
            ///     license json, which can be saved for persistance storage
            /// </returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string ActivateLicenseByResponse([In] byte[] response, [In] int size);

            /// <summary>
            ///     Pops all logs contents.
            /// </summary>
            /// <returns>list of logs as plain text</returns>
            [DllImport(PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            [HandleProcessCorruptedStateExceptions]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern string PopLogContents();
        }
    }
}
