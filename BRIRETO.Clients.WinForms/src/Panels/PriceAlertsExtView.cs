/*
 * Defines the columns of a price alert list: the alert itself, sortable through its comparer, then
 * market symbol, price condition and user message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Common;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels
{
    internal class PriceAlertsExtView : ExtView<PriceAlert>
    {
        #region Privates
        class PriceAlertComparer : IComparer<PriceAlert>
        {
            public int Compare(PriceAlert x, PriceAlert y)
            {
                // Orders alerts by symbol only, so price and message play no part in sorting.
                return x.Symbol.CompareTo(y.Symbol);
            }
        }

        #endregion

        public PriceAlertsExtView()
            : base(new ThisColumn<PriceAlert>(style: new ColumnStyle<PriceAlert>(comparer: new PriceAlertComparer())),
            new Column<string>("Market", (pa) => pa.Symbol),
            new Column<string>("Price", (alert) => $"{(alert.Sign > 0 ? ">=" : "<=")} {(alert.Contract != null ? alert.Contract.PriceToString(alert.Price) : alert.Price.ToString())}"),
            new Column<string>("User Message", (pa) => pa.Text))
        {
        }
    }
}
