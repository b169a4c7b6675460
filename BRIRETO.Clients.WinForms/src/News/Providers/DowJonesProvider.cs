/*
 * Serves one fixed wire-service feed for every request and rewrites each item's description into a
 * small styled HTML page before the base post-processing runs.
 */
using System.Net;

namespace BRIRETO.Clients.WinForms.News.Providers;

public class DowJonesProvider : SingleFeedRssNewsProvider {

    public const string NameConst = "Dow Jones";

    /// <summary>
    /// Ignores the security, so every security gets the same feed.
    /// </summary>
    protected override string URL(string security) {
        return RssFeedID;
    }

    protected override string RssFeedID => @"http://news.feedhost.example/EN/news/content/xml/DJEnglishNews/rss.xml";

    public override string Name => NameConst;

    public override string LongName => "Dow Jones News";

    protected override NewsItem PostProcess(NewsItem ni, string security, string symbol) {
        string newDescription = "<html><head> <style>BODY{background:#F3F3F3; font-family: Verdana, Arial, Helvetica, sans-serif; color:#000000;" +
                                "font-weight: bold;font-size: 11px; }pre {  white-space: pre-wrap;       /* css-3 */  white-space: -moz-pre-wrap;  " +
                                "/* Mozilla, since 1999 */  white-space: -pre-wrap;      /* Opera 4-6 */  white-space: -o-pre-wrap;    /* Opera 7 */  " +
                                "word-wrap: break-word;       /* Internet Explorer 5.5+ */ } </style></head> <body>  <pre>";

        // Encoding turns markup characters into entities, so the pre block shows them as literal
        // text and keeps the line breaks.
        newDescription += WebUtility.HtmlEncode(ni.Description);
        newDescription += "</pre></body> </html>";
        ni.Description = newDescription;
        // The base class receives the wrapped HTML, not the raw text.
        return base.PostProcess(ni, security, symbol);
    }

}
