/*
 * Sets up a list view of news items with date, title, source and feed columns. Each nested column
 * gives its base class a property selector and overrides GetString for the display text, which is
 * empty for a null item. Date text uses the format stored in NewsPluginStorage, and title and
 * source text are HTML-decoded.
 */
using System;
using System.Web;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.News.UI
{
    public class NewsItemView : ExtView<NewsItem>
    {
        public NewsItemView()
        {
            DefaultColumn = new ThisColumn<NewsItem>(new NewsItemComparer());

            AddColumns(new NewsItemDateColumn(),
                new NewsItemTitleColumn(), 
                new NewsItemSourceColumn(),
                new Column<string>("Feed", t => t.Feed, true));
        }

        class NewsItemDateColumn : Column<NewsItem, DateTime>
        {
            public NewsItemDateColumn() 
                : base("Date", item => item.Date)
            {
            }

            public override string GetString(NewsItem item)
            {
                if (item == null) return "";

                string result = string.Empty;
                // DateTime.MinValue means no date, so the cell stays empty.
                if (item.Date != DateTime.MinValue)
                    result = string.Format("{0:" + NewsPluginStorage.Instance.DateTimeFormat + "}", item.Date);
                return result;
            }
        }

        class NewsItemSourceColumn : Column<NewsItem, string>
        {
            public NewsItemSourceColumn() 
                : base("Source", item => item.Source)
            {
            }

            public override string GetString(NewsItem item)
            {
                // A null Source becomes "" before decoding, so entities like "&amp;" show as "&".
                return (item != null) ? HttpUtility.HtmlDecode(item.Source ?? "") : "";
            }
        }

        class NewsItemTitleColumn : Column<NewsItem, string>
        {
            public NewsItemTitleColumn() 
                : base("Title", item => item.Title)
            {
            }

            public override string GetString(NewsItem item)
            {
                if (item == null) return "";

                // Line breaks are removed before decoding, so only literal CR and LF characters
                // are stripped, not encoded ones such as "&#10;".
                string result = (item.Title ?? "").Replace("\n", "").Replace("\r", "");
                return HttpUtility.HtmlDecode(result);
            }
        }
    }
}
