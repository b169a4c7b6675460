/*
 * Shows a contract's daily activity in a quotes list whose columns can switch between a
 * prior-settle set and a close set.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class TodaysActivityView : BaseQuotesView
    {
        private readonly BRIRETO.WinForms.ExtList.Columns.IColumn<IContract>[] settleColumns;
        private readonly BRIRETO.WinForms.ExtList.Columns.IColumn<IContract>[] closeColumns;
        
        public TodaysActivityView()
        {
            // Both sets reuse column objects fetched by name from the base view and differ only in
            // Prior Settle versus Close.
            settleColumns = new[]
            {
                this["Open"],
                this["High"],
                this["Low"],
                this["Prior Settle"],
                this["Chg"],
                this["Chg%"],
                this["TotalVol"]
            };
            
            closeColumns = new[]
            {
                this["Open"],
                this["High"],
                this["Low"],
                this["Close"],
                this["Chg"],
                this["Chg%"],
                this["TotalVol"]
            };
            
            FillColumns(true);
        }

        /// <summary>
        /// Clears the list before adding, so repeated calls switch modes without duplicating
        /// columns; the constructor starts in settle mode.
        /// </summary>
        public void FillColumns(bool settle)
        {
            Columns.Clear();
            Columns.AddRange(settle ? settleColumns : closeColumns);
        }
    }
}
