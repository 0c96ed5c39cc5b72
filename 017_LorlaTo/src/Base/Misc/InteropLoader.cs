using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using BaseFramework.Exceptions;

namespace LorlaTo.Base.Misc
{
    /// <summary>
    /// Load unmanaged assembly outside of AppDomain.
    /// Needed when you want to extend current domain with some legacy (COM or other) DLLs.
    /// </summary>
    /// <seealso cref="Exception"/>
    /// <seealso cref="Win32Exception"/>
    public static class InteropLoader
    {
        [DllImport("kernel32.dll", SetLastError = true)]
#pragma warning disable IDE1006
        private static extern IntPtr LoadLibrary(string name);
#pragma warning restore IDE1006

        [DllImport("kernel32.dll", SetLastError = true)]
#pragma warning disable IDE1006
        private static extern bool FreeLibrary(IntPtr ptr);
#pragma warning restore IDE1006

        /// <summary>
        /// Maps a normalized file name to its module handle and load count. This static state is
        /// not synchronized.
        /// </summary>
        private static readonly Dictionary<string, (IntPtr IntPtr, int Count)> s_IntPtrs = new Dictionary<string, (IntPtr, int)>();

        /// <summary>
        /// Load COM or other DLL assembly.
        /// </summary>
        /// <param name="name"> Assembly name.</param>
        /// <exception cref="ParameterException"> Assembly name is null.</exception>
        /// <exception cref="Win32Exception" />
        /// <seealso cref="Exception"/>
        /// <seealso cref="Win32Exception"/>
        public static void Load(string name)
        {
            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            // Off Windows (Mono) nothing is preloaded: Mono resolves each DllImport itself, by the
            // dllmap lines of the assembly's config.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }

            // Names are normalized to end in ".DLL", so "foo" and "foo.dll" share an entry. The
            // dictionary key itself stays case-sensitive.
            if (!name.ToUpper().EndsWith(".DLL"))
            {
                name = name + ".DLL";
            }

            // A library already loaded only has its count raised, and LoadLibrary is not called
            // again.
            if (s_IntPtrs.ContainsKey(name))
            {
                (IntPtr IntPtr, int Count) entry = s_IntPtrs[name];
                IntPtr handle = entry.IntPtr;
                int count = entry.Count;
                s_IntPtrs[name] = (handle, count + 1);

                return;
            }

            // The library is loaded from an "x64" or "x86" subfolder chosen by the process
            // bitness. A relative path resolves against the search order, which includes the
            // current directory.
            string fileName = Path.Combine($"x{(Environment.Is64BitProcess ? "64" : "86")}", name);
            IntPtr result = LoadLibrary(fileName);

            if (result != IntPtr.Zero)
            {
                s_IntPtrs.Add(name, (result, 1));
                return;
            }

            // The error must be read right after the failed call, before any other native call can
            // overwrite it.
            int errorCode = Marshal.GetLastWin32Error();
            throw new Win32Exception(errorCode, $@"Load library failed: errno = {errorCode} :: filepath = ""{fileName}"" :: current directory = ""{Environment.CurrentDirectory}"" :: is 64 bit os = {Environment.Is64BitOperatingSystem}.");
        }

        /// <summary>
        /// Unload COM or other DLL assembly.
        /// </summary>
        /// <param name="name">Assembly name.</param>
        /// <exception cref="ParameterException"> Assembly name is null.</exception>
        /// <exception cref="Win32Exception" />
        /// <seealso cref="Exception"/>
        /// <seealso cref="Win32Exception"/>
        public static bool Unload(string name)
        {
            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return false;
            }

            if (!name.ToUpper().EndsWith(".DLL"))
            {
                name = name + ".DLL";
            }

            // Unload returns false for a name that was never loaded through Load.
            if (s_IntPtrs.TryGetValue(name, out (IntPtr IntPtr, int Count) entry))
            {
                IntPtr handle = entry.IntPtr;
                int count = entry.Count;

                // FreeLibrary is called only when the last reference is released. If it fails, the
                // entry stays in the map with count 1.
                if (1 == count)
                {
                    if (FreeLibrary(handle))
                    {
                        s_IntPtrs.Remove(name);
                        return true;
                    }

                    int errorCode = Marshal.GetLastWin32Error();
                    throw new Win32Exception(errorCode, $@"Unable to free library with name ""{name}"" (code: {errorCode}).");
                }

                s_IntPtrs[name] = (handle, count - 1);
                return true;
            }

            return false;
        }
    }
}
