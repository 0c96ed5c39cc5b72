/*
 * Declares P/Invoke entry points into the 64-bit native activation library, all using the cdecl
 * convention and ANSI strings. The string results are copied from the returned native char pointer
 * into a managed String through LPStr marshaling. The nested class matches the X86 class signature
 * for signature, and only the library name differs.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace LorlaTo.Core.Activation.Interop
{
    /// <summary>
    /// A class containing methods to work with license activation unmanaged code.
    /// </summary>
    internal static partial class Methods
    {

        #region X64

        internal static class X64
        {
            /// <summary>
            /// A bare file name, so Windows finds it through the normal DLL search order, and
            /// binding happens on the first call into this class, not when the type loads.
            /// </summary>
            private const String PATH = "Lib64.dll";

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public static extern void Init();

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public static extern void Dispose();

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String ActivateLicense();

            /// <summary>
            /// The [In] StringBuilder reaches native code as a null-terminated ANSI buffer, and
            /// native changes to it are not copied back.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String ActivateLicenseByKey([In]StringBuilder key);

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String GetRequestForKey([In]StringBuilder key);

            /// <summary>
            /// The array arrives as a bare pointer, so its length travels in size; a 512-byte
            /// response is passed with size 512.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String ActivateLicenseByResponse([In]Byte[] response, [In]Int32 size);

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String PopLogContents();
        }
        #endregion
    }
}
