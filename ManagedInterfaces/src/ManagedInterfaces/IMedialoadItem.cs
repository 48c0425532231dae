/*
 * An item that is first obtained and then exported. It gives its ID, tags and wishlist UID,
 * records success with a byte size or failure with a reason, and reports how export should
 * proceed.
 */
namespace ManagedInterfaces
{
	public enum MedialoadExportingState
	{
		/// <summary>
		/// Error is 0, so a default-initialized state reads as Error.
		/// </summary>
		Error = 0,
		WaitingForServer = 1,
		AddToCollection = 2,
		OverwriteWorstDuplicate = 3,
	};

	public interface IMedialoadItem
	{
		string getMedialoadItemID();
		ArtistAlbumTrackInfo getMedialoadItemTags();
		bool setObtained(long fileSizeInBytes);
		void setFailedObtaining(string reason);

		MedialoadExportingState checkExportingState();
		void CompletedExporting();
		void setFailedExporting(string reason);
		string getWishlistUID();
	}
}
