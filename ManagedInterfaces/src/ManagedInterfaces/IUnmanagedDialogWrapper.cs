/*
 * Creates a native dialog under a parent window handle and returns its handle, or destroys it.
 */
using System;

namespace ManagedInterfaces
{
	public interface IUnmanagedDialogWrapper
	{
		IntPtr createDialog(IntPtr hwnd);
		void destroyDialog();
	}
}
