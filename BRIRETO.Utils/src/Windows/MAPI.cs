using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace BRIRETO.Utils.Windows
{
    /// <summary>
    /// Hands a mail with attached files to the user's mail program (Simple MAPI). Where there is no
    /// MAPI (not Windows) it opens a mailto: link naming the files instead.
    /// </summary>
    public class MAPI
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;

        private readonly List<string> _attachments = new List<string>();

        public void AddAttachment(string fileName)
        {
            _attachments.Add(fileName);
        }

        /// <summary> 0 when the mail program took the mail </summary>
        public int SendMail(string subject, string body)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                try
                {
                    return SendMapi(subject, body);
                }
                catch (DllNotFoundException)
                {
                }
                catch (EntryPointNotFoundException)
                {
                }
            }
            var text = body + (_attachments.Count > 0 ? Environment.NewLine + string.Join(Environment.NewLine, _attachments) : string.Empty);
            try
            {
                Process.Start(new ProcessStartInfo("mailto:?subject=" + Uri.EscapeDataString(subject ?? string.Empty) + "&body=" + Uri.EscapeDataString(text)) { UseShellExecute = true });
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        private int SendMapi(string subject, string body)
        {
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr files = _attachments.Count > 0 ? Marshal.AllocHGlobal(size * _attachments.Count) : IntPtr.Zero;
            try
            {
                for (int i = 0; i < _attachments.Count; i++)
                {
                    var desc = new MapiFileDesc { position = -1, path = _attachments[i], name = System.IO.Path.GetFileName(_attachments[i]) };
                    Marshal.StructureToPtr(desc, files + i * size, false);
                }
                var message = new MapiMessage { subject = subject, noteText = body, fileCount = _attachments.Count, files = files };
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                if (files != IntPtr.Zero)
                {
                    for (int i = 0; i < _attachments.Count; i++)
                        Marshal.DestroyStructure(files + i * size, typeof(MapiFileDesc));
                    Marshal.FreeHGlobal(files);
                }
            }
        }

        [DllImport("MAPI32.DLL")]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
