/*
 * Keeps an ordered list of contracts and turns price updates and custom price-format changes into
 * row change notifications. The constructor subscribes to both events only when the global client
 * exists, and Dispose unsubscribes under the same check. Price updates are filtered unless
 * PitUpdate is set, and a contract is matched to its row by IndexOf.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.WinForms.Views.Quotes
{
    public class BaseQuoteList : BaseExtList<IContract>
    {
        /// <summary>
        /// When true, price updates pass the filter even if the price is hidden or PnL-only.
        /// </summary>
        protected bool PitUpdate;

        public BaseQuoteList()
        {
            if (Client != null)
            {
                Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormat_Changed;
            }
        }

        /// <summary>
        /// Read from the global on every access, not captured at construction.
        /// </summary>
        private ITalriTia Client => Global.Client;

        private void QuoteCustomPriceFormat_Changed(
            object sender, Classes.CustomPriceFormatEventArgs e)
        {
            // A null format means the global format changed, so every row is refreshed; otherwise
            // only the row of that contract is.
            if (e.ContractPriceFormat == null)
            {
                RaiseListChanged();
            }
            else
            {
                Changed(e.ContractPriceFormat.Contract);
            }
        }

        public override void Dispose()
        {
            if (Client != null)
            {
                Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormat_Changed;
            }
            base.Dispose();
        }

        public void SetContract(int indx, IContract contract)
        {
            this[indx] = contract;
        }

        /// <summary>
        /// Needs indx of at least 1; for example, indx 3 swaps rows 3 and 2 and raises a change for
        /// both.
        /// </summary>
        public void MoveUp(int indx)
        {
            var tmp = this[indx];
            this[indx] = this[indx - 1];
            this[indx - 1] = tmp;
            RaiseItemChanged(indx, this[indx]);
            RaiseItemChanged(indx - 1, this[indx - 1]);
        }

        public void MoveDown(int indx)
        {
            var tmp = this[indx];
            this[indx] = this[indx + 1];
            this[indx + 1] = tmp;
            RaiseItemChanged(indx, this[indx]);
            RaiseItemChanged(indx + 1, this[indx + 1]);
        }

        private void TalriTia_OnPriceChanged(ITalriTia client, PriceChangedEventArgs e)
        {
            if (PitUpdate || ((e.Price.Hidden == false) && (e.Price.PnLOnly == false)))
            {
                Changed(e.Contract);
            }
        }

        public override void Changed(IContract item)
        {
            // IndexOf finds only the first row holding the contract; contracts not in the list are
            // ignored.
            var indx = IndexOf(item);
            if (indx >= 0)
            {
                RaiseItemChanged(indx, item);
            }
        }
    }
}
