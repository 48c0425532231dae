using CaptureCore;
using PostProcessing;
using Converter;

namespace ManagedInterfaces
{
	/// <summary>
	/// Each setter feeds the getter of the same service on ITormeraInterfaces. The manager, the
	/// kernel and the player helper have no setter here.
	/// </summary>
	public interface InterfacesCollector
	{
		void setAutoRipper4TrackCutRealignmentManager(IAutoRipper4TrackCutRealignmentManager ripper);
		void setPostProcessing(IPostProcessing postProcessing);
		void setCaptureCoreManaged(ICaptureCoreManaged captureCoreManaged);
		void setMusicOrganizerManaged(IMusicOrganizerManaged mobl);
		void setFeaturesValidator(IFeaturesValidator featuresValidator);
		void setLicenseManager(ILicenseManager lm);
		void setTormeraLogin(ITormeraLogin al);
		void setMediaDetector(IMediaDetector mediaDetector);
		void setConverterTrackCollectionAdder(IConverterTrackCollectionAdder trackCollectionAdder);
		void setConverterService(IConverterService converterService);
		void setSearchResultDownloader(ISearchResultDownloader srd);
		void setAdaptiveStreamingJoiner(IAdaptiveStreamingJoiner value);
	}
}
