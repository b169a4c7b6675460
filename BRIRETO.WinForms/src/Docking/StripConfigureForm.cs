/*
 * Small helpers: two enum combo boxes, one for ListStyle and one for tool item display styles that
 * leaves out None, and a Win32 call that sets a list view's text background colour through
 * SendMessage.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.Common;
using BRIRETO.Common.Items;
using BRIRETO.WinForms.Docking.ToolStrips;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////

    internal class ListStyleCombo : EnumExtCombo<ListStyle>
    {
    }

    internal class ToolAppearanceCombo : EnumExtCombo<ToolStripItemDisplayStyle>
    {
        //-----------------------------------------------------------------------------------------
        public ToolAppearanceCombo()
        {
            // The only entry in the inherited _ExcludeItems array is None; no other display style
            // is listed there.
            _ExcludeItems = new[] { ToolStripItemDisplayStyle.None };
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class ListViewOptimizations
    {
        private const uint LVM_SETTEXTBKCOLOR = 0x1026;

        //-----------------------------------------------------------------------------------------
        [DllImport("user32", EntryPoint = "SendMessage")]
        private static extern bool SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        //-----------------------------------------------------------------------------------------
        public static void SetBackgroundOpaque(IntPtr hwnd)
        {
            // The message is sent only on Windows NT platforms; elsewhere the call does nothing.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            // lParam carries the colour value; the return value is ignored.
            SendMessage(hwnd, LVM_SETTEXTBKCOLOR, IntPtr.Zero, (IntPtr)0xFFFFFF);
        }
    }
}
