using System;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes
{
    /// <summary>Watches the program's keyboard and mouse input: the last time the user did something,
    /// and keys pressed anywhere (a handler returning true swallows the key).</summary>
    public sealed class UserActivityCatcher : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101, WM_SYSKEYDOWN = 0x0104, WM_SYSKEYUP = 0x0105;
        private const int WM_MOUSEFIRST = 0x0200, WM_MOUSELAST = 0x020E;

        private static readonly Lazy<UserActivityCatcher> Lazy = new Lazy<UserActivityCatcher>(() => new UserActivityCatcher());

        public static UserActivityCatcher Instance => Lazy.Value;

        private UserActivityCatcher()
        {
            Application.AddMessageFilter(this);
        }

        public DateTime LastUserActivity { get; private set; } = DateTime.Now;

        public event Func<Keys, bool> GlobalKeyDown;
        public event Func<Keys, bool> GlobalKeyUp;

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST)
            {
                LastUserActivity = DateTime.Now;
                return false;
            }
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    LastUserActivity = DateTime.Now;
                    return Raise(GlobalKeyDown, (Keys)(int)m.WParam);
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    LastUserActivity = DateTime.Now;
                    return Raise(GlobalKeyUp, (Keys)(int)m.WParam);
            }
            return false;
        }

        private static bool Raise(Func<Keys, bool> handlers, Keys key)
        {
            if (handlers == null)
                return false;
            var handled = false;
            foreach (Func<Keys, bool> handler in handlers.GetInvocationList())
                handled |= handler(key);
            return handled;
        }
    }
}
