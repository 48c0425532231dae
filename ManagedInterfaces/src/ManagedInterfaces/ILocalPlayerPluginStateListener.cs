/*
 * Callback that receives the plugin's new state.
 */
namespace ManagedInterfaces
{
	public interface ILocalPlayerPluginStateListener
	{
		void OnStateChanged(EnumPluginState state);
	};
}
