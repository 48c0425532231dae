/*
 * Declares an empty kernel interface, four enums without values and two classes without members.
 */
namespace ManagedInterfaces
{
	public interface ITormeraKernel
	{
	}

	public enum CriticalOperationType
	{
	};

	public enum CaptureVideoSortOrder
	{
	};

	public enum EMfcOptionsPages
	{
	};

	public enum TormeraTabViews
	{
	};

	public class DownloadingSearchLinkData
	{
	}

	public class ArtistAlbumTrackInfo
	{
	}
}
