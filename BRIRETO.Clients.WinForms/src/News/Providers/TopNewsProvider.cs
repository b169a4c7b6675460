/*
 * Reads every enabled feed in the news plugin storage. Items are named after their feed or, when
 * the feed has no name, "RSS " plus its link.
 */
namespace BRIRETO.Clients.WinForms.News.Providers
{
    using System;
    using System.Collections.Generic;

    public class TopNewsProvider : RssNewsProvider, ITopNewsProvider
    {
        public string Name => "RSS";

        public string LongName => string.Empty;

        public bool Entitled => true;

        private NewsItem CreateEmptyNewsItem(StoredFeed storedFeed)
        {
            return new NewsItem(this, string.IsNullOrEmpty(storedFeed.Name) ? "RSS " + storedFeed.Link : storedFeed.Name, storedFeed.Link)
            {
                FeedURI = storedFeed.Link
            };
        }

        public IEnumerable<NewsItem> Search(string security, string symbol)
        {
            // An empty security or symbol matches every item, since Contains with an empty string
            // is true. A null description counts as empty, so it matches only in that case.
            return Search().Filter(ni => (ni.Description ?? string.Empty).Contains(security) || (ni.Description ?? string.Empty).Contains(symbol));
        }

        public IEnumerable<NewsItem> Search()
        {
            foreach (StoredFeed storedFeed in NewsPluginStorage.Instance.Feeds)
            {
                // Disabled feeds are skipped without being read.
                if (storedFeed.Enabled)
                {
                    var rssFeed = Rss.RssFeed.Read(storedFeed.Link);
                    foreach(NewsItem ni in ReadFeed(rssFeed, ()=>CreateEmptyNewsItem(storedFeed)))
                    {
                        yield return ni;
                    }
                }
            }
        }
    }
}
