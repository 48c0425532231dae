/*
 * Argumentless callback telling a listener that the Anywhere info changed.
 */
namespace ManagedInterfaces
{
	public interface IAnywhereInfoChangedNotifier
	{
		void anywhereInfoChanged();
	}
}
