/*
 * Releases mouse capture, then sends a fixed window message to the form's handle; DragMove throws
 * ParameterException for a null form.
 */
using System;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Dialogs
{
	public static class FormHelper
	{
#region Public static methods...
		public static void DragMove(Form form) 
		{
			if (form == null)
				throw new ParameterException("form", form);

			NativeMethods.ReleaseCapture();
			NativeMethods.SendMessage(form.Handle, 161, (IntPtr)2, IntPtr.Zero);
		}	
#endregion
	}
}
