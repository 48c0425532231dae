// Stand-in for the MetaWebEx engine, which hooks browsers and records what they play; this
// project does not rebuild it. It keeps the state that the capture core sets and reads, captures
// nothing, and is found by CaptureCore's MetaWebExInterfaceLoader as the real engine would be.
using System.Collections.Generic;
using MetaWebEx;

namespace MetaWebExEngine
{
    public class SubsystemMediator : ISubsystemMediator
    {
        public IFeature StreamRecorderWithTaggingFeature { get; } = new Feature();
        public IFeature StreamRecorderContinuousFeature { get; } = new Feature();
        public IFeature InternetVideoFeature { get; } = new Feature();
        public IFeature InternetAudioFeature { get; } = new Feature();

        public SiteMetadata SiteMetadata { get; } = new SiteMetadata
        {
            WebLinks = new SourcesByCategory(),
            VideoSiteHints = new SiteHints(),
            AudioSiteHints = new SiteHints(),
        };

        public IDomainRecognizer DomainRecognizer { get; } = new DomainRecognizer();

        public List<int> StartedItems { get; } = new List<int>();

        public List<AudioLinkParams> AudioLinks { get; } = new List<AudioLinkParams>();

        public bool StartItem(int metaWebId)
        {
            StartedItems.Add(metaWebId);
            return true;
        }

        public void DownloadAudioLink(AudioLinkParams linkParams)
        {
            AudioLinks.Add(linkParams);
        }

        /// <summary>
        /// The stand-in keeps no cache.
        /// </summary>
        public void ClearCache()
        {
        }
    }

    /// <summary>
    /// Every feature of the stand-in; it records no signal, so its average volume level is 0.
    /// </summary>
    public class Feature : IStreamRecorderFeature
    {
        private bool isStarted;
        private readonly HookEngine hookEngine = new HookEngine();

        public void Start()
        {
            isStarted = true;
        }

        public bool IsStarted()
        {
            return isStarted;
        }

        public void Stop()
        {
            isStarted = false;
        }

        public bool IsMuted { get; set; }
        public int VolumeLevel { get; set; } = 50;

        public IHookEngine GetHookEngine()
        {
            return hookEngine;
        }

        public SessionTags SessionTags { get; private set; }
        public bool SessionTagsActive { get; private set; }

        public void SetSessionTags(SessionTags tags)
        {
            SessionTags = tags;
        }

        public void SetSessionTagsActive(bool value)
        {
            SessionTagsActive = value;
        }

        public double GetAvgVolumeLevel()
        {
            return 0;
        }

        public double GetAvgVolumeLevel(int streamingProcessId)
        {
            return 0;
        }

        public bool IsRecording()
        {
            return isStarted;
        }

        public bool IsRecording(int streamingProcessId)
        {
            return isStarted;
        }

        public bool IsHooking => isStarted;
        public bool IsHighSpeedHooking { get; set; }
        public bool IsOptimizedForAudiobooks { get; set; }
        public bool IsStudioQualityRecording { get; set; }
        public RecordingSpeed CurrentRecordingSpeed { get; set; }
    }

    public class HookEngine : IHookEngine
    {
        private readonly VideoHook videoHook = new VideoHook();

        public IVideoHook GetVideoHook()
        {
            return videoHook;
        }
    }

    public class VideoHook : IVideoHook
    {
        public bool IsCapturingSubtitles { get; private set; }

        public void CaptureSubtitles(bool capture)
        {
            IsCapturingSubtitles = capture;
        }
    }

    public class DomainRecognizer : IDomainRecognizer { }

    public class AudioCore : IAudioCore { }

    public class BrowsersUrlsMonitor : IBrowsersUrlsMonitor { }

    public class OpenedSourcesMonitor : IOpenedSourcesMonitor { }

    public class UrlListRecorder : IUrlListRecorder { }

    public class DisplayResolutionManager : IDisplayResolutionManager { }

    public class MonitorsFactory : IBrowsersUrlsMonitorFactory, IOpenedSourcesMonitorFactory, IUrlListRecorderFactory, IDisplayResolutionManagerFactory
    {
        public IBrowsersUrlsMonitor CreateBrowsersUrlsMonitor()
        {
            return new BrowsersUrlsMonitor();
        }

        public IOpenedSourcesMonitor CreateOpenedSourcesMonitor()
        {
            return new OpenedSourcesMonitor();
        }

        public IUrlListRecorder CreateUrlListRecorder()
        {
            return new UrlListRecorder();
        }

        public IDisplayResolutionManager CreateDisplayResolutionManager()
        {
            return new DisplayResolutionManager();
        }
    }
}
