/*
 * Turns a parsed RSS feed into NewsItem objects, one for each item across all channels. The
 * caller's factory decides which provider, name and feed identity each item carries.
 */
namespace BRIRETO.Clients.WinForms.News.Providers
{
    using BRIRETO.Clients.WinForms.News.Rss.Channel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class RssNewsProvider
    {
        protected IEnumerable<NewsItem> ReadFeed(Rss.RssFeed feed, Func<NewsItem> creator)
        {
            // A feed whose Channels is null yields an empty sequence rather than throwing.
            return feed.Channels?.SelectMany(channel => ReadChannel(channel, creator)) ?? Enumerable.Empty<NewsItem>();
        }

        private IEnumerable<NewsItem> ReadChannel(RssChannel channel, Func<NewsItem> creator)
        {
            if (channel.Items != null)
            {
                foreach (Rss.RssItem item in channel.Items)
                {
                    // Each RSS item gets a fresh NewsItem from the factory and is marked unread.
                    // Link, source and guid are copied only when present.
                    NewsItem news = creator();
                    news.Date = item.PubDate;
                    news.Description = item.Description;
                    news.Read = false;
                    if (item.Link != null)
                    {
                        news.Url = item.Link.AbsoluteUri;
                    }
                    if(item.Source != null)
                    {
                        news.Source = item.Source.Name;
                    }
                    news.Title = item.Title;
                    news.RssItemGuid = item.Guid?.Name;
                    yield return news;
                }
            }
        }

    }
}
