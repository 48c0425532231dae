/*
 * The collection adds no members, so it behaves exactly like ObservableCollection of T.
 */
using System.Collections.ObjectModel;

namespace PluginsManager
{
	public class MTObservableCollection<T> : ObservableCollection<T>
	{
	}
}
