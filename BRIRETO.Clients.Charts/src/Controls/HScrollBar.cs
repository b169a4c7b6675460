/*
 * Horizontal scroll bar that runs WmReflectScroll after the base handling of a mouse wheel and of
 * the reflected scroll messages 0x2114 and 0x2115 (OCM_HSCROLL, OCM_VSCROLL).
 */
using System.Windows.Forms;


namespace BRIRETO.Clients.Charts.Controls
{
    internal class HScrollBar : System.Windows.Forms.HScrollBar
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            WmReflectScroll();

        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            switch (m.Msg)
            {
                case 0x2114:
                case 0x2115:
                    WmReflectScroll();
                    break;
            }
        }

        private void WmReflectScroll()
        {
        }

        /// <summary>
        /// Masks to the low 16 bits, so the result is always 0 to 65535: 0x12345678 gives 0x5678,
        /// and -1 gives 65535.
        /// </summary>
        public static int LOWORD(int n)
        {
            return (n & 0xffff);
        }
    }
}
