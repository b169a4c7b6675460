/*
 * Supplies the feed URL for one security, or a top-stories feed when none is given, and cleans up
 * the titles that feed returns.
 */
namespace BRIRETO.Clients.WinForms.News.Providers
{
    public class YahooNewsProvider : SingleFeedRssNewsProvider
    {
        public const string NameConst = "Yahoo";

        protected override string URL(string security)
        {
            if (!string.IsNullOrEmpty(security))
            {
                return "https://feeds.finance.yahoo.com/rss/2.0/headline?s=" + security + "&region=US&lang=en-US";
            }
            return "https://finance.yahoo.com/rss/topstories";
        }

        protected override string RssFeedID => "http://finance.yahoo.com";

        public override string Name => NameConst;

        protected override NewsItem PostProcess(NewsItem newsItem, string security, string symbol)
        {
            // Items whose title contains the not-found text, in any letter case, are dropped.
            if (newsItem.Title != null && newsItem.Title.ToLower().Contains("rss feed not found"))
            {
                return null;
            }
            if (newsItem.Title != null && newsItem.Title.EndsWith(")"))
            {
                // A title is split only when it ends in ')' and contains a '('; otherwise it stays
                // intact.
                int pos = newsItem.Title.LastIndexOf('(');
                if (pos != -1)
                {
                    // For "Shares up (Wire)", pos is 10, so Source becomes "Wire" and Title
                    // becomes "Shares up".
                    newsItem.Source = newsItem.Title.Substring(pos + 1, newsItem.Title.Length - pos - 2);
                    newsItem.Title = newsItem.Title.Substring(0, pos).Trim();
                }
            }
            return newsItem;
        }
    }
}
