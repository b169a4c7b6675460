using System;

namespace BRIRETO.Clients.WinForms.News.Rss;

/// <summary>
/// Provides the original source of an RSS item.
/// </summary>
[Serializable]
public class RssSource : RssElement {
    /// <summary>
    /// The name of the RSS channel that the item came from.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The URL of the RSS channel that the item came from.
    /// </summary>
    public Uri Url { get; set; }
}
