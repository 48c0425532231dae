using TormeraItems;

namespace ManagedInterfaces
{
	public interface IAutoRipper4TrackCutRealignmentManager
	{
		/// <summary>
		/// Streams are identified by a UID string, not by object reference.
		/// </summary>
		void stopStreamWishHunting(string streamUID);
		void sendPPQItemBackToAutorip(RippedFileData rippedFileData);
	}
}
