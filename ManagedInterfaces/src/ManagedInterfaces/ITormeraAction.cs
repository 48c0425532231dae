/*
 * Action handle that reports whether it is running and can unregister itself.
 */
namespace ManagedInterfaces
{
	public interface ITormeraAction
	{
		void setActionStatus(bool isRunning);
		void unregisterAction();
	}
}
