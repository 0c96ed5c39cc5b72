using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;

namespace LorlaTo.Infrastructure.Activation
{
	/// <summary>
	/// This class contains external declarations of methods from ACT.DLL.
	/// </summary>
	static class Methods
	{
		/// <summary>
		/// File name of the library this class calls methods from.
		/// </summary>
		public const string DLL = "Act.DLL";

		/// <summary>
		/// Sets the logging level.
		/// </summary>
		/// <param name="level">Level of logging to be set.</param>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetLogLevel")]
		public static extern void SetLogLevel([In] int level);

		/// <summary>
		/// Gets internal log contents.
		/// </summary>
		/// <returns>String containing log contents.</returns>
		[HandleProcessCorruptedStateExceptions]
		[return: MarshalAs(UnmanagedType.LPStr)]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLogContents")]
		public static extern string GetLogContents();

		/// <summary>
		/// Allocates a new ACT context.
		/// </summary>
		/// <param name="oem">
		/// Whether an extended license should be activated without user interaction.
		/// </param>
		/// <param name="winProductId">Product ID of License Key version for Win without LorlaTo.</param>
		/// <param name="macProductId">Product ID of License Key version for Mac.</param>
		/// <param name="uniProductId">Product ID of License Key version for License Key version for Win and Mac with LorlaTo.</param>
		/// <param name="uniProductVersion">Product version with license key from the server that is valid for the software.</param>
		/// <param name="defaultKey">Default license key.</param>
		/// <param name="resetKey">Key to turn ACT into 'basic' mode.</param>
		/// <param name="actFilePath">Absolute path to activation file.</param>
		/// <param name="regKey">Absolute path to registry key.</param>
		/// <param name="regValue">Registry key value name.</param>
		/// <returns>Pointer to allocated new context.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Init")]
		public static extern IntPtr Init(
			[In] bool oem,
			[In] int winProductId,
			[In] int macProductId,
			[In] int uniProductId,
			[In] int uniProductVersion,
			[In] StringBuilder defaultKey,
			[In] StringBuilder resetKey,
			[In] StringBuilder actFilePath,
			[In] StringBuilder regKey,
			[In] StringBuilder regValue);

		/// <summary>
		/// Frees the specified ACT context allocated by Init.
		/// </summary>
		/// <param name="context">Pointer to context to be deallocated.</param>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Free")]
		public static extern void Free([In] IntPtr context);

		/// <summary>
		/// Installs the specified ACT environment.
		/// </summary>
		/// <param name="context">Pointer to context to install.</param>
		/// <returns>Whether installing was completed successfully.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Install")]
		public static extern bool Install([In] IntPtr context);

		/// <summary>
		/// Starts to activate the license installed on the local computer for the first time.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <returns>Whether the license was activated successfully.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Start")]
		public static extern bool Start([In] IntPtr context);

		/// <summary>
		/// Updates the license installed on the local computer.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <returns>Whether the license was activated successfully.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "UpdateStatus")]
		public static extern bool UpdateStatus([In] IntPtr context);

		/// <summary>
		/// Activates the license installed on the local computer using the specified key.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <param name="key">Key to be used to activate a license.</param>
		/// <returns>Error code.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ActivateKey")]
		public static extern int ActivateKey([In] IntPtr context, [In] StringBuilder key);

		/// <summary>
		/// Gets request for activating a new license installed on the local computer using the specified key.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <param name="key">Key to be used to activate a license.</param>
		/// <returns>Request string.</returns>
		[HandleProcessCorruptedStateExceptions]
		[return: MarshalAs(UnmanagedType.LPStr)]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetActivationRequest")]
		public static extern string GetActivationRequest([In] IntPtr context, [In] StringBuilder key);

		/// <summary>
		/// Activates the license installed on the local computer using the specified server response.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <param name="response">Response received from the server.</param>
		/// <param name="size">Byte length of the response.</param>
		/// <returns>Error code.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ActivateResponse")]
		public static extern int ActivateResponse([In] IntPtr context, [In] byte[] response, [In] int size);

		/// <summary>
		/// Gets the name of the installed license.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <returns>String containing license name.</returns>
		[HandleProcessCorruptedStateExceptions]
		[return: MarshalAs(UnmanagedType.LPStr)]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLicenseName")]
		public static extern string GetLicenseName([In] IntPtr context);

		/// <summary>
		/// Gets the status of the installed license.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <returns>Status code of the license.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLicenseStatus")]
		public static extern int GetLicenseStatus([In] IntPtr context);

		/// <summary>
		/// Gets the limit of used days for the installed license.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <returns>Limit in days.</returns>
		[HandleProcessCorruptedStateExceptions]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetDaysLimit")]
		public static extern int GetDaysLimit([In] IntPtr context);

		/// <summary>
		/// Gets the combined information about the activation of the license in JSON format.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <returns>String containing the activation information.</returns>
		[HandleProcessCorruptedStateExceptions]
		[return: MarshalAs(UnmanagedType.LPStr)]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetActInfoInJson")]
		public static extern string GetActInfoInJson([In] IntPtr context);

		/// <summary>
		/// Gets a key string embedded in the specified activation file.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <param name="filepath">Absolute path to an activation file.</param>
		/// <returns>String containing a key.</returns>
		[HandleProcessCorruptedStateExceptions]
		[return: MarshalAs(UnmanagedType.LPStr)]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetKeyFromFile")]
		public static extern string GetKeyFromFile([In] IntPtr context, [In] StringBuilder filepath);

		/// <summary>
		/// Gets information about the specified key.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <param name="key">Key to check.</param>
		/// <returns>String containing key information.</returns>
		[HandleProcessCorruptedStateExceptions]
		[return: MarshalAs(UnmanagedType.LPStr)]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetKeyInfo")]
		public static extern string GetKeyInfo([In] IntPtr context, [In] StringBuilder key);

		/// <summary>
		/// Gets information about the specified key in JSON format.
		/// </summary>
		/// <param name="context">Installed ACT context.</param>
		/// <param name="key">Key to check.</param>
		/// <returns>String containing key information.</returns>
		[HandleProcessCorruptedStateExceptions]
		[return: MarshalAs(UnmanagedType.LPStr)]
		[DllImport(Methods.DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetKeyInfoInJson")]
		public static extern string GetKeyInfoInJson([In] IntPtr context, [In] StringBuilder key);
	}
}
