using System.Windows.Forms;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.News.UI {
    public class NewsItemListView : ExtListView<NewsItem, NewsItemList, NewsItemView>
    {
        protected override ListViewItem CreateItem(int index)
        {
            ListViewItem item = base.CreateItem(index);
            SetFontsAndColors(item, List[index].Read);
            return item;
        }

        public static void SetFontsAndColors(ListViewItem lvi, bool readed)
        {
            lvi.UseItemStyleForSubItems = false;
            if (readed)
            {
                lvi.SubItems[0].ForeColor = NewsPluginStorage.Instance.DateColorRead.Color;
                lvi.SubItems[1].ForeColor = NewsPluginStorage.Instance.TitleColorRead.Color;
                lvi.SubItems[2].ForeColor = NewsPluginStorage.Instance.SourceColorRead.Color;
                lvi.SubItems[0].Font = NewsPluginStorage.Instance.DateFontRead;
                lvi.SubItems[1].Font = NewsPluginStorage.Instance.TitleFontRead;
                lvi.SubItems[2].Font = NewsPluginStorage.Instance.SourceFontRead;
            }
            else
            {
                lvi.SubItems[0].ForeColor = NewsPluginStorage.Instance.DateColor.Color;
                lvi.SubItems[1].ForeColor = NewsPluginStorage.Instance.TitleColor.Color;
                lvi.SubItems[2].ForeColor = NewsPluginStorage.Instance.SourceColor.Color;
                lvi.SubItems[0].Font = NewsPluginStorage.Instance.DateFont;
                lvi.SubItems[1].Font = NewsPluginStorage.Instance.TitleFont;
                lvi.SubItems[2].Font = NewsPluginStorage.Instance.SourceFont;
            }
        }
    }
}
