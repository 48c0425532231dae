/*
 * Audio capture settings as properties. DebugHotKeysEnabled and CustomSpotifyRecordingSpeed have
 * only getters, so callers cannot change them through this interface.
 */
namespace ManagedInterfaces
{
	public interface ICaptureAudioConfig
	{
		bool AutoRecordMp3Links { get; set; }
		bool AutoRecordSoundcardCapture { get; set; }
		int SoundcardCaptureAdvertisementMaxDuration { get; set; }
		bool AvoidAutoRecordSoundcardCaptureAdvertisements { get; set; }
		bool DebugHotKeysEnabled { get; }
		bool ShowFilterBar { get; set; }
		bool ShowItemsInTableView { get; set; }
		string SoundRecordingWithTaggingSettings { get; set; }

		bool DownloadPlaylistItemsOnce { get; set; }

        int CustomSpotifyRecordingSpeed { get; }
	}
}
