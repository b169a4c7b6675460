/*
 * EventArgs payload carrying a bid/ask flag and a price value.
 */
using System;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class BidAskClickedHandlerEventArgs : EventArgs
    {
        public bool IsBid { get; set; }
        public double Price { get; set; }
    }
}
