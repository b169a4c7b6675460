using System.Runtime.InteropServices;

namespace BRIRETO.Clients.DdeApi.Classes;

using System;

public sealed partial class DDE
{
    public const uint XCLASS_BOOL = 0x1000;
    public const uint XCLASS_DATA = 0x2000;
    public const uint XCLASS_FLAGS = 0x4000;
    public const uint XCLASS_NOTIFICATION = 0x8000;

    public const uint XTYPF_NOBLOCK = 0x0002;
    public const uint XTYPF_NODATA = 0x0004;
    public const uint XTYPF_ACKREQ = 0x0008;

    public const uint DDE_FACK = 0x8000;
    public const uint TRUE = 1;

    public const int CP_WINANSI = 1004;
    public const int CP_WINUNICODE = 1200;

    public const uint CF_TEXT = 1;

    public const uint XTYP_ADVDATA = 0x4010;
    public const uint XTYP_ADVREQ = 0x2022;
    public const uint XTYP_ADVSTART = 0x1030;
    public const uint XTYP_ADVSTOP = 0x8040;
    public const uint XTYP_CONNECT = 0x1062;
    public const uint XTYP_CONNECT_CONFIRM = 0x8072;
    public const uint XTYP_REGISTER = 0x80a2;
    public const uint XTYP_REQUEST = 0x20b0;
    public const uint XTYP_DISCONNECT = 0x80c2;
    public const uint XTYP_UNREGISTER = 0x80d2;

    public const uint DNS_REGISTER = 0x0001;
    public const uint DNS_UNREGISTER = 0x0002;
    public const uint DNS_FILTEROFF = 0x0008;

    public const uint APPCMD_FILTERINITS = 0x0020;



#if !DDEML_STANDIN
    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern uint DdeInitialize(
        ref uint pidInst, DDECallBackDelegate pfnCallback,
        uint afCmd, uint ulRes);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern int DdeNameService(
        uint idInst, IntPtr hsz1, IntPtr hsz2, uint afCmd);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern bool DdeUninitialize(uint idInst);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern IntPtr DdeCreateStringHandle(
        uint idInst, string psz, int iCodePage);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern bool DdeFreeStringHandle(uint idInst, IntPtr hsz);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern IntPtr DdeConnect(
        uint idInst, IntPtr hszService, IntPtr hszTopic, IntPtr pCC);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern bool DdeDisconnect(IntPtr hConv);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern IntPtr DdeClientTransaction(
        IntPtr pData, uint cbData, IntPtr hConv, IntPtr hszItem,
        uint uFmt, uint uType, uint dwTimeout, ref uint pdwResult);
    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern uint DdeGetData(
        IntPtr hData, [Out] byte[] pDst, uint cbMax, uint cbOff);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern uint DdeQueryString(
        uint idInst, IntPtr hsz, System.Text.StringBuilder psz,
        uint cchMax, int iCodePage);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern IntPtr DdeCreateDataHandle
        (uint idInst, byte[] pSrc, uint cb, uint cbOff, IntPtr hszItem, uint wFmt, uint afCmd);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern uint DdePostAdvise(uint idInst, IntPtr hszTopic, IntPtr hszItem);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern uint DdeGetLastError(uint idInst);

    [DllImport("user32.dll", CharSet = CharSet.Ansi)]
    internal static extern uint DdeKeepStringHandle(uint idInst, IntPtr hsz);
#endif
}
