/*
 * Opens the radio settings dialog; it takes no arguments and returns nothing.
 */
namespace ManagedInterfaces
{
	public interface IRadioSettingsStarter
	{
		void ShowRadioSettingsDialog();
	}
}
