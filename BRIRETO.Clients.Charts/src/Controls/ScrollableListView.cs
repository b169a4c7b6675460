/*
 * Adds a Scroll event to ListView, raised after the base window procedure has handled a scroll
 * message.
 */
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Controls
{
    public class ScrollableListView : ListView
    {
        public event EventHandler Scroll;

        protected void OnScroll() => Scroll?.Invoke(this, EventArgs.Empty);

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // 0x114 and 0x115 are the Win32 horizontal and vertical scroll messages; any other
            // message raises nothing.
            if (m.Msg == 0x114 || m.Msg == 0x115)
            {
                OnScroll();
            }
        }
    }
}
