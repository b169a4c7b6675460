// Stand-in for Properties/Resources.resx, which is not in the tree: each image is a blank,
// transparent placeholder; the lost settings stylesheet is an identity transform (settings kept as stored).
using System.Drawing;

namespace BRIRETO.WinForms.Properties
{
    internal static class Resources
    {
        private static Bitmap Blank(int size = 16) => new Bitmap(size, size);

        internal static Bitmap Window_Edit => Blank();
        internal static Bitmap csv => Blank();
        internal static Bitmap Copy => Blank();
        internal static Bitmap FontDialogHS => Blank();
        internal static Bitmap Save_As => Blank();
        internal static Bitmap DeleteHS => Blank();
        internal static Bitmap tree_minus16x16 => Blank();
        internal static Bitmap tree_plus16x16 => Blank();

        internal static string Transform20180914 =>
            "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">" +
            "<xsl:template match=\"@*|node()\"><xsl:copy><xsl:apply-templates select=\"@*|node()\"/></xsl:copy></xsl:template>" +
            "</xsl:stylesheet>";
    }
}
