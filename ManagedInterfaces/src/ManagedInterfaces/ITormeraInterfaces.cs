/*
 * Service locator for the main components: each getter returns one service. The manager comes back
 * as a raw IntPtr rather than a managed interface.
 */
using System;
using CaptureCore;
using PostProcessing;
using Converter;

namespace ManagedInterfaces
{
	/// <summary>
	/// Getter side of InterfacesCollector. getTormeraManager, getTormeraKernel and
	/// getGlobalPlayerCLIHelper have no setter there.
	/// </summary>
	public interface ITormeraInterfaces
	{
		/// <summary>
		/// Raw pointer; callers must treat it as a native handle, not as a managed object.
		/// </summary>
		IntPtr getTormeraManager();
		ITormeraKernel getTormeraKernel();
		IAutoRipper4TrackCutRealignmentManager getAutoRipper4TrackCutRealignmentManager();
		IPostProcessing getPostProcessing();
		ICaptureCoreManaged getCaptureCoreManaged();
		IMusicOrganizerManaged getMusicOrganizerManaged();
		IFeaturesValidator getFeaturesValidator();
		ILicenseManager getLicenseManager();
		IGlobalPlayerCLIHelper getGlobalPlayerCLIHelper();
		ITormeraLogin getTormeraLogin();
		IMediaDetector getMediaDetector();
		ISearchResultDownloader getSearchResultDownloader();
		IConverterTrackCollectionAdder getConverterTrackCollectionAdder();
		IConverterService getConverterService();
		IAdaptiveStreamingJoiner getAdaptiveStreamingJoiner();
	}
}
