/*
 * Base for a news provider that draws on several RSS feeds. Subclasses supply the feed URLs for a
 * security and symbol. Search reads each feed in turn, tags every item with this provider, its
 * name and the source URL, and lets PostProcess rewrite or drop items.
 */
namespace BRIRETO.Clients.WinForms.News.Providers
{
    using System.Collections.Generic;


    public abstract class MultipleFeedRssNewsProvider : RssNewsProvider, ITopNewsProvider
    {
        protected abstract string URL(string feed, string security);
        public abstract string Name { get; }

        protected abstract IEnumerable<string> GetURLs(string security, string symbol);

        public virtual bool Entitled => true;

        public virtual string LongName => Name;

        public IEnumerable<NewsItem> Search()
        {
            return Search(string.Empty, string.Empty);
        }

        protected virtual NewsItem PostProcess(NewsItem ni, string security, string symbol)
        {
            return ni;
        }

        public IEnumerable<NewsItem> Search(string security, string symbol)
        {
            // This is an iterator, so feeds are fetched only as the caller enumerates the results.
            var URLs = GetURLs(security, symbol);
            foreach (string url in URLs)
            {
                var rssFeed = Rss.RssFeed.Read(url);
                foreach (NewsItem ni in ReadFeed(rssFeed, () => new NewsItem(this, Name, url)))
                {
                    // A null from PostProcess drops the item.
                    NewsItem ni2 = PostProcess(ni, security, symbol);
                    if (ni2 != null)
                        yield return ni2;
                }
            }
        }
    }
}
