using System.Runtime.InteropServices;

namespace BRIRETO.WinForms.SPHeader
{
    /// <summary> Win32 structures shared by the native window helpers </summary>
    public static class NativeWindowCommon
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
