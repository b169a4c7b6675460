using System;

namespace BRIRETO.Clients.WinForms.News.Rss.Channel;

/// <summary>
/// Gif or jpeg image that can be displayed with the channel.
/// </summary>
[Serializable]
public class RssImage : RssElement {
    /// <summary>
    /// URL of an image that provides a visual identity for the channel.
    /// </summary>
    public Uri Url { get; set; }

    /// <summary>
    /// Description of the image, used if the image cannot be displayed, e.g., because the reader did not ask for images, the image could not be found, etc.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// URL to which the image is linked.
    /// </summary>
    public Uri Link { get; set; }

    /// <summary>
    /// Text that is included in the TITLE attribute of the link formed around the image in the HTML rendering.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Number, indicating the width in pixels of the image.
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// Number, indicating the height in pixels of the image.
    /// </summary>
    public int Height { get; set; }
}
