/*
 * Interfaces of the engine's capture features. Each feature can report whether it is started, be
 * stopped, muted and given a volume, and yields a hook engine whose video hook switches subtitle
 * capture on or off. The stream recorder adds recording checks, the average volume, session tags
 * and recording modes.
 */
namespace MetaWebEx
{
    /// <summary>
    /// A capture feature of the engine, such as the internet video or the stream recorder.
    /// </summary>
    public interface IFeature
    {
        bool IsStarted();
        void Stop();
        bool IsMuted { get; set; }
        int VolumeLevel { get; set; }
        IHookEngine GetHookEngine();
    }

    public interface IHookEngine
    {
        IVideoHook GetVideoHook();
    }

    public interface IVideoHook
    {
        void CaptureSubtitles(bool capture);
    }

    public interface IStreamRecorderFeature : IFeature
    {
        void SetSessionTags(SessionTags tags);
        void SetSessionTagsActive(bool value);
        double GetAvgVolumeLevel();
        /// <summary>
        /// Each overload that takes an id narrows its answer to the one streaming process with that
        /// process id.
        /// </summary>
        double GetAvgVolumeLevel(int streamingProcessId);
        bool IsRecording();
        bool IsRecording(int streamingProcessId);
        bool IsHooking { get; }
        bool IsHighSpeedHooking { get; set; }
        bool IsOptimizedForAudiobooks { get; set; }
        bool IsStudioQualityRecording { get; set; }
        RecordingSpeed CurrentRecordingSpeed { get; set; }
    }

    public class SessionTags
    {
        public string Artist { get; set; }
        public string Album { get; set; }
        public int Year { get; set; }
        public string Genre { get; set; }
        public int TrackNumber { get; set; }
        public bool AutoIncrementTrackNumber { get; set; }
    }

    /// <summary>
    /// This is a separate type from Capture.RecordingSpeed, even though the name is the same.
    /// </summary>
    public class RecordingSpeed
    {
    }
}
