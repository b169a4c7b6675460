/*
 * Reads a public news service: with no security it returns three fixed headline feeds, with one it
 * returns a single search feed, and each item's source name is then lifted from its description.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BRIRETO.Clients.WinForms.News.Providers;

public class GoogleNewsProvider :  MultipleFeedRssNewsProvider {
    public const string NameConst = "Google";
    
    protected override string URL(string feed, string security) {
        return feed + security;
    }

    IEnumerable<string> RssFeeds { get; } = new[] {
        @"https://news.google.com/news/rss/headlines/section/topic/BUSINESS?ned=us&hl=en&gl=US",
        @"https://news.google.com/news/rss/headlines/section/topic/WORLD?ned=us&hl=en&gl=US",
        @"https://news.google.com/news/rss/headlines/section/topic/NATION?ned=us&hl=en&gl=US"
    };

    private string SearchURL(string security) {
        return $"https://news.google.com/news/rss/search/section/q/{security}/{security}?hl=en&gl=US&ned=us";
    }

    public override string Name => NameConst;

    protected override NewsItem PostProcess(NewsItem newsItem, string security, string symbol) {

        string pattern = @"<font.*?>(.*?)<\/font><\/li><\/strong>";
        // Takes group 1 of the first match; for example '<font size=-1>Example
        // Daily</font></li></strong>' yields 'Example Daily'. No match leaves Source unchanged,
        // and the dot does not cross line breaks.
        MatchCollection matches = Regex.Matches(newsItem.Description, pattern);
        if (matches.Count > 0) {
            newsItem.Source = matches[0].Groups[1].Value;
        }

        return newsItem;
    }


    protected override IEnumerable<string> GetURLs(string security, string symbol) {
        // Null and empty security both fall back to the headline feeds.
        return !string.IsNullOrEmpty(security) ? new[] { SearchURL(security) } : RssFeeds;
    }
}
