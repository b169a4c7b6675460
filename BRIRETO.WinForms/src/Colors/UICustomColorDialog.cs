/*
 * Color dialog that loads the shared custom-color palette from UIStoredColorEditor before showing
 * and writes the user's palette back after OK, creating the shared config on first use; a
 * cancelled dialog leaves the stored palette untouched.
 */
using BRIRETO.WinForms.Colors;

namespace BRIRETO.WinForms.Colors
{
    public class UICustomColorDialog : System.Windows.Forms.ColorDialog
    {
        protected override bool RunDialog(nint hwndOwner)
        {
            if (UIStoredColorEditor.CustomColors?.Colors is { } customColors)
            {
                this.CustomColors = customColors;
            }

            if (!base.RunDialog(hwndOwner))
                return false;

            if (this.CustomColors != null)
            {
                if (UIStoredColorEditor.CustomColors == null)
                    UIStoredColorEditor.CustomColors = new UIStoredColorEditor.CustomColorConfig();

                UIStoredColorEditor.CustomColors.Colors = this.CustomColors;
            }

            return true;
        }
    }
}
