// Stand-in for Properties/Resources.resx, which is not in the tree: each image is a blank,
// transparent placeholder.
using System.Drawing;

namespace BRIRETO.Clients.WinForms.Properties
{
    internal static class Resources
    {
        private static Bitmap Blank(int size = 16) => new Bitmap(size, size);

        internal static Bitmap Add => Blank();
        internal static Bitmap AddNewWatchList => Blank();
        internal static Bitmap Alerts => Blank();
        internal static Bitmap Alerts_disable => Blank();
        internal static Bitmap Breakout => Blank();
        internal static Bitmap CSV => Blank();
        internal static Bitmap CalculatorHS => Blank();
        internal static Bitmap Chart_Dot => Blank();
        internal static Bitmap Config => Blank();
        internal static Bitmap Configuration_Tools => Blank();
        internal static Bitmap Copy => Blank();
        internal static Bitmap DOM => Blank();
        internal static Bitmap Delete => Blank();
        internal static Bitmap Document => Blank();
        internal static Bitmap Edit => Blank();
        internal static Bitmap Eye => Blank();
        internal static Bitmap Find => Blank();
        internal static Bitmap FindOptionsChain => Blank();
        internal static Bitmap Folder => Blank();
        internal static Bitmap FontDialogHS => Blank();
        internal static Bitmap FullDisclosure => Blank();
        internal static Bitmap GreenBullet => Blank();
        internal static Bitmap HistoricalQuotes => Blank();
        internal static Bitmap InsertHeaderRow => Blank();
        internal static Bitmap Paste => Blank();
        internal static Bitmap Portfolio => Blank();
        internal static Bitmap Push_Pin => Blank();
        internal static Bitmap Push_Pin_and_Note => Blank();
        internal static Bitmap RedBullet => Blank();
        internal static Bitmap Refresh => Blank();
        internal static Bitmap Remove => Blank();
        internal static Bitmap RollBackward => Blank();
        internal static Bitmap RollForward => Blank();
        internal static Bitmap Save2 => Blank();
        internal static Bitmap SaveAs => Blank();
        internal static Bitmap Symbol_Clock => Blank();
        internal static Bitmap Thumbs_Up => Blank();
        internal static Bitmap Warning => Blank();
        internal static Bitmap infinity_icon => Blank();
        internal static Bitmap information => Blank();
        internal static Bitmap progress => Blank();
        internal static Bitmap remove_all => Blank();
        internal static Bitmap tree_minus16x16 => Blank();
        internal static Bitmap tree_plus16x16 => Blank();
    }
}

namespace BRIRETO.Clients.WinForms.Properties
{
    /// <summary>Stand-in for the news panels' lost NewsResources.resx: blank images.</summary>
    internal static class NewsResources
    {
        internal static Bitmap Find => new Bitmap(16, 16);
        internal static Bitmap GoLtrHS => new Bitmap(16, 16);
    }
}
