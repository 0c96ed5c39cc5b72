/*
 * Declares the 32-bit counterparts of the activation entry points, bound to a separate native
 * library. Signatures, the cdecl calling convention and the ANSI marshaling match the X64 class
 * exactly. A change to one import has to be made in both classes to keep them interchangeable.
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
        #region X86

        internal static class X86
        {
            /// <summary>
            /// This is the only difference from the X64 declarations. The file is looked up through
            /// the standard DLL search path on the first call, so a missing library surfaces at
            /// that point as DllNotFoundException.
            /// </summary>
            private const String PATH = "Lib86.dll";

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public static extern void Init();

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public static extern void Dispose();

            /// <summary>
            /// The returned char pointer is read as ANSI text up to its null terminator and turned
            /// into a managed String.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String ActivateLicense();

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String ActivateLicenseByKey([In]StringBuilder key);

            [HandleProcessCorruptedStateExceptions]
            [DllImport(PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            [return: MarshalAs(UnmanagedType.LPStr)]
            public static extern String GetRequestForKey([In]StringBuilder key);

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
