/*
 * Callbacks for the notifier starting, stopping, and having its auto start setting changed.
 */
namespace ManagedInterfaces
{
	public interface ITormeraNotifierListener
	{
		void onTormeraNotifierStarted();
		void onTormeraNotifierStopped();
		void onTormeraNotifierAutoStartChanged();
	}
}
