/*
 * Win32 message numbers, window styles and the structures the list views pass to the native
 * list-view and header controls.
 */
using System;
using System.Runtime.InteropServices;

namespace BRIRETO.WinForms.Classes
{
    public static class Win32
    {
        public static class MessageCodes
        {
            public const int WM_PAINT = 0x000F;
            public const int WM_HSCROLL = 0x0114;
            public const int WM_VSCROLL = 0x0115;
            public const int WM_MOUSEWHEEL = 0x020A;
        }
    }

    public static class Win32Api
    {
        public const int WM_ACTIVATE = 0x0006;
        public const int WA_INACTIVE = 0;
        public const int WS_BORDER = 0x00800000;
        public const int WS_POPUP = unchecked((int)0x80000000);
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1036;
        public const int LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1037;
    }

    [Flags]
    public enum ListViewExtendedStyles
    {
        GridLines = 0x00000001,
        SubItemImages = 0x00000002,
        CheckBoxes = 0x00000004,
        TrackSelect = 0x00000008,
        HeaderDragDrop = 0x00000010,
        FullRowSelect = 0x00000020,
        OneClickActivate = 0x00000040,
        TwoClickActivate = 0x00000080,
        FlatsB = 0x00000100,
        Regional = 0x00000200,
        InfoTip = 0x00000400,
        UnderlineHot = 0x00000800,
        UnderlineCold = 0x00001000,
        MultilWorkAreas = 0x00002000,
        LabelTip = 0x00004000,
        BorderSelect = 0x00008000,
        DoubleBuffer = 0x00010000,
        HideLabels = 0x00020000,
        SingleRow = 0x00040000,
        SnapToGrid = 0x00080000,
        SimpleSelect = 0x00100000
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndInsertAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public int flags;
    }

    /// <summary>A header control item (HDITEM) as far as the sort arrows need it.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class HITEM
    {
        public int mask;
        public int cxy;
        public IntPtr pszText;
        public IntPtr hbm;
        public int cchTextMax;
        public int fmt;
        public IntPtr lParam;
        public int iImage;
        public int iOrder;
        public uint type;
        public IntPtr pvFilter;
        public uint state;
    }
}
