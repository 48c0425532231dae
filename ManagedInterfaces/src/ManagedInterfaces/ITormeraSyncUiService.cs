/*
 * Shows and closes a please-wait indicator for sync; it takes no arguments and returns nothing.
 */
namespace ManagedInterfaces
{
	public interface ITormeraSyncUiService
	{
		void ShowPleaseWait();
		void ClosePleaseWait();
	}
}
