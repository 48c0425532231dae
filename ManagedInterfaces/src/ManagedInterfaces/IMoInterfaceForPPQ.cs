using System.Collections.Generic;

using TormeraItems;

using PostProcessing;


namespace ManagedInterfaces
{
	public interface IMoInterfaceForPPQ
	{
		int createWishlistSession(string wishlistName);
        /// <summary>
        /// duplicateFilesList is the same list later passed to deleteTormeraFiles if adding fails.
        /// </summary>
        PPQJob addTormeraFileToMO(TormeraItemData itemData, IMedialoadItem medialoadItem, List<MoFileInfo> duplicateFilesList);
        void deleteTormeraFiles(List<MoFileInfo> duplicateFilesList);            // called when ppq fails to add the tormeraFile to MO
	}
}
