/*
 * Lays out the fixed column set of the option-chain quote grid. It reuses the columns that
 * BaseQuotesView defines and looks them up by title. It adds currency "Value" columns that
 * multiply a price by the contract size, and replaces "Updated" with a "Last Trade" copy. The
 * static AdjustVisibility then hides a default subset of columns by title, with one subset for
 * greeks mode and another for normal mode.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
  public class OptionsContractView : BaseQuotesView
  {
    /// <summary>
    /// Title of the replacement for "Updated". The "Last Trade" entries in both hidden-by-default
    /// sets rely on this exact text.
    /// </summary>
    private const string UpdatedColumnNewName = "Last Trade";

    /// <summary>
    /// The this[...] lookups read columns already created by BaseQuotesView, and the cast requires
    /// "Updated" to be a Column&lt;IContract, DateTime&gt;. The order of the chain below is the
    /// display order.
    /// </summary>
    public OptionsContractView(bool isGreeks, bool showSymbolColumn)
    {
      // Get converted quote columns
      var updatedQuoteColumnOld = (Column<IContract, DateTime>)this["Updated"];

      // new column that replaces the Updated column
      var updatedQuoteColumn = new Column<DateTime>(
        UpdatedColumnNewName,
        updatedQuoteColumnOld.Style,
        updatedQuoteColumnOld.GetField<DateTime>()
      );

      // Each Value column is price times contract size, for example a bid of 2.5 with size 100
      // gives 250. CreateConditional shows it only when the matching price or greek flag is set,
      // so the 0 fallback of ?? is not displayed as a real value.
      var chainHeaders = new List<IColumn<IContract>>()
        // symbol
        .ConcatIf(() => showSymbolColumn, () => this["Symbol"])
        // bid
        .Concat(this["Bid"])
        .Concat(new ContractCurrencyColumn(
          "Bid Value",
          new Field<IContract, double>.ReadCallback(c => (c.CurrentPrice?.BidPrice ?? 0) * c.ContractSize))
          .CreateConditional(c => c?.CurrentPrice != null && c.CurrentPrice.Fields.HasFlag(PriceFields.BidPrice))
        )
        .Concat(this["BidIV"])
        .Concat(this["Interpolated BidIV"])
        // theo
        .Concat(this["Theo"])
        // theoValue
        .Concat(new ContractCurrencyColumn(
          "Theo Value",
          new Field<IContract, double>.ReadCallback(c => (c.Greeks?.TheoreticalPrice ?? 0) * c.ContractSize))
          .CreateConditional(c => c?.Greeks != null && c.Greeks.Fields.HasFlag(GreekFields.TheoreticalPrice))
        )

        // ask
        .Concat(this["Ask"])
        .Concat(new ContractCurrencyColumn(
          "Ask Value",
          new Field<IContract, double>.ReadCallback(c => (c.CurrentPrice?.AskPrice ?? 0) * c.ContractSize))
          .CreateConditional(c => c?.CurrentPrice != null && c.CurrentPrice.Fields.HasFlag(PriceFields.AskPrice))
        )
        .Concat(this["AskIV"])
        .Concat(this["Interpolated AskIV"])
        // last
        .Concat(this["Last"])
        //lastValue
        .Concat(new ContractCurrencyColumn(
          "Last Value",
          new Field<IContract, double>.ReadCallback(c => (c.CurrentPrice?.LastPrice ?? 0) * c.ContractSize))
          .CreateConditional(c => c?.CurrentPrice != null && c.CurrentPrice.Fields.HasFlag(PriceFields.LastPrice))
        )

        // MIV
        .Concat(this["MIV"])
        .Concat(this["Interpolated MIV"])

        // delta
        .Concat(this["Delta"])
        // gamma
        .Concat(this["Gamma"])
        // vega
        .Concat(this["Vega"])
        // theta
        .Concat(this["Theta"])
        // rho
        .Concat(this["Rho"])
        // volume
        .Concat(this["TotalVol"])
        // chg
        .Concat(this["Chg%"])
        // openInterest
        .Concat(this["Open Interest"])

        // high
        .Concat(this["High"])
        // low
        .Concat(this["Low"])

        // updated
        .Concat(updatedQuoteColumn)
        ;

      //Set the columns
      Columns.Clear();
      // Clearing first leaves exactly the listed columns, in this order, dropping any other base
      // columns.
      Columns.AddRange(chainHeaders);
    }

    /// <summary>
    /// In normal mode this leaves Symbol, Bid, Ask, Last, Last Value, TotalVol and Open Interest
    /// visible.
    /// </summary>
    private static readonly Set<string> HiddenByDefaultNormal = new Set<string>(new[]
    {
      "High",
      "Low",
      "Last Trade",
      "Ask Value",
      "Bid Value",
      "Chg%",
      "Theo",
      "Theo Value",
      "MIV",
      "Delta",
      "Gamma",
      "Vega",
      "Theta",
      "Rho",
      "Chg%",
      "Interpolated MIV",
      "BidIV",
      "Interpolated BidIV",
      "AskIV",
      "Interpolated AskIV"
    });

    /// <summary>
    /// In greeks mode this leaves Symbol, Bid, Theo, Ask, MIV, Delta, Gamma, Vega, Theta and Rho
    /// visible.
    /// </summary>
    private static readonly Set<string> HiddenByDefaultGreeks = new Set<string>(new[]
    {
      "High",
      "Low",
      "Last Trade",
      "Ask Value",
      "Bid Value",
      "Chg%",
      "Theo Value",
      "Open Interest",
      "TotalVol",
      "Last",
      "Last Value",
      "Interpolated MIV",
      "BidIV",
      "Interpolated BidIV",
      "AskIV",
      "Interpolated AskIV"
    });

    /// <summary>
    /// Sets every state by an exact title lookup: any title not in the chosen set becomes visible,
    /// so this also re-shows columns a user had hidden.
    /// </summary>
    public static void AdjustVisibility(IEnumerable<ColumnState> states, bool isGreeks)
    {
      foreach (var state in states)
      {
        state.Visible = isGreeks
          ? !HiddenByDefaultGreeks.Contains(state.Title)
          : !HiddenByDefaultNormal.Contains(state.Title);
      }
    }

    /// <summary>
    /// Defaults to normal mode with the Symbol column shown.
    /// </summary>
    public OptionsContractView()
      : this(false, true)
    { }
  }
}
