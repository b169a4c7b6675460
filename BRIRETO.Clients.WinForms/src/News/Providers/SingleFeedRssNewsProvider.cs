/*
 * Base for providers that read a single RSS feed whose URL depends only on the security. Search
 * reads that feed, tags each item with this provider, Name and RssFeedID, and passes it through
 * PostProcess, where subclasses can rewrite or drop items.
 */
namespace BRIRETO.Clients.WinForms.News.Providers
{
    using System.Collections.Generic;


    public abstract class SingleFeedRssNewsProvider : RssNewsProvider, ITopNewsProvider
    {
        protected abstract string URL(string security);
        protected abstract string RssFeedID { get; }
        public abstract string Name { get; }

        public virtual bool Entitled
        {
            get { return true; }
        }

        public virtual string LongName
        {
            get { return Name; }
        }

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
            // This is an iterator, so the feed is read only when enumeration begins; the symbol
            // reaches only PostProcess.
            var rssFeed = Rss.RssFeed.Read(URL(security));
            foreach (NewsItem ni in ReadFeed(rssFeed, () => new NewsItem(this, Name, RssFeedID)))
            {
                NewsItem ni2 = PostProcess(ni, security, symbol);
                if (ni2 != null)
                    yield return ni2;
            }
        }
    }
}
