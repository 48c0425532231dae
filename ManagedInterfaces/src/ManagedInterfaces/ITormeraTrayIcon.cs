/*
 * Shows or hides the tray icon; no other state is exposed.
 */
namespace ManagedInterfaces
{
	public interface ITormeraTrayIcon
	{
		void Show();
		void Hide();
	}
}
