namespace MetaWebEx
{
    /// <summary>
    /// The engine's entry point: its features, site data and item control.
    /// </summary>
    public interface ISubsystemMediator
    {
        IFeature StreamRecorderWithTaggingFeature { get; }
        IFeature StreamRecorderContinuousFeature { get; }
        IFeature InternetVideoFeature { get; }
        IFeature InternetAudioFeature { get; }
        SiteMetadata SiteMetadata { get; }
        IDomainRecognizer DomainRecognizer { get; }
        bool StartItem(int metaWebId);
        void DownloadAudioLink(AudioLinkParams linkParams);
        void ClearCache();
    }

    public interface IDomainRecognizer
    {
    }

    public interface IAudioCore
    {
    }

    public interface IProxyRetriever
    {
    }

    /// <summary>
    /// Receives the engine's notices; a streaming process is one that plays a recorded stream.
    /// </summary>
    public interface IMetaWebExListener
    {
        public class StreamingProcessInfo
        {
            public int ProcessId { get; set; }
            public string MainProcessName { get; set; }
        }
    }
}
