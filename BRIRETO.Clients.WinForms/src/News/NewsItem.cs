/*
 * One news story as the news panels list it: read from a feed by a provider, with its dates and
 * texts, the securities it was collected for and whether the user has read it. Two items are the
 * same story when their feed and their item id (guid, else link, else title) agree.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.News
{
    public class NewsItem
    {
        public NewsItem(INewsProvider provider, string feed, string rssFeedID)
        {
            Provider = provider;
            Feed = feed;
            RssFeedID = rssFeedID;
        }

        public INewsProvider Provider { get; }

        /// <summary>The feed's name as shown in the Feed column.</summary>
        public string Feed { get; }

        /// <summary>Identifies the feed (its address) for read-all-of-feed marks.</summary>
        public string RssFeedID { get; }

        public string FeedURI { get; set; }
        public DateTime Date { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public string Source { get; set; }
        public string RssItemGuid { get; set; }
        public bool Read { get; set; }
        public List<string> Securities { get; set; }

        /// <summary>The story's id, unique within all feeds.</summary>
        public string RssID => RssFeedID + "|" + (RssItemGuid ?? Url ?? Title);

        public override bool Equals(object obj) => obj is NewsItem other && other.RssID == RssID;

        public override int GetHashCode() => RssID.GetHashCode();

        public override string ToString() => Title ?? string.Empty;
    }
}
