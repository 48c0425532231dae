/*
 * Two argumentless callbacks: the sync account changed, or a refresh is requested.
 */
namespace ManagedInterfaces
{
	public interface IPlaylistSynchronizerNotifier
	{
		void playlistSynchronizerAccountChanged();
		void playlistSynchronizerRefresh();
	}
}
