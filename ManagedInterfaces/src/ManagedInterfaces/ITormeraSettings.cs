/*
 * Hands out raw native pointers to settings objects, sets the language for a module id, and
 * registers command line executors by id.
 */
using System;

namespace ManagedInterfaces
{
	public interface ITormeraSettings
	{
		IntPtr getUnmanagedInterfacesSetter();
		IntPtr getUnmanagedRSConfig();
		IntPtr getTranslatableStrings();
		void SetLanguageInDll(int moduleId);
		void RegisterCommandLineExecutor(ICommandLineExecutor executor, int executorId);
	}
}
