/*
 * Reads an RSS document (2.0 and the 0.9x/1.0 forms) from a URL or a file into its channels and
 * their items. Element names are matched without their namespace, so RDF feeds, whose items stand
 * beside the channel, read the same way. Dates are RFC 822 (with zone names or offsets) or ISO 8601.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BRIRETO.Clients.WinForms.News.Rss.Channel;

namespace BRIRETO.Clients.WinForms.News.Rss;

[Serializable]
public class RssFeed {
    public RssFeed(string url) {
        Url = url;
    }

    /// <summary>Where the feed was read from.</summary>
    public string Url { get; }

    public List<RssChannel> Channels { get; } = new List<RssChannel>();

    /// <summary>Reads the feed at the URL or file path; a malformed document throws.</summary>
    public static RssFeed Read(string url) {
        using var reader = XmlReader.Create(url, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
        return Read(url, XDocument.Load(reader));
    }

    public static RssFeed Read(string url, XDocument document) {
        var feed = new RssFeed(url);
        var root = document.Root;
        if (root == null) return feed;
        foreach (var element in Children(root, "channel")) {
            var channel = ReadChannel(element);
            // RSS 1.0 (RDF) keeps the items beside the channel.
            foreach (var item in Children(root, "item")) channel.Items.Add(ReadItem(item));
            feed.Channels.Add(channel);
        }
        return feed;
    }

    private static RssChannel ReadChannel(XElement element) {
        var channel = new RssChannel {
            Title = Text(element, "title"),
            Link = ToUri(Text(element, "link")),
            Description = Text(element, "description"),
            Language = Text(element, "language"),
            Copyright = Text(element, "copyright"),
            ManagingEditor = Text(element, "managingEditor"),
            WebMaster = Text(element, "webMaster"),
            Rating = Text(element, "rating"),
            PubDate = ParseDate(Text(element, "pubDate")),
            LastBuildDate = ParseDate(Text(element, "lastBuildDate")),
            Generator = Text(element, "generator"),
            Docs = Text(element, "docs"),
        };
        if (int.TryParse(Text(element, "ttl"), out var ttl)) channel.TimeToLive = ttl;
        foreach (var category in Children(element, "category")) channel.Categories.Add(ReadCategory(category));
        var image = Children(element, "image").FirstOrDefault();
        if (image != null) {
            channel.Image = new RssImage {
                Url = ToUri(Text(image, "url")),
                Title = Text(image, "title"),
                Link = ToUri(Text(image, "link")),
                Description = Text(image, "description"),
            };
            if (int.TryParse(Text(image, "width"), out var width)) channel.Image.Width = width;
            if (int.TryParse(Text(image, "height"), out var height)) channel.Image.Height = height;
        }
        foreach (var day in Children(element, "skipDays").SelectMany(days => Children(days, "day")))
            if (Enum.TryParse<DayOfWeek>(day.Value.Trim(), true, out var dayOfWeek)) channel.SkipDays[(int)dayOfWeek] = true;
        foreach (var hour in Children(element, "skipHours").SelectMany(hours => Children(hours, "hour")))
            if (int.TryParse(hour.Value.Trim(), out var h) && h >= 0 && h < 24) channel.SkipHours[h] = true;
        foreach (var item in Children(element, "item")) channel.Items.Add(ReadItem(item));
        return channel;
    }

    private static RssItem ReadItem(XElement element) {
        var item = new RssItem {
            Title = Text(element, "title"),
            Link = ToUri(Text(element, "link")),
            Description = Text(element, "description"),
            Author = Text(element, "author") ?? Text(element, "creator"),
            Comments = Text(element, "comments"),
        };
        var date = Text(element, "pubDate") ?? Text(element, "date");
        if (date != null) item.PubDate = ParseDate(date);
        foreach (var category in Children(element, "category")) item.Categories.Add(ReadCategory(category));
        var source = Children(element, "source").FirstOrDefault();
        if (source != null) item.Source = new RssSource { Name = source.Value.Trim(), Url = ToUri((string)source.Attribute("url")) };
        var enclosure = Children(element, "enclosure").FirstOrDefault();
        if (enclosure != null) {
            item.Attachment = new RssAttachment { Url = ToUri((string)enclosure.Attribute("url")), Type = (string)enclosure.Attribute("type") };
            if (int.TryParse((string)enclosure.Attribute("length"), out var length)) item.Attachment.Length = length;
        }
        var guid = Children(element, "guid").FirstOrDefault();
        if (guid != null)
            item.Guid = new RssGuid { Name = guid.Value.Trim(), PermaLink = !"false".Equals((string)guid.Attribute("isPermaLink"), StringComparison.OrdinalIgnoreCase) };
        return item;
    }

    private static RssCategory ReadCategory(XElement element) =>
        new RssCategory { Name = element.Value.Trim(), Domain = (string)element.Attribute("domain") };

    private static IEnumerable<XElement> Children(XElement element, string name) =>
        element.Elements().Where(child => child.Name.LocalName == name);

    private static string Text(XElement element, string name) => Children(element, name).FirstOrDefault()?.Value.Trim();

    private static Uri ToUri(string text) =>
        !string.IsNullOrEmpty(text) && Uri.TryCreate(text, UriKind.Absolute, out var uri) ? uri : null;

    private static readonly Dictionary<string, int> ZoneHours = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) {
        { "UT", 0 }, { "UTC", 0 }, { "GMT", 0 }, { "Z", 0 },
        { "EST", -5 }, { "EDT", -4 }, { "CST", -6 }, { "CDT", -5 },
        { "MST", -7 }, { "MDT", -6 }, { "PST", -8 }, { "PDT", -7 },
    };

    private static readonly string[] Rfc822Formats = { "d MMM yyyy HH:mm:ss", "d MMM yyyy HH:mm", "d MMM yy HH:mm:ss", "d MMM yy HH:mm" };

    /// <summary>An RFC 822 or ISO 8601 date as UTC; DateTime.MinValue when absent or unreadable.</summary>
    public static DateTime ParseDate(string text) {
        if (string.IsNullOrWhiteSpace(text)) return DateTime.MinValue;
        text = text.Trim();
        var comma = text.IndexOf(',');
        var rest = comma >= 0 ? text.Substring(comma + 1).Trim() : text;
        var parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length >= 4) {
            var offset = TimeSpan.Zero;
            var hasZone = parts.Length >= 5;
            if (hasZone) {
                var zone = parts[parts.Length - 1];
                if (ZoneHours.TryGetValue(zone, out var hours)) offset = TimeSpan.FromHours(hours);
                else if ((zone[0] == '+' || zone[0] == '-') && zone.Length == 5 && int.TryParse(zone.Substring(1), out var hhmm))
                    offset = TimeSpan.FromMinutes((zone[0] == '-' ? -1 : 1) * (hhmm / 100 * 60 + hhmm % 100));
            }
            var local = string.Join(" ", parts.Take(hasZone ? parts.Length - 1 : parts.Length));
            if (DateTime.TryParseExact(local, Rfc822Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return DateTime.SpecifyKind(date - offset, DateTimeKind.Utc);
        }
        return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var iso)
            ? DateTime.SpecifyKind(iso, DateTimeKind.Utc)
            : DateTime.MinValue;
    }
}
