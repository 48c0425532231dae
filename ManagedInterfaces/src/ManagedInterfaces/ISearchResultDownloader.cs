/*
 * Starts downloading a sequence of search link entries handed over in one call.
 */
using System.Collections.Generic;

namespace ManagedInterfaces
{
	public interface ISearchResultDownloader
	{
		void start_Download(IEnumerable<DownloadingSearchLinkData> downloaderData);
	}
}
