/*
 * Builds a Color from a packed ARGB int; when the alpha byte is zero it is forced to 0xFF, so
 * 0x00FF0000 becomes opaque 0xFFFF0000.
 */
using System.Drawing;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public static class ColorUtils {
    public static Color FromArgb(int color) {
        if ((color & 0xFF000000L) == 0) {
            color = unchecked((int)0xFF000000) | color;
        }

        return Color.FromArgb(color);
    }
}
