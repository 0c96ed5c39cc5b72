/*
 * Wraps the native Windows WLAN API functions as static methods that take a client handle and turn
 * every non-zero return code into a Win32Exception. A caller opens a handle, may register one
 * notification handler for it, uses it to query interfaces, networks, BSS entries and profiles or
 * to start scans and connections, and finally closes it. Every list or buffer the API allocates is
 * copied into managed values and released with WlanFreeMemory in a finally block, so the returned
 * arrays and strings stay usable after the native memory is gone. Scans and connections only start
 * here; their outcome arrives through the registered notification handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

using LorlaTo.WLAN.Auxiliary;

namespace LorlaTo.WLAN.Zeroconf
{
    /// <summary>
    /// Calls of the native WLAN API (wlanapi.dll). Every failure is thrown as a
    /// <see cref="Win32Exception"/> carrying the native error code.
    /// </summary>
    internal static class Wlan
    {
        private const string DLL = "wlanapi.dll";

        /// <summary>
        /// The callbacks handed to native code, by client handle, so they stay reachable until the
        /// handle is closed.
        /// </summary>
        private static readonly Dictionary<IntPtr, WlanNotificationCallback> m_Callbacks = new Dictionary<IntPtr, WlanNotificationCallback>();

        #region Native

        /// <summary>
        /// Every import except WlanFreeMemory returns a Win32 error code, zero on success, which
        /// the public methods pass to Check.
        /// </summary>
        [DllImport(DLL)]
        private static extern int WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle);

        [DllImport(DLL)]
        private static extern int WlanCloseHandle(IntPtr clientHandle, IntPtr reserved);

        [DllImport(DLL)]
        private static extern void WlanFreeMemory(IntPtr memory);

        /// <summary>
        /// The callback delegate is marshalled as a function pointer, so the managed delegate must
        /// stay reachable for as long as native code may call it; m_Callbacks holds it for that
        /// purpose.
        /// </summary>
        [DllImport(DLL)]
        private static extern int WlanRegisterNotification(IntPtr clientHandle, WlanNotificationSource notifSource, bool ignoreDuplicate, WlanNotificationCallback callback, IntPtr context, IntPtr reserved, out WlanNotificationSource prevNotifSource);

        [DllImport(DLL)]
        private static extern int WlanEnumInterfaces(IntPtr clientHandle, IntPtr reserved, out IntPtr interfaceList);

        [DllImport(DLL)]
        private static extern int WlanQueryInterface(IntPtr clientHandle, [In] ref Guid interfaceGuid, WlanInterfaceOpCode opCode, IntPtr reserved, out int dataSize, out IntPtr data, out int opcodeValueType);

        [DllImport(DLL)]
        private static extern int WlanScan(IntPtr clientHandle, [In] ref Guid interfaceGuid, IntPtr dot11Ssid, IntPtr ieData, IntPtr reserved);

        [DllImport(DLL)]
        private static extern int WlanGetNetworkBssList(IntPtr clientHandle, [In] ref Guid interfaceGuid, IntPtr dot11Ssid, Dot11BssType bssType, bool securityEnabled, IntPtr reserved, out IntPtr bssList);

        [DllImport(DLL)]
        private static extern int WlanGetAvailableNetworkList(IntPtr clientHandle, [In] ref Guid interfaceGuid, WlanGetAvailableNetworksFlags flags, IntPtr reserved, out IntPtr availableNetworkList);

        [DllImport(DLL)]
        private static extern int WlanGetProfileList(IntPtr clientHandle, [In] ref Guid interfaceGuid, IntPtr reserved, out IntPtr profileList);

        /// <summary>
        /// CharSet.Unicode marshals the profile name and the XML as UTF-16 wide strings.
        /// </summary>
        [DllImport(DLL, CharSet = CharSet.Unicode)]
        private static extern int WlanGetProfile(IntPtr clientHandle, [In] ref Guid interfaceGuid, string profileName, IntPtr reserved, out IntPtr profileXml, IntPtr flags, IntPtr grantedAccess);

        [DllImport(DLL, CharSet = CharSet.Unicode)]
        private static extern int WlanSetProfile(IntPtr clientHandle, [In] ref Guid interfaceGuid, uint flags, string profileXml, string allUserProfileSecurity, bool overwrite, IntPtr reserved, out uint reasonCode);

        [DllImport(DLL)]
        private static extern int WlanConnect(IntPtr clientHandle, [In] ref Guid interfaceGuid, [In] ref WlanConnectionParameters parameters, IntPtr reserved);

        [DllImport(DLL)]
        private static extern int WlanDisconnect(IntPtr clientHandle, [In] ref Guid interfaceGuid, IntPtr reserved);

        #endregion

        /// <summary>
        /// Any non-zero code becomes a Win32Exception whose message is the system error text for
        /// that code.
        /// </summary>
        private static void Check(int code)
        {
            if (code != 0)
            {
                throw new Win32Exception(code);
            }
        }

        /// <summary>
        /// Reads the items of a native WLAN_*_LIST whose items follow a header of two DWORDs, and
        /// frees the list.
        /// </summary>
        private static T[] ReadList<T>(IntPtr list)
        {
            try
            {
                // Example: with a count of 3 and a 32-byte T, items are read at offsets 8, 40 and
                // 72.
                var count = Marshal.ReadInt32(list);
                var items = new T[count];
                for (var i = 0; i < count; i++)
                {
                    // PtrToStructure copies each item into a managed value, so the array outlives
                    // the freed native list.
                    items[i] = Marshal.PtrToStructure<T>(list + 8 + i * Marshal.SizeOf<T>());
                }
                return items;
            }
            finally
            {
                // The list is freed even when reading throws, so the pointer must not be used
                // after ReadList returns.
                WlanFreeMemory(list);
            }
        }

        public static IntPtr OpenHandle(WlanApiVersion version)
        {
            // The negotiated version is discarded; only the handle is returned, and the caller
            // owns it until CloseHandle.
            Check(WlanOpenHandle((uint)version, IntPtr.Zero, out _, out var handle));
            return handle;
        }

        public static void CloseHandle(IntPtr handle)
        {
            try
            {
                Check(WlanCloseHandle(handle, IntPtr.Zero));
            }
            finally
            {
                // The stored callback is dropped even if closing fails, so the dictionary never
                // keeps a delegate for a handle the caller has given up.
                lock (m_Callbacks)
                {
                    m_Callbacks.Remove(handle);
                }
            }
        }

        /// <summary>
        /// The handler's data is a <see cref="WlanConnectionNotification"/> for the ACM connection
        /// codes, null otherwise.
        /// </summary>
        public static void RegisterNotification(IntPtr handle, WlanNotificationSource source, WlanNotificationHandler handler)
        {
            WlanNotificationCallback callback = (ref WlanNotification data, IntPtr context) =>
            {
                object arg = null;
                // Only ACM notifications that carry a data block are decoded; everything else,
                // scan completions included, reaches the handler with a null argument.
                if (data.Source == WlanNotificationSource.Acm && data.Data != IntPtr.Zero)
                {
                    switch ((WlanNotificationCodeAcm)data.Code)
                    {
                        case WlanNotificationCodeAcm.ConnectionStart:
                        case WlanNotificationCodeAcm.ConnectionComplete:
                        case WlanNotificationCodeAcm.ConnectionAttemptFail:
                        case WlanNotificationCodeAcm.Disconnecting:
                        case WlanNotificationCodeAcm.Disconnected:
                            // The connection notification is copied out of the native block during
                            // the callback, so the handler never touches native memory.
                            arg = Marshal.PtrToStructure<WlanConnectionNotification>(data.Data);
                            break;
                    }
                }
                // The handler runs inside the native callback, on whatever thread makes that call.
                handler(data.InterfaceGuid, data.Source, data.Code, arg);
            };

            // ignoreDuplicate false asks for repeated notifications as well; the previous
            // notification source set is discarded.
            Check(WlanRegisterNotification(handle, source, false, callback, IntPtr.Zero, IntPtr.Zero, out _));
            lock (m_Callbacks)
            {
                // Stored only after registration succeeds; a second registration on the same
                // handle replaces the kept delegate.
                m_Callbacks[handle] = callback;
            }
        }

        public static WlanInterfaceInfo[] EnumInterfaces(IntPtr handle)
        {
            Check(WlanEnumInterfaces(handle, IntPtr.Zero, out var list));
            return ReadList<WlanInterfaceInfo>(list);
        }

        /// <summary>
        /// Returns a <see cref="WlanInterfaceState"/>, a <see cref="WlanConnectionAttributes"/>, a
        /// <see cref="Dot11BssType"/> or, for other codes, the int value.
        /// </summary>
        public static object QueryInterface(IntPtr handle, Guid guid, WlanInterfaceOpCode opCode)
        {
            // The data size and value type are not used; the opcode alone decides how the buffer
            // is read.
            Check(WlanQueryInterface(handle, ref guid, opCode, IntPtr.Zero, out _, out var data, out _));
            try
            {
                switch (opCode)
                {
                    case WlanInterfaceOpCode.InterfaceState:
                        return (WlanInterfaceState)Marshal.ReadInt32(data);
                    case WlanInterfaceOpCode.BssType:
                        return (Dot11BssType)Marshal.ReadInt32(data);
                    case WlanInterfaceOpCode.CurrentConnection:
                        return Marshal.PtrToStructure<WlanConnectionAttributes>(data);
                    default:
                        return Marshal.ReadInt32(data);
                }
            }
            finally
            {
                WlanFreeMemory(data);
            }
        }

        /// <summary>
        /// Starts a scan; its end comes as the ACM ScanComplete or ScanFail notification.
        /// </summary>
        public static void Scan(IntPtr handle, Guid guid)
        {
            Check(WlanScan(handle, ref guid, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));
        }

        public static WlanBssEntryExtended[] GetNetworkBssList(IntPtr handle, Guid guid)
        {
            // A null SSID with Dot11BssType.Any asks for the entries of all networks and all BSS
            // types.
            Check(WlanGetNetworkBssList(handle, ref guid, IntPtr.Zero, Dot11BssType.Any, false, IntPtr.Zero, out var list));
            try
            {
                // WLAN_BSS_LIST: total size, count, then the entries.
                var count = Marshal.ReadInt32(list, 4);
                var entries = new WlanBssEntryExtended[count];
                for (var i = 0; i < count; i++)
                {
                    // Example: entry 2 starts at list + 8 + 2 × the entry size; its information
                    // elements begin IeOffset bytes past that start and are IeSize bytes long.
                    var address = list + 8 + i * Marshal.SizeOf<WlanBssEntry>();
                    var entry = Marshal.PtrToStructure<WlanBssEntry>(address);
                    var ieData = new byte[entry.IeSize];
                    // The IE bytes are copied before the finally frees the list, because they live
                    // inside the same native block.
                    Marshal.Copy(address + (int)entry.IeOffset, ieData, 0, ieData.Length);
                    entries[i] = new WlanBssEntryExtended(entry, ieData);
                }
                return entries;
            }
            finally
            {
                WlanFreeMemory(list);
            }
        }

        public static WlanAvailableNetwork[] GetAvailableNetworkList(IntPtr handle, Guid guid, WlanGetAvailableNetworksFlags flags)
        {
            Check(WlanGetAvailableNetworkList(handle, ref guid, flags, IntPtr.Zero, out var list));
            return ReadList<WlanAvailableNetwork>(list);
        }

        public static WlanProfileInfo[] GetProfileList(IntPtr handle, Guid guid)
        {
            Check(WlanGetProfileList(handle, ref guid, IntPtr.Zero, out var list));
            return ReadList<WlanProfileInfo>(list);
        }

        /// <summary>
        /// Returns the profile as an XML document.
        /// </summary>
        public static string GetProfile(IntPtr handle, Guid guid, string profile)
        {
            Check(WlanGetProfile(handle, ref guid, profile, IntPtr.Zero, out var xml, IntPtr.Zero, IntPtr.Zero));
            try
            {
                return Marshal.PtrToStringUni(xml);
            }
            finally
            {
                WlanFreeMemory(xml);
            }
        }

        public static void SetProfile(IntPtr handle, Guid guid, string profileXml, bool overwrite)
        {
            // Flags 0 and a null security string leave the API defaults in place; the reason code
            // is discarded, so only the return code can raise an error.
            Check(WlanSetProfile(handle, ref guid, 0, profileXml, null, overwrite, IntPtr.Zero, out _));
        }

        /// <summary>
        /// Starts connecting with a stored profile; the end comes as the ACM ConnectionComplete or
        /// ConnectionAttemptFail notification.
        /// </summary>
        public static void ConnectByProfile(IntPtr handle, Guid guid, string profile)
        {
            // Profile mode connects on an infrastructure network using the stored profile's name.
            var parameters = new WlanConnectionParameters { Mode = WlanConnectionMode.Profile, Profile = profile, BssType = Dot11BssType.Infrastructure };
            Check(WlanConnect(handle, ref guid, ref parameters, IntPtr.Zero));
        }

        /// <summary>
        /// Starts connecting to an open network by its SSID, without a stored profile.
        /// </summary>
        public static void ConnectBySsid(IntPtr handle, Guid guid, string ssid)
        {
            var dot11Ssid = new Dot11Ssid { Value = ssid };
            // WLAN_CONNECTION_PARAMETERS takes the SSID by pointer, so the Dot11Ssid is copied
            // into unmanaged memory for the call.
            var pointer = Marshal.AllocHGlobal(Marshal.SizeOf<Dot11Ssid>());
            try
            {
                // false: the block is freshly allocated and holds no earlier structure that would
                // need releasing.
                Marshal.StructureToPtr(dot11Ssid, pointer, false);
                var parameters = new WlanConnectionParameters { Mode = WlanConnectionMode.DiscoveryUnsecure, Ssid = pointer, BssType = Dot11BssType.Infrastructure };
                Check(WlanConnect(handle, ref guid, ref parameters, IntPtr.Zero));
            }
            finally
            {
                // Freed once WlanConnect returns, whether or not it failed.
                Marshal.FreeHGlobal(pointer);
            }
        }

        public static void Disconnect(IntPtr handle, Guid guid)
        {
            Check(WlanDisconnect(handle, ref guid, IntPtr.Zero));
        }
    }
}
