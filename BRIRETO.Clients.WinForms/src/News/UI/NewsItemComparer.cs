using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.News.UI {
    public class NewsItemComparer : IComparer<NewsItem> {
        public int Compare(NewsItem x, NewsItem y) {
            return x.Date.CompareTo(y.Date);
        }
    }
}
