using System.Collections.Generic;

namespace ManagedInterfaces
{
	public interface ICommandLineExecutor
	{
		/// <summary>
		/// Registered through ITormeraSettings.RegisterCommandLineExecutor under an executor id.
		/// </summary>
		int ExecuteCommandLine(List<string> commandLineParameters, bool wasInitiatedByOtherInstance);
	}
}
