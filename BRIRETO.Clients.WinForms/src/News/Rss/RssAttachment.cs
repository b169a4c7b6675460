using System;

namespace BRIRETO.Clients.WinForms.News.Rss;

/// <summary>
/// A media object that is attached to the item.
/// </summary>
[Serializable]
public class RssAttachment : RssElement {
    /// <summary>
    /// The URL where the enclosure is located.
    /// </summary>
    public Uri Url { get; set; }

    /// <summary>
    /// How big the media object is in bytes.
    /// </summary>
    public int Length { get; set; }

    /// <summary>
    /// What the type of the media object is. This is a MIME media specification.
    /// </summary>
    public string Type { get; set; }
}
