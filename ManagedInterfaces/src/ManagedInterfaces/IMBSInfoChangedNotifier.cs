/*
 * Callback reporting a device whose info changed, with the changes as a string.
 */
namespace ManagedInterfaces
{
	public interface IMBSInfoChangedNotifier
	{
		void mbsInfoChanged(string device, string changes);
	}
}
