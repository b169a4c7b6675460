using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary>
    /// Font dialog shown over the last active window, which falls back to the default font when the
    /// current one cannot be offered (a font the system dialog refuses).
    /// </summary>
    public class FontDialogEx : FontDialog
    {
        public FontDialogEx()
        {
            FontMustExist = true;
            AllowVerticalFonts = false;
        }

        public new DialogResult ShowDialog()
        {
            return ShowDialog(DialogBase.LastActiveForm);
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            try
            {
                return base.ShowDialog(owner);
            }
            catch (ArgumentException)
            {
                Font = SystemFonts.DefaultFont;
                return base.ShowDialog(owner);
            }
        }
    }
}
