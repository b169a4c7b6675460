using System;

namespace BRIRETO.Clients.WinForms.News.Rss;

/// <summary>
/// A string that uniquely identifies the item.
/// When present, an aggregator may choose to use this string to determine
/// if an item is new or updated and must be redisplayed to the user.
/// </summary>
[Serializable]
public class RssGuid : RssElement {
    /// <summary>
    /// If PermaLink is true the Name is a URL where the item is located.
    /// </summary>
    public bool PermaLink { get; set; }

    /// <summary>
    /// The name of the item.
    /// </summary>
    public string Name { get; set; }
}
