/*
 * Holds one news entry: text fields, links, an optional attachment, source and identifier, plus a
 * category list that is created with the item and can't be replaced.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.News.Rss;

/// <summary>
/// Represents an item in the RSS channel.
/// </summary>
[Serializable]
public class RssItem : RssElement {
    private DateTime _pubDate;

    /// <summary>
    /// Falls back from Title to Description to a fixed label; only null moves on, so an empty Title
    /// is returned as an empty string.
    /// </summary>
    public override string ToString() {
        if (Title != null)
            return Title;
        else if (Description != null)
            return Description;
        else
            return "RssItem";
    }

    /// <summary>
    /// List of categories.
    /// </summary>
    public IList<RssCategory> Categories { get; } = new List<RssCategory>();

    /// <summary>
    /// The title of the item.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// The URL of the item.
    /// </summary>
    public Uri Link { get; set; }

    /// <summary>
    /// The item synopsis.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Email address of the author of the item.
    /// </summary>
    public string Author { get; set; }

    /// <summary>
    /// URL of a page for comments on the item.
    /// </summary>
    public string Comments { get; set; }

    /// <summary>
    /// Where the item come from.
    /// </summary>
    public RssSource Source { get; set; }

    /// <summary>
    /// Information about a media object attached to the item.
    /// </summary>
    public RssAttachment Attachment { get; set; }

    /// <summary>
    /// A string that uniquely identifies the item.
    /// </summary>
    public RssGuid Guid { get; set; }

    /// <summary>
    /// Date the item was published.
    /// </summary>
    public DateTime PubDate {
        get => _pubDate;
        // Converts on every set: a Local value stays as it is, while a UTC or Unspecified value is
        // treated as UTC and shifted to the machine's zone. Unset, the getter returns
        // DateTime.MinValue.
        set => _pubDate = value.ToLocalTime();
    }
}
