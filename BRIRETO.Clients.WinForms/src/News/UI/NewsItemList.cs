using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.News.UI {
    public class NewsItemList : ExtList<NewsItem>
    {
        public NewsItemList() : base( new NewsItemComparer() )
        {
            
        }
    }
}
