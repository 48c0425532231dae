/*
 * Single trigger to reload the news URLs; it takes no arguments and returns nothing.
 */
namespace ManagedInterfaces
{
	public interface INewsRefresh
	{
		void RefreshNewsURLs();
	}
}
