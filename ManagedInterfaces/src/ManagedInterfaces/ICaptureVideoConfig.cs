/*
 * Video capture settings as properties. The getter-only ones (the RAM requirement override, debug
 * hot keys, the queued recording storage path and the testing options) cannot be set through this
 * interface.
 */
namespace ManagedInterfaces
{
	public interface ICaptureVideoConfig
	{
		int  VideoCaptureAdvertisementMaxDuration { get; set; }
		bool AvoidAutoRecordVideoCaptureAdvertisements { get; set; }
		CaptureVideoSortOrder ItemsSortOrder { get; set; }
		bool VSyncAnalysis { get; set; }
		bool IgnoreRamRequirementsToStartRecording { get; }
		/// <summary>
		/// Has the same name as a member of ICaptureAudioConfig but is a separate member, so the
		/// two configs may report different values.
		/// </summary>
		bool DebugHotKeysEnabled { get; }
		bool DontShowAverageRamForVideoRecordingDialog { get; set; }
		bool ShowFilterBar { get; set; }
		string QueuedRecordingStorageFilePath { get; }
		bool QueuedRecordingTestingEnabled { get; }
		int QueuedRecordingTestingTimePerTrack { get; }
		string LastSelectedBrowserId { get; set; }
		bool AlwaysUseSelectedBrowser { get; set; }
		string VideoRecordingWithTaggingSettings { get; set; }
	}
}
