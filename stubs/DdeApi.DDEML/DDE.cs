/*
 * Stand-in for Windows' DDEML (user32.dll), which BRIRETO.Clients.DdeApi's Classes/DDE.cs calls and no machine here has:
 * compiled into BRIRETO.Clients.DdeApi off Windows, where DDE.cs keeps its constants and leaves out its user32 imports
 * (DDEML_STANDIN, see BRIRETO.Clients.DdeApi's csproj). The same functions, kept in this
 * process: string handles are a case-insensitive table, DdeNameService registers a server's service
 * name, DdeConnect opens a conversation with it (XTYP_CONNECT, XTYP_CONNECT_CONFIRM), a client's
 * DdeClientTransaction hands XTYP_REQUEST, XTYP_ADVSTART and XTYP_ADVSTOP to the server's callback,
 * DdePostAdvise asks the server for each advised link (XTYP_ADVREQ) and passes the data to the client's
 * callback (XTYP_ADVDATA), and data handles hold byte copies. Callbacks run on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRIRETO.Clients.DdeApi.Classes;

public sealed partial class DDE
{
    private sealed class Conversation
    {
        public uint Client, Server;
        public IntPtr Topic;
        public readonly List<(IntPtr Item, uint Format)> Links = new List<(IntPtr, uint)>();
    }

    private static readonly object Sync = new object();
    private static readonly Dictionary<uint, DDECallBackDelegate> Instances = new Dictionary<uint, DDECallBackDelegate>();
    private static readonly List<string> Strings = new List<string>();
    private static readonly Dictionary<string, uint> Services = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);
    private static readonly Dictionary<IntPtr, Conversation> Conversations = new Dictionary<IntPtr, Conversation>();
    private static readonly Dictionary<IntPtr, byte[]> Data = new Dictionary<IntPtr, byte[]>();
    private static uint _lastInstance;
    private static int _lastHandle = 0x10000;

    private static DDECallBackDelegate Callback(uint idInst)
    {
        lock (Sync) return Instances.TryGetValue(idInst, out var callback) ? callback : null;
    }

    private static string Text(IntPtr hsz)
    {
        lock (Sync) return hsz.ToInt64() > 0 && hsz.ToInt64() <= Strings.Count ? Strings[(int)hsz.ToInt64() - 1] : null;
    }

    private static Conversation Find(IntPtr hConv)
    {
        lock (Sync) return Conversations.TryGetValue(hConv, out var conversation) ? conversation : null;
    }

    internal static uint DdeInitialize(ref uint pidInst, DDECallBackDelegate pfnCallback, uint afCmd, uint ulRes)
    {
        lock (Sync)
        {
            pidInst = ++_lastInstance;
            Instances[pidInst] = pfnCallback;
        }
        return 0;
    }

    internal static int DdeNameService(uint idInst, IntPtr hsz1, IntPtr hsz2, uint afCmd)
    {
        lock (Sync)
        {
            var name = Text(hsz1);
            if ((afCmd & DNS_REGISTER) != 0 && name != null)
                Services[name] = idInst;
            else if ((afCmd & DNS_UNREGISTER) != 0)
                foreach (var service in Services.Where(s => s.Value == idInst && (name == null || string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase))).ToList())
                    Services.Remove(service.Key);
        }
        return 1;
    }

    internal static bool DdeUninitialize(uint idInst)
    {
        lock (Sync)
        {
            Instances.Remove(idInst);
            foreach (var service in Services.Where(s => s.Value == idInst).ToList())
                Services.Remove(service.Key);
            foreach (var conversation in Conversations.Where(c => c.Value.Client == idInst || c.Value.Server == idInst).ToList())
                Conversations.Remove(conversation.Key);
        }
        return true;
    }

    internal static IntPtr DdeCreateStringHandle(uint idInst, string psz, int iCodePage)
    {
        lock (Sync)
        {
            var i = Strings.FindIndex(s => string.Equals(s, psz, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                Strings.Add(psz);
                i = Strings.Count - 1;
            }
            return new IntPtr(i + 1);
        }
    }

    internal static bool DdeFreeStringHandle(uint idInst, IntPtr hsz) => true;

    internal static uint DdeKeepStringHandle(uint idInst, IntPtr hsz) => 1;

    internal static uint DdeQueryString(uint idInst, IntPtr hsz, StringBuilder psz, uint cchMax, int iCodePage)
    {
        var text = Text(hsz) ?? string.Empty;
        if (psz == null)
            return (uint)text.Length;
        var length = (int)Math.Min(text.Length, Math.Max(0, (int)cchMax - 1));
        psz.Clear().Append(text, 0, length);
        return (uint)length;
    }

    internal static IntPtr DdeConnect(uint idInst, IntPtr hszService, IntPtr hszTopic, IntPtr pCC)
    {
        uint server;
        lock (Sync)
            if (!Services.TryGetValue(Text(hszService) ?? string.Empty, out server))
                return IntPtr.Zero;
        var callback = Callback(server);
        if (callback == null || callback(XTYP_CONNECT, 0, IntPtr.Zero, hszTopic, hszService, IntPtr.Zero, 0, 0) == IntPtr.Zero)
            return IntPtr.Zero;
        IntPtr hConv;
        lock (Sync)
        {
            hConv = new IntPtr(++_lastHandle);
            Conversations[hConv] = new Conversation { Client = idInst, Server = server, Topic = hszTopic };
        }
        callback(XTYP_CONNECT_CONFIRM, 0, hConv, hszTopic, hszService, IntPtr.Zero, 0, 0);
        return hConv;
    }

    internal static bool DdeDisconnect(IntPtr hConv)
    {
        var conversation = Find(hConv);
        if (conversation == null)
            return false;
        lock (Sync)
            Conversations.Remove(hConv);
        Callback(conversation.Server)?.Invoke(XTYP_DISCONNECT, 0, hConv, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 0, 0);
        return true;
    }

    internal static IntPtr DdeClientTransaction(IntPtr pData, uint cbData, IntPtr hConv, IntPtr hszItem,
        uint uFmt, uint uType, uint dwTimeout, ref uint pdwResult)
    {
        var conversation = Find(hConv);
        var callback = conversation == null ? null : Callback(conversation.Server);
        if (callback == null)
            return IntPtr.Zero;
        var type = uType & ~(XTYPF_NODATA | XTYPF_ACKREQ);
        var result = callback(type, uFmt, hConv, conversation.Topic, hszItem, IntPtr.Zero, 0, 0);
        if (type == XTYP_ADVSTART && result != IntPtr.Zero)
        {
            lock (Sync) conversation.Links.Add((hszItem, uFmt));
            return new IntPtr(TRUE);
        }
        if (type == XTYP_ADVSTOP)
        {
            lock (Sync) conversation.Links.RemoveAll(link => Text(link.Item) == Text(hszItem));
            return new IntPtr(TRUE);
        }
        return result;
    }

    internal static uint DdeGetData(IntPtr hData, byte[] pDst, uint cbMax, uint cbOff)
    {
        byte[] data;
        lock (Sync)
            if (!Data.TryGetValue(hData, out data))
                return 0;
        if (pDst == null)
            return (uint)data.Length;
        var count = (int)Math.Max(0, Math.Min(Math.Min(cbMax, (uint)pDst.Length), data.Length - cbOff));
        Array.Copy(data, cbOff, pDst, 0, count);
        return (uint)count;
    }

    internal static IntPtr DdeCreateDataHandle(uint idInst, byte[] pSrc, uint cb, uint cbOff, IntPtr hszItem, uint wFmt, uint afCmd)
    {
        var data = new byte[cb];
        if (pSrc != null)
            Array.Copy(pSrc, cbOff, data, 0, cb);
        lock (Sync)
        {
            var hData = new IntPtr(++_lastHandle);
            Data[hData] = data;
            return hData;
        }
    }

    internal static uint DdePostAdvise(uint idInst, IntPtr hszTopic, IntPtr hszItem)
    {
        List<(IntPtr Conv, Conversation Conversation, uint Format)> links;
        lock (Sync)
            links = Conversations.Where(c => c.Value.Server == idInst && Text(c.Value.Topic) == Text(hszTopic))
                .SelectMany(c => c.Value.Links.Where(l => Text(l.Item) == Text(hszItem)).Select(l => (c.Key, c.Value, l.Format)))
                .ToList();
        foreach (var link in links)
        {
            var data = Callback(idInst)?.Invoke(XTYP_ADVREQ, link.Format, link.Conv, hszTopic, hszItem, IntPtr.Zero, 0, 0) ?? IntPtr.Zero;
            Callback(link.Conversation.Client)?.Invoke(XTYP_ADVDATA, link.Format, link.Conv, hszTopic, hszItem, data, 0, 0);
        }
        return 1;
    }

    internal static uint DdeGetLastError(uint idInst) => 0;
}
