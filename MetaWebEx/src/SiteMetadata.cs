using System.Collections.Generic;

namespace MetaWebEx
{
    public class SiteMetadata
    {
        public SourcesByCategory WebLinks { get; set; }
        public SiteHints VideoSiteHints { get; set; }
        public SiteHints AudioSiteHints { get; set; }
    }

    public class SourcesByCategory
    {
    }

    public class SiteHints
    {
    }

    public class SiteHint
    {
        public List<SiteHintBrowser> Browsers { get; } = new List<SiteHintBrowser>();
    }

    /// <summary>
    /// Id is a part of the browser's process name, such as "chrome".
    /// </summary>
    public class SiteHintBrowser
    {
        public string Id { get; set; }
    }
}
