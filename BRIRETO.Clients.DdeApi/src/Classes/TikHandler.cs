/*
 * Streams the current quote of one contract to a spreadsheet link: bid, ask and last with their
 * sizes, plus the session high, low and total volume. Each property reads CurrentPrice directly,
 * so values are only meaningful while Valid reports that a price exists.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using LanguageExt;
using BRIRETO.Api.Values;

namespace BRIRETO.Clients.DdeApi.Classes
{
    [Constant(false)]
    public class TikHandler : ContractHandler
    {
        internal TikHandler(AdvisedValue value, Definition def)
            : base(value, def)
        {
        }

        /// <summary>
        /// This stays null until a price exists, which keeps Valid false.
        /// </summary>
        public IPrice CurrentPrice => _this?.CurrentPrice;
        public override bool Valid => CurrentPrice != null;

        public double Ask => CurrentPrice.AskPrice;

        public int AskSize => CurrentPrice.AskVol;

        public double Bid => CurrentPrice.BidPrice;

        public int BidSize => CurrentPrice.BidVol;

        public double Last => CurrentPrice.LastPrice;

        public int LastSize => CurrentPrice.LastVol;

        public double High => CurrentPrice.HighPrice;

        public double Low => CurrentPrice.LowPrice;

        public int Volume => CurrentPrice.TotalVol;
    }
}
