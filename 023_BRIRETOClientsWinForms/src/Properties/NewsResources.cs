// Stand-in for Properties/NewsResources.resx (the news panels' images), which is not in the tree:
// each image is a blank, transparent placeholder.
using System.Drawing;

namespace BRIRETO.Clients.WinForms.Properties
{
    internal static class NewsResources
    {
        internal static Bitmap Find => new Bitmap(16, 16);
        internal static Bitmap GoLtrHS => new Bitmap(16, 16);
    }
}
