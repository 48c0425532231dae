using System.Collections.Generic;

namespace MetaWebEx
{
    /// <summary>
    /// A media item the engine detected or records.
    /// </summary>
    public class Item
    {
        public bool IsVideo { get; set; }
        public bool UrlNeedsResolving { get; set; }
        public List<AlternativeQualityFormat> AlternativeQualityFormatList { get; } = new List<AlternativeQualityFormat>();
        public ItemAttribs Attribs { get; } = new ItemAttribs();
    }

    public class ItemAttribs
    {
        public bool IsAutoRecordable { get; set; }
    }

    public class AlternativeQualityFormat
    {
    }

    public class Tags
    {
    }

    /// <summary>
    /// A link to download as audio; the tags start as empty defaults.
    /// </summary>
    public class AudioLinkParams
    {
        public string Url { get; set; }
        public List<AlternativeQualityFormat> AlternativeQualityFormatList { get; } = new List<AlternativeQualityFormat>();
        public Tags PredefinedTags { get; set; } = new Tags();
        public string TormeraClipUID { get; set; }
    }
}
