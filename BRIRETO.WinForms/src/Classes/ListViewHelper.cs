/*
 * Changes extended list-view styles on a control's native window by reading the current style
 * bits, changing some of them and writing the result back, so styles that are not named are kept.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes
{
    public class ListViewHelper
    {

        // The following declarations are just to call WIN32 APIs.
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(System.IntPtr handle, int messg, int wparam, int lparam);

        /// <summary>
        /// The private constructor means the class is used only through its static methods.
        /// </summary>
        private ListViewHelper()
        {
        }

        /// <summary>
        /// Only adds bits: styles that are already set stay set, and nothing here clears one.
        /// </summary>
        public static void SetExtendedStyle(Control control, ListViewExtendedStyles exStyle)
        {
            ListViewExtendedStyles styles;

            //read current style
            styles = (ListViewExtendedStyles)SendMessage(control.Handle, Win32Api.LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);

            //enable style
            styles |= exStyle;

            //write new style
            SendMessage(control.Handle, Win32Api.LVM_SETEXTENDEDLISTVIEWSTYLE, 0, (int)styles);
        }

        /// <summary>
        /// Turns on DoubleBuffer and BorderSelect together in a single read-modify-write.
        /// </summary>
        public static void EnableDoubleBuffer(Control control)
        {
            ListViewExtendedStyles styles;
            // read current style
            styles = (ListViewExtendedStyles)SendMessage(control.Handle, Win32Api.LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);

            // enable double buffer and border select
            styles |= ListViewExtendedStyles.DoubleBuffer | ListViewExtendedStyles.BorderSelect;

            // write new style
            SendMessage(control.Handle, Win32Api.LVM_SETEXTENDEDLISTVIEWSTYLE, 0, (int)styles);
        }

        /// <summary>
        /// Clearing subtracts the masked bit. If styles holds DoubleBuffer, BorderSelect and some
        /// bit X, then styles &amp; DoubleBuffer equals DoubleBuffer and is subtracted, leaving
        /// BorderSelect and X. If the bit is absent the mask is zero and nothing changes, so the
        /// subtraction never borrows from other bits.
        /// </summary>
        public static void DisableDoubleBuffer(Control control)
        {
            ListViewExtendedStyles styles;
            // read current style
            styles = (ListViewExtendedStyles)SendMessage(control.Handle, Win32Api.LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);

            // disable double buffer and border select
            styles -= styles & ListViewExtendedStyles.DoubleBuffer;
            styles -= styles & ListViewExtendedStyles.BorderSelect;


            // write new style
            SendMessage(control.Handle, Win32Api.LVM_SETEXTENDEDLISTVIEWSTYLE, 0, (int)styles);
        }
    }
}
