/*
 * Gives a listener a device XML string and returns its answer on keeping things local.
 */
namespace ManagedInterfaces
{
	public interface IDevicesSynchronizerNotifier
	{
		bool devicesSynchronizerKeepLocal(string deviceXML);
	}
}
